/*
 * Measures frames per second over windows of at least one second of real time, shows the result
 * when enabled and reports it through ReportPerformance.ReportFps.
 */
using UnityEngine;


public class FpsInfo : MonoBehaviour
{
    //帧数统计
    private bool bInfoEnabled = EnviroParam.bShowRunInfo;

    private uint frames;            // 当前获取到的帧数
    private float lastInterval;     // 最后更新帧数的时间
    private float fps;              // 当前帧率
    private float updateInterval = 1.0f;    // 更新帧率的时间间隔

	// Use this for initialization
	void Start () 
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
	}

    void OnGUI()
    {
        if(bInfoEnabled)
        {
            GUI.Label(new Rect(0, 0, 150, 20), "FPS:" + fps.ToString("f2"));
        }
    }
	
	// Update is called once per frame
    void Update()
    {
        ++frames;
        if (Time.realtimeSinceStartup - lastInterval >= updateInterval && (Time.realtimeSinceStartup - lastInterval) > 0)
        {
            // For example, 61 frames over 1.02 s gives 59.8 fps, which is reported as 59 because
            // the cast truncates.
            fps = (float)frames / (Time.realtimeSinceStartup - lastInterval);
            lastInterval = Time.realtimeSinceStartup;
            frames = 0;
            ReportPerformance.ReportFps((int)fps);
        }
    }
}
