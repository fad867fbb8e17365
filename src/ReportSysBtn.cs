/*
 * Reports a settings-button click with the page title and URL under the shared use-data command,
 * and sends nothing when either string is null.
 */
using System.Collections.Generic;

/// <summary>
/// 系统按钮统计
/// 属于交互式操作区统计中点击系统层按钮中的子项目
/// </summary>
public class ReportSysBtn :DataReport
{
    static int m_cmdUseData = ReportParam.cmdUseData;

    //设置按钮的点击
    public static void ReportSettingClick(string title, string url)
    {
        if (title == null || url == null)
        {
            return;
        }
        Dictionary<string, object> cmdAndValue = new Dictionary<string, object>
        {
            {"221", 1},
            {"1", title},
            {"2", url}
        };
        Report(m_cmdUseData, cmdAndValue);
    }
}
