/*
 * Reports how long the main scene is shown and can spawn a content prefab. Each enable or resume
 * stamps the current time and reports entry. Each pause or disable reports the whole seconds since
 * that stamp, then sends a finish report whose flag is true on pause or during a scene switch.
 */
using UnityEngine;
using LitJson;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainFrameEnviro : MonoBehaviour
{
    public GameObject content;
    TimeSpan currTime;

    private void OnEnable()
    {
        VRPresenter.Instance.ApplySkyboxLightness(-1);

        ReportMainScene.ReportEnterMainScene();

        RecordCurrentTime();

        // 默认不显示内容
        if (content == null)
        {
            return;
        }
        // The prefab is instantiated at the origin only when no object tagged Content is found.
        GameObject cubeContent = GameObject.FindWithTag("Content");
        if (cubeContent == null)
        {
            // 创建内容
            Instantiate(content, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        }
    }

    void OnApplicationPause ( bool bPause )
	{
		if (bPause) 
		{
			ReportCurrDuration();

            ReportMainScene.ReportFinish(true);

        }
        else
		{
			RecordCurrentTime();

			ReportMainScene.ReportEnterMainScene();
		}
	}

    private void OnDisable()
    {
        ReportCurrDuration();

        // This is true when the disable comes from SceneSwitcher's coroutine, which clears the
        // flag only after the new scene has loaded.
        if (VRPresenter.Instance.mSceneSwitcher.IsSwitchingScene)
        {
            ReportMainScene.ReportFinish(true);
        }
        else
        {
            ReportMainScene.ReportFinish(false);
        }
    }

    void RecordCurrentTime()
    {
        currTime = new System.TimeSpan(System.DateTime.Now.Ticks);
    }


    void ReportCurrDuration()
    {
        System.TimeSpan endTime = new System.TimeSpan(System.DateTime.Now.Ticks);
        // Duration() makes the difference non-negative and the int cast truncates, so 90.7 seconds
        // is reported as 90.
        System.TimeSpan calsTimeSpan = endTime.Subtract(currTime).Duration();
        ReportMainScene.ReportDuration((int)calsTimeSpan.TotalSeconds);
    }


    public void TestGotoWebScene()
    {
        VRPresenter.Instance.SwitchScence(SceneSwitcher.SceneEnum.EnWebScene);
    }

}
