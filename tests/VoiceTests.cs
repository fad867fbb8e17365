using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Basic.StateMachine;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Engine = com.baidu.sw.eagleeyes.EagleEyesMgr;

/// <summary>
/// The voice window, spoken commands and searches, hot words and the voice tips, with the voice
/// engine's stand-in hearing what the tests say.
/// </summary>
public class VoiceTests
{
    const int ListenStart = 0x40000000;
    const int ListenEnd = 0x50000000;
    const int BrightCmd = 0x70000000 | 2 << 22;
    const int ViewCmd = 0x70000000 | 3 << 22;
    const string Permission = "MsgCenter onUpdatePermission {\"permissionId\":0,\"hasPermission\":true}";

    /// <summary>A MainScene loaded afresh: away to the web scene and home again.</summary>
    static void FreshHome()
    {
        TestApp.Home();
        App.Line("MsgCenter ShowVRSceneWeb {\"scene\":\"SiteScene\",\"siteurl\":\"http://127.0.0.1:9/a\",\"sitetitle\":\"A\"}");
        App.Line("MsgCenter ShowVRScene {\"scene\":\"HomeScene\"}");
        Assert.Equal("MainScene", TestApp.Scene);
    }

    /// <summary>The voice button, then the Android side grants the microphone.</summary>
    static void OpenVoiceWindow()
    {
        App.Line("look SceneCtrl/Voice");
        App.Click();
        App.Line(Permission);
    }

