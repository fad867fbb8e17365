using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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

    /// <summary>Runs frames until the app is idle, then checks done: frames wait for the fetches and workers the app started.</summary>
    public static void Until(Func<bool> done)
    {
        App.RunUntilIdle();
        Assert.True(done());
    }
}

/// <summary>
/// One server on 127.0.0.1 for the tests: a path answers what its handler returns for the request
/// (null: 404); a path ending in "/" answers every path under it.
/// </summary>
public static class Loopback
{
    static readonly Dictionary<string, Func<HttpListenerRequest, byte[]>> s_Answers = new Dictionary<string, Func<HttpListenerRequest, byte[]>>();
    static readonly HttpListener s_Listener = new HttpListener();
    public static readonly string Root = Start();

    static string Start()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        s_Listener.Prefixes.Add(root);
        s_Listener.Start();
        new Thread(Run) { IsBackground = true }.Start();
        return root;
    }

    /// <summary>Serves the path (from the root, without the first "/") and returns its address.</summary>
    public static string Serve(string path, Func<HttpListenerRequest, byte[]> answer)
    {
        lock (s_Answers)
        {
            s_Answers["/" + path] = answer;
        }
        return Root + path;
    }

    static void Run()
    {
        while (true)
        {
            HttpListenerContext context = s_Listener.GetContext();
            string path = context.Request.Url.AbsolutePath;
            Func<HttpListenerRequest, byte[]> answer;
            lock (s_Answers)
            {
                if (!s_Answers.TryGetValue(path, out answer))
                {
                    answer = s_Answers.FirstOrDefault(a => a.Key.EndsWith("/") && path.StartsWith(a.Key)).Value;
                }
            }
            byte[] body = answer == null ? null : answer(context.Request);
            context.Response.StatusCode = body == null ? 404 : 200;
            context.Response.ContentType = "text/html; charset=utf-8";
            body = body ?? Encoding.UTF8.GetBytes("not found");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    /// <summary>The head of a PNG file, as far as its size.</summary>
    public static byte[] Png(int width, int height)
    {
        byte[] d = new byte[33];
        new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(d, 0);
        BitConverter.GetBytes(IPAddress.HostToNetworkOrder(width)).CopyTo(d, 16);
        BitConverter.GetBytes(IPAddress.HostToNetworkOrder(height)).CopyTo(d, 20);
        return d;
    }
}
