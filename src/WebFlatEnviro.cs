/*
 * Tracks how long a web page scene stays in view and reports it. Enabling the component, or
 * resuming the app, reports an entry and stamps the start time. Pausing or disabling reports the
 * elapsed whole seconds. The mPaused flag keeps a pause followed by a disable from reporting the
 * same span twice.
 */
using UnityEngine;
using System;

/// <summary>
/// 平面环境网页浏览管理，统计浏览时长
/// </summary>
public class WebFlatEnviro : MonoBehaviour
{
    private TimeSpan currTime;
    // Set while paused, when the running span is reported already.
    private bool mPaused;

    void OnEnable()
    {
        ReportWebScene.ReportEnterWebPageScene(PlayerPrefs.GetString("sitetitle"), PlayerPrefs.GetString("siteurl"));

        // 记录当前时间.
        RecordCurrentTime();
    }

    void OnApplicationPause(bool bPause)
    {
        mPaused = bPause;
        if (bPause)
        {
            ReportCurrDuration();
        }
        else
        {
            RecordCurrentTime();
            ReportWebScene.ReportEnterWebPageScene(PlayerPrefs.GetString("sitetitle"), PlayerPrefs.GetString("siteurl"));
        }
    }

    void OnDisable()
    {
        // 上报本次时长
        if (!mPaused)
            ReportCurrDuration();
    }

    private void RecordCurrentTime()
    {
        currTime = new TimeSpan(DateTime.Now.Ticks);
    }

    private void ReportCurrDuration()
    {
        // Duration() keeps the span non-negative even if the clock moved back, and the int cast
        // truncates, so 59.9 seconds is reported as 59.
        TimeSpan last = new TimeSpan(DateTime.Now.Ticks).Subtract(currTime).Duration();
        ReportWebScene.ReportWebXbaseDuration((int)last.TotalSeconds, Snapshot.WebpageInfo.mWebpageTitle, Snapshot.WebpageInfo.mWebpageUrl);
        ReportWebScene.ReportDuration((int)last.TotalSeconds, Snapshot.WebpageInfo.mWebpageTitle, Snapshot.WebpageInfo.mWebpageUrl);
    }
}
