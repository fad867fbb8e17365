/*
 * Shows the buffering image and sets the animator's loading flag while enabled, and reverses both
 * on disable. Components are fetched in Awake so they exist before the first OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;

public class BufferingImage : MonoBehaviour 
{
	private Image m_BufferingImage;
	private Animator m_BufferingAnim;

	void Awake () 
	{
		m_BufferingImage = GetComponent<Image>();
		m_BufferingAnim = GetComponent<Animator>();
	}
	
	void OnEnable()
	{
		if (m_BufferingImage){
			m_BufferingImage.enabled = true;
			m_BufferingAnim.SetBool("loading", true);
		}
	}
	
	void OnDisable()
	{                    
		if (m_BufferingImage){
			m_BufferingAnim.SetBool("loading", false);
			m_BufferingImage.enabled = false;
		}
	}
}
