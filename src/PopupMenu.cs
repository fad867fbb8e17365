/*
 * Runs a popup list that stays open while the screen-centre gaze point is on it. ShowPopupArea
 * must be called first, since the gaze check returns false while m_show is -1. After that, each
 * Update raycasts from the screen centre through the canvas's GraphicRaycaster and keeps the popup
 * open while the hit includes objects named "PopupArea" or "PopupBK"; otherwise it starts hiding.
 * Show and hide run as name-started coroutines that fade a BtnColorCtrl, and each cancels the
 * other by name. SetSelected and SetDisabled recolour the list buttons and update the trigger
 * button's sprite and text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PopupMenu : CommonBehaviour
{
	public GameObject	m_PopupBk;
	public GameObject	m_PopupArea;	// 列表区域
	public Canvas		m_Canvas;		// 画布
	public GameObject	m_BtnArea;		// 按钮区域
	public GameObject[]	m_BtnArray;		// 按钮个数
	public Sprite[]		m_SpriteArray;
	public string[]		m_StringArray;
	public UnityEngine.Events.UnityEvent m_EventShowPopupArea;
	public UnityEngine.Events.UnityEvent m_EventHidePopupArea;
	public UnityEngine.Events.UnityEvent m_EventEnablePopupArea;
	public UnityEngine.Events.UnityEvent m_EventDisablePopupArea;

	private PseudoGazeInputModule m_gaze;
	private GraphicRaycaster	m_Ray;			// 射线
	/// <summary>
	/// 1 while shown; 0 after a soft hide, so gazing back during the fade-out reopens it; -1 when
	/// fully hidden or closed, which disables the gaze check.
	/// </summary>
	private int m_show = -1;
	/// <summary>
	/// 1 after the ray last hit "PopupArea", 0 after a soft hide, -1 when closed or fully hidden.
	/// </summary>
	private int m_inPopupArea = -1;
	/// <summary>
	/// Currently selected button index, kept so SetDisabled can restore the highlight colour when
	/// re-enabling it.
	/// </summary>
	private int m_index = -1;
	private BtnColorCtrl	m_PopupAreaColorCtrl;
	/// <summary>
	/// True while the hide fade is running; OnDisable uses it to finish the hide itself.
	/// </summary>
	private bool		m_IsHidding;
	private Color		m_colorNormal = Color.white;
	private Color		m_colorLight = new Color(0.44f, 0.42f, 1.0f, 1.0f);
	private Color		m_colorDisabled = Color.gray;

	// Use this for initialization
	public override void Handle_Common_Start()
	{
		// Needs a scene object named "EventSystem", and an object named "Canvas" with a
		// GraphicRaycaster when m_Canvas is unassigned. m_PopupArea must also be assigned.
		m_gaze = GameObject.Find("EventSystem").GetComponent<PseudoGazeInputModule>();
		if (m_Canvas != null)
		{
			m_Ray = m_Canvas.GetComponent<GraphicRaycaster>();
		}
		else
		{
			m_Ray = GameObject.Find("Canvas").GetComponent<GraphicRaycaster>();
		}
		
		m_PopupAreaColorCtrl = m_PopupArea.GetComponent<BtnColorCtrl>();
	}

	// Update is called once per frame
	public void Update()
	{
		if(CheckGuiRaycastObjects())
		{
			ShowPopupArea();
		}
		else
		{
			HidePopupArea();
		}
	}

	public void OnDisable()
	{
		// A hide interrupted by disabling would leave the panels visible, so they are deactivated
		// here directly.
		if(m_IsHidding)
		{
			m_IsHidding = false;
			if(m_PopupArea && m_PopupBk)
			{
				m_PopupArea.SetActive(false);
				m_PopupBk.SetActive(false);
			}
		}
	}

	public override void Handle_Common_OnEnable()
	{
		if (null != m_EventEnablePopupArea) m_EventEnablePopupArea.Invoke();
	}
	public override void Handle_Common_OnDisable()
	{
		if (null != m_EventDisablePopupArea) m_EventDisablePopupArea.Invoke();
	}

	private bool CheckGuiRaycastObjects()
	{
		bool bIn = false;
		if(m_show < 0) return false;
		// The pointer is placed at the screen centre, so the hit test follows where the view is
		// aimed.
		var pointer = new PointerEventData(EventSystem.current);
		pointer.position = new Vector2(0.5f*Screen.width, 0.5f*Screen.height);
		
		var raycastResults = new List<RaycastResult>();
		m_Ray.Raycast(pointer, raycastResults);
		if (raycastResults.Count > 0)
		{
			// The first matching name in the raycast result order decides the outcome; only
			// "PopupArea" marks m_inPopupArea.
			foreach(var go in raycastResults)
			{
				if(go.gameObject.name == "PopupArea")
				{
					m_inPopupArea = 1;
					bIn = true;
					break;
				}
				else if(go.gameObject.name == "PopupBK")
				{
					bIn = true;
					break;
				}
			}
		}
		return bIn;
	}
	
	
	public void ShowPopupArea()
	{
		if (m_show != 1)
		{
			// Stops the hide fade first so it cannot deactivate the panels after this fade-in
			// begins. The guard keeps repeated Update calls from restarting the show.
			StopCoroutine("_HidePopupArea");
			StartCoroutine("_ShowPopupArea");
			if (m_EventShowPopupArea != null) m_EventShowPopupArea.Invoke();
			m_show = 1;
		}
	}
	public void HidePopupArea(bool close = false)
	{
		if(m_show == 1)
		{
			StopCoroutine("_ShowPopupArea");
			StartCoroutine("_HidePopupArea");
			if (m_EventHidePopupArea != null) m_EventHidePopupArea.Invoke();
			// With close true, m_show drops straight to -1, so gaze cannot reopen the popup during
			// the fade. With false it becomes 0 and gaze can.
			m_inPopupArea = close ? -1 : 0;
			m_show = m_inPopupArea;
		}
	}

	public void SetSelected(int index)
	{
		// When m_SpriteArray or m_StringArray is non-empty, index is used into it directly, so it
		// must be in range for each non-empty array.
		m_index = index;
		if(m_BtnArray.Length > 0)
		{
			int i = 0;
			foreach(var go in m_BtnArray)
			{
				var btn = go.GetComponent<BtnAnim2>();
				if(btn)btn.SetColor(i == index ? m_colorLight : m_colorNormal);
				i++;
			}
		}

		if(m_SpriteArray.Length > 0)
		{
			UnityEngine.UI.Button btn = m_BtnArea.GetComponent<UnityEngine.UI.Button>();
			if(btn)btn.image.sprite = m_SpriteArray[index];
		}

		if(m_StringArray.Length > 0)
		{
			var btn = m_BtnArea.GetComponent<BtnAnim2>();
			if(btn)btn.SetText(m_StringArray[index]);
		}
	}

	public void SetDisabled(int index, bool disabled)
	{
		if(index < m_BtnArray.Length)
		{
			var btn = m_BtnArray[index].GetComponent<BtnAnim2>();
			if(btn)
			{
				// A disabled button is grey; re-enabling restores the highlight if it is the
				// selected one, otherwise the normal colour.
				btn.SetColor(disabled ? m_colorDisabled : (m_index == index ? m_colorLight : m_colorNormal));
				btn.disabled(disabled);
			}
		}
	}
	
	IEnumerator _ShowPopupArea()
	{
		m_IsHidding = false;
		if(m_PopupAreaColorCtrl != null)
		{
			// Alpha is zeroed before activation so the panels appear transparent and fade to
			// opaque over 0.1 s.
			m_PopupAreaColorCtrl.SetAllAlpha(0.0f);
		}
		if(m_PopupArea && m_PopupBk)
		{
			m_PopupArea.SetActive(true);
			m_PopupBk.SetActive(true);
		}
		if(m_PopupAreaColorCtrl)
		{
			yield return m_PopupAreaColorCtrl.WaitForAlphaAnimationDone(0.0f, 1.0f, 0.1f);
		}
	}
	IEnumerator _HidePopupArea()
	{
		m_IsHidding = true;
		if(m_PopupAreaColorCtrl)
		{
			m_PopupAreaColorCtrl.SetAllAlpha(1.0f);
			yield return m_PopupAreaColorCtrl.WaitForAlphaAnimationDone(1.0f, 0.0f, 0.1f);
		}
		if(m_PopupArea && m_PopupBk)
		{
			m_PopupArea.SetActive(false);
			m_PopupBk.SetActive(false);
		}
		// Only after the fade and deactivation does the state return to fully hidden (-1), which
		// turns the gaze check off again.
		m_IsHidding = false;
		m_inPopupArea = -1;
		m_show = -1;
	}
}
