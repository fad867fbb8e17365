using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The web browser in VR: load, gaze and click, history, scroll and zoom, display modes, web video, search, load errors.</summary>
public class WebTests
{
    const string VideoArea = "WebVideoCtrl/VideoCtrlFixMenu/VideoCtlArea/";

    /// <summary>
    /// Home first, as the Android side opens it, then the web scene on url, the user re-centred
    /// looking straight ahead: the page is in front, and the gaze on a plain line of it.
    /// </summary>
    internal static void Open(string url)
    {
        TestApp.Home();
        App.Line("MsgCenter ShowVRScene {\"scene\":\"HomeScene\"}");
        VRPresenter.Instance.rot = Quaternion.identity;
        App.Line("MsgCenter ShowVRSceneWeb {\"scene\":\"SiteScene\",\"siteurl\":\"" + url + "\",\"sitetitle\":\"T\"}");
        Assert.Equal("WebFlatScene", TestApp.Scene);
    }

    internal static WebExecutor Executor
    {
        get { return UnityEngine.Object.FindObjectOfType<WebExecutor>(); }
    }

    /// <summary>The device's part: turns the camera to a point and runs frames until idle.</summary>
    internal static void LookAt(Vector3 point)
    {
        Camera.main.transform.LookAt(point);
        App.RunUntilIdle();
    }

    /// <summary>Looks at the named control and presses the trigger.</summary>
    internal static void Press(string path)
    {
        App.Line("look " + path);
        App.Click();
    }

    static void Request(RequestArgs request)
    {
        VRPresenter.Instance.Request(request);
        App.RunUntilIdle();
    }

    static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    /// <summary>A point of the flat page, from its centre, in page units (16 x 9).</summary>
    static Vector3 OnPage(float x, float y)
    {
        return GameObject.Find("WebPageFlat").transform.TransformPoint(new Vector3(x / 16f, y / 9f, 0f));
    }

    /// <summary>A point of a slider at a fraction of its length.</summary>
    static Vector3 OnSlider(string path, float fraction)
    {
        RectTransform slider = (RectTransform)GameObject.Find(path).transform;
        Rect r = slider.rect;
        return slider.TransformPoint(new Vector3(r.x + r.width * fraction, 0f, 0f));
    }

    /// <summary>
    /// Presses the trigger on a control of the big plane and looks at the plane's edge at once: the
    /// gaze resting on the control that takes the pressed one's place would click it too.
    /// </summary>
    static void Tap(string path)
    {
        Tap(GameObject.Find(path).transform.position);
    }

    static void Tap(Vector3 point)
    {
        Camera.main.transform.LookAt(point);
        App.RunFrames(2);
        Input.PressMouseButton(0);
        App.RunFrames(1);
        LookAtImaxEdge();
    }

    /// <summary>The gaze on the lower edge of the big plane, which brings its controls back.</summary>
    static void LookAtImaxEdge()
    {
        LookAt(GameObject.Find("World/WholeWebView/WebPageMax").transform.TransformPoint(new Vector3(0f, -0.47f, 0f)));
    }

    [Fact]
    public void LaunchLoadsThePageAndGazeAndClicksReachIt()
    {
        string a = WebPages.Page("open-a", "Page A", link: "open-b");
        string b = WebPages.Page("open-b", "Page B");
        List<string> calls = TestApp.Record();
        Open(a);
        Assert.Contains("load(" + a + ")", calls);
        Assert.Equal("Page A", Executor.mWebVideoTitle.text);

        // The centre of the page is a link: the gaze moves over it, rests, and follows it.
        App.Line("look WebPageFlat");
        string point = calls.Last(c => c.StartsWith("genericMotionEvent(")).Substring("genericMotionEvent".Length);
        App.Wait(3f);
        Assert.Equal(new[] { "clickEvent" + point }, calls.Where(c => c.StartsWith("clickEvent(")));
        Assert.Contains("load(" + b + ")", calls);
        Assert.Equal("Page B", Executor.mWebVideoTitle.text);

        App.Click();
        TestApp.Stop(calls);
        Assert.Equal(new[] { "clickEvent" + point, "clickEvent" + point }, calls.Where(c => c.StartsWith("clickEvent(")));
    }

