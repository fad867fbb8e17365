// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines, Invoke, Time and the frame
// loop. EngineLoop.RunFrame() is the one extra public call: it runs one frame (Start, Update,
// coroutines and invokes, LateUpdate, OnGUI, destroys, scene loads) with a fixed Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting { get { return false; } }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool finished;
        internal float waitUntil = -1f;
        internal object waitFor;
        internal int stepFrame;
        // A coroutine that waits again at a yield it has waited at before polls for ever (a timer):
        // like InvokeRepeating it does not keep EngineLoop.Busy.
        internal bool polling;
        internal readonly HashSet<(IEnumerator, int)> waitPoints = new HashSet<(IEnumerator, int)>();
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            EngineLoop.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator e = (IEnumerator)Send(methodName, value);
            if (e == null) return null;
            Coroutine c = StartCoroutine(e);
            c.methodName = methodName;
            return c;
        }

        public void StopCoroutine(string methodName) { Stop(c => c.methodName == methodName); }
        public void StopAllCoroutines() { Stop(c => true); }

        void Stop(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToArray())
            {
                c.finished = true;
                coroutines.Remove(c);
            }
        }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { EngineLoop.invokes.RemoveAll(i => i.target == this); }

        public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
    }

    public static class Time
    {
        public static float deltaTime { get { return EngineLoop.DeltaTime; } }
        public static float time { get; internal set; }
        /// <summary>
        /// Unity counts real elapsed time here; this stub returns the simulated Time.time, which
        /// advances 0.05 s per frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
        public static float timeSinceLevelLoad { get { return time - EngineLoop.levelLoadTime; } }
        public static int frameCount { get; internal set; }
    }

    public static class EngineLoop
    {
        public const float DeltaTime = 0.05f;

        internal class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float at, repeat;
        }

        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        // What a device's stand-in hands to the main thread: run at the start of the next frame.
        internal static readonly List<Action> mainThread = new List<Action>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static float levelLoadTime;

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new PendingInvoke { target = target, method = method, at = Time.time + time, repeat = repeat });
        }

        /// <summary>True while a coroutine (other than a polling one), a one-shot invoke, a destroy or a scene load is pending.</summary>
        internal static bool Busy
        {
            get
            {
                return destroys.Count > 0 || SceneManager.Pending || invokes.Any(i => i.repeat < 0f)
                    || GameObject.All.Any(g => g.components.OfType<MonoBehaviour>().Any(b => b.coroutines.Any(c => !c.polling)));
            }
        }

        internal static void ScheduleDestroy(Object obj, float at) { destroys.Add((obj, at)); }

        static IEnumerable<MonoBehaviour> Live()
        {
            return GameObject.All.ToArray().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
                .Where(b => !b.destroyed && b.enabled && b.awakeDone);
        }

        /// <summary>Runs one frame of the game loop with a fixed Time.deltaTime.</summary>
        public static void RunFrame()
        {
            WWW.WaitInFlight();
            Time.time += DeltaTime;
            Time.frameCount++;
            foreach (Action action in mainThread.ToArray())
            {
                mainThread.Remove(action);
                action();
            }
            foreach (MonoBehaviour b in Live().Where(b => !b.started).ToArray()) Start(b);
            foreach (MonoBehaviour b in Live().ToArray())
            {
                if (!b.started) Start(b);
                if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) b.Send("Update");
            }
            RunCoroutines(false);
            RunInvokes();
            foreach (MonoBehaviour b in Live().ToArray()) b.Send("LateUpdate");
            foreach (MonoBehaviour b in Live().ToArray()) b.Send("OnGUI");
            GUI.EndFrame();
            RunCoroutines(true);
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToArray())
            {
                destroys.Remove(d);
                if (d.obj is GameObject g) g.DestroyNow();
                else if (d.obj is Component c && !c.destroyed) DestroyComponent(c);
            }
            SceneManager.ProcessPending();
        }

        static void Start(MonoBehaviour b)
        {
            // One switched off earlier this frame (by another's Start) waits until it is on again.
            if (!b.enabled || b.destroyed || !b.gameObject.activeInHierarchy) return;
            b.started = true;
            b.Send("Start");
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (c is Behaviour b && b.awakeDone)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) b.Send("OnDisable");
                b.Send("OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.Where(i => i.at <= Time.time + 1e-4f).ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (i.repeat >= 0f) i.at += Math.Max(i.repeat, DeltaTime);
                else invokes.Remove(i);
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.target.gameObject.activeInHierarchy) i.target.Send(i.method);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (GameObject g in GameObject.All.ToArray())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                    foreach (Coroutine c in b.coroutines.ToArray())
                        if (!c.finished && Ready(c, endOfFrame)) Step(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.waitFor is WaitForEndOfFrame) return endOfFrame;
            if (c.stepFrame == Time.frameCount) return false;
            if (endOfFrame) return false;
            if (c.waitUntil >= 0f) return Time.time + 1e-4f >= c.waitUntil;
            if (c.waitFor is Coroutine other) return other.finished;
            if (c.waitFor is AsyncOperation op) return op.isDone;
            if (c.waitFor is WWW www) return www.isDone;
            if (c.waitFor is CustomYieldInstruction y) return !y.keepWaiting;
            return true;
        }

        // Runs a coroutine up to its next yield and records what it waits for.
        internal static void Step(Coroutine c)
        {
            c.waitUntil = -1f;
            c.waitFor = null;
            c.stepFrame = Time.frameCount;
            while (c.stack.Count > 0 && !c.finished)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    c.stack.Clear();
                }
                if (!more)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (y is WaitForSeconds w)
                {
                    c.waitUntil = Time.time + w.seconds;
                    System.Reflection.FieldInfo state = top.GetType().GetField("<>1__state", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (state != null && !c.waitPoints.Add((top, (int)state.GetValue(top)))) c.polling = true;
                }
                else c.waitFor = y;
                return;
            }
            c.finished = true;
            c.owner.coroutines.Remove(c);
        }
    }
}
