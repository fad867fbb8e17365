/*
 * Reports activity in the 360 picture scene: entering and the next, previous and home clicks under
 * the use-data command, and stay time under the use-time command. The enter, next and previous
 * methods copy the current title and id from Snapshot into static fields. ReportClickHome and the
 * duration reports reuse those fields, so they describe whichever picture was last recorded.
 * ReportEnterScene starts a timer that ReportFinish consumes once.
 */
using System.Collections.Generic;

public class ReportPicSecne: DataReport
{

    static int m_cmdUseData = ReportParam.cmdUseData;
    static int m_cmdUseTime = ReportParam.cmdUseTime;
    //单次进入此图片的次数
    static string m_cmdClickEnterScene = "241";
    //点击下张
    static string m_cmdClickNext = "244";
    //点击前张
    static string m_cmdClickPre = "245";
    //点击回首页
    static string m_cmdClickHome = "246";
    static string m_cmdTitle = "1";
    static string m_cmdPicId = "3";
    //单次停留时长
    static string m_cmdUseTime_Time = "4";
    static string m_cmdUseTime_Type = "5";
    static string m_cmdUseTime_Title = "6";
    static string m_cmdUseTime_PicId = "8";

    static string m_curTitle = string.Empty;
    static int m_curPicId = 0;
    /// <summary>
    /// -1 means no timer is running; ReportEnterScene sets it and ReportFinish resets it.
    /// </summary>
    static int m_beginTick = -1;

    public static void ReportEnterScene()
    {
        // The cached title and id are overwritten even when the title turns out null and the
        // method returns early; in that case no timer starts.
        m_curTitle = Snapshot.Pic360Info.mPicTitle;
        m_curPicId = Snapshot.Pic360Info.mPicID;
        if (m_curTitle == null)
        {
            return;
        }
        // Time.time is cut to whole seconds, so a stay from 10.9 to 15.2 is reported as 15 - 10 =
        // 5.
        m_beginTick = (int)UnityEngine.Time.time;
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdClickEnterScene, 1);
        dic.Add(m_cmdTitle, m_curTitle);
        dic.Add(m_cmdPicId, m_curPicId);
        Report(m_cmdUseData, dic);
    }

    public static void ReportDuration(int seconds)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdUseTime_Time, seconds);
        dic.Add(m_cmdUseTime_Type, 3);
        dic.Add(m_cmdUseTime_Title, m_curTitle);
        // Here the picture id is sent as a string, while ReportFinish sends it as an int under the
        // same key.
        dic.Add(m_cmdUseTime_PicId, m_curPicId.ToString());
        Report(m_cmdUseTime, dic);
    }

    public static void ReportClickNext()
    {
        m_curTitle = Snapshot.Pic360Info.mPicTitle;
        m_curPicId = Snapshot.Pic360Info.mPicID;
        if (m_curTitle == null)
        {
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdClickNext, 1);
        dic.Add(m_cmdTitle, m_curTitle);
        dic.Add(m_cmdPicId, m_curPicId);
        Report(m_cmdUseData, dic);
    }

    public static void ReportClickPre()
    {
        m_curTitle = Snapshot.Pic360Info.mPicTitle;
        m_curPicId = Snapshot.Pic360Info.mPicID;
        if (m_curTitle == null)
        {
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdClickPre, 1);
        dic.Add(m_cmdTitle, m_curTitle);
        dic.Add(m_cmdPicId, m_curPicId);
        Report(m_cmdUseData, dic);
    }

    public static void ReportClickHome()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(m_cmdClickHome, 1);
        // Uses the title and id cached by the last enter, next or previous call rather than
        // reading Snapshot again.
        dic.Add(m_cmdTitle, m_curTitle);
        dic.Add(m_cmdPicId, m_curPicId);
        Report(m_cmdUseData, dic);
    }

    public static void ReportFinish()
    {
        // Sends only while a timer is running; resetting to -1 afterwards means a second call
        // without a new entry sends nothing.
        if (m_beginTick != -1)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            int stayTime = (int)(UnityEngine.Time.time) - m_beginTick;
            dic.Add(m_cmdUseTime_Time, stayTime);
            dic.Add(m_cmdUseTime_Type, 3);
            dic.Add(m_cmdUseTime_Title, m_curTitle);
            dic.Add(m_cmdUseTime_PicId, m_curPicId);
            Report(m_cmdUseTime, dic);
            m_beginTick = -1;
        }
    }
}