    [Fact]
    public void BackForwardRefreshAndHomeWalkTheHistory()
    {
        string a = WebPages.Page("history-a", "History A", link: "history-b");
        WebPages.Page("history-b", "History B");
        Open(a);
        List<string> calls = TestApp.Record();
        Press("WebPageFlat");
        Assert.Equal("History B", Executor.mWebVideoTitle.text);

        Press("WebPageCtrl/Back");
        Assert.Equal("History A", Executor.mWebVideoTitle.text);
        Assert.Equal(a, Snapshot.WebpageInfo.mWebpageUrl);
        Request(new Request<EWebAction>(EWebAction.Forward));
        Assert.Equal("History B", Executor.mWebVideoTitle.text);
        Request(new Request<EWebAction>(EWebAction.Backward));
        Assert.Equal("History A", Executor.mWebVideoTitle.text);

        // Back with no history.
        Press("WebPageCtrl/Back");
        Assert.Equal("History A", Executor.mWebVideoTitle.text);
        Assert.Equal(a, Snapshot.WebpageInfo.mWebpageUrl);

        Press("WebPageCtrl/Refresh");
        Request(new Request<EWebAction>(EWebAction.Refresh));
        TestApp.Stop(calls);
        Assert.Equal(new[] { "goBack()", "goForward()", "goBack()", "goBack()", "refresh()", "refresh()" },
            calls.Where(c => c == "goBack()" || c == "goForward()" || c == "refresh()"));
        Assert.Equal(6, calls.Count(c => c.StartsWith("CommonDataReport(") && (c.Contains("\"223\":1") || c.Contains("\"224\":1") || c.Contains("\"226\":1"))));

        // Leaving reports the time in the scene and the web view's dwell time on the page.
        calls = TestApp.Record();
        Press("SceneCtrl/Home");
        TestApp.Stop(calls);
        Assert.Equal("MainScene", TestApp.Scene);
        Assert.Equal(2, calls.Count(c => c.StartsWith("CommonDataReport(") && c.Contains("{\"238\":") && c.Contains(a)));
    }

    [Fact]
    public void PageUpDownScrollAndHideAtTheEndsAndZoomSteps()
    {
        Open(WebPages.Page("scroll", "Scroll"));
        List<string> calls = TestApp.Record();
        LookAt(OnPage(1f, 1f));
        Assert.False(Shown("WebPageCtrl/PageUp"));
        Assert.True(Shown("WebPageCtrl/PageDown"));

        Request(new Request<ECommonAction>(ECommonAction.KeyDown));
        Request(new Request<EWebAction>(EWebAction.PageDown));
        Assert.Equal(new[] { "scrollBy(24)", "pageDown(720)" }, calls.Where(c => c.StartsWith("scrollBy(") || c.StartsWith("pageDown(")));

        // A held gaze scrolls down to the end; the page down button hides there.
        App.Line("look WebPageCtrl/PageDown");
        App.Wait(6f);
        LookAt(OnPage(0f, 1f));
        Assert.False(Shown("WebPageCtrl/PageDown"));
        Assert.True(Shown("WebPageCtrl/PageUp"));

        Press("WebPageCtrl/PageUp");
        Request(new Request<ECommonAction>(ECommonAction.KeyUp));
        Assert.Contains("pageUp(720)", calls);
        Assert.Contains("scrollBy(-24)", calls);
        LookAt(OnPage(1f, 1f));
        Assert.True(Shown("WebPageCtrl/PageDown"));

        List<Vector3> scales = new List<Vector3>();
        for (int i = 0; i < 3; i++)
        {
            Press("SceneCtrl/PageZoom");
            scales.Add(Executor.mWholeWebView.transform.localScale);
        }
        TestApp.Stop(calls);
        Assert.Equal(new[] { 1.1f, 1.2f, 1f }, scales.Select(s => s.x));
        Assert.Equal(new[] { "zoomBy(1.1)", "zoomBy(1.2)", "zoomBy(1)" }, calls.Where(c => c.StartsWith("zoomBy(")));
    }

    [Fact]
    public void ImaxButtonShowsTheBigPlaneAndRevertGoesBack()
    {
        Open(WebPages.Page("imax", "Imax", media: "src=\"v.mp4\""));
        Assert.False(Shown("WebPageCtrl/FullScreen"));
        Press("WebPageFlat");
        LookAtImaxEdge();
        Assert.True(Shown("World/WholeWebView/WebPageMax"));
        Assert.False(Shown("World/WholeWebView/WebPageFlat"));
        Assert.False(Shown("World/WholeWebView/WebPageMaxRight"));
        // The controls of the big plane: the video's name has faded, the page zoom is not there.
        Assert.True(Shown(VideoArea + "ReturnNormal"));
        Assert.False(Shown(VideoArea + "VideoTitle"));
        Assert.True(Shown("SceneCtrl/Home"));
        Assert.False(Shown("SceneCtrl/PageZoom"));

        Press(VideoArea + "ReturnNormal");
        Assert.True(Shown("World/WholeWebView/WebPageFlat"));
        Assert.False(Shown("World/WholeWebView/WebPageMax"));

        Press("WebPageCtrl/FullScreen");
        Assert.True(Shown("World/WholeWebView/WebPageMax"));
        Assert.False(Shown("World/WholeWebView/WebPageFlat"));
    }

