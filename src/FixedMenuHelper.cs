/*
 * Fades a button area in or out for FixedMenu, whose LateUpdate calls ShowBtnArea or HideBtnArea
 * every frame according to the gaze angle. m_show holds the last finished transition (0 none, 1
 * shown, 2 hidden), and once a state is reached, repeat calls start nothing. Show and hide each
 * stop the other's coroutine. Disable blocks both calls until a hide completes, because
 * _HideBtnArea calls Enable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class FixedMenuHelper : MonoBehaviour {

	public GameObject m_BtnCtrl;
	public GameObject[] m_BtnCtrlDisabled;

	public UnityEvent m_showReticle;
	public UnityEvent m_hideReticle;

	public UnityEvent m_EventShowBtnArea;
	public UnityEvent m_EventHideBtnArea;

	private int m_show = 0;
	private FixedMenu m_fixed;
	private bool m_disabled = false;

	private BtnColorCtrl m_BtnColorCtrl;

	void Start () 
	{
		m_fixed = GetComponent<FixedMenu>();
		m_BtnColorCtrl = m_BtnCtrl.GetComponent<BtnColorCtrl>();
		// The reticle starts hidden to match the area, which is not yet shown.
		if (m_hideReticle != null)
		{
			m_hideReticle.Invoke();
		}
	}

	public int get_show()
	{
		return m_show;
	}

	public void ShowBtnArea()
	{
		if(m_disabled)return ;
		if (m_show != 1)
		{
			if (m_fixed)
			{
				// Makes FixedMenu snap straight ahead of the camera on its next LateUpdate.
				m_fixed.Reset();
			}
			StopCoroutine ("_HideBtnArea");
			StartCoroutine("_ShowBtnArea");
		}
	}
	
	public void HideBtnArea()
	{
		if(m_disabled)return ;
		if (m_show != 2)
		{
			StopCoroutine("_ShowBtnArea");
			StartCoroutine("_HideBtnArea");
		}
	}

	IEnumerator _ShowBtnArea () 
	{
		if (m_BtnColorCtrl != null)
		{
			// Alpha is zeroed before activation so the area does not flash fully opaque.
			m_BtnColorCtrl.SetAllAlpha(0f);
		}

		if (m_BtnCtrl)
		{
			m_BtnCtrl.SetActive(true);
		}

		if (m_BtnColorCtrl)
		{
			yield return m_BtnColorCtrl.WaitForAlphaAnimationDone(0f, 1f, 0.1f);
		}

		// The other buttons fade in only after the area's fade finishes; on hide they fade out
		// after it.
		CtrlBtnDisabled (true);

		Handle_ShowBtnArea();
		
		if (m_showReticle != null)
		{
			m_showReticle.Invoke();
		}

		m_show = 1;
	}

	IEnumerator _HideBtnArea () 
	{
		if (m_BtnColorCtrl)
		{
			m_BtnColorCtrl.SetAllAlpha(1f);
			yield return m_BtnColorCtrl.WaitForAlphaAnimationDone(1f, 0f, 0.1f);
		}

		if (m_BtnCtrl)
		{
			m_BtnCtrl.SetActive(false);
		}

		Enable ();
		
		CtrlBtnDisabled (false);

		Handle_HideBtnArea();

		if (m_hideReticle != null)
		{
			m_hideReticle.Invoke();
		}
		
		m_show = 2;
	}

	public void Enable()
	{
		m_disabled = false;
	}

	public void Disable()
	{
		m_disabled = true;
	}
	
	virtual protected void Handle_ShowBtnArea()
	{
		if (m_EventShowBtnArea != null)
		{
			m_EventShowBtnArea.Invoke();
		}
	}

	virtual protected void Handle_HideBtnArea()
	{
		if (m_EventHideBtnArea != null)
		{
			m_EventHideBtnArea.Invoke();
		}
	}
	
	private void CtrlBtnDisabled(bool show)
	{
		if (m_BtnCtrlDisabled.Length > 0)
		{
			foreach (GameObject obj in m_BtnCtrlDisabled)
			{
				BtnAnim anim = obj.GetComponent<BtnAnim>();
				BtnColorCtrl ctrl = obj.GetComponent<BtnColorCtrl> ();
				if (show)
				{
					ShowAnim(anim, ctrl);
				}
				else
				{
					HideAnim(anim, ctrl);
				}
			}
		}
	}
	/// <summary>
	/// A button whose BtnAnim is disabled fades to or from half alpha instead of full. Each listed
	/// object needs both a BtnAnim and a BtnColorCtrl.
	/// </summary>
	private void ShowAnim(BtnAnim anim, BtnColorCtrl ctrl)
	{
		float alpha = 1;
		if (anim.get_disabled())
		{
			alpha = 0.5f;
		}
		
		ctrl.AlphaAnimation(0, alpha, 8, 0);
	}
	private void HideAnim(BtnAnim anim, BtnColorCtrl ctrl)
	{
		float alpha = 1;
		if (anim.get_disabled())
		{
			alpha = 0.5f;
		}
		
		ctrl.AlphaAnimation(alpha, 0, 8, 0);
	}
}
