/*
 * Drives a voice input window. OnShowVoiceInputWnd starts online listening, shows the canvas and
 * begins a periodic silence check, and VoiceInfo events then update the status and input texts.
 * End of input or silence schedules Quit one second later, and Quit ends listening, hides and
 * resets the window, and cancels every pending Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class VoiceInputPresenter : MonoBehaviour
{
    public Text mInputText;
    public Text mStatusText;
    public Canvas mVoiceCanvas;

    void Start()
    {
        if( VRPresenter.Instance.voiceInterface != null )
        {
            VRPresenter.Instance.voiceInterface.OnHandleVoice += EHandleVoiceCtrlInfo;
        }
    }

    void OnDestroy()
    {
        if( VRPresenter.Instance.voiceInterface != null )
        {
            VRPresenter.Instance.voiceInterface.OnHandleVoice -= EHandleVoiceCtrlInfo;
        }
    }

    const int mCountDownTime = 5;

    /// <summary>
    /// CheckTimeOut runs once now, then after 0.5 s and every 20 s after that, until Quit's
    /// CancelInvoke stops it.
    /// </summary>
    public void OnShowVoiceInputWnd()
    {
        // listen online
        if( VRPresenter.Instance.voiceInterface != null )
        {
            VRPresenter.Instance.voiceInterface.StartOnlineListening();
        }

        // show voice window
        if( mVoiceCanvas != null )
        {
            mVoiceCanvas.gameObject.SetActive( true );
        }

        // check timeout out timer
        CheckTimeOut();
        InvokeRepeating( "CheckTimeOut", 0.5f, 20.0f );
    }

    /// <summary>
    /// Every event, volume included, passes its str on. TrySetInputString skips empty text, so
    /// events without text keep the last shown result.
    /// </summary>
    public void EHandleVoiceCtrlInfo( System.Object sender, VoiceInfo args )
    {
        if( args.voice == VoiceInfo.EVoiceType.ListenStart )
        {
            SetStatusText( "开始" );
        }
        else if( args.voice == VoiceInfo.EVoiceType.ListenEnd )
        {
            SetStatusText( "结束退出" );
            CloseVoiceInputWnd();
        }
        else if( args.voice == VoiceInfo.EVoiceType.ListenWave )
        {
            // nothing to do
        }
        else if( args.voice == VoiceInfo.EVoiceType.ListenNoSound )
        {
            SetStatusText( "无声音退出" );
            CloseVoiceInputWnd();
        }

        TrySetInputString( args.str );
        // send result immediately
        SendInputResult();
    }

    /// <summary>
    /// Both end and silence schedule a Quit; whichever runs first cancels the other through
    /// CancelInvoke.
    /// </summary>
    void CloseVoiceInputWnd()
    {
        Invoke( "Quit", 1.0f );
    }

    void SendInputResult()
    {
    }

    void SetStatusText( string text )
    {
        if( mStatusText != null )
        {
            mStatusText.text = text;
        }
    }

    /// <summary>
    /// Show the recognised text when there is any.
    /// </summary>
    /// <param name="text"></param>
    void TrySetInputString( string text )
    {
        if( ( mInputText != null ) && !string.IsNullOrEmpty( text ) )
        {
            mInputText.text = text;
        }
    }

    void CheckTimeOut()
    {
        if( VRPresenter.Instance.voiceInterface != null )
        {
            VRPresenter.Instance.voiceInterface.CheckSilence( mCountDownTime );
        }
    }

    void Quit()
    {
        // Listening ends here, not at the end of voice input, so the result the engine sends
        // after ListenEnd still falls in the session.
        if( VRPresenter.Instance.voiceInterface != null )
        {
            VRPresenter.Instance.voiceInterface.QuitListening();
        }

        if( mVoiceCanvas != null )
        {
            mVoiceCanvas.gameObject.SetActive( false );
        }

        if( mInputText!=null )
        {
            mInputText.text = string.Empty;
        }

        if( mStatusText != null )
        {
            mStatusText.text = "开始";
        }

        // Also stops the repeating CheckTimeOut that was started when the window opened.
        CancelInvoke();
    }
}