    [Fact]
    public void SniffedMediaEntersTheModeItsJsonAsks()
    {
        // Media attributes, whether it plays first, the surface shown, and its material's layout.
        var cases = new[]
        {
            ("<div data-media-type=\"PANORAMA_PICTURE\" data-split-type=\"PANORAMA_2D\">", false, "World/WholeWebView/WebVRLR/WebVRLeft", 360f),
            ("data-media-type=\"PANORAMA_VIDEO\" data-split-type=\"PANORAMA_LR\"", true, "World/WholeWebView/WebSphere", 360f),
            ("data-media-type=\"PANORAMA_VIDEO\" data-split-type=\"PANORAMA_TB\" data-gyro-type=\"WEB_INNER\"", true, "World/WholeWebView/WebVRLR/WebVRRight", 360f),
            ("data-split-type=\"NORMAL_3D_LR\"", true, "World/WholeWebView/WebPageMaxRight", 0f),
        };
        int n = 0;
        foreach (var (media, play, surface, panorama) in cases)
        {
            Open(WebPages.Page("sniff" + n++, "Sniff", media: media));
            if (play)
            {
                Press("WebPageFlat");
            }
            Assert.False(Shown("World/WholeWebView/WebPageFlat"));
            Material material = GameObject.Find(surface).GetComponent<MeshRenderer>().material;
            Assert.Equal(panorama, material.GetFloat("_Panorama"));
            Assert.Same(UnityEngine.Object.FindObjectOfType<XBaseViewPlugin>().getWebRenderTexture(), material.mainTexture);
        }
        Assert.Equal(new Vector4(0.5f, 1f, 0f, 0f), GameObject.Find("World/WholeWebView/WebPageMax").GetComponent<MeshRenderer>().material.GetVector("_LeftEye_ST"));
        Assert.Equal(LayerMask.NameToLayer("LeftEye"), GameObject.Find("World/WholeWebView/WebPageMax").layer);
    }

    [Fact]
    public void VideoControlsPlayPauseSeekAndSetTheVolume()
    {
        Open(WebPages.Page("video", "Video", media: "src=\"v.mp4\""));
        Press("WebPageFlat");
        LookAtImaxEdge();
        List<string> calls = TestApp.Record();
        Tap(VideoArea + "Pause");
        Assert.True(Shown(VideoArea + "Play"));
        Assert.False(Shown(VideoArea + "Pause"));
        Tap(VideoArea + "Play");
        Assert.True(Shown(VideoArea + "Pause"));

        // A quarter along the seek slider seeks to 30 s of the 2 min video; the time follows.
        Tap(OnSlider(VideoArea + "ProgressSliderArea/Slider", 0.25f));
        App.Wait(1.1f);
        Slider seek = GameObject.Find(VideoArea + "ProgressSliderArea/Slider").GetComponent<Slider>();
        Assert.InRange(seek.value, 25f, 26f);
        Assert.StartsWith("00:3", GameObject.Find(VideoArea + "ProgressSliderArea/Time").GetComponent<Text>().text);
        Assert.EndsWith("/02:00", GameObject.Find(VideoArea + "ProgressSliderArea/Time").GetComponent<Text>().text);

        Tap(OnSlider(VideoArea + "Volume/VolumeSlider", 0.75f));
        TestApp.Stop(calls);
        Assert.Equal(new[] { "pauseVideo()", "startVideo()" }, calls.Where(c => c.EndsWith("Video()")));
        int seekTo = int.Parse(calls.Single(c => c.StartsWith("seekVideoTo(")).Split('(', ')')[1]);
        Assert.InRange(seekTo, 29700, 30300);
        double volume = double.Parse(calls.Single(c => c.StartsWith("setVideoVolume(")).Split('(', ')')[1], CultureInfo.InvariantCulture);
        Assert.InRange(volume, 0.74, 0.76);
    }

