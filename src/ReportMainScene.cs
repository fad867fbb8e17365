/*
 * Reports main-scene events: entry, time spent, clicks on content tiles, paging, tab and tag
 * selection, and a pause flag. Most methods send under the use-data command; ReportDuration alone
 * uses the use-time command. Key "207" carries the module type, numbered as in the comments on the
 * tab methods, and each click method sets it to its own tile type.
 */
using System.Collections.Generic;

public class ReportMainScene: DataReport
{
    static int m_cmdUseData = ReportParam.cmdUseData;
    static int m_cmdUseTime = ReportParam.cmdUseTime;

    public static void ReportEnterMainScene()
    {
        // Uses the single-key int overload, so the payload is just {"201":1}.
        Report(m_cmdUseData, "201", 1);
    }

    public static void ReportDuration(int seconds)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // Type "5" = 1 marks this as main-scene time; the picture scene sends the same keys with
        // type 3.
        dic.Add("4", seconds);
        dic.Add("5", 1);
        Report(m_cmdUseTime, dic);
    }

    public static void ReportWebSiteClick(string title, string url)
    {
        // A null title or url drops the report entirely rather than sending partial data.
        if (title == null || url == null)
        {
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("202", 1);
        dic.Add("207", 1);
        dic.Add("1", title);
        dic.Add("2", url);
        Report(m_cmdUseData, dic);
    }

    public static void ReportYYPicClick(string title, int classId)
    {
        if (title == null)
        {
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("203", 1);
        dic.Add("207", 2);
        dic.Add("1", title);
        dic.Add("3", classId);
        Report(m_cmdUseData, dic);
    }

    public static void ReportPanoPlayClick(string title, int videoId)
    {
        if (title == null)
        {
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // Panoramic and regular video clicks share key "204"; only the "207" value, 3 or 4, tells
        // them apart.
        dic.Add("204", 1);
        dic.Add("207", 3);
        dic.Add("1", title);
        dic.Add("4", videoId);
        Report(m_cmdUseData, dic);
    }

    public static void ReportVideoPlayClick(string title, int videoId)
    {
        if (title == null)
        {
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("204", 1);
        dic.Add("207", 4);
        dic.Add("1", title);
        dic.Add("4", videoId);
        Report(m_cmdUseData, dic);
    }

    /// <summary>
    /// Paging uses "206" for direction and "207" for the list being paged, so paging up the
    /// panoramic list sends {"206":1,"207":3}.
    /// </summary>
    public static void ReportPanoPageUp()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("206", 1); // 1 left, 2 right
        dic.Add("207", 3);
        Report(m_cmdUseData, dic);
    }

    public static void ReportPanoPageDown()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("206", 2); // 1 left, 2 right
        dic.Add("207", 3);
        Report(m_cmdUseData, dic);
    }

    public static void ReportVideoPageUp()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("206", 1); // 1 left, 2 right
        dic.Add("207", 4);
        Report(m_cmdUseData, dic);
    }

    public static void ReportVideoPageDown()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("206", 2); // 1 left, 2 right
        dic.Add("207", 4);
        Report(m_cmdUseData, dic);
    }

    /// <summary>
    /// The tab type is passed through unchecked as the "207" value.
    /// </summary>
    public static void ReportMainTabClick(int type)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("210", 1);
        dic.Add("207", type);
        //           1 import,2 yy pic ,3,panovideo, 4,vr video
        Report(m_cmdUseData, dic);
    }

    public static void ReportSubTagClick(int mainTabType, string subTagName)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("212", 1);
        dic.Add("211", subTagName);
        dic.Add("207", mainTabType);
        //           1 import,2 yy pic ,3,panovideo, 4,vr video
        Report(m_cmdUseData, dic);
    }

    public static void ReportReturnHomeClick()
    {
        // Return-home and the brightness click both use key "213" and are told apart only by the
        // values 1 and 2.
        Report(m_cmdUseData, "213", 1);
    }

    public static void ReportBritnessClick()
    {
        Report(m_cmdUseData, "213", 2);
    }

    public static void ReportFinish(bool pause)
    {
        // Sends 2 when pause is true and 1 otherwise.
        Report(m_cmdUseData, "208", pause ? 2 : 1);
    }
}
