/*
 * Search input bar that shows the shared Snapshot input text and handles requests to set that text
 * or to show or hide its gaze target. The voice button reports the call origin and asks the
 * presenter to open voice search.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputBar : CommonPresenter<EInputBarAction> 
{
	Text mInputText;
	Teleport mTeleport;

	public override void Handle_Common_Start ()
	{
		mInputText = GetComponentInChildren<Text>();
		mTeleport = GetComponentInChildren<Teleport>();
		if (mInputText)
		{
			mInputText.text = Snapshot.CommonInfo.mInputText;
		}
	}

	public override void Handle_CommonRequest (object sender, Request<EInputBarAction> req)
	{
		switch(req.action)
		{
		case EInputBarAction.SetText:
		{
			// SetText requests are expected to be Request<EInputBarAction, string>, because this
			// cast depends on it.
			Request<EInputBarAction, string> reqs = (Request<EInputBarAction, string>)req;
			SetInputText(reqs.data);
			break;	
		}
		case EInputBarAction.Show:
		{
			if(mTeleport)
			{
				// Show and Hide toggle the first child Teleport's object, not the bar itself.
				mTeleport.gameObject.SetActive(true);
			}
			break;	
		}
		case EInputBarAction.Hide:
		{
			if(mTeleport)
			{
				mTeleport.gameObject.SetActive(false);
			}
			break;	
		}
		default:
		{
			break;
		}
		}
	}

	public void OnVoiceClick()
	{
		ReportVoiceHelper.VoiceReport (ReportVoiceHelper.ENVoiceKey.callOrgin, 
			(int)ReportVoiceHelper.ENCallOriginSubKey.webSceneSearch, new string[]{});
		Request<EVoiceAction> reqs = new Request<EVoiceAction > (EVoiceAction.ShowSearch);
		VRPresenter.Instance.Request (reqs);
	}

	public void SetInputText(string text)
	{
		// Snapshot is written even without a Text, so the text persists and Handle_Common_Start
		// shows it when a bar starts.
		Snapshot.CommonInfo.mInputText = text;
		if (mInputText)
		{
			mInputText.text = text;
		}
	}
}