    /// <summary>How many voice views (VoiceBase) take the voice controller's events.</summary>
    static int ListeningViews()
    {
        System.Delegate handlers = (System.Delegate)typeof(VoiceController).GetField("eHandleVoiceInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(VRPresenter.Instance.mVoiceCtrl);
        return handlers == null ? 0 : handlers.GetInvocationList().Count(d => d.Target is VoiceBase);
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    [Fact]
    public void VoiceWindowListensShowsWhatIsHeardAndClosesAfterTheResult()
    {
        FreshHome();
        List<string> calls = TestApp.Record();
        OpenVoiceWindow();
        // The Android side grants the microphone once more: the window still takes each event once.
        App.Line(Permission);
        Assert.Equal(1, ListeningViews());
        TestApp.Stop(calls);
        Assert.Contains("getPermissionAllowed(0)", calls);
        Assert.Contains("control(5)", calls);
        GameObject window = GameObject.Find("VoicePresenter/VoiceArea");
        Text status = window.transform.Find("Status").GetComponent<Text>();
        Text input = window.transform.Find("Input").GetComponent<Text>();

        List<string> shown = new List<string>();
        System.EventHandler<VoiceInfo> h = (s, e) => shown.Add(status.text + " " + input.text);
        VRPresenter.Instance.voiceInterface.OnHandleVoice += h;
        App.Line("say 天气");
        VRPresenter.Instance.voiceInterface.OnHandleVoice -= h;

        Assert.Equal(new[] { "开始 ", "开始 天气", "结束退出 天气" }, shown.Distinct().ToArray());
        Assert.False(window.activeSelf);
        Assert.Equal("", input.text);
        Assert.Equal(0, ListeningViews());
    }

    /// <summary>
    /// Listening asked for after the voice controller starts but before the engine has loaded
    /// waits for the engine's ready notice (a controller added as VRPresenter adds its own).
    /// </summary>
    [Fact]
    public void ListeningAskedForBeforeTheEngineIsReadyStartsOnceItIs()
    {
        TestApp.Home();
        GameObject go = new GameObject("LateVoice");
        VoiceController late = go.AddComponent<VoiceController>();
        App.RunFrames(1);
        List<string> calls = TestApp.Record();
        late.StartOnlineListening();
        List<string> before = calls.ToList();
        Engine.Code(VoiceController.listenModuleCanBeUsedAndLoaded);
        App.RunUntilIdle();
        TestApp.Stop(calls);
        Object.Destroy(go);
        App.RunFrames(1);
        Assert.DoesNotContain("control(5)", before);
        Assert.Single(calls, "control(5)");
    }

    /// <summary>The web page's control bar opens the voice window too; a sentence said there is searched at home.</summary>
    [Fact]
    public void VoiceButtonOfAWebPageListensAndItsSentenceIsSearchedAtHome()
    {
        TestApp.Home();
        App.Line("MsgCenter ShowVRSceneWeb {\"scene\":\"SiteScene\",\"siteurl\":\"http://127.0.0.1:9/a\",\"sitetitle\":\"A\"}");
        OpenVoiceWindow();
        Assert.NotNull(GameObject.Find("VoicePresenter/VoiceArea"));
        App.Line("say 天气");
        Assert.Equal("MainScene", TestApp.Scene);
        Assert.Equal("天气", Object.FindObjectOfType<MainSceneSearchResult>().mInputBar.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void InputBarVoiceButtonOpensTheVoiceSearch()
    {
        FreshHome();
        App.Line("look MainMenu/Types/SearchType");
        App.Click();
        App.Line("look MainMenu/SearchResult/InputBar/Voice");
        App.Click();
        Assert.True(GameObject.Find("VoicePresenter").transform.Find("VoiceSearchArea").gameObject.activeSelf);
    }

    [Fact]
    public void SpokenCommandsOpenBrightnessAndReCentreAndAreReported()
    {
        TestApp.Home();
        List<string> calls = TestApp.Record();
        App.Line("voice " + BrightCmd);
        Assert.NotNull(GameObject.Find("BrightnessPresenter/BrightnessArea"));
        App.Line("voice " + ViewCmd);
        Assert.NotNull(GameObject.Find("ResetPresenter/ResetSphere"));
        TestApp.Stop(calls);
        Assert.Contains(calls, c => c.StartsWith("CommonDataReport(") && c.Contains("\"3005\":\"1\""));
        Assert.Contains(calls, c => c.StartsWith("CommonDataReport(") && c.Contains("\"3006\":\"1\""));
    }

    [Fact]
    public void SpokenSentenceIsSearchedAndItsLineOpensTheSearchPage()
    {
        string address = VoiceUtils.mSearchAddress;
        VoiceUtils.mSearchAddress = "http://127.0.0.1:9/s?wd=";
        try
        {
            FreshHome();
            OpenVoiceWindow();
            // The final result, not the partial one before it, is searched.
            Engine.Code(ListenStart);
            Engine.Pass("今天");
            Engine.Code(ListenEnd);
            Engine.Pass(":今天 天气。");
            App.RunUntilIdle();
            MainSceneSearchResult line = Object.FindObjectOfType<MainSceneSearchResult>();
            Assert.Equal("今天 天气", line.mInputBar.GetComponentInChildren<Text>().text);

            // Looked at and clicked at once: a gaze resting on the line (no gaze control) brings
            // up the re-centre hint in front of it.
            App.Look(PathOf(line.transform));
            List<string> calls = TestApp.Record();
            App.Click();
            TestApp.Stop(calls);
            Assert.Equal("WebFlatScene", TestApp.Scene);
            string url = "http://127.0.0.1:9/s?wd=%E4%BB%8A%E5%A4%A9%20%E5%A4%A9%E6%B0%94";
            Assert.Equal(url, PlayerPrefs.GetString("siteurl"));
            // The web scene's entry report names the search page.
            Assert.Contains("CommonDataReport(2252, {\"222\":1,\"1\":\"\\u767E\\u5EA6\",\"2\":\"" + url + "\"})", calls);
            Assert.Equal(PlayerPrefs.GetString("siteurl"), Snapshot.WebpageInfo.mWebpageUrl);
            // The web presenter's search keeps the search page's settings with it.
            Assert.Equal("False", PlayerPrefs.GetString("hoverable"));
        }
        finally
        {
            VoiceUtils.mSearchAddress = address;
        }
    }

    [Fact]
    public void HotWordsAreAskedForAtStartAndOnlyAnArrayReplacesThem()
    {
        TestApp.Start();
        Assert.Contains("requestHotSearchWord()", Android.AndroidSide.Calls);
        App.Line("MsgCenter onUpdateHotSearchWord [\"天气\",\"新闻\"]");
        App.Line("MsgCenter onUpdateHotSearchWord {\"word\":\"x\"}");
        App.Line("MsgCenter onUpdateHotSearchWord x");
        Assert.Equal(new[] { "天气", "新闻" }, VRPresenter.Instance.mVoiceCtrl.GetSugList());
    }

    [Fact]
    public void TipsShowThreeSecondsIntoMainSceneUnlessTheWindowOpenedAndHideOnHideTips()
    {
        FreshHome();
        GameObject tips = GameObject.Find("VoicePresenter").transform.Find("VoiceTipsArea").gameObject;
        Assert.True(tips.activeSelf);
        // The brightness button hides the control bar, whose SceneCtrl then asks to hide the tips.
        App.Line("look SceneCtrl/Brightness");
        App.Click();
        Assert.False(tips.activeSelf);

        App.Line("MsgCenter ShowVRSceneWeb {\"scene\":\"SiteScene\",\"siteurl\":\"http://127.0.0.1:9/a\",\"sitetitle\":\"A\"}");
        App.Send("MsgCenter", "ShowVRScene", "{\"scene\":\"HomeScene\"}");
        for (int i = 0; i < 100 && TestApp.Scene != "MainScene"; i++)
        {
            App.RunFrames(1);
        }
        // Within the three seconds: the voice window opens.
        App.RunFrames(2);
        App.Look("SceneCtrl/Voice");
        App.Click();
        Assert.False(GameObject.Find("VoicePresenter").transform.Find("VoiceTipsArea").gameObject.activeSelf);
    }

    /// <summary>
    /// Eagle.cs passes the engine's ready notice on, and a session from the voice window to a
    /// recognised command moves only along the declared states (VoiceTestCo's order: end of
    /// input, then the result, then the window quits listening).
    /// </summary>
    [Fact]
    public void SessionToARecognisedCommandFollowsTheDeclaredStates()
    {
        FreshHome();
        List<string> path = new List<string>();
        StateMachine<VoiceController.EVoiceState>.StateChanged h = (from, to) => path.Add(to.ToString());
        VRPresenter.Instance.voiceInterface.OnStateChanged += h;
        OpenVoiceWindow();
        Engine.Code(ListenStart);
        Engine.Code(ListenEnd);
        Engine.Code(ViewCmd);
        App.RunUntilIdle();
        VRPresenter.Instance.voiceInterface.OnStateChanged -= h;
        Assert.Equal(new[] { "ENVoiceSessionStart", "ENListening", "ENListeningEnd", "ENRecognize", "ENVoiceSessionEnd" }, path);
    }
}
