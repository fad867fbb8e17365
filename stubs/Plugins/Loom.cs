// Stands in for Loom, the helper that runs work on a worker thread and hands actions back to Unity's main thread.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour
{
    private static Loom s_Current;
    private static readonly List<Action> s_Queue = new List<Action>();
    private static readonly List<Thread> s_Workers = new List<Thread>();

    /// <summary>
    /// Set on the threads RunAsync starts: they must not make the Loom object themselves.
    /// </summary>
    [ThreadStatic]
    private static bool t_IsWorker;

    /// <summary>
    /// Runs action on the main thread, in the Update of the next frame.
    /// </summary>
    public static void QueueOnMainThread(Action action)
    {
        if (!t_IsWorker)
        {
            Initialize();
        }
        lock (s_Queue)
        {
            s_Queue.Add(action);
        }
    }

    /// <summary>
    /// Runs action on a new worker thread.
    /// </summary>
    public static void RunAsync(Action action)
    {
        Initialize();
        Thread thread = new Thread(() =>
        {
            t_IsWorker = true;
            action();
        });
        thread.IsBackground = true;
        thread.Start();
        s_Workers.Add(thread);
    }

    private static void Initialize()
    {
        if (s_Current == null)
        {
            GameObject go = new GameObject("Loom");
            DontDestroyOnLoad(go);
            s_Current = go.AddComponent<Loom>();
        }
    }

    /// <summary>
    /// First waits in real time, up to 10 s, for the workers started before, so that what they hand
    /// back does not depend on the machine's load.
    /// </summary>
    void Update()
    {
        foreach (Thread worker in s_Workers)
        {
            worker.Join(TimeSpan.FromSeconds(10));
        }
        s_Workers.Clear();
        List<Action> actions;
        lock (s_Queue)
        {
            actions = new List<Action>(s_Queue);
            s_Queue.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
