/*
 * Builds usage-statistics events for the factory-reset flow and passes them to the inherited
 * Report method under the shared use-data command. The start, success and failure methods read the
 * current scene from VRPresenter's scene switcher and choose keys per scene: main scene, web
 * scene, or any other scene treated as video, with context read from Snapshot at call time. The
 * dialog and finish methods instead tag each event with a numeric scene code from
 * GetCurrentSceneEnter. Everything is static, so the class holds no state between calls.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 恢复出厂数据统计类：
/// 属于数据统计类中的交互式操作功能区统计
/// </summary>
public class ReportReset :DataReport
{
    /// <summary>
    /// Every event in this class is sent under this one command from ReportParam; the string fields
    /// below are keys placed inside its parameter dictionary.
    /// </summary>
    static int m_cmdUseData = ReportParam.cmdUseData;
    static string m_cmdShowTips = "4001";           //显示提示界面
    static string m_cmdShowCountDown = "4002";      //显示倒计时界面
    static string m_cmdFinish = "4003";             //完成恢复出厂重启
    static string m_cmdEnter = "4004";              //恢复出厂入口
    static string m_cmdType = "4005";               //选择类型
    //恢复出厂流程开始统计
    public static void ReportStartReset()
    {
        // The scene is read once per call and picks the key set; any scene that is neither main
        // nor web falls to the last branch, which reads Snapshot.VideoInfo.
        SceneSwitcher.SceneEnum currentScene = VRPresenter.Instance.mSceneSwitcher.GetCurrentScene();

        if (currentScene == SceneSwitcher.SceneEnum.EnMainScene)   //主场景
        {
            // The main scene sends no snapshot context, so the single key and value overload of
            // Report is used, with value 3.
            Report(m_cmdUseData, "213", 3);
        }
        else if(currentScene == SceneSwitcher.SceneEnum.EnWebScene)    //浏览器
        {
            // The web branch adds the page title and URL from Snapshot under keys 1 and 2, beside
            // the web-specific key.
            Dictionary<string, object> cmdAndParam = new Dictionary<string, object>
            {
                {"225", 3},
                {"1", Snapshot.WebpageInfo.mWebpageTitle},
                {"2", Snapshot.WebpageInfo.mWebpageUrl }
            };
            Report(m_cmdUseData, cmdAndParam);
        }
        else                                  //iMax
        {
            // The video branch sends title, ID, module (cast to int) and category beside its
            // scene-specific key.
            Dictionary<string, object> cmdAndParam = new Dictionary<string, object>
            {
                {"262", 3},
                {"1", Snapshot.VideoInfo.mVideoTitle},
                {"4", Snapshot.VideoInfo.mVideoID },
                {"207", (int)Snapshot.VideoInfo.mModule},
                {"211", Snapshot.VideoInfo.mCategory}
            };
            Report(m_cmdUseData, cmdAndParam);
        }
    }
    //恢复出厂成功统计
    public static void ReportResetSuccess()
    {
        // Success and failure use the same per-scene keys; only the value differs, 1 here and 0 in
        // ReportResetFailed.
        SceneSwitcher.SceneEnum currentScene = VRPresenter.Instance.mSceneSwitcher.GetCurrentScene();
        if (currentScene == SceneSwitcher.SceneEnum.EnMainScene)
        {
            Dictionary<string, object> cmdAndParam = new Dictionary<string, object>
            {
                {"214", 1},
                {"207", (int)Snapshot.VideoInfo.mModule}
            };
            Report(m_cmdUseData, cmdAndParam);
        }
        else if(currentScene == SceneSwitcher.SceneEnum.EnWebScene)
        {
            Dictionary<string, object> cmdAndParam = new Dictionary<string, object>
            {
                {"229", 1},
                {"1", Snapshot.WebpageInfo.mWebpageTitle},
                {"2", Snapshot.WebpageInfo.mWebpageUrl }
            };
            Report(m_cmdUseData, cmdAndParam);
        }
        else
        {
            Dictionary<string, object> cmdAndParam = new Dictionary<string, object>
            {
                {"274", 1},
                {"1", Snapshot.VideoInfo.mVideoTitle},
                {"4", Snapshot.VideoInfo.mVideoID},
                {"207", (int)Snapshot.VideoInfo.mModule},
                {"211", Snapshot.VideoInfo.mCategory}
            };
            Report(m_cmdUseData, cmdAndParam);
        }
    }
    //恢复出厂失败统计
    public static void ReportResetFailed()
    {
        SceneSwitcher.SceneEnum currentScene = VRPresenter.Instance.mSceneSwitcher.GetCurrentScene();
        if (currentScene == SceneSwitcher.SceneEnum.EnMainScene)
        {
            // Unlike the success path, the main-scene failure sends only this key with 0 and no
            // module value.
            Report(m_cmdUseData, "214", 0);
        }
        else if (currentScene == SceneSwitcher.SceneEnum.EnWebScene)
        {
            Dictionary<string, object> cmdAndParam = new Dictionary<string, object>
            {
                {"229", 0},
                {"1", Snapshot.WebpageInfo.mWebpageTitle},
                {"2", Snapshot.WebpageInfo.mWebpageUrl }
            };
            Report(m_cmdUseData, cmdAndParam);
        }
        else
        {
            Dictionary<string, object> cmdAndParam = new Dictionary<string, object>
            {
                {"274", 0},
                {"1", Snapshot.VideoInfo.mVideoTitle},
                {"4", Snapshot.VideoInfo.mVideoID},
                {"207", (int)Snapshot.VideoInfo.mModule},
                {"211", Snapshot.VideoInfo.mCategory}
            };
            Report(m_cmdUseData, cmdAndParam);
        }
    }
    //显示提示界面统计
    public static void ReportShowTips()
    {
        // Both dialog events pair value 1 with the scene code, so tips shown in the web scene send
        // 4001=1 and 4004=2.
        Dictionary<string, object> cmdAndParam = new Dictionary<string, object>
        {
            {m_cmdShowTips, 1},
            {m_cmdEnter, GetCurrentSceneEnter() }
        };
        Report(m_cmdUseData, cmdAndParam);
    }
    //显示倒计时界面
    public static void ReportShowCountDown()
    {
        Dictionary<string, object> cmdAndParam = new Dictionary<string, object>
        {
            {m_cmdShowCountDown, 1},
            {m_cmdEnter, GetCurrentSceneEnter() }
        };
        Report(m_cmdUseData, cmdAndParam);
    }
    //完成恢复出厂重启分类统计
    public static void ReportFinish(TYPE type)
    {
        // The type is sent as its enum number, so a voice-triggered finish in the iMax scene sends
        // 4003=1, 4004=3 and 4005=3.
        Dictionary<string, object> cmdAndParam = new Dictionary<string, object>
        {
            {m_cmdFinish, 1},
            {m_cmdEnter, GetCurrentSceneEnter() },
            {m_cmdType, (int)type }
        };
        Report(m_cmdUseData, cmdAndParam);
    }
    //获取当前所在场景的状态位
    public static int GetCurrentSceneEnter()
    {
        // Starts at 0, so a scene other than the three checked reports 0, while ReportStartReset
        // sends any such scene down its video branch.
        int enter = 0;
        SceneSwitcher.SceneEnum currentScene = VRPresenter.Instance.mSceneSwitcher.GetCurrentScene();
        if(currentScene == SceneSwitcher.SceneEnum.EnMainScene)
        {
            enter = 1;
        }
        else if(currentScene == SceneSwitcher.SceneEnum.EnWebScene)
        {
            enter = 2;
        }
        else if(currentScene == SceneSwitcher.SceneEnum.EnIMaxScene)
        {
            enter = 3;
        }
        return enter;
    }
    /// <summary>
    /// ReportFinish sends these values through an int cast, so changing a number changes the
    /// reported data.
    /// </summary>
    public enum TYPE
    {
        GAZE = 1,       //注视
        CLICK = 2,      //单击
        VOICE = 3       //语音
    }
}
