/*
 * Distance settings panel. On enable it loads the saved index, shows it without firing events and
 * calls disabled(true) on the listed Teleports. Clicks update the index and move content. On
 * disable it reverses the Teleports, then saves, persists and reports the index.
 */
using UnityEngine;
using UnityEngine.Events;

public class DistanceArea : Teleport 
{
	public DistanceCtrl m_DistanceCtrl;
	public DisImageCtrl m_DisImageCtr;
	public Teleport[] m_DisabledArr;

	public UnityEvent m_EventEnable;
	public UnityEvent m_EventDisable;

	private int m_DistanceIndex;

	void Start () 
	{
		m_DisImageCtr.m_EventClickDistance += OnClickDistance;		
    }

	void OnEnable()
	{
		disabled(true);
		m_DistanceIndex = Snapshot.CommonInfo.mDistanceIndex;
		// Passing false avoids calling OnClickDistance, so content is not moved again on enable.
		m_DisImageCtr.SetDistance(m_DistanceIndex, false);
		if (m_EventEnable != null)
		{
			m_EventEnable.Invoke();
		}
        if(m_DisabledArr.Length > 0)
        {
	        foreach(Teleport tp in m_DisabledArr)
	        {
	        	tp.disabled(true);
	        }
        }
	}

	void OnDisable()
	{
		if(m_DisabledArr.Length > 0)
		{
			foreach(Teleport tp in m_DisabledArr)
			{
				tp.disabled(false);
			}
		}

		if (m_EventDisable != null)
		{
			m_EventDisable.Invoke();
		}

		// Saving happens only here, so the last clicked index is kept however the panel closes.
		Snapshot.CommonInfo.mDistanceIndex = m_DistanceIndex;
        PresenterCall2D.setPreferenceSettingData(0,m_DistanceIndex.ToString()) ;
		ReportDistance.ReportFinish(m_DistanceIndex);
	}

	void Update () 
	{
	}

	//OnClickDistance
	public void OnClickDistance(int index)
	{
		m_DistanceIndex = index;
		m_DistanceCtrl.SetDistance(index);
	}

	public void OnClickFinish()
	{
		gameObject.SetActive(false);
	}
}
