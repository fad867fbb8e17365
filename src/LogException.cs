/*
 * Sends each Error and Exception log message, with its stack trace, to the current Android
 * activity's uploadUnityException method; other log types are ignored. The constructor fixes the
 * output path under the persistent data path and deletes any earlier outLog.txt before it
 * subscribes to Unity's log callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class LogException
{
    static private List<string> m_lines = new List<string>();
    static private List<string> m_writeTxt = new List<string>();
    private string m_outPath;

    public LogException()
    {
        m_outPath = Application.persistentDataPath + "/outLog.txt";
        if (File.Exists(m_outPath))
        {
            File.Delete(m_outPath);
        }
		
		// From here on Unity calls OnHandleLog for every log message; nothing in this class
		// unsubscribes.
		Application.logMessageReceived += OnHandleLog;
    }

    private void LogFileUpdate()
    {

        if (m_writeTxt.Count > 0)
        {
            string[] temp = m_writeTxt.ToArray();
            foreach (string t in temp)
            {
                using (StreamWriter writer = new StreamWriter(m_outPath, true, Encoding.UTF8))
                {
                    writer.WriteLine(t);
                }

                m_writeTxt.Remove(t);
            }
        }

    }

    void OnHandleLog(string logString, string stackTrace, LogType type)
    { 
        if (type == LogType.Exception||type==LogType.Error)
        {
            try
            {
                // Each message looks up UnityPlayer.currentActivity afresh, and the using blocks
                // dispose both Java references after the call.
                using (AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jobject = jclass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jobject.Call("uploadUnityException", logString, stackTrace);
                }
            }
            catch (AndroidJavaException)
            {
                // An AndroidJavaException, for example when the activity has no such method, is
                // swallowed and the message is dropped.
                return;
            }
        }
    }

}