    [Fact]
    public void ModePopupPicksAModeByGazeAndTheVideoStartsAgainAfterItCloses()
    {
        Open(WebPages.Page("modes", "Modes", media: "src=\"v.mp4\""));
        Press("WebPageFlat");
        LookAtImaxEdge();
        Press(VideoArea + "VideoMode");
        Press(VideoArea + "VideoMode/PopupArea/Mode1");
        Assert.True(Shown("World/WholeWebView/WebPageMaxRight"));

        // Started again from the page once the popup has closed, the video shows Pause, not Play.
        LookAtImaxEdge();
        Tap(VideoArea + "Pause");
        Press(VideoArea + "ReturnNormal");
        Press("WebPageFlat");
        Assert.True(Shown(VideoArea + "Pause"));
        Assert.False(Shown(VideoArea + "Play"));
    }

    [Fact]
    public void SearchLoadsTheSearchPageForTheQueryAndAnEmptyQueryNothing()
    {
        string address = VoiceUtils.mSearchAddress;
        VoiceUtils.mSearchAddress = WebPages.SearchAddress;
        try
        {
            Open(WebPages.Page("search", "Search"));
            List<string> calls = TestApp.Record();
            Request(new Request<EWebAction, WebLoadUrlArgs>(EWebAction.LoadUrl, new WebLoadUrlArgs { url = "天气", isSearch = true }));
            Assert.Equal("天气 - search", Executor.mWebVideoTitle.text);
            Assert.Equal(WebPages.SearchAddress + "%E5%A4%A9%E6%B0%94", Snapshot.WebpageInfo.mWebpageUrl);

            Request(new Request<EWebAction, WebLoadUrlArgs>(EWebAction.LoadUrl, new WebLoadUrlArgs { url = "", isSearch = true }));
            TestApp.Stop(calls);
            Assert.Equal(new[] { "load(" + WebPages.SearchAddress + "%E5%A4%A9%E6%B0%94)" }, calls.Where(c => c.StartsWith("load(")));
            Assert.Equal("天气 - search", Executor.mWebVideoTitle.text);
        }
        finally
        {
            VoiceUtils.mSearchAddress = address;
        }
    }

    [Fact]
    public void APageThatCannotLoadReportsItsErrorAndTheSceneStaysUsable()
    {
        string missing = WebPages.Missing("missing");
        List<string> calls = TestApp.Record();
        Open(missing);
        Assert.Contains(calls, c => c.StartsWith("CommonDataReport(" + ReportParam.cmdUseData + ", {") && c.Contains("\"5005\":404") && c.Contains(missing));

        Assert.True(Shown("World/WholeWebView/WebPageFlat"));
        Press("WebPageCtrl/Refresh");
        TestApp.Stop(calls);
        Assert.Equal(2, calls.Count(c => c.Contains("\"5005\":404")));
        Press("SceneCtrl/Home");
        Assert.Equal("MainScene", TestApp.Scene);
    }
}

/// <summary>
/// Pages served on loopback for the web and bookmark tests: each page is 100 lines, the middle
/// ones (15 to 21, under the centre of the display area) holding its link or its media element;
/// "/s?wd=QUERY" is the search page, titled after the query.
/// </summary>
public static class WebPages
{
    /// <summary>The address of the search page, for VoiceUtils.mSearchAddress.</summary>
    public static readonly string SearchAddress = Loopback.Serve("s", r => Encoding.UTF8.GetBytes("<html><head><title>"
        + WebUtility.HtmlEncode(r.QueryString["wd"]) + " - search</title></head><body>\n<p>" + WebUtility.HtmlEncode(r.QueryString["wd"]) + "</p>\n</body></html>")) + "?wd=";

    /// <summary>An address on the server that answers 404.</summary>
    public static string Missing(string name)
    {
        return Loopback.Root + name;
    }

    /// <summary>
    /// Serves a page at /name and returns its address; media is the attributes of a video element
    /// or the start tag of another media element, which spans the middle lines.
    /// </summary>
    public static string Page(string name, string title, string link = null, string media = null)
    {
        StringBuilder html = new StringBuilder("<html><head><title>" + title + "</title></head><body>\n");
        for (int i = 1; i < 100; i++)
        {
            if (i >= 15 && i <= 21 && link != null)
            {
                html.Append("<p><a href=\"" + link + "\">" + link + "</a></p>\n");
            }
            else if (i == 15 && media != null)
            {
                html.Append(media.StartsWith("<") ? media + "\n" : "<video " + media + ">\n");
            }
            else if (i == 21 && media != null)
            {
                html.Append(media.StartsWith("<") ? "</" + media.Substring(1).Split(' ')[0] + ">\n" : "</video>\n");
            }
            else
            {
                html.Append("<p>" + title + " " + i + "</p>\n");
            }
        }
        html.Append("</body></html>");
        byte[] body = Encoding.UTF8.GetBytes(html.ToString());
        return Loopback.Serve(name, r => body);
    }
}
