using UnityEngine;

/// <summary>
/// Calls a method by name on the current Unity activity of the Android side. A failed Java call is
/// dropped, as DataReport drops a failed report: logging it would send it to the Android side
/// again through LogException. Call_0_r then returns the fallback.
/// </summary>
public static class AndroidProc
{
    public static void Call_0(string method)
    {
        try
        {
            CurrentActivity().Call(method);
        }
        catch (AndroidJavaException)
        {
        }
    }

    public static void Call_1<T>(string method, T arg)
    {
        try
        {
            CurrentActivity().Call(method, arg);
        }
        catch (AndroidJavaException)
        {
        }
    }

    public static void Call_2<T1, T2>(string method, T1 arg1, T2 arg2)
    {
        try
        {
            CurrentActivity().Call(method, arg1, arg2);
        }
        catch (AndroidJavaException)
        {
        }
    }

    public static void Call_3<T1, T2, T3>(string method, T1 arg1, T2 arg2, T3 arg3)
    {
        try
        {
            CurrentActivity().Call(method, arg1, arg2, arg3);
        }
        catch (AndroidJavaException)
        {
        }
    }

    public static R Call_0_r<R>(string method, R fallback)
    {
        try
        {
            return CurrentActivity().Call<R>(method);
        }
        catch (AndroidJavaException)
        {
            return fallback;
        }
    }

    private static AndroidJavaObject CurrentActivity()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
}
