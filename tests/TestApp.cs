using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The app runs once per test process, started through the host as `dotnet run --project host`
/// starts it; each test sends what the Android side or the user would and runs frames.
/// </summary>
public static class TestApp
{
    public static void Start()
    {
        App.Start();
        App.RunUntilIdle();
    }

    /// <summary>Starts the app and brings it back to MainScene if a test left it elsewhere.</summary>
    public static void Home()
    {
        Start();
        if (SceneManager.GetActiveScene().name != "MainScene")
        {
            App.Line("MsgCenter ShowVRScene {\"scene\":\"HomeScene\"}");
        }
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }

    /// <summary>The calls that reached the Android side from here on.</summary>
    public static List<string> Record()
    {
        List<string> calls = new List<string>();
        Android.AndroidSide.Called += calls.Add;
        return calls;
    }

    public static void Stop(List<string> calls)
    {
        Android.AndroidSide.Called -= calls.Add;
    }

    public static string Scene => SceneManager.GetActiveScene().name;
}
