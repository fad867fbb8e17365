/*
 * Collects fps samples in a 60-slot ring and reports the average, minimum, maximum and a scene
 * code once per full ring. It also reports gaze start and result events. Both go out under the
 * performance command. The fps state lives in static fields, so every caller feeds the same
 * window.
 */
using System.Collections.Generic;

public class ReportPerformance : DataReport
{
	static int[] arrFps = new int[60];
	static int count = 0;
    static int m_cmdPerformance = ReportParam.cmdPerformance;
    static Dictionary<string, object> gDic = null;

	//累计记录1分钟平均、最大、最小fps
	public static void ReportFps(int fps)
	{
		// The sample is stored before the check, so the report fires on the call that fills slot
		// 59; count then wraps to 0 and the next window overwrites from the start.
		arrFps [count] = fps;
		if (count >= arrFps.Length-1)
		{
			int minFps = arrFps[0];
			int maxFps = arrFps[0];
			int totalFps = 0;
			foreach(int item in arrFps)
			{
				if(item < minFps)
					minFps = item;
				if(item > maxFps)
					maxFps = item;
				totalFps += item;
			}
			
			string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
			// Integer division truncates: a total of 3590 over 60 slots reports 59.
			int avgFps = totalFps / arrFps.Length;
			
			Dictionary<string,object> dic = new Dictionary<string,object>();
			dic.Add("6", avgFps);
			dic.Add("7", minFps);
			dic.Add("8", maxFps);
			// Any scene other than the five named ones is reported with mode 0.
			int mode = 0;
			if(string.Compare(sceneName, "MainScene") == 0)
			{
				mode = 1;
			}
			else if(string.Compare(sceneName, "WebFlatScene") == 0)
			{
				mode = 2;
			}
			else if(string.Compare(sceneName, "360PicScene") == 0)
			{
				mode = 3;
			}
			else if(string.Compare(sceneName, "3603DScene") == 0)
			{
				mode = 4;
			}
			else if(string.Compare(sceneName, "IMax3DScene") == 0)
			{
				mode = 5;
			}
			
			dic.Add("9",mode);
			Report(m_cmdPerformance,dic);
		}
		count = (count + 1) % arrFps.Length;
    }

    public enum ENGazeKey
    {
        startGaze = 0,
        resultGaze = 1,
    };

    public static void ReportGaze(ENGazeKey key, int args)
    {
        // One dictionary is reused and cleared on each call; Report turns it into text before
        // returning, so clearing it later does not change what was already sent.
        if (gDic == null)
            gDic = new Dictionary<string, object>();
        else
            gDic.Clear();
        switch (key)
        {
            case ENGazeKey.startGaze:
                {
                    gDic.Add("1", 1);
                }
                break;
            case ENGazeKey.resultGaze:
                {
                    gDic.Add("2", args);
                }
                break;
        }
        Report(m_cmdPerformance, gDic);

    }
}
