// Stand-in for the Unity engine (UnityEngine): scenes, Debug, Application, PlayerPrefs, Resources,
// Screen and the attributes src/ uses. Scene files do not exist: a loaded scene is empty until a
// SceneManager.sceneLoaded handler (the host's) builds its objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return name != null; } }
    }

    public static class SceneManager
    {
        static readonly List<string> buildList = new List<string>();
        static Scene active;
        static readonly List<(string name, AsyncOperation op)> pending = new List<(string, AsyncOperation)>();

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount { get { return active.isLoaded ? 1 : 0; } }

        public static Scene GetActiveScene() { return active; }

        /// <summary>
        /// The index is ignored and the active scene is returned, where Unity throws for an index
        /// that is out of range.
        /// </summary>
        public static Scene GetSceneAt(int index) { return active; }

        /// <summary>
        /// The active scene is never changed here. This only reports whether the given scene is
        /// loaded, while Unity makes it the active scene.
        /// </summary>
        public static bool SetActiveScene(Scene scene) { return scene.isLoaded; }

        /// <summary>Loads at the end of the current frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { pending.Add((sceneName, null)); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            pending.Add((sceneName, op));
            return op;
        }

        public static bool UnloadScene(int sceneBuildIndex)
        {
            if (!active.isLoaded || active.buildIndex != sceneBuildIndex) return false;
            DestroySceneObjects();
            return true;
        }

        static void DestroySceneObjects()
        {
            foreach (GameObject g in GameObject.All.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.persistent) g.DestroyNow();
        }

        internal static bool Pending { get { return pending.Count > 0; } }

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var p = pending[0];
                pending.RemoveAt(0);
                DestroySceneObjects();
                // Build indices follow the order in which scene names are first loaded, for
                // example 0 for the first scene loaded and 1 for the next, not the order of
                // Unity's build settings.
                if (!buildList.Contains(p.name)) buildList.Add(p.name);
                active = new Scene { name = p.name, buildIndex = buildList.IndexOf(p.name) };
                EngineLoop.levelLoadTime = Time.time;
                Debug.Log("[scene] loaded " + p.name);
                sceneLoaded?.Invoke(active, LoadSceneMode.Single);
                if (p.op != null) p.op.done = true;
            }
        }
    }
}

namespace UnityEngine
{
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        static void Emit(string text, string stack, LogType type)
        {
            Console.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
            Application.Raise(text, stack, type);
        }

        public static void Log(object message) { Emit(message?.ToString(), "", LogType.Log); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Emit(message?.ToString(), "", LogType.Warning); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Emit(message?.ToString(), Environment.StackTrace, LogType.Error); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Emit(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void Raise(string text, string stack, LogType type) { logMessageReceived?.Invoke(text, stack, type); }

        public static string persistentDataPath
        {
            get
            {
                string p = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static bool isQuitting { get; private set; }

        public static void Quit() { isQuitting = true; Debug.Log("[app] quit"); }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetString(string key, string value) { values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
    }

    /// <summary>No asset exists here: every Load answers null.</summary>
    public static class Resources
    {
        public static Object Load(string path) { return null; }
        public static T Load<T>(string path) where T : Object { return null; }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfTypeAll(type); }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Screen
    {
        public static int width = 2560;
        public static int height = 1440;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
