/*
 * Offline alert panel. On enable it calls disabled(true), applies module-specific alpha and raises
 * m_EventEnable. On disable it raises m_EventDisable and then undoes the alpha.
 */
using UnityEngine;
using UnityEngine.Events;

public class OfflineAlertArea : Teleport {

	public BtnColorCtrl m_LightAndDark;

	public UnityEvent m_EventEnable;
	public UnityEvent m_EventDisable;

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

	private void Init()
	{
		m_Image = GetComponent<BtnColorCtrl>();
		// For 360 video, its own image is hidden and m_LightAndDark shows at half alpha until
		// UnInit sets it to 0; plain video changes nothing.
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
}
