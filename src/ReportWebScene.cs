using System.Collections.Generic;

/// <summary>
/// Web scene events. Keys 221 to 240 are the web scene's, as 201 to 215 are the main scene's and
/// 261 to 280 the player's; 221 is sent by ReportSysBtn, and 225 (brightness 2, reset 3), 229,
/// 230 and 231 by ReportBrightness, ReportReset and ReportDistance. Runtime states follow the
/// player's 5001 to 5004. Key 1 carries the page title and key 2 its url; click events take both
/// from Snapshot.WebpageInfo, the page shown at the time of the click.
/// </summary>
public class ReportWebScene : DataReport
{
    static int m_cmdUseData = ReportParam.cmdUseData;
    static int m_cmdUseTime = ReportParam.cmdUseTime;

    static string m_cmdEnterScene = "222";          //进入网页浏览界面
    static string m_cmdClickForward = "223";        //点击前进
    static string m_cmdClickBackward = "224";       //点击后退
    /// <summary>
    /// Shared with brightness (2) and reset (3), as 213 in the main scene and 262 in the player;
    /// 1 is return home.
    /// </summary>
    static string m_cmdClickCtrl = "225";           //点击调节按钮
    static string m_cmdClickRefresh = "226";        //点击刷新
    static string m_cmdClickPageZoom = "227";       //点击网页缩放，值为缩放档位 1/2/3
    static string m_cmdClickPageDown = "228";       //点击下翻页
    static string m_cmdPageUpOrDown = "232";        //连续翻页，1：上翻，2：下翻
    static string m_cmdPageUpOrDownDistance = "233";//连续翻页的距离（像素）
    static string m_cmdClickPlay = "234";           //网页视频播放/暂停，1：暂停，2：播放
    static string m_cmdClickVolume = "235";         //点击声音调节
    static string m_cmdClickExitFullScreen = "236"; //点击退出全屏
    /// <summary>
    /// 1 means the scene closed because of a scene switch, 2 that it did not (paused or left
    /// otherwise), as 208 and 264.
    /// </summary>
    static string m_cmdFinish = "237";              //退出网页浏览界面，1：切换场景，2：非切换场景
    static string m_cmdXbaseDuration = "238";       //网页停留时长（秒）
    static string m_cmdVideoDuration = "239";       //网页视频播放时长（秒）
    static string m_cmdLoadInfo = "240";            //网页加载信息，值为加载类型，"1"：查询

    //网页运行状态
    static string m_cmdErrorCode = "5005";          //网页加载错误码
    static string m_cmdErrorType = "5006";          //错误所属类型（网页或视频），未区分时为空

    static string m_cmdTitle = "1";
    static string m_cmdUrl = "2";

    //网页浏览时长
    static string m_cmdUseTime_Time = "4";
    static string m_cmdUseTime_Type = "5";
    static string m_cmdUseTime_Title = "6";
    static string m_cmdUseTime_Url = "7";
    /// <summary>
    /// Use-time type of the web scene: the main scene sends 1, pictures 3, videos 4 and 5.
    /// </summary>
    static int m_useTimeTypeWeb = 2;

    public static void ReportEnterWebPageScene(string title, string url)
    {
        Report(m_cmdUseData, PageEvent(m_cmdEnterScene, 1, title, url));
    }

    public static void ReportForwardClick()
    {
        ReportCurrentPage(m_cmdClickForward, 1);
    }

    public static void ReportBackwardClick()
    {
        ReportCurrentPage(m_cmdClickBackward, 1);
    }

    public static void ReportRefreshClick()
    {
        ReportCurrentPage(m_cmdClickRefresh, 1);
    }

    public static void ReportReturnHomeClick()
    {
        ReportCurrentPage(m_cmdClickCtrl, 1);
    }

    public static void ReportPageZoomBtnClick(int zoom)
    {
        ReportCurrentPage(m_cmdClickPageZoom, zoom);
    }

    public static void ReportPageDownClick()
    {
        ReportCurrentPage(m_cmdClickPageDown, 1);
    }

    /// <summary>
    /// direction is 1 for up and 2 for down; distance is how far the page scrolled.
    /// </summary>
    public static void ReportPageUpOrDown(int direction, int distance)
    {
        Dictionary<string, object> dic = CurrentPageEvent(m_cmdPageUpOrDown, direction);
        dic.Add(m_cmdPageUpOrDownDistance, distance);
        Report(m_cmdUseData, dic);
    }

    public static void ReportPlayClick()
    {
        ReportCurrentPage(m_cmdClickPlay, 2);
    }

    public static void ReportPauseClick()
    {
        ReportCurrentPage(m_cmdClickPlay, 1);
    }

    public static void ReportClickVolume()
    {
        ReportCurrentPage(m_cmdClickVolume, 1);
    }

    public static void ReportExitFullScreenClick()
    {
        ReportCurrentPage(m_cmdClickExitFullScreen, 1);
    }

    public static void ReportFinish(bool pause)
    {
        ReportCurrentPage(m_cmdFinish, pause ? 2 : 1);
    }

    /// <summary>
    /// Time spent on the web scene, sent with the use-time command.
    /// </summary>
    public static void ReportDuration(int seconds, string title, string url)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdUseTime_Time, seconds);
        dic.Add(m_cmdUseTime_Type, m_useTimeTypeWeb);
        dic.Add(m_cmdUseTime_Title, title);
        dic.Add(m_cmdUseTime_Url, url);
        Report(m_cmdUseTime, dic);
    }

    /// <summary>
    /// Time spent on a page, as the web engine or the scene measured it.
    /// </summary>
    public static void ReportWebXbaseDuration(int seconds, string title, string url)
    {
        Report(m_cmdUseData, PageEvent(m_cmdXbaseDuration, seconds, title, url));
    }

    /// <summary>
    /// Time a video on a page played.
    /// </summary>
    public static void ReportVideoDuration(int seconds, string title, string url)
    {
        Report(m_cmdUseData, PageEvent(m_cmdVideoDuration, seconds, title, url));
    }

    public static void ReportLoadInfo(string url, string title, string loadType)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdLoadInfo, loadType);
        dic.Add(m_cmdTitle, title);
        dic.Add(m_cmdUrl, url);
        Report(m_cmdUseData, dic);
    }

    public static void ReportErrorCode(string url, string type, int errorCode)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdErrorCode, errorCode);
        dic.Add(m_cmdErrorType, type);
        dic.Add(m_cmdUrl, url);
        Report(m_cmdUseData, dic);
    }

    private static void ReportCurrentPage(string key, int value)
    {
        Report(m_cmdUseData, CurrentPageEvent(key, value));
    }

    private static Dictionary<string, object> CurrentPageEvent(string key, int value)
    {
        return PageEvent(key, value, Snapshot.WebpageInfo.mWebpageTitle, Snapshot.WebpageInfo.mWebpageUrl);
    }

    /// <summary>
    /// A null title or url is sent as an empty string.
    /// </summary>
    private static Dictionary<string, object> PageEvent(string key, int value, string title, string url)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(key, value);
        dic.Add(m_cmdTitle, title);
        dic.Add(m_cmdUrl, url);
        return dic;
    }
}
