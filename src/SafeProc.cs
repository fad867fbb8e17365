using System;
using UnityEngine;

/// <summary>
/// Guarded calls: each runs the delegate, and an exception it throws is logged with
/// Debug.LogException (which LogException forwards to the Android side) instead of reaching the
/// caller. The _r forms then return the fallback value. Each call is pushed on SafeCallStack
/// while it runs, so with EnviroParam.bStackTrace set the stack holds the nesting of guarded
/// calls.
/// </summary>
public static class SafeProc
{
    public delegate void Fn();
    public delegate void Fn1<T>(T arg);
    public delegate void Fn2<T1, T2>(T1 arg1, T2 arg2);
    public delegate R Fn1_r<T, R>(T arg);
    public delegate R Fn2_r<T1, T2, R>(T1 arg1, T2 arg2);

    public static void Call(Fn fn)
    {
        Call_0(fn);
    }

    public static void Call<T>(Fn1<T> fn, T arg)
    {
        Call_1(fn, arg);
    }

    public static void Call<T1, T2>(Fn2<T1, T2> fn, T1 arg1, T2 arg2)
    {
        Call_2(fn, arg1, arg2);
    }

    public static void Call_0(Fn fn)
    {
        SafeCallStack.Push(NameOf(fn));
        try
        {
            fn();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            SafeCallStack.Pop();
        }
    }

    public static void Call_1<T>(Fn1<T> fn, T arg)
    {
        SafeCallStack.Push(NameOf(fn), arg);
        try
        {
            fn(arg);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            SafeCallStack.Pop();
        }
    }

    public static void Call_2<T1, T2>(Fn2<T1, T2> fn, T1 arg1, T2 arg2)
    {
        SafeCallStack.Push(NameOf(fn), arg1, arg2);
        try
        {
            fn(arg1, arg2);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            SafeCallStack.Pop();
        }
    }

    public static R Call_1_r<T, R>(Fn1_r<T, R> fn, T arg, R fallback)
    {
        SafeCallStack.Push(NameOf(fn), arg);
        try
        {
            return fn(arg);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return fallback;
        }
        finally
        {
            SafeCallStack.Pop();
        }
    }

    public static R Call_2_r<T1, T2, R>(Fn2_r<T1, T2, R> fn, T1 arg1, T2 arg2, R fallback)
    {
        SafeCallStack.Push(NameOf(fn), arg1, arg2);
        try
        {
            return fn(arg1, arg2);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return fallback;
        }
        finally
        {
            SafeCallStack.Pop();
        }
    }

    // A null delegate is still "called", so the NullReferenceException is logged like any other.
    private static string NameOf(Delegate fn)
    {
        return fn == null ? "null" : fn.Method.DeclaringType + "." + fn.Method.Name;
    }
}
