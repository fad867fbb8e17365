/// <summary>
/// Turns a parsed VoiceInfo into presenter requests. SendRequest looks only at subject and action,
/// not command: View with Reset, Bright with Increase or Decrease, and Mainscene with Return,
/// Decrease or Increase each build one typed Request and pass it to VRPresenter.Instance. Every
/// other pair is ignored, so a Pure result from VoiceCmdParser with a Mainscene subject is handled
/// like a Mainscene command. SendRequestCmdV0 instead switches on command alone and returns on
/// null. For Bright, View and Volumn it first calls ReportVoiceHelper.VoiceReport, then requests
/// the matching show or reset action; other commands do nothing.
/// </summary>
public class VoiceCmdRequestSender 
{
	
	public VoiceCmdRequestSender ()
	{
		
	}

    public void SendRequest(VoiceInfo args)
    {
        if (args.subject == VoiceInfo.ESubject.View)
        {
            if (args.action == VoiceInfo.EAction.Reset)
            {
                SendReset();
            }
        }
        else if (args.subject == VoiceInfo.ESubject.Bright)
        {
            if (args.action == VoiceInfo.EAction.Increase)
            {
                SendBrightIncrease();
            }
            else if (args.action == VoiceInfo.EAction.Decrease)
            {
                SendBrightDecrease();
            }
        }
        else if (args.subject == VoiceInfo.ESubject.Mainscene)
        {
            if (args.action == VoiceInfo.EAction.Return)
            {
                SendMainSceneReturn();
            }
            else if (args.action == VoiceInfo.EAction.Decrease)
            {
                SendMainScenePagePrev();
            }
            else if (args.action == VoiceInfo.EAction.Increase)
            {
                SendMainScenePageNext();
            }
        }
    }

    void SendReset()
    {
        Request<EResetAction> request = new Request<EResetAction>(EResetAction.ResetWorld);
        VRPresenter.Instance.Request(request);
    }

    void SendBrightIncrease()
    {
        Request<EBrightAction> request = new Request<EBrightAction>(EBrightAction.IncreaseBright);
        VRPresenter.Instance.Request(request);
    }

    void SendBrightDecrease()
    {
        Request<EBrightAction> request = new Request<EBrightAction>(EBrightAction.DecreaseBright);
        VRPresenter.Instance.Request(request);
    }

    void SendMainSceneReturn()
    {
        Request<ECommonAction> request = new Request<ECommonAction>(ECommonAction.ReturnHome);
        VRPresenter.Instance.Request(request);
    }

    void SendMainScenePageNext()
    {
        Request<EMainSceneAction> request = new Request<EMainSceneAction>(EMainSceneAction.RequestPageFlip);
        VRPresenter.Instance.Request(request);
    }

    void SendMainScenePagePrev()
    {
        Request<EMainSceneAction> request = new Request<EMainSceneAction>(EMainSceneAction.RequestPageFlip);
        VRPresenter.Instance.Request(request);
    }

    // 兼容v0版本语音逻辑
    public void SendRequestCmdV0(VoiceInfo args)
    {
        if(args == null)
        {
            return;
        }

        switch (args.command)
        {
            case VoiceInfo.ECmdType.Bright:
                //亮度
                ReportVoiceHelper.VoiceReport(ReportVoiceHelper.ENVoiceKey.brightnessAdjuster, (int)ReportVoiceHelper.ENBrightnessAdjusterSubKey.brightnessAdjuster);
                Request<EBrightAction> brightRequest = new Request<EBrightAction>(EBrightAction.ShowBright);
                VRPresenter.Instance.Request(brightRequest);
                break;

            case VoiceInfo.ECmdType.View:
                ReportVoiceHelper.VoiceReport(ReportVoiceHelper.ENVoiceKey.viewAdjuster, (int)ReportVoiceHelper.ENViewAdjusterSubKey.viewAdjuster);
                Request<EResetAction> viewRequest = new Request<EResetAction>(EResetAction.VoiceShowReset);
                VRPresenter.Instance.Request(viewRequest);
                break;

            case VoiceInfo.ECmdType.Volumn:
                ReportVoiceHelper.VoiceReport(ReportVoiceHelper.ENVoiceKey.voiceAdjuster, (int)ReportVoiceHelper.ENVoiceAdjusterSubKey.voiceAdjuster);
                Request<EVolumeAction> volumeRequest = new Request<EVolumeAction>(EVolumeAction.ShowVolume);
                VRPresenter.Instance.Request(volumeRequest);
                break;
        }
    }
}
