/*
 * Reports the final viewing-distance setting, but only for the web and IMax video scenes; other
 * scenes send nothing. Keys follow the same per-scene scheme as the brightness reporter. The raw
 * setting index goes through GetValue before sending. The payload is completed with page or video
 * details read from Snapshot when the call is made.
 */
using System.Collections.Generic;

public class ReportDistance : DataReport
{

    static int m_cmdUseData = ReportParam.cmdUseData;
    static string m_cmdTitle = "1";         //片源标题
    static string m_cmdUrl = "2";           //片源url
    static string m_cmdVideoId = "4";       //片源id
    static string m_cmdModule = "207";      //模块ID
    static string m_cmdCategory = "211";    //标签名

    static string m_cmdDistance_web = "231";
    static string m_cmdDistance_video = "276";


    public static void ReportFinish(int value)
    {
        switch (VRPresenter.Instance.mSceneSwitcher.GetCurrentScene())
        {
            case SceneSwitcher.SceneEnum.EnWebScene:
                ReportFinish_Web(value);
                break;
            case SceneSwitcher.SceneEnum.EnIMaxScene:
                ReportFinish_Video(value);
                break;
        }
    }

    public static void ReportFinish_Web(int value)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdDistance_web, GetValue(value));
        dic.Add(m_cmdTitle, Snapshot.WebpageInfo.mWebpageTitle);
        dic.Add(m_cmdUrl, Snapshot.WebpageInfo.mWebpageUrl);
        Report(m_cmdUseData, dic);
    }

    public static void ReportFinish_Video(int value)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdDistance_video, GetValue(value));
        dic.Add(m_cmdTitle, Snapshot.VideoInfo.mVideoTitle);
        dic.Add(m_cmdVideoId, Snapshot.VideoInfo.mVideoID);
        // Cast to int so the module passes the int branch of the type switch instead of becoming
        // "error".
        dic.Add(m_cmdModule, (int)Snapshot.VideoInfo.mModule);
        dic.Add(m_cmdCategory, Snapshot.VideoInfo.mCategory);
        Report(m_cmdUseData, dic);
    }

    /// <summary>
    /// Maps a setting index to the reported value: 0 gives 80, 1 gives 100 and 2 gives 120. Any
    /// other index, such as -1 or 3, keeps the starting 100.
    /// </summary>
    public static int GetValue(int value)
    {
        int enValue = 100;
        switch (value)
        {
            case 0:
                enValue = 80;
                break;
            case 1:
                enValue = 100;
                break;
            case 2:
                enValue = 120;
                break;
        }
        return enValue;
    }
}
