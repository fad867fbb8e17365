/*
 * Tints a UI Image, or a Text when the object has no Image, caching that component's starting
 * color on the first Init; SetColor replaces the cached color, SetAlpha keeps its RGB, and both do
 * nothing while m_disabled is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnColor : MonoBehaviour
{
	public int m_group = 0;
	public bool m_disabled = false;

	private Color m_color;
	private Image m_image;
	private Text m_text;
	protected bool m_init = false;

	void Start()
	{
		Init ();
	}

	void Update()
	{

	}

	public virtual void Init()
	{
		if (m_init == false) {
			m_image = GetComponent<Image> ();
			m_text = GetComponent<Text> ();
			if (m_image) {
				m_color = m_image.color;
			} else if (m_text) {
				m_color = m_text.color;
			}

			m_init = true;
		}
	}

	public void SetColor(Color c)
	{
		Init ();
		if (m_disabled)
			return;

		m_color = c;
		SetAlpha (c.a);
	}

	public void SetAlpha(float a)
	{
		Init ();
		if (m_disabled)
			return;
		
		if (m_image) {
			// RGB always comes from the cached color: a component cached as (1,0,0,1) gets
			// (1,0,0,0.5) from SetAlpha(0.5).
			m_image.color = new Color (m_color.r, m_color.g, m_color.b, a);
		} else if (m_text) {
			m_text.color = new Color (m_color.r, m_color.g, m_color.b, a);
		}
	}
}
