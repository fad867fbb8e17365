/*
 * Shows and hides the voice sphere, voice area, search area and tips area among its children in
 * response to EVoiceAction requests. It may also show the tips area a few seconds after start.
 * mCanShowTips is false while the voice or search area is showing, which keeps the delayed tips
 * from appearing over them.
 */
using UnityEngine;
using System.Collections;

public class VoicePresenter : CommonPresenter<EVoiceAction>
{

    VoiceSphere mVoiceSphere;
    VoiceArea mVoiceArea;
    VoiceSearchArea mVoiceSearchArea;
    VoiceTipsArea mVoiceTipsArea;
    bool mCanShowTips = true;

    /// <summary>
    /// All four areas must exist under this object, active or not, since they are used without null
    /// checks; each one starts hidden.
    /// </summary>
    public override void Handle_Common_Start()
    {
        mVoiceSphere = GetComponentInChildren<VoiceSphere>( true );
        mVoiceArea = GetComponentInChildren<VoiceArea>( true );
        mVoiceSearchArea = GetComponentInChildren<VoiceSearchArea>( true );
        mVoiceTipsArea = GetComponentInChildren<VoiceTipsArea>( true );

        mVoiceSphere.SetActive( false );
        mVoiceArea.SetActive( false );
        mVoiceSearchArea.SetActive( false );
        mVoiceTipsArea.SetActive( false );

        CheckTips();
    }

    public override void Handle_CommonRequest( System.Object sender,  Request<EVoiceAction> req)
    {
        switch ( req.action )
        {
            case EVoiceAction.ShowVoice:
                mVoiceSphere.SetActive( true );
                mVoiceArea.SetActive( true );
                mCanShowTips = false;
                break;
            case EVoiceAction.HideVoice:
                mVoiceArea.SetActive( false );
                mVoiceSphere.SetActive( false );
                mCanShowTips = true;
                break;
            case EVoiceAction.ShowSearch:
                mVoiceSearchArea.SetActive( true );
                mVoiceSphere.SetActive( false );
                mCanShowTips = false;
                break;
            case EVoiceAction.HideSearch:
                mVoiceSphere.SetActive( false );
                mVoiceSearchArea.SetActive( false );
                mCanShowTips = true;
                break;
            case EVoiceAction.ShowTips:
                mVoiceTipsArea.SetActive( true );
                break;
            case EVoiceAction.HideTips:
                mVoiceTipsArea.SetActive( false );
                break;
        }
    }

    public override void Handle_Common_UnInit()
    {
        // Stopping by name matches the string form of StartCoroutine used in CheckTips.
        StopCoroutine( "ShowTips" );
    }

    /// <summary>
    /// Tips are scheduled three seconds out only when the stored date differs from today's yyyyMMdd
    /// string and fewer than two tips have been counted. This class reads both keys but does not
    /// write them.
    /// </summary>
    void CheckTips()
    {
        int tipsCount = PlayerPrefs.GetInt( "VoiceTipsCount", 0 );
        string tipsDate = PlayerPrefs.GetString( "VoiceTipsDate", string.Empty );
        string currDate = System.DateTime.Now.ToString( "yyyyMMdd" );

        if ( tipsDate != currDate && tipsCount < 2 )
        {
            StartCoroutine( "ShowTips", 3 );
        }
    }

    IEnumerator ShowTips( int seconds )
    {
        yield return new WaitForSeconds( seconds );
        // The flag is checked after the wait, so opening voice or search in the meantime cancels
        // the tip.
        if ( mCanShowTips && mVoiceTipsArea )
            mVoiceTipsArea.SetActive( true );
    }

	
}
