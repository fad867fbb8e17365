/*
 * Builds play-screen analytics events for a video player and sends each one through
 * DataReport.Report as a dictionary of string codes mapped to values. ReportEnterScene caches the
 * current video's title, id, module, quality and category from Snapshot.VideoInfo and records the
 * entry time. Most later click and status reports reuse those cached fields instead of reading the
 * snapshot again. Update and ShowBufferingAnim add up whole seconds of playing and buffering in
 * shared static counters. ReportFinish closes the open play interval, sends the totals, and then
 * sends a separate dwell-time event measured from entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReportPlayerScene : DataReport
{

    /// <summary>
    /// Numeric module values sent under code "207"; ReportFinish compares against the 360-video and
    /// plain-video values to choose the dwell-time type.
    /// </summary>
    public enum MODULE
    {
        MODULE_WEB = 1,
        MODULE_360PIC = 2,
        MODULE_360VIDEO = 3,
        MODULE_VIDEO = 4
    }

    /// <summary>
    /// Values sent under code "273" for play/pause clicks: ReportClickPlay sends 2 or 4,
    /// ReportClickPause sends 1.
    /// </summary>
    public enum PLAY_STATUS
    {
        STATUS_PAUSE = 1,
        STATUS_PLAY = 2,
        STATUS_CTRL_PAUSE = 3,
        STATUS_CTRL_PLAY = 4,
    }

    /// <summary>
    /// Channel ids passed as the first argument to DataReport.Report. The same string code means
    /// different things on each channel, for example "4" is the video id on the use-data channel
    /// but the seconds value on the use-time channel.
    /// </summary>
    static int m_cmdUseData = ReportParam.cmdUseData;
    static int m_cmdUseTime = ReportParam.cmdUseTime;

    static string m_cmdClickEnterScene = "261";//点击进入视频播放页
    static string m_cmdClickCtrl = "262";//点击调节按钮
    static string m_cmdClickVolume = "263";//点击声音调节
    static string m_cmdDragProgressSlider = "269";//拖拽进度条
    static string m_cmdClickFt = "271";//点击清晰度
    static string m_cmdClickPlay = "273";//播放/暂停
    static string m_cmdClickZoom = "277";//点击变焦

    static string m_cmdCategory = "211";

    static string m_cmdDisable = "264";//本次播放是否自动退出播放界面，1：自动，2：非自动
    static string m_cmdPlayTime = "266";//本次播放视频时长（秒）
    static string m_cmdDuration = "267";//视频总时长（秒）
    static string m_cmdBufferTime = "268";//本次播放视频缓冲时长总和（秒）
    static string m_cmdSeekPosition = "270";//本次播放视频拖拽进度条时的进度（秒）

    static string m_cmdFt = "272";//点击按钮后当前清晰度流畅/高清/超清
    static string m_cmdZoom = "278";//选择的片源，从上开始为片源 a、b、c、d。空为默认

    static string m_cmdFromVideoPreview = "279";                // 0: 默认， 1: 视频播报推出的视频

    static string m_cmdVideoTipsClicked = "280";        // 视频播报Tips 被点击

    static string m_cmdTitle = "1";
    static string m_cmdVideoId = "4";
    static string m_cmdModule = "207";

    //看视频的时长
    static string m_cmdUseTime_Time = "4";
    static string m_cmdUseTime_Type = "5";
    static string m_cmdUseTime_Title = "6";
    static string m_cmdUseTime_VideoId = "9";

    //视频播放运行状态
    static string m_cmdRealtimeSpeed = "5001";//下载速度
    static string m_cmdSeekCompleteTime = "5002";//seek完成耗时
    static string m_cmdPreparedTime = "5003";//prepared完成耗时
    static string m_cmdSeekCompleteTime1 = "5004";//seek完成耗时 从拽动拖动条到seek完成

    //分发维度参数
    static string m_cmdBrandSource = "16";
    static string m_cmdPageFrom = "17";
    static string m_cmdSortId = "18";
    static string m_cmdIpName = "19";
    static string m_cmdIpId = "20";

    static string m_cmdLocalTitle = "191"; //本地视频播放
    static string m_cmdLocalPlayTime = "192"; //本地视频播放时长

    /// <summary>
    /// Identity of the video being reported, filled by ReportEnterScene and read by nearly every
    /// report. Until the first successful entry they hold empty strings and zeros.
    /// </summary>
    static string m_curTitle = string.Empty;
    static string m_curCategory = string.Empty;
    static string m_curFt = string.Empty;
    static int m_curModule = 0;
    static int m_curVideoId = 0;

    /// <summary>
    /// Entry time in whole seconds of Time.time, used only by ReportFinish to compute how long the
    /// user stayed on the screen.
    /// </summary>
    static int m_beginTick = 0;
    static int m_PlayTime = 0;        //视频播放总时长
    static int m_BufferTime = 0;    //视频buffer总时长
    /// <summary>
    /// -1 means no play or buffer interval is open. Any other value is the truncated Time.time at
    /// which the current interval started.
    /// </summary>
    static int m_BeginPlayTick = -1;
    static int m_BeginBufferTick = -1;
    /// <summary>
    /// Resets the play and buffer accumulators but keeps the cached video identity and m_beginTick,
    /// which ReportEnterScene overwrites afterwards.
    /// </summary>
    static public void Clear()
    {
        m_PlayTime = 0;
        m_BufferTime = 0;
        m_BeginPlayTick = -1;
        m_BeginBufferTick = -1;
    }

    /// <summary>
    /// Must be called repeatedly, for example once per frame, to track play time. It opens an
    /// interval when the snapshot state becomes PLAYING and closes it on the first call that sees
    /// any other state. Changes that happen between two calls are only noticed at the next call.
    /// </summary>
    public static void Update()
    {
        MediaPlayerCtrl.MEDIAPLAYER_STATE s = Snapshot.VideoInfo.mCurrentState;

        if (s == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
        {
            if (m_BeginPlayTick == -1)
            {
                m_BeginPlayTick = (int)Time.time;
            }
        }
        else
        {
            if (m_BeginPlayTick != -1)
            {
                // Both ends are truncated to whole seconds before subtracting, so a span from 3.9
                // s to 5.1 s counts as 5 - 3 = 2 seconds, and a span from 4.1 s to 4.9 s counts as
                // 0.
                m_PlayTime += ((int)Time.time - m_BeginPlayTick);
                m_BeginPlayTick = -1;
            }
        }
    }

    /// <summary>
    /// Works like the play interval in Update, but it is driven by the caller. Repeated true calls
    /// keep the first start time, and a false call with no open interval does nothing.
    /// </summary>
    static public void ShowBufferingAnim(bool bBuffering)
    {
        if (bBuffering)
        {
            if (m_BeginBufferTick == -1)
            {
                m_BeginBufferTick = (int)Time.time;
            }
        }
        else
        {
            if (m_BeginBufferTick != -1)
            {
                m_BufferTime += ((int)Time.time - m_BeginBufferTick);
                m_BeginBufferTick = -1;
            }
        }
    }

    //进入播放界面
    static public void ReportEnterScene()
    {
        // Clear runs before the null-title check, so the counters reset even when the method
        // returns early.
        ReportPlayerScene.Clear();

        int module = (int)Snapshot.VideoInfo.mModule;
        string title = Snapshot.VideoInfo.mVideoTitle;
        int videoId = Snapshot.VideoInfo.mVideoID;
        string ft = Snapshot.VideoInfo.mFtType;
        string category = Snapshot.VideoInfo.mCategory;

        // With a null title nothing is cached or sent. The previous video's cached fields and
        // m_beginTick remain in use for later reports.
        if (title == null)
            return;

        m_curModule = module;
        m_curTitle = title;
        m_curVideoId = videoId;
        m_curFt = ft;
        m_curCategory = category;
        m_beginTick = (int)Time.time;

        Dictionary<string, object> param = new Dictionary<string, object>();
        // Each dictionary is built fresh, and Dictionary.Add throws on a duplicate key, so every
        // code added to one event must be distinct.
        param.Add(m_cmdClickEnterScene, 1);
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(ReportPlayerScene.m_cmdFt, m_curFt);
        param.Add(m_cmdCategory, m_curCategory);
        DataReport.Report(m_cmdUseData, param);
    }

    //用户退出
    static public void ReportDuration(int seconds, string title, int videoId)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // The duration, title and id come from the caller, and the type is fixed at 3. Only the
        // category comes from the cached state.
        param.Add(ReportPlayerScene.m_cmdUseTime_Time, seconds);
        param.Add(ReportPlayerScene.m_cmdUseTime_Type, 3);
        param.Add(ReportPlayerScene.m_cmdUseTime_Title, title);
        param.Add(ReportPlayerScene.m_cmdUseTime_VideoId, videoId);
        param.Add(m_cmdCategory, m_curCategory);
        DataReport.Report(m_cmdUseTime, param);
    }

    //点击返回键
    static public void ReportClickHome()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // Home, brightness and reset clicks all use code "262" and are told apart by the value: 1,
        // 2 or 3.
        param.Add(m_cmdClickCtrl, 1);
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(m_cmdCategory, m_curCategory);
        DataReport.Report(m_cmdUseData, param);
    }

    //点击声音
    static public void ReportClickVolume()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(m_cmdClickVolume, 1);
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(m_cmdCategory, m_curCategory);
        DataReport.Report(m_cmdUseData, param);
    }

    //点击亮度
    static public void ReportClickBrightness()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(m_cmdClickCtrl, 2);
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(m_cmdCategory, m_curCategory);
        DataReport.Report(m_cmdUseData, param);
    }

    //点击重置
    static public void ReportClickReset()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(m_cmdClickCtrl, 3);
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(m_cmdCategory, m_curCategory);
        DataReport.Report(m_cmdUseData, param);
    }

    //点击清晰度按钮
    static public void ReportClickFt(string ft)
    {
        // A null quality string sends nothing. Any other value, including an empty one, is
        // reported under code "272" in place of the cached quality.
        if (ft == null)
            return;

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(m_cmdClickFt, 1);
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(m_cmdCategory, m_curCategory);
        param.Add(ReportPlayerScene.m_cmdFt, ft);
        DataReport.Report(m_cmdUseData, param);
    }

    //点击播放按钮
    static public void ReportClickPlay(bool bCtrl = false)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        // The optional flag chooses the controller variant, sending STATUS_CTRL_PLAY (4) instead
        // of STATUS_PLAY (2).
        if (bCtrl == false)
        {
            param.Add(m_cmdClickPlay, (int)PLAY_STATUS.STATUS_PLAY);//播放
        }
        else
        {
            param.Add(m_cmdClickPlay, (int)PLAY_STATUS.STATUS_CTRL_PLAY);//播放
        }
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(m_cmdCategory, m_curCategory);
        DataReport.Report(m_cmdUseData, param);
    }

    //点击暂停按钮
    static public void ReportClickPause()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(m_cmdClickPlay, (int)PLAY_STATUS.STATUS_PAUSE); //暂停
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(m_cmdCategory, m_curCategory);
        DataReport.Report(m_cmdUseData, param);
    }

    //拖动进度条
    static public void ReportSeek(int seek)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(m_cmdDragProgressSlider, 1);
        // The argument is treated as milliseconds and sent as float seconds, for example 12500
        // becomes 12.5f.
        param.Add(m_cmdSeekPosition, seek / 1000.0f);
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(m_cmdCategory, m_curCategory);
        DataReport.Report(m_cmdUseData, param);
    }

    //退出播放
    static public void ReportFinish(bool pause)
    {
        //计算本次播放时长
        int duration = Snapshot.VideoInfo.mDuration / 1000;//总时长

        // Closes a play interval that Update has not yet ended, so time played right up to exit is
        // counted. It reuses the same truncation rule as Update.
        if (m_BeginPlayTick != -1)
        {
            m_PlayTime += ((int)Time.time - m_BeginPlayTick);
            m_BeginPlayTick = -1;
        }

        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(m_cmdPlayTime, m_PlayTime);
        // false sends 1 and true sends 2 under code "264".
        param.Add(m_cmdDisable, pause ? 2 : 1);
        param.Add(m_cmdDuration, duration);
        // Only buffer intervals already closed by ShowBufferingAnim(false) are included in the
        // total.
        param.Add(m_cmdBufferTime, m_BufferTime);
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(m_cmdCategory, m_curCategory);
        param.Add(m_cmdBrandSource, Snapshot.VideoInfo.mPlayInfo.brandSource);
        param.Add(m_cmdPageFrom, Snapshot.VideoInfo.mPlayInfo.pageFrom);
        param.Add(m_cmdSortId, Snapshot.VideoInfo.mPlayInfo.sortId);
        param.Add(m_cmdFromVideoPreview, Snapshot.VideoInfo.mPlayInfo.fromVideoPreview);
        // The preview flag is sent once and then reset to 0 on the shared snapshot, so a later
        // finish reports 0 unless something sets the flag again.
        Snapshot.VideoInfo.mPlayInfo.fromVideoPreview = 0;

        // The IP name and id codes are added only when non-null, so consumers must accept events
        // without them.
        if (Snapshot.VideoInfo.mPlayInfo.ipName != null)
        {
            param.Add(m_cmdIpName, Snapshot.VideoInfo.mPlayInfo.ipName);
        }

        if (Snapshot.VideoInfo.mPlayInfo.ipId != null)
        {
            param.Add(m_cmdIpId, Snapshot.VideoInfo.mPlayInfo.ipId);
        }

        // A non-empty Local value marks a local file. The title and accumulated play time are then
        // also duplicated under the local-playback codes "191" and "192".
        if (Snapshot.VideoInfo.mPlayInfo.Local != null && Snapshot.VideoInfo.mPlayInfo.Local.Length > 0)
        {
            param.Add(m_cmdLocalTitle, m_curTitle); // 本地视频播放，title
            param.Add(m_cmdLocalPlayTime, m_PlayTime); // 本地视频播放，时间
        }

        DataReport.Report(m_cmdUseData, param);

        //上报视频观看时长
        //统计用户在视频播放界面中停留的时长，从进入视频播放界面的按钮开始计时，退出视频播放界面的时候结束计时。（和视频播放时长不同之处在于：退出的时候还是视频播放界面，进入下一个视频的时候，不退出播放界面，该指标就不同了，类似一个视频详情界面，所以退出必须有退出按钮。）
        param.Clear();
        // Time on the play screen since ReportEnterScene, in truncated seconds. It is not reset by
        // switching videos without re-entering, which is why it differs from m_PlayTime.
        int seconds = (int)Time.time - m_beginTick;
        param.Add(ReportPlayerScene.m_cmdUseTime_Time, seconds);
        // Only 360-video (4) and plain video (5) get a type code. For any other module the event
        // is sent without key "5".
        if (m_curModule == (int)ReportPlayerScene.MODULE.MODULE_360VIDEO)
        {
            param.Add(ReportPlayerScene.m_cmdUseTime_Type, 4);
        }
        else if (m_curModule == (int)ReportPlayerScene.MODULE.MODULE_VIDEO)
        {
            param.Add(ReportPlayerScene.m_cmdUseTime_Type, 5);
        }
        param.Add(ReportPlayerScene.m_cmdUseTime_Title, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdUseTime_VideoId, m_curVideoId);
        param.Add(m_cmdCategory, m_curCategory);
        DataReport.Report(m_cmdUseTime, param);
    }

    //点击zoom按钮
    static public void ReportClickPlayerZoom(int index)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(m_cmdClickZoom, 1);
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(m_cmdCategory, m_curCategory);
        // Shifts a zero-based source index to one-based, so index 0 is sent as 1 for source a.
        param.Add(m_cmdZoom, index + 1);
        DataReport.Report(m_cmdUseData, param);
    }

    //用户观看视频下载速度
    static public void ReportRealtimeSpeed(int speed)
    {
        // Playback performance events carry only the cached video id plus the distribution fields
        // read live from the snapshot, without title, module or category. The same pattern is used
        // by the seek and prepare timing reports below.
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(m_cmdVideoId, m_curVideoId);
        param.Add(m_cmdRealtimeSpeed, speed);
        param.Add(m_cmdBrandSource, Snapshot.VideoInfo.mPlayInfo.brandSource);
        param.Add(m_cmdPageFrom, Snapshot.VideoInfo.mPlayInfo.pageFrom);
        param.Add(m_cmdSortId, Snapshot.VideoInfo.mPlayInfo.sortId);
        DataReport.Report(m_cmdUseData, param);
    }

    //视频seek完成耗时
    static public void ReportSeekCompleteTime(int time)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(m_cmdVideoId, m_curVideoId);
        param.Add(m_cmdSeekCompleteTime, time);
        param.Add(m_cmdBrandSource, Snapshot.VideoInfo.mPlayInfo.brandSource);
        param.Add(m_cmdPageFrom, Snapshot.VideoInfo.mPlayInfo.pageFrom);
        param.Add(m_cmdSortId, Snapshot.VideoInfo.mPlayInfo.sortId);
        DataReport.Report(m_cmdUseData, param);
    }

    //视频prepared完成耗时
    static public void ReportPreparedTime(int time)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(m_cmdPreparedTime, time);
        param.Add(m_cmdBrandSource, Snapshot.VideoInfo.mPlayInfo.brandSource);
        param.Add(m_cmdPageFrom, Snapshot.VideoInfo.mPlayInfo.pageFrom);
        param.Add(m_cmdSortId, Snapshot.VideoInfo.mPlayInfo.sortId);
        DataReport.Report(m_cmdUseData, param);
    }

    //视频seek完成耗时 从拽动拖动条到seek完成
    static public void ReportSeekCompleteTime1(int time)
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(m_cmdSeekCompleteTime1, time);
        param.Add(m_cmdBrandSource, Snapshot.VideoInfo.mPlayInfo.brandSource);
        param.Add(m_cmdPageFrom, Snapshot.VideoInfo.mPlayInfo.pageFrom);
        param.Add(m_cmdSortId, Snapshot.VideoInfo.mPlayInfo.sortId);
        DataReport.Report(m_cmdUseData, param);
    }

    /// <summary>
    /// Sends code "280" with value 1 together with the cached identity fields, in the same form as
    /// the other click reports.
    /// </summary>
    static public void ReportClickVedioTips()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add(m_cmdVideoTipsClicked, 1);
        param.Add(ReportPlayerScene.m_cmdTitle, m_curTitle);
        param.Add(ReportPlayerScene.m_cmdVideoId, m_curVideoId);
        param.Add(ReportPlayerScene.m_cmdModule, m_curModule);
        param.Add(m_cmdCategory, m_curCategory);
        DataReport.Report(m_cmdUseData, param);
    }
}
