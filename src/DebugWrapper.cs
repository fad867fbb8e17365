/*
 * Wraps Unity's Debug logging in static methods marked Conditional on ENABLEDEBUG, so calls to
 * them are removed at compile time unless that symbol is defined where they are called.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;


public class DebugWrapper
{
    private delegate void LogFunc(object message, Object context);

    private static void LogDelegate(object message, Object context, LogFunc _delegate)
    {
        if (_delegate != null)
        {
            _delegate(message, context);
        }
    }

    [Conditional("ENABLEDEBUG")]
    public static void Log(object message)
    {
    }

    [Conditional("ENABLEDEBUG")]
    public static void Log(object message, Object context)
    {
        Debug.Log(message, context);
    }

    [Conditional("ENABLEDEBUG")]
    public static void LogError(object message)
    {
    }

    [Conditional("ENABLEDEBUG")]
    public static void LogError(object message, Object context)
    {
        Debug.LogError(message, context);
    }    

    [Conditional("ENABLEDEBUG")]
    public static void LogWarning(object message)
    {
    }

    [Conditional("ENABLEDEBUG")]
    public static void LogWarning(object message, Object context)
    {
        Debug.LogWarning(message, context);
    }    

    /// <summary>
    /// Arguments are not evaluated when the call is compiled out, so formatting costs nothing in
    /// builds without ENABLEDEBUG.
    /// </summary>
    [Conditional("ENABLEDEBUG")]
    public static void LogFormat(string format, params object[] args)
    {
        Debug.LogFormat(format, args);
    }
}
