/*
 * Subscribes to the voice interface's OnHandleVoice for its lifetime. It keeps a text summary of
 * the last non-volume VoiceInfo in strInfo and the last non-empty recognised string in strName.
 */
using UnityEngine;

/// <summary>
/// Voice ctrl info.
/// </summary>
public class VoiceCtrlInfo : MonoBehaviour {
	private bool bInfoEnabled = EnviroParam.bShowCtrlInfo;
	private VoiceInfo mInfo = new VoiceInfo(); 
	private string strInfo = string.Empty;
    private string strName = string.Empty;
	
	void Start() {
        if (VRPresenter.Instance.voiceInterface != null)
        {
            VRPresenter.Instance.voiceInterface.OnHandleVoice += EHandleVoiceCtrlInfo;
        }
    }
	
	void OnDestroy ()
	{
        if (VRPresenter.Instance.voiceInterface != null)
        {
            VRPresenter.Instance.voiceInterface.OnHandleVoice -= EHandleVoiceCtrlInfo;
        }

    }
	
	public void EHandleVoiceCtrlInfo(object sender, VoiceInfo args) {
        mInfo = args;

        // ignore volume wave
        if ( mInfo.voice != VoiceInfo.EVoiceType.ListenWave )
        {
            strInfo = mInfo.voice + " cmd: " + mInfo.command + " subject: " + mInfo.subject
            + " action: " + mInfo.action + " value: " + mInfo.value+"string: "+mInfo.str;

            // Events with no text leave the last recognised name in place.
            if( !string.IsNullOrEmpty( mInfo.str ) )
                strName = mInfo.str;
        }
    }// EHandleVoiceCtrlInfo
}
