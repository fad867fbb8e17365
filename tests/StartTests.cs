/*
 * Checks the start-up requests to the Android side, scene launches from "MsgCenter" messages, and
 * notices that VRPresenter passes on to its event subscribers. It also covers the update chain,
 * parsing of user and page-list configuration, the status bar icons, and reports and logged errors
 * sent back to the Android side. Calls out are read from a recording opened by TestApp.Record, or
 * straight from the Android side's call list. Event handlers are removed before the checks, so the
 * lists stay as they were when the messages ended.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start, scene launches from the Android side, the notices and the reports.</summary>
public class StartTests
{
    [Fact]
    public void StartAsksTheAndroidSideForConfiguration()
    {
        // The list is taken before Start, and Start's requests for configuration appear in it.
        List<string> calls = Android.AndroidSide.Calls;
        TestApp.Start();
        Assert.Contains("getUserConfigure()", calls);
        Assert.Contains("getPageListConfigure()", calls);
        Assert.Contains("getPreferenceSettingData(0)", calls);
    }

    [Fact]
    public void LaunchesSwitchScenesAndRaiseStartAndEndEvents()
    {
        TestApp.Home();
        List<(SceneSwitcher.SceneEnum, bool)> events = new List<(SceneSwitcher.SceneEnum, bool)>();
        // Records each switch as a pair of target scene and whether it is the start (true) or the
        // end (false).
        System.EventHandler<ScenceSwitchInfo> h = (s, e) => events.Add((e.loadedScene, e.bStartSwitch));
        VRPresenter.Instance.mSceneSwitcher.eHandleSceneSwitch += h;

        App.Line("MsgCenter ShowVRSceneVideo {\"scene\":\"VideoScene\",\"name\":\"v\",\"type\":\"NORMAL_3D_LR\",\"Fts\":[{\"type\":\"HIGH\",\"playUrl\":\"file:///v.mp4\"}]}");
        Assert.Equal("IMax3DScene", TestApp.Scene);
        Assert.Equal("v", Snapshot.VideoInfo.mPlayInfo.name);
        Assert.True(Snapshot.VideoInfo.HasFtType("HIGH"));

        App.Line("MsgCenter ShowVRScene {\"scene\":\"VideoScene\",\"name\":\"w\",\"type\":\"FULL_2D\",\"Fts\":[{\"type\":\"HIGH\",\"playUrl\":\"file:///w.mp4\"}]}");
        Assert.Equal("3603DScene", TestApp.Scene);

        App.Line("MsgCenter ShowVRSceneWeb {\"scene\":\"SiteScene\",\"siteurl\":\"http://127.0.0.1/a\",\"sitetitle\":\"A\"}");
        Assert.Equal("WebFlatScene", TestApp.Scene);
        Assert.Equal("http://127.0.0.1/a", Snapshot.WebpageInfo.mWebpageUrl);

        App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"http://127.0.0.1/p.jpg\",\"sitetitle\":\"P\"}");
        Assert.Equal("360PicScene", TestApp.Scene);
        Assert.Equal("P", Snapshot.Pic360Info.mPicTitle);

        // An empty ShowVRScene leaves the scene as it was, and the event list shows it raised no
        // switch.
        App.Line("MsgCenter ShowVRScene ");
        Assert.Equal("360PicScene", TestApp.Scene);

        // A scene name other than the known ones, sent with a page list, goes to MainScene.
        App.Line("MsgCenter ShowVRScene {\"scene\":\"Other\",\"pagelist\":{\"pagelist\":[]}}");
        Assert.Equal("MainScene", TestApp.Scene);

        // A picture without a title, then a page list without a scene.
        App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"http://127.0.0.1/q.jpg\"}");
        Assert.Equal("360PicScene", TestApp.Scene);
        // With no title given, the title becomes the empty string.
        Assert.Equal("", Snapshot.Pic360Info.mPicTitle);
        App.Line("MsgCenter ShowVRScene {\"pagelist\":{\"pagelist\":[]}}");
        Assert.Equal("MainScene", TestApp.Scene);
        VRPresenter.Instance.mSceneSwitcher.eHandleSceneSwitch -= h;

        Assert.Equal(new[] { SceneSwitcher.SceneEnum.EnIMaxScene, SceneSwitcher.SceneEnum.En3DScene, SceneSwitcher.SceneEnum.EnWebScene, SceneSwitcher.SceneEnum.EnPictureScene, SceneSwitcher.SceneEnum.EnMainScene,
            SceneSwitcher.SceneEnum.EnPictureScene, SceneSwitcher.SceneEnum.EnMainScene },
            events.Where(e => e.Item2).Select(e => e.Item1));
        // Each switch raises a start and an end event for the same scene, so both lists match in
        // order.
        Assert.Equal(events.Where(e => e.Item2).Select(e => e.Item1), events.Where(e => !e.Item2).Select(e => e.Item1));
    }

    [Fact]
    public void NoticesReachTheirSubscribersThroughVRPresenter()
    {
        TestApp.Home();
        List<string> got = new List<string>();
        System.EventHandler<Event2DTo3D> n = (s, e) => got.Add("2d3d " + e.cmd);
        System.EventHandler<EventUpdatePermission> p = (s, e) => got.Add("permission");
        System.EventHandler<EventSensorClose> c = (s, e) => got.Add("sensor");
        VRPresenter.Instance.eHandleEvent2dTo3d += n;
        VRPresenter.Instance.eHandleEventUpdatePermission += p;
        VRPresenter.Instance.eHandleEventSensorClose += c;

        App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":5,\"msg\":\"x\"}");
        App.Line("MsgCenter onUpdatePermission {}");
        App.Line("MsgCenter onSensorChanged {}");
        // A JSON array instead of an object reaches no handler: only three notices are recorded.
        App.Line("MsgCenter onCommonNotificationFrom2DTo3D [1,2]");
        App.Line("MsgCenter UpdatePreferenceSettingData {\"cmd\":0,\"msg\":\"2\"}");

        VRPresenter.Instance.eHandleEvent2dTo3d -= n;
        VRPresenter.Instance.eHandleEventUpdatePermission -= p;
        VRPresenter.Instance.eHandleEventSensorClose -= c;
        Assert.Equal(new[] { "2d3d 5", "permission", "sensor" }, got);
        // The preference message has no subscriber here, yet it still sets the distance index to
        // 2.
        Assert.Equal(2, Snapshot.CommonInfo.mDistanceIndex);
    }

    [Fact]
    public void UpdateCheckRunsItsChainOnlyWhileSwitchedOn()
    {
        TestApp.Home();
        List<string> calls = TestApp.Record();
        UpdateParam.bCheckUpdate = true;
        new UpdateCtrl().CheckUpdate();
        App.Line("MsgCenter onGetUpdateInfo {\"result\":0}");
        App.Line("MsgCenter onDownloadUpdateFileResult {\"result\":0}");
        UpdateParam.bCheckUpdate = false;
        App.Line("MsgCenter onGetUpdateInfo {\"result\":0}");
        TestApp.Stop(calls);
        // While the check is on, each result of 0 leads to the next call: checkUpdate, then
        // downloadUpdateFile, then installApp. Once it is off, the same update info leads to
        // nothing, since the list holds exactly three calls.
        Assert.Equal(new[] { "checkUpdate()", "downloadUpdateFile()", "installApp()" }, calls);
    }

    [Fact]
    public void UserConfigureFillsTheHeadsetProfile()
    {
        TestApp.Start();
        App.Line("MsgCenter UpdateUserConfigure {\"ScreenInfo\":{\"width\":0.068,\"height\":0.121},\"GlassInfo\":{}}");
        float[] profile = GvrViewer.Instance.Profile;
        // The screen height goes to profile slot 4 and the width to slot 5, in that order.
        Assert.Equal(0.121f, profile[4]);
        Assert.Equal(0.068f, profile[5]);
    }

    [Fact]
    public void PageListIsTakenAsStringOrObject()
    {
        TestApp.Start();
        App.Line("MsgCenter UpdatePageListConfigure {\"pagelist\":\"{\\\"pagelist\\\":[]}\"}");
        PageListConfigInfo first = Snapshot.PageListInfo.pageList;
        Assert.NotNull(first);
        App.Line("MsgCenter UpdatePageListConfigure {\"pagelist\":{\"pagelist\":[]}}");
        // A page list sent as a JSON string and one sent as an object both parse. Each message
        // makes a new object.
        Assert.NotSame(first, Snapshot.PageListInfo.pageList);
        App.Line("MsgCenter UpdatePageListConfigure ");
        // An empty message leaves the existing page list in place.
        Assert.NotNull(Snapshot.PageListInfo.pageList);
    }

    [Fact]
    public void StatusBarShowsBatteryAndNetwork()
    {
        TestApp.Home();
        App.Line("MsgCenter onBatteryChange {\"level\":10}");
        App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":1}");
        // A battery level of 10 shows the red icon, and level 80 later shows green. Notice cmd 1
        // shows hasSignal, 0 shows noSignal and 2 shows hasWifi.
        Assert.Equal("red", GameObject.Find("StatusBar/Battery").GetComponent<Image>().sprite.name);
        Assert.Equal("hasSignal", GameObject.Find("StatusBar/Network").GetComponent<Image>().sprite.name);

        App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":0}");
        Assert.Equal("noSignal", GameObject.Find("StatusBar/Network").GetComponent<Image>().sprite.name);
        App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":2}");
        App.Line("MsgCenter onBatteryChange {\"level\":80}");
        Assert.Equal("hasWifi", GameObject.Find("StatusBar/Network").GetComponent<Image>().sprite.name);
        Assert.Equal("green", GameObject.Find("StatusBar/Battery").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void ReportsAndErrorsReachTheAndroidSide()
    {
        TestApp.Home();
        App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"file:///none.png\",\"sitetitle\":\"none\"}");
        // Recording starts after the switch to the picture, so only the report sent on leaving it
        // is seen.
        List<string> calls = TestApp.Record();
        TestApp.Home();
        Debug.LogError("broken");
        TestApp.Stop(calls);
        // Leaving the picture sends a use-data report with 1 under key 201. A logged error goes
        // out as uploadUnityException with its message.
        Assert.Contains(calls, c => c.StartsWith("CommonDataReport(" + ReportParam.cmdUseData + ", {") && c.Contains("\"201\":1"));
        Assert.Contains(calls, c => c.StartsWith("uploadUnityException(broken"));
    }
}
