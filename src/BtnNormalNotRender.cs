/*
 * Gaze-driven button that, while looked at, shows a hover background, swaps in the hover sprite
 * and turns off culling on mDestRender. Square buttons follow the enter and exit callbacks. Circle
 * buttons decide hover on each OnGazeStay by the hit point's distance from the object's position.
 * GazeEnter and GazeExit act only when m_hover changes, so repeated calls change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnNormalNotRender : Teleport
{
	public Sprite m_spriteNormal;
	public Sprite m_spriteHover;
	public Sprite m_spriteHoverBK;
	public bool m_circle = false;

	private BtnColorCtrl m_btnColorCtrl;
	private Image m_imageHoverBK;
	private Button m_btn;
	private bool m_hover = false;
	private float m_r = 0f;

	public CanvasRenderer mDestRender;
	public float m_scale = 0.30f;
	void Awake()
	{
		m_imageHoverBK = GetComponentsInChildren<Image> (true)[1];
		m_btn = GetComponentInChildren<Button> ();
		m_btnColorCtrl = GetComponent<BtnColorCtrl> ();
		// Without a normal sprite m_r stays 0, so a circle button never hovers. A 200-wide sprite
		// at scale 0.3 gives 200×0.005×0.3×0.5 = 0.15.
		if (m_spriteNormal) 
		{
			// Hit radius, as for BtnAnim2: half the sprite width times 0.005 times m_scale.
			m_r = m_spriteNormal.rect.width * 0.005f * m_scale * 0.5f;
		}
	}

	void Start()
	{
		SetHoverBKSprite (null);
	}

	override public bool OnGazeEnter()
	{
		if (m_disabled)
			return false;

		// Circle buttons ignore enter and judge hover by distance in OnGazeStay; leaving still ends it.
		if (m_circle == false) 
		{
			GazeEnter ();
			return true;
		} 

		return false;
	}

	override public bool OnGazeStay(Vector3 intersectionPosition)
	{
		if (m_disabled)
			return false;

		bool gaze = true;

		if (m_circle) 
		{
			float distance = Vector3.Distance (this.gameObject.transform.position, intersectionPosition);

			if (distance < m_r) {
				GazeEnter ();
				gaze = true;
			} else {
				GazeExit ();
				gaze = false;
			}
		}

		return gaze;
	}

	override public void OnGazeExit()
	{
		if (m_disabled)
			return;

		// A circle button only needs exit handling if a stay call had already set hover.
		if (m_circle == false || m_hover) 
		{
			GazeExit ();
		}
	}

	public void SetText(string text)
	{
		if (m_btn) 
		{
			m_btn.GetComponentInChildren<Text> ().text = text;
		}
	}

	public void SetColor(Color c)
	{
		if (m_btn) 
		{
			m_btn.GetComponentInChildren<Text> ().color = c;
		}
	}

	public void SetBtnSprite(Sprite s)
	{
		if (m_btn) 
		{
			m_btn.image.enabled = s ? true : false;
			m_btn.image.sprite = s;
		}
	}

	public void SetHoverBKSprite(Sprite s)
	{
		if (m_imageHoverBK) 
		{
			m_imageHoverBK.enabled = s ? true : false;
			m_imageHoverBK.sprite = s;
		}
	}

	public void SetSpriteNormal(Sprite s)
	{
		m_spriteNormal = s;
	}

	public void SetSpriteHover(Sprite s)
	{
		m_spriteHover = s;
	}

	public void GazeEnter()
	{
		if (m_hover == false) 
		{
			SetHoverBKSprite (m_spriteHoverBK);
			// Only a culled renderer is unculled, and both images are then marked dirty so they
			// rebuild with the new sprites.
			if (null != mDestRender && mDestRender.cull == true) 
			{
				mDestRender.cull = false;
				m_imageHoverBK.SetAllDirty ();
				m_btn.image.SetAllDirty ();
			}

			if (m_spriteHover) {
				SetBtnSprite (m_spriteHover);
			}

			m_hover = true;
		}
	}

	/// <summary>
	/// Every enable re-culls the target, so hover starts from the culled state.
	/// </summary>
	public void OnEnable() {
		if(null != mDestRender){
			mDestRender.cull = true;
		}
	}
	
	public void GazeExit()
	{
		if (m_hover) 
		{
			if(null != mDestRender){
				mDestRender.cull = true;
			}
			SetHoverBKSprite (null);
			// The normal sprite is restored only when a hover sprite had replaced it.
			if (m_spriteHover) {
				SetBtnSprite (m_spriteNormal);
			}
			m_hover = false;
		}
	}
}
