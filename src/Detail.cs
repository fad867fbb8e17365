using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shows one video's details; formatting runs on enable, and in ShowDetail when already shown.
/// </summary>
public class Detail : CommonBehaviour {

	public UnityEvent m_EventEnable;
	public UnityEvent m_EventDisable;
	
	private VideoInfo mVideoInfo;
	private DetailFormat m_DetailFormat;
	
	public void ShowDetail(VideoInfo info)
	{
		mVideoInfo = info;
		// Already shown: no enable event follows, so the new info is formatted here.
		if (gameObject.activeInHierarchy && m_DetailFormat)
		{
			m_DetailFormat.Format(mVideoInfo);
		}
		gameObject.SetActive(true);
	}
	
	public void HideDetail()
	{
		gameObject.SetActive(false);
	}

	public override void Handle_Common_Init ()
	{
		m_DetailFormat = GetComponent<DetailFormat>();
	}

	public override void Handle_Common_OnEnable ()
	{
		// When reactivated by other means, the last info passed in is formatted again.
		if (m_DetailFormat)
		{
			m_DetailFormat.Format(mVideoInfo);
		}
		if (m_EventEnable != null){
			m_EventEnable.Invoke();
		}
	}

	public override void Handle_Common_OnDisable ()
	{
		if (m_EventDisable != null)
		{
			m_EventDisable.Invoke();
		}
	}
}
