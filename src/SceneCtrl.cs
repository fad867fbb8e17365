/*
 * Button handlers that send requests through VRPresenter: return home, reset (typed CLICK, so
 * ResetPresenter reports a start), brightness and voice. The voice handler first reports the call.
 * Disabling the component requests that voice tips be hidden.
 */
using UnityEngine;

public class SceneCtrl : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void ClickReturnBackBtn()
	{
		Request<ECommonAction> request = new Request<ECommonAction> (ECommonAction.ReturnHome);
    	VRPresenter.Instance.Request (request);
	}

	public void ClickResetBtn()
	{
		Request<EResetAction, ReportReset.TYPE> request = new Request<EResetAction, ReportReset.TYPE> (EResetAction.ShowReset, ReportReset.TYPE.CLICK);
		VRPresenter.Instance.Request (request);
	}

	public void ClickBrightnessBtn()
	{
		Request<EBrightAction> request = new Request<EBrightAction> (EBrightAction.ShowBright);
		VRPresenter.Instance.Request (request);
	}
	public void ClickVoiceBtn()
	{
		 
		ReportVoiceHelper.VoiceReport(ReportVoiceHelper.ENVoiceKey.callOrgin,1) ;
		Request<EVoiceAction> request = new Request<EVoiceAction> (EVoiceAction.ShowVoice);
		VRPresenter.Instance.Request (request);
	}

	void OnDisable()
	{
		Request<EVoiceAction> request = new Request<EVoiceAction> (EVoiceAction.HideTips);
		VRPresenter.Instance.Request (request);
	}
}
