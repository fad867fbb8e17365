using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Unity's part: loads "MainScene", delivers the Android side's messages with SendMessage and
    /// runs frames. The tests start the app through it too.
    /// </summary>
    public static class App
    {
        static bool started;

        public static void Start()
        {
            if (started) return;
            started = true;
            SceneManager.sceneLoaded += (scene, mode) => Scenes.Build(scene.name);
            SceneManager.LoadScene("MainScene");
            RunFrames(2);
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) EngineLoop.RunFrame();
        }

        /// <summary>Runs frames until no coroutine, invoke or scene load is pending (at most 30 s of game time).</summary>
        public static void RunUntilIdle()
        {
            int quiet = 0;
            for (int i = 0; i < 600 && quiet < 3; i++)
            {
                EngineLoop.RunFrame();
                quiet = EngineLoop.Busy ? 0 : quiet + 1;
            }
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Wait(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / EngineLoop.DeltaTime));
        }

        /// <summary>As Android's UnitySendMessage: the named object's method gets one string.</summary>
        public static void Send(string objectName, string method, string arg)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null)
            {
                Console.WriteLine("[host] no object " + objectName);
                return;
            }
            go.SendMessage(method, arg ?? "");
        }

        /// <summary>One line of input: "OBJECT METHOD ARG", or a command of the device ("show").</summary>
        public static void Line(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            string[] parts = line.Split(new[] { ' ' }, 3);
            switch (parts[0])
            {
                case "show":
                    Show();
                    return;
                case "wait":
                    float seconds = 0;
                    if (!Given(parts.Length > 1 && float.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds), "wait S")) return;
                    Wait(seconds);
                    return;
                case "look":
                    if (!Given(parts.Length > 1, "look NAME")) return;
                    Look(line.Substring(5));
                    RunUntilIdle();
                    return;
                case "click":
                    Click();
                    return;
                case "gui":
                    if (!Given(parts.Length > 1, "gui TEXT")) return;
                    GUI.Click(line.Substring(4));
                    RunUntilIdle();
                    return;
                case "say":
                    if (!Given(parts.Length > 1, "say TEXT")) return;
                    com.baidu.sw.eagleeyes.EagleEyesMgr.Say(line.Substring(4));
                    RunUntilIdle();
                    return;
                case "voice":
                    int code = 0;
                    if (!Given(parts.Length > 1 && int.TryParse(parts[1], out code), "voice CODE")) return;
                    com.baidu.sw.eagleeyes.EagleEyesMgr.Code(code);
                    RunUntilIdle();
                    return;
            }
            if (!Given(parts.Length > 1, "OBJECT METHOD ARG")) return;
            Send(parts[0], parts[1], parts.Length > 2 ? parts[2] : "");
            RunUntilIdle();
        }

        /// <summary>Whether the line gave what its command takes; if not, says what was expected.</summary>
        static bool Given(bool given, string expected)
        {
            if (!given)
            {
                Console.WriteLine("[host] expected: " + expected);
            }
            return given;
        }

        /// <summary>The device's part: turns the camera to face the named object (a path as GameObject.Find takes it).</summary>
        public static void Look(string name)
        {
            Camera cam = Camera.main;
            GameObject target = GameObject.Find(name);
            if (cam == null || target == null)
            {
                Console.WriteLine("[host] cannot look at " + name);
                return;
            }
            cam.transform.LookAt(target.transform.position);
        }

        /// <summary>Presses the headset's trigger for one frame.</summary>
        public static void Click()
        {
            Input.PressMouseButton(0);
            EngineLoop.RunFrame();
            RunUntilIdle();
        }

        /// <summary>Prints the active objects of the current scene with their Text values.</summary>
        public static void Show()
        {
            Console.WriteLine("[scene] " + SceneManager.GetActiveScene().name);
            foreach (GameObject g in GameObject.All.ToArray())
                if (g.transform.parent == null) Print(g.transform, 1);
        }

        static void Print(Transform t, int depth)
        {
            if (!t.gameObject.activeInHierarchy) return;
            UnityEngine.UI.Text text = t.GetComponent<UnityEngine.UI.Text>();
            Console.WriteLine(new string(' ', depth * 2) + t.name + (text != null ? " \"" + text.text + "\"" : ""));
            foreach (Transform c in t) Print(c, depth + 1);
        }
    }
}
