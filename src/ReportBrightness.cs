/*
 * Reports brightness panel events, with the key set and extra fields chosen by the scene that
 * VRPresenter's scene switcher reports as active. Title, URL and video details are read from
 * Snapshot at call time, so that state must already describe the current page or video. Each
 * dictionary goes out under the shared use-data command through DataReport's dictionary overload.
 */
using System.Collections.Generic;

public class ReportBrightness : DataReport
{

    static int m_cmdUseData = ReportParam.cmdUseData;
    static string m_cmdTitle = "1";         //片源标题
    static string m_cmdUrl = "2";           //片源url
    static string m_cmdVideoId = "4";       //片源id
    static string m_cmdModule = "207";      //模块ID
    static string m_cmdCategory = "211";    //标签名
    //用户亮度调节点击类型，1：快进快退，2：明暗度调节，3：音量调节, 4：暂停/播放
    static string m_cmdBrightnessClick_main = "213";
    static string m_cmdBrightnessClick_web = "225";
    static string m_cmdBrightnessClick_video = "262";
    //明暗度数值
    static string m_cmdBrightness_main = "215";
    static string m_cmdBrightness_web = "230";
    static string m_cmdBrightness_video = "275";

    //亮度调节点击
    public static void ReportClick()
    {
        // For a scene outside the three cases the dictionary stays empty, and the report is still
        // sent as "{}".
        Dictionary<string, object> dic = new Dictionary<string, object>();
        switch (VRPresenter.Instance.mSceneSwitcher.GetCurrentScene())
        {
            case SceneSwitcher.SceneEnum.EnMainScene:
                {
                    // The value 2 is the brightness entry of the click-type list above, and it is
                    // the same under each scene's key.
                    dic.Add(m_cmdBrightnessClick_main, 2);
                } break;
            case SceneSwitcher.SceneEnum.EnWebScene:
                {
                    dic.Add(m_cmdBrightnessClick_web, 2);
                    dic.Add(m_cmdTitle, Snapshot.WebpageInfo.mWebpageTitle);
                    dic.Add(m_cmdUrl, Snapshot.WebpageInfo.mWebpageUrl);

                } break;
            case SceneSwitcher.SceneEnum.EnIMaxScene:
                {
                    dic.Add(m_cmdBrightnessClick_video, 2);
                    dic.Add(m_cmdTitle, Snapshot.VideoInfo.mVideoTitle);
                    dic.Add(m_cmdVideoId, Snapshot.VideoInfo.mVideoID);
                    // The module is cast to int so it takes the int branch of the type switch; a
                    // boxed enum would be written as "error".
                    dic.Add(m_cmdModule, (int)Snapshot.VideoInfo.mModule);
                    dic.Add(m_cmdCategory, Snapshot.VideoInfo.mCategory);
                } break;
        }
        Report(m_cmdUseData, dic);
    }

    /// <summary>
    /// Routes the final brightness value to the matching per-scene method; any other scene sends
    /// nothing.
    /// </summary>
    public static void ReportFinish(int value)
    {
        switch (VRPresenter.Instance.mSceneSwitcher.GetCurrentScene())
        {
            case SceneSwitcher.SceneEnum.EnMainScene:
                ReportFinish_Main(value);
                break;
            case SceneSwitcher.SceneEnum.EnWebScene:
                ReportFinish_Web(value);
                break;
            case SceneSwitcher.SceneEnum.EnIMaxScene:
                ReportFinish_Video(value);
                break;
        }
    }

    //亮度调节值完成
    public static void ReportFinish_Main(int value)
    {
        // The main-scene report takes its module id from the video snapshot, the same field the
        // video report uses.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdBrightness_main, value);
        dic.Add(m_cmdModule, (int)Snapshot.VideoInfo.mModule);
        Report(m_cmdUseData, dic);
    }

    public static void ReportFinish_Web(int value)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdBrightness_web, value);
        dic.Add(m_cmdTitle, Snapshot.WebpageInfo.mWebpageTitle);
        dic.Add(m_cmdUrl, Snapshot.WebpageInfo.mWebpageUrl);
        Report(m_cmdUseData, dic);
    }

    public static void ReportFinish_Video(int value)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdBrightness_video, value);
        dic.Add(m_cmdTitle, Snapshot.VideoInfo.mVideoTitle);
        dic.Add(m_cmdVideoId, Snapshot.VideoInfo.mVideoID);
        dic.Add(m_cmdModule, (int)Snapshot.VideoInfo.mModule);
        dic.Add(m_cmdCategory, Snapshot.VideoInfo.mCategory);
        Report(m_cmdUseData, dic);
    }
}
