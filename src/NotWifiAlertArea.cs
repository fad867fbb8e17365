/*
 * Alert panel with yes and no choices. Enabling it calls disabled(true), sets alphas by module and
 * raises the enable event. Either answer raises its own event and closes the panel, which raises
 * the disable event and undoes the alpha setup.
 */
using UnityEngine;
using UnityEngine.Events;

public class NotWifiAlertArea : Teleport {

	public UnityEvent m_EventEnable;
	public UnityEvent m_EventDisable;

	public UnityEvent m_EventClickYes;
	public UnityEvent m_EventClickNo;
	public BtnColorCtrl m_LightAndDark;
	
	private BtnColorCtrl m_Image;

	public ReportPlayerScene.MODULE m_Module = ReportPlayerScene.MODULE.MODULE_VIDEO;

	void Start () 
	{
    }

	void Update () 
	{

	}

	void OnEnable()
	{
		disabled(true);
		Init();
		if (m_EventEnable != null)
		{
			m_EventEnable.Invoke();
		}
	}

	void OnDisable()
	{
		if (m_EventDisable != null)
		{
			m_EventDisable.Invoke();
		}
		UnInit();
	}

	public void OnClickYes()
	{
		SetSettings(true);
		if (m_EventClickYes != null)
		{
			m_EventClickYes.Invoke();
		}
		// Closing triggers OnDisable, so the disable event fires after the click event.
		gameObject.SetActive(false);
	}

	public void OnClickNo()
	{
		SetSettings(false);
		if (m_EventClickNo != null)
		{
			m_EventClickNo.Invoke();
		}
		gameObject.SetActive(false);
	}

	private void Init()
	{
		m_Image = GetComponent<BtnColorCtrl>();
		// Only the 360-video module changes alpha: its own image is hidden and m_LightAndDark goes
		// to half, then UnInit returns it to 0. That case needs a BtnColorCtrl on this object.
		if (m_Module == ReportPlayerScene.MODULE.MODULE_VIDEO)
		{
		}
		else if (m_Module == ReportPlayerScene.MODULE.MODULE_360VIDEO)
		{
			m_Image.SetAllAlpha(0.0f);
			if (m_LightAndDark)
			{
				m_LightAndDark.SetAllAlpha(0.5f);
			}
		}
	}

	private void UnInit()
	{
		if (m_Module == ReportPlayerScene.MODULE.MODULE_VIDEO)
		{
		}
		else if (m_Module == ReportPlayerScene.MODULE.MODULE_360VIDEO)
		{
			if (m_LightAndDark)
			{
				m_LightAndDark.SetAllAlpha(0f);
			}
		}
	}

	private void SetSettings(bool setting)
	{
	}
}
