// Stand-in for the voice engine com.baidu.sw.eagleeyes.EagleEyesMgr that Assets/eagleeyes/Eagle.cs starts: it records the calls, keeps the callback proxy, reports ready in the frame after start, and Say/Code/Pass let the host/tests hand it what it would have heard.
using Android;
using UnityEngine;

namespace com.baidu.sw.eagleeyes
{
    public class EagleEyesMgr
    {
        // Codes of the proxy's callback(int), as Eagle.cs's Notify and VoiceController read them.
        public const int LISTEN_START = 0x40000000;
        public const int LISTEN_END = 0x50000000;
        // The ready notice, once the engine has loaded (Eagle.cs Notify.VOICE_READY).
        private const int VOICE_READY = 2;
        // First character of a final result (VoiceController.FINALFLAGFIRSTCHAR); a partial result
        // has none.
        private const string FINAL_FLAG = ":";

        private static EagleEyesMgr s_Instance;

        private AndroidJavaProxy m_Callback;
        private bool m_Running;

        public static EagleEyesMgr getInstance()
        {
            AndroidSide.Record("getInstance");
            if (s_Instance == null)
            {
                s_Instance = new EagleEyesMgr();
            }
            return s_Instance;
        }

        public void setCallback(AndroidJavaProxy callback)
        {
            AndroidSide.Record("setCallback", callback);
            m_Callback = callback;
        }

        public void start(AndroidJavaObject activity)
        {
            AndroidSide.Record("start", activity);
            m_Running = true;
            // The engine loads, then reports ready on the main thread in a later frame.
            EngineLoop.mainThread.Add(() => Code(VOICE_READY));
        }

        public void stop()
        {
            AndroidSide.Record("stop");
            m_Running = false;
        }

        public void showToast(string content)
        {
            AndroidSide.Record("showToast", content);
        }

        public void control(int cmd)
        {
            AndroidSide.Record("control", cmd);
        }

        public void msg(string str)
        {
            AndroidSide.Record("msg", str);
        }

        /// <summary>
        /// A recognised sentence, as the engine reports it: callback(LISTEN_START),
        /// passmsg(text) as the partial result, callback(LISTEN_END), then passmsg(":" + text) as
        /// the final result. Nothing happens unless the engine was started with a callback.
        /// </summary>
        public static void Say(string text)
        {
            Code(LISTEN_START);
            Pass(text);
            Code(LISTEN_END);
            Pass(FINAL_FLAG + text);
        }

        /// <summary>
        /// A raw engine code through callback(int): e.g. LISTEN_START, LISTEN_END, 0x60000000 | level
        /// (wave), 0x70000000 | mainCmd &lt;&lt; 22 | part &lt;&lt; 16 | subCmd1 &lt;&lt; 8 | subCmd2
        /// (command), 0x10000000 (no net), 0x20000000 (no sound), 5 (heart beat).
        /// </summary>
        public static void Code(int code)
        {
            if (s_Instance != null && s_Instance.m_Running && s_Instance.m_Callback != null)
            {
                s_Instance.m_Callback.Invoke("callback", new object[] { code });
            }
        }

        /// <summary>
        /// A raw result through passmsg(text): partial, or final with FINAL_FLAG first, as the
        /// engine's partial results may differ from its final one.
        /// </summary>
        public static void Pass(string text)
        {
            if (s_Instance != null && s_Instance.m_Running && s_Instance.m_Callback != null)
            {
                s_Instance.m_Callback.Invoke("passmsg", new object[] { text });
            }
        }
    }
}
