// Stand-in for the Unity engine (UnityEngine): Input (keys and the headset trigger, pressed by the
// host and the tests through internal calls) and the immediate-mode GUI (GUI.Button clicked the
// same way). GUI.EndFrame() closes each frame's input; EngineLoop.RunFrame calls it after OnGUI.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        // A press lasts one frame: it is "down" (and held) until the end of the next frame to run,
        // then "up" for one more frame. Each entry keeps the frame count of its last change.
        class Presses<T>
        {
            readonly Dictionary<T, int> down = new Dictionary<T, int>();

            public void Press(T button) { down[button] = Time.frameCount; }
            public bool IsDown(T button) { return down.ContainsKey(button); }

            public void EndFrame()
            {
                foreach (T b in down.Where(p => p.Value < Time.frameCount).Select(p => p.Key).ToArray())
                {
                    down.Remove(b);
                }
            }
        }

        static readonly Presses<int> mouse = new Presses<int>();
        static readonly Presses<KeyCode> keys = new Presses<KeyCode>();

        /// <summary>Presses a mouse button (0 is the headset trigger) for one frame.</summary>
        internal static void PressMouseButton(int button) { mouse.Press(button); }

        public static bool GetMouseButtonDown(int button) { return mouse.IsDown(button); }
        public static bool GetKey(KeyCode key) { return keys.IsDown(key); }

        internal static void EndFrame()
        {
            mouse.EndFrame();
            keys.EndFrame();
        }
    }

    public class GUISkin : Object { }

    public class GUIStyle
    {
        public string name { get; set; }

        /// <summary>A style named after the string, as a style of the current skin is found by name.</summary>
        public static implicit operator GUIStyle(string styleName) { return new GUIStyle { name = styleName }; }
    }

    public static class GUI
    {
        // Clicks queued by the host or the tests, with the frame count when queued.
        static readonly List<(string text, int frame)> clicks = new List<(string, int)>();

        public static GUISkin skin { get; set; }

        /// <summary>
        /// Queues a click on the GUI button whose text or style name is `text`; the next GUI.Button
        /// drawn with it returns true, in the frame to run (or the one running).
        /// </summary>
        internal static void Click(string text) { clicks.Add((text, Time.frameCount)); }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            int i = clicks.FindIndex(c => c.text == text || (style != null && c.text == style.name));
            if (i < 0) return false;
            clicks.RemoveAt(i);
            return true;
        }

        public static void Label(Rect position, string text) { }

        /// <summary>Called at the end of each frame: drops the clicks no button took, ends Input's frame.</summary>
        internal static void EndFrame()
        {
            clicks.RemoveAll(c => c.frame < Time.frameCount);
            Input.EndFrame();
        }
    }
}
