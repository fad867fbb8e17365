/*
 * Drives the running app through TestApp and App with text lines: "MsgCenter ..." lines stand for
 * messages from the Android side, "look ..." aims the gaze and Click presses it. The tests then
 * assert on scene objects, static settings and the list of outgoing calls. A test that watches
 * calls opens the list with TestApp.Record and closes it with TestApp.Stop in a finally block.
 * Brightness, the distance index, gaze click and the re-centred view outlive a test, so tests that
 * change them put them back before the next test starts. Turn, Wait and RunFrames advance frames
 * so gaze timers and countdowns can run.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Brightness, viewing distance, re-centring, the control bar, the picture viewer, the sky, the
/// curved panels, UICommon's settings and exit, the head-following controls and AutoTest.
/// </summary>
public class SettingsTests
{
    // Up and to the right of the menu: the gaze there falls on nothing.
    static readonly Quaternion Nowhere = Quaternion.Euler(new Vector3(-40f, 30f, 0f));

    /// <summary>Leaves MainScene for the picture scene and comes back, so MainScene starts anew.</summary>
    static void ReloadHome()
    {
        TestApp.Home();
        // Any picture message switches to 360PicScene, even when the picture at the URL never
        // loads. Going Home from there rebuilds MainScene from scratch.
        App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"file:///none.png\",\"sitetitle\":\"none\"}");
        TestApp.Home();
    }

    /// <summary>Turns the head as the user does and lets the frames run.</summary>
    static void Turn(Quaternion rotation)
    {
        // Setting the rotation alone changes nothing until frames run. RunUntilIdle lets the gaze,
        // hint and menu code react before the caller asserts.
        Camera.main.transform.rotation = rotation;
        App.RunUntilIdle();
    }

    /// <summary>
    /// Builds the slash path from the root down, the form "look" takes. A transform "Bk" under
    /// "Item" under "Content" gives "Content/Item/Bk".
    /// </summary>
    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    static void LookAndClick(string name)
    {
        // The gaze must rest on the object before Click, because the click goes to whatever the
        // gaze is on.
        App.Line("look " + name);
        App.Click();
    }

    /// <summary>
    /// For unit quaternions the dot product is the cosine of half the angle between them. The
    /// absolute value counts q and -q as the same turn. A limit of 0.9999 allows about 1.6 degrees
    /// of difference, since acos(0.9999) is about 0.0141 rad of half-angle.
    /// </summary>
    static bool SameTurn(Quaternion a, Quaternion b)
    {
        return Mathf.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.9999f;
    }

    static bool OnGrid(float value, float origin, float step)
    {
        // Counts the grid cells from the origin. With origin -125 and step 50, the value -75 gives
        // 1.0 and is on the grid, while -100 gives 0.5 and is not. The tolerance is a thousandth
        // of a cell.
        float cells = (value - origin) / step;
        return System.Math.Abs(cells - System.Math.Round(cells)) < 1e-3;
    }

    static bool Reported(List<string> calls, string pair)
    {
        // Matches any report whose payload holds the fragment. Callers end a fragment with a comma
        // where a longer number could follow, so "\"215\":8," does not match a report holding
        // "\"215\":80,".
        return calls.Any(c => c.StartsWith("CommonDataReport(") && c.Contains(pair));
    }

    /// <summary>
    /// Re-centres to straight ahead, as the user does looking ahead while the countdown runs, so the
    /// scenes after a test start unturned.
    /// </summary>
    static void RecentreAhead()
    {
        // Starts the re-centring countdown without a click and then faces straight ahead. The wait
        // of 5.5 s outlasts the countdown: other tests see it unfinished at 4 s and finished by
        // 5.5 s.
        VRPresenter.Instance.Request(new Request<EResetAction>(EResetAction.VoiceShowReset));
        Turn(Quaternion.identity);
        App.Wait(5.5f);
        Assert.True(SameTurn(Quaternion.identity, VRPresenter.Instance.rot));
    }

    [Fact]
    public void BrightnessPanelSliderAndRequestsSetTheBrightness()
    {
        // Set before ReloadHome, so the MainScene that starts anew starts with the sphere enabled.
        // It is switched back off in finally.
        BrightnessParam.bEnableSphere = true;
        ReloadHome();
        GameObject bar = GameObject.Find("SceneCtrl");
        // The panel starts inactive, and GameObject.Find only finds active objects, so the panel
        // is reached through its active parent's transform.
        GameObject area = GameObject.Find("BrightnessPresenter").transform.Find("BrightnessArea").gameObject;
        MeshRenderer sphere = GameObject.Find("BrightnessPresenter/BrightnessSphere").GetComponent<MeshRenderer>();
        List<string> calls = TestApp.Record();
        try
        {
            // Opening the brightness panel takes the place of the control bar, so both states are
            // checked.
            LookAndClick("SceneCtrl/Brightness");
            Assert.True(area.activeSelf);
            Assert.False(bar.activeSelf);

            // The slider is one metre wide: 0.3 right of its centre is 80.
            Turn(Quaternion.LookRotation(new Vector3(0.3f, -1.9f, 2.5f)));
            App.Click();
            float value = BrightnessPresenter.GetBrightnessValue();
            // Per the comment above, 0.3 m of a 1 m slider right of its centre lies at 0.8 of its
            // width, which gives 80.
            Assert.Equal(80f, value, 1);
            // The asserted tints lie on one line, 0.2 plus 0.008 per unit: 80 gives 0.84, 50 gives
            // 0.6 and 0 gives 0.2. The sphere's alpha falls by 0.008 per unit: 80 gives 0.16 and
            // 70 gives 0.24.
            Assert.Equal(0.84f, RenderSettings.skybox.GetColor("_Tint").r, 3);
            Assert.Equal(0.16f, sphere.material.color.a, 3);
            // ApplyBrightness changes only the tint. The stored value stays 80, which is why the
            // decrease below lands on 70.
            VRPresenter.Instance.ApplyBrightness(50f);
            Assert.Equal(0.6f, RenderSettings.skybox.GetColor("_Tint").r, 3);
            // The report carries the value cut to an int, followed by a comma.
            Assert.True(Reported(calls, "\"215\":" + (int)value + ","));

            // Each DecreaseBright request lowers the value by 10, so 80 becomes 70.
            VRPresenter.Instance.Request(new Request<EBrightAction>(EBrightAction.DecreaseBright));
            Assert.Equal(value - 10f, BrightnessPresenter.GetBrightnessValue());
            Assert.Equal(0.24f, sphere.material.color.a, 3);
            Assert.True(Reported(calls, "\"215\":" + (int)(value - 10f) + ","));

            // The gaze leaves the slider: a second later the panel gives way to the control bar.
            Camera.main.transform.rotation = Nowhere;
            // The panel must still be open at 0.9 s and closed by 1.1 s, which pins the gaze-away
            // delay between those two times.
            App.Wait(0.9f);
            Assert.True(area.activeSelf);
            App.Wait(0.2f);
            Assert.False(area.activeSelf);
            Assert.True(bar.activeSelf);
        }
        finally
        {
            TestApp.Stop(calls);
            BrightnessParam.bEnableSphere = false;
            // Each IncreaseBright adds 10, and the value is clamped at 100. Ten steps therefore
            // bring any value from 0 to 100 back to full brightness for the tests that follow.
            for (int i = 0; i < 10; i++)
            {
                VRPresenter.Instance.Request(new Request<EBrightAction>(EBrightAction.IncreaseBright));
            }
        }
        Assert.Equal(100f, BrightnessPresenter.GetBrightnessValue());
    }

    [Fact]
    public void DistanceDotsMoveThePageAndClosingStoresTheChoice()
    {
        TestApp.Home();
        // Saved so that finally can send the same index back as a preference message.
        int before = Snapshot.CommonInfo.mDistanceIndex;
        // Preference message 0 with "1" selects distance index 1. The page then opens at z 10;
        // index 0 puts it at 8 and index 2 at 12.
        App.Line("MsgCenter UpdatePreferenceSettingData {\"cmd\":0,\"msg\":\"1\"}");
        App.Line("MsgCenter ShowVRSceneWeb {\"scene\":\"SiteScene\",\"siteurl\":\"http://127.0.0.1:9/a\",\"sitetitle\":\"A\"}");
        Assert.Equal("WebFlatScene", TestApp.Scene);
        Transform page = GameObject.Find("World/WholeWebView/WebPageFlat").transform;
        Assert.Equal(10f, page.localPosition.z);
        List<string> calls = TestApp.Record();
        try
        {
            LookAndClick("DistanceCtrl/Distance");
            GameObject panel = GameObject.Find("DistanceCtrl/DistanceArea");
            // While the distance panel is open, the page's Teleport is switched off. Finish
            // switches it back on.
            Assert.True(page.GetComponent<Teleport>().get_disabled());

            LookAndClick("DistanceCtrl/DistanceArea/Dot0");
            // A dot only moves the page. The stored index stays 1 until Finish, which writes index
            // 0, sends setPreferenceSettingData(0, 0) and reports 80 under key 231.
            Assert.Equal(8f, page.localPosition.z);
            Assert.Equal(1, Snapshot.CommonInfo.mDistanceIndex);
            LookAndClick("DistanceCtrl/DistanceArea/Finish");
            Assert.False(panel.activeSelf);
            Assert.False(page.GetComponent<Teleport>().get_disabled());
            Assert.Equal(0, Snapshot.CommonInfo.mDistanceIndex);
            Assert.Contains("setPreferenceSettingData(0, 0)", calls);
            Assert.True(Reported(calls, "\"231\":80"));
            // The gaze on the moved page reaches the page's point it rests on: a quarter right of
            // and above the centre of the 2560 x 1440 display area.
            WebTests.LookAt(page.TransformPoint(new Vector3(0.25f, 0.25f, 0f)));
            // Splitting "genericMotionEvent(x, y, ...)" on the brackets and commas leaves the
            // event name first, so Skip(1).Take(2) yields x and y. The invariant culture makes the
            // decimal point parse the same in every locale.
            float[] point = calls.Last(c => c.StartsWith("genericMotionEvent(")).Split('(', ',', ')').Skip(1).Take(2).Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            // A quarter of 2560 to the right of the centre is 1280 + 640 = 1920. A quarter of 1440
            // above the centre is 720 - 360 = 360, because y counts downward. Each check allows 10
            // either way.
            Assert.InRange(point[0], 1910f, 1930f);
            Assert.InRange(point[1], 350f, 370f);

            // The Android side's preference places the page when the scene starts.
            App.Line("MsgCenter UpdatePreferenceSettingData {\"cmd\":0,\"msg\":\"2\"}");
            TestApp.Home();
            App.Line("MsgCenter ShowVRSceneWeb {\"scene\":\"SiteScene\",\"siteurl\":\"http://127.0.0.1:9/a\",\"sitetitle\":\"A\"}");
            // Index 2 from the preference message places the fresh page at z 12 when the scene
            // starts.
            Assert.Equal(12f, GameObject.Find("World/WholeWebView/WebPageFlat").transform.localPosition.z);
        }
        finally
        {
            TestApp.Stop(calls);
            App.Line("MsgCenter UpdatePreferenceSettingData {\"cmd\":0,\"msg\":\"" + before + "\"}");
            TestApp.Home();
        }
    }

    [Fact]
    public void RestingOnNothingShowsTheHintWhoseCountdownTurnsTheWorldToTheView()
    {
        ReloadHome();
        GameObject hint = GameObject.Find("ResetPresenter/ResetTips/ResetAreaCanvas");
        // The countdown sphere starts inactive, so it is reached through the active parent's
        // transform.
        GameObject countdown = GameObject.Find("ResetPresenter").transform.Find("ResetSphere").gameObject;
        List<string> calls = TestApp.Record();
        try
        {
            // A gaze resting on nothing brings up the re-centring hint, and report key 4001 is
            // sent.
            Turn(Nowhere);
            Assert.True(hint.activeSelf);
            Assert.True(Reported(calls, "\"4001\":1"));

            // Clicking while the hint shows starts the countdown.
            App.Click();
            Assert.True(countdown.activeSelf);
            Assert.True(Reported(calls, "\"4002\":1"));
            App.Wait(4f);
            // At 4 s the countdown has not finished, so the control bar still faces straight
            // ahead.
            Assert.True(SameTurn(Quaternion.identity, GameObject.Find("SceneCtrl").transform.rotation));

            // By 5.5 s the countdown is over. The stored rotation, the control bar, the brightness
            // panel and the content all take on the turned view.
            App.Wait(1.5f);
            Assert.False(countdown.activeSelf);
            Assert.True(SameTurn(Nowhere, VRPresenter.Instance.rot));
            Assert.True(SameTurn(Nowhere, GameObject.Find("SceneCtrl").transform.rotation));
            Assert.True(SameTurn(Nowhere, GameObject.Find("BrightnessPresenter").transform.rotation));
            Assert.True(SameTurn(Nowhere, GameObject.FindWithTag("Content").transform.rotation));
            Assert.True(Reported(calls, "\"4003\":1"));
            Assert.True(Reported(calls, "\"4005\":1"));
            Assert.True(Reported(calls, "\"214\":1"));
        }
        finally
        {
            TestApp.Stop(calls);
            // Turns the world back to straight ahead so the turn made here does not carry into
            // later tests.
            RecentreAhead();
        }
    }

    [Fact]
    public void AHeadRestingWithItsRollAcrossZeroGetsTheHintAndFinishesTheCountdown()
    {
        ReloadHome();
        GameObject hint = GameObject.Find("ResetPresenter/ResetTips/ResetAreaCanvas");
        GameObject countdown = GameObject.Find("ResetPresenter").transform.Find("ResetSphere").gameObject;
        // Each frame the roll moves between 0.4 and 359.6 degrees, 0.8 apart.
        System.Action<float> jitter = seconds =>
        {
            // Runs as many frames as fit in the given seconds at the fixed frame time. The camera
            // is set before each frame.
            for (int i = 0; i < seconds / Time.deltaTime; i++)
            {
                // Euler angles store a roll of -0.4 as 359.6. A rest check that compared raw
                // angles would see the head swing almost a full turn each frame; this test checks
                // that the hint still appears and the countdown still ends.
                Camera.main.transform.rotation = Quaternion.Euler(new Vector3(-40f, 30f, i % 2 == 0 ? 0.4f : -0.4f));
                App.RunFrames(1);
            }
        };
        try
        {
            jitter(2f);
            Assert.True(hint.activeSelf);
            App.Click();
            Assert.True(countdown.activeSelf);
            jitter(5.5f);
            Assert.False(countdown.activeSelf);
        }
        finally
        {
            RecentreAhead();
        }
    }

    [Fact]
    public void AutoRotateTurnsXAndZTheSameWayForTheSameName()
    {
        TestApp.Home();
        // The component runs on a bare object made in the current scene. The object is destroyed
        // in finally.
        AutoRotate rotate = new GameObject("Spinner").AddComponent<AutoRotate>();
        rotate.go = rotate.gameObject;
        // A turn in 36 s: half a degree a frame.
        rotate.speed = 36f;
        try
        {
            rotate.direction = AutoRotate.ERotateDiretction.EXAntiClock;
            App.RunFrames(1);
            // With a positive speed, EXAntiClock and EZAntiClock both turn their axis by +0.5 in
            // one frame.
            Assert.Equal(0.5f, rotate.transform.localEulerAngles.x, 3);
            // The angles are zeroed between the two cases so the z turn is measured from nothing.
            rotate.transform.localEulerAngles = Vector3.zero;
            rotate.direction = AutoRotate.ERotateDiretction.EZAntiClock;
            App.RunFrames(1);
            Assert.Equal(0.5f, rotate.transform.localEulerAngles.z, 3);
        }
        finally
        {
            Object.Destroy(rotate.gameObject);
        }
    }

    [Fact]
    public void ControlBarGoesHomeAndSendsItsRequests()
    {
        TestApp.Home();
        List<string> requests = new List<string>();
        // Turns each request into "EnumName.action" by reading the generic argument of the request
        // type and its action field. A Request<EVoiceAction> with ShowVoice gives
        // "EVoiceAction.ShowVoice".
        System.EventHandler<RequestArgs> seen = (s, r) => requests.Add(r.GetType().GetGenericArguments()[0].Name + "." + r.GetType().GetField("action").GetValue(r));
        VRPresenter.Instance.eHandleRequest += seen;
        try
        {
            App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"file:///none.png\",\"sitetitle\":\"none\"}");
            Assert.Equal("360PicScene", TestApp.Scene);
            LookAndClick("SceneCtrl/Home");
            Assert.Equal("MainScene", TestApp.Scene);

            LookAndClick("SceneCtrl/Voice");
            LookAndClick("SceneCtrl/Brightness");
            // The gaze goes onto the slider and then away, and after 1.5 s the brightness panel
            // has given way to the control bar again. That lets the Reset button be clicked next.
            App.Line("look BrightnessPresenter/BrightnessArea/Slider");
            Turn(Nowhere);
            App.Wait(1.5f);
            // The countdown's disc takes the gaze while it runs, so reset comes last.
            LookAndClick("SceneCtrl/Reset");
            // The sphere is active here, so GameObject.Find can reach it by path.
            Assert.True(GameObject.Find("ResetPresenter/ResetSphere").activeSelf);
        }
        finally
        {
            VRPresenter.Instance.eHandleRequest -= seen;
            // Closes the voice panel that the Voice button opened. The handler is removed first,
            // so this request is not recorded.
            VRPresenter.Instance.Request(new Request<EVoiceAction>(EVoiceAction.HideVoice));
            RecentreAhead();
        }
        // The checks run after finally, so a failed check still leaves the handler removed and the
        // view re-centred.
        Assert.Contains("ECommonAction.ReturnHome", requests);
        Assert.Contains("EVoiceAction.ShowVoice", requests);
        Assert.Contains("EBrightAction.ShowBright", requests);
        Assert.Contains("EResetAction.ShowReset", requests);
    }

    [Fact]
    public void PictureFromAUrlShowsOnTheSkyAndHomeLeaves()
    {
        TestApp.Home();
        // A PNG header of a 4 x 2 picture.
        string url = Loopback.Serve("p.png", r => Loopback.Png(4, 2));
        List<string> calls = TestApp.Record();
        try
        {
            App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"" + url + "\",\"sitetitle\":\"Pic\"}");
            Assert.Equal("360PicScene", TestApp.Scene);
            MeshRenderer sky = GameObject.Find("PicPresenter/PicSky").GetComponent<MeshRenderer>();
            // The picture downloads in the background. Until keeps running frames until the sky
            // material has a texture.
            TestApp.Until(() => sky.sharedMaterial.mainTexture != null);
            // The texture's size matches the 4 x 2 picture that was served.
            Assert.Equal(4, sky.sharedMaterial.mainTexture.width);
            Assert.Equal(2, sky.sharedMaterial.mainTexture.height);
            Assert.Equal("Pic", Snapshot.Pic360Info.mPicTitle);
            Assert.True(Reported(calls, "\"241\":1"));

            // The picture menu's buttons show only while the gaze is on the menu, as the
            // head-following test checks.
            App.Line("look PicCtrl");
            LookAndClick("PicCtrl/Buttons/Home");
            Assert.Equal("MainScene", TestApp.Scene);
            Assert.True(Reported(calls, "\"246\":1"));
            // Leaving the picture also sends a use-time report that carries the title under key
            // "6".
            Assert.Contains(calls, c => c.StartsWith("CommonDataReport(" + ReportParam.cmdUseTime + ", {") && c.Contains("\"6\":\"Pic\""));
        }
        finally
        {
            TestApp.Stop(calls);
        }
    }

    [Fact]
    public void GalleryTileOpensItsPicturesAndNextAndPreWrap()
    {
        TestApp.Home();
        Snapshot.PageListInfo.pageList = null;
        App.RunFrames(1);
        LookAndClick("Types/WebType");
        // Supplies one web item, "Scenery" of type 1, for the list opened by WebType.
        App.Line("MsgCenter updateWebList {\"range\":{\"x\":0,\"y\":1},\"data\":[{\"id\":1,\"name\":\"Scenery\",\"type\":1}]}");
        // Several Web lists exist. Single takes the one whose rotation index is 2 and throws
        // unless there is exactly one.
        MainSceneItem tile = GameObject.FindWithTag("Content").GetComponentsInChildren<MainSceneList>()
            .Single(l => l.mContentListType == EContentListType.Web && l.GetAnimationRotationIndex() == 2).mItems[0];
        List<string> calls = TestApp.Record();
        try
        {
            LookAndClick(PathOf(tile.mBkImage.transform));
            Assert.Equal("360PicScene", TestApp.Scene);
            Material sky = GameObject.Find("PicPresenter/PicSky").GetComponent<MeshRenderer>().sharedMaterial;
            // Opening the tile shows the first picture of the set.
            Assert.Equal("Scenery/1", sky.mainTexture.name);

            App.Line("look PicCtrl");
            List<string> shown = new List<string>();
            foreach (string button in new[] { "Next", "Next", "Next", "Pre", "Pre" })
            {
                LookAndClick("PicCtrl/Buttons/" + button);
                shown.Add(sky.mainTexture.name);
            }
            // The set holds three pictures. Next from 3 wraps to 1, and Pre from 1 wraps to 3.
            Assert.Equal(new[] { "Scenery/2", "Scenery/3", "Scenery/1", "Scenery/3", "Scenery/2" }, shown);
            // Next sends key 244 and Pre sends key 245, each with the set's name under "1".
            Assert.True(Reported(calls, "\"244\":1,\"1\":\"Scenery\",\"3\":1"));
            Assert.True(Reported(calls, "\"245\":1,\"1\":\"Scenery\",\"3\":2"));
        }
        finally
        {
            TestApp.Stop(calls);
            TestApp.Home();
        }
    }

    [Fact]
    public void SceneSwitchesDriveTheSkyAndMovieScenesDimTheSkybox()
    {
        // Set going when it starts, the sky darkens at both ends of a switch: arriving and leaving.
        ReloadHome();
        Animator sky = GameObject.Find("Sky").GetComponent<Animator>();
        // The list holds the triggers set on the animator so far, in order.
        Assert.Equal(new[] { "initToDefault", "defaultToInit" }, sky.triggers);

        App.Line("MsgCenter ShowVRSceneVideo {\"scene\":\"VideoScene\",\"name\":\"v\",\"type\":\"NORMAL_2D\",\"Fts\":[{\"type\":\"HIGH\",\"playUrl\":\"file:///v.mp4\"}]}");
        Assert.Equal("IMax3DScene", TestApp.Scene);
        // Leaving for the cinema adds one more defaultToInit.
        Assert.Equal(new[] { "initToDefault", "defaultToInit", "defaultToInit" }, sky.triggers);
        // The movie scene dims the skybox tint to 0.486.
        Assert.Equal(0.486f, RenderSettings.skybox.GetColor("_Tint").r, 3);

        TestApp.Home();
        // Back home the tint is 1. By the brightness line of 0.2 + 0.008 per unit, that is the
        // value at brightness 100.
        Assert.Equal(1f, RenderSettings.skybox.GetColor("_Tint").r, 3);
        // The Home trip builds a new Sky, whose first trigger is initToDefault again.
        Assert.Equal("initToDefault", GameObject.Find("Sky").GetComponent<Animator>().triggers[0]);
    }

    [Fact]
    public void CurvedCanvasTessellatesItsGraphicsOnTheSettingsGrid()
    {
        TestApp.Home();
        App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"file:///none.png\",\"sitetitle\":\"none\"}");
        List<string> calls = TestApp.Record();
        try
        {
            App.Line("look PicCtrl");
            Image panel = GameObject.Find("PicCtrl/Buttons").GetComponent<Image>();
            VertexDisplacementSetting setting = GameObject.Find("VertexDisplacement").GetComponent<VertexDisplacementSetting>();
            // Panels under the curved canvas render with the material shared through the setting.
            Assert.Same(setting.SharedUIMaterial, panel.materialForRendering);

            // 250 x 100 in cells of 50: five columns, two rows, four corners each.
            Assert.Equal(40, panel.vertices.Count);
            Assert.All(panel.vertices, v => Assert.True(OnGrid(v.position.x, -125f, 50f) && OnGrid(v.position.y, -50f, 50f)));

            setting.VertexQuadY = 25f;
            App.RunFrames(2);
            // Cells 25 high turn 100 into four rows: 5 columns x 4 rows x 4 corners = 80.
            // RunFrames(2) gives the change time to reach the mesh.
            Assert.Equal(80, panel.vertices.Count);
            Assert.All(panel.vertices, v => Assert.True(OnGrid(v.position.x, -125f, 50f) && OnGrid(v.position.y, -50f, 25f)));

            // A canvas found by the last rebuild and destroyed since is passed over on the next change.
            GameObject gone = new GameObject("Gone");
            gone.AddComponent<Canvas>();
            // Turning the setting off and on makes it look again for canvases, and at that point
            // it finds "Gone".
            setting.Enable = false;
            setting.Enable = true;
            Object.Destroy(gone);
            App.RunFrames(1);
            setting.VertexQuadY = 50f;
            App.RunFrames(2);
            Assert.Equal(40, panel.vertices.Count);
            // Debug.LogError leads to an uploadUnityException call, as StartTests shows. The
            // absence of that call means the change ran without a logged error.
            Assert.DoesNotContain(calls, c => c.StartsWith("uploadUnityException"));
        }
        finally
        {
            TestApp.Stop(calls);
            TestApp.Home();
        }
    }

    [Fact]
    public void SettingsAndExitButtonsReachTheAndroidSideAndSensorCloseReachesUICommon()
    {
        TestApp.Home();
        List<string> calls = TestApp.Record();
        // These lines press UICommon's on-screen buttons by their labels.
        App.Line("gui Settings");
        App.Line("gui Exit");
        TestApp.Stop(calls);
        // Only these two calls are kept, and they must come in the order the buttons were pressed.
        Assert.Equal(new[] { "launchGlassSetting()", "exit()" }, calls.Where(c => c == "launchGlassSetting()" || c == "exit()"));

        // mShowUIBtn is private and static, so it is read through reflection with a null target.
        System.Reflection.FieldInfo shown = typeof(UICommon).GetField("mShowUIBtn", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
        // sensorClose 1 hides UICommon's buttons, and 0 shows them again.
        App.Line("MsgCenter onSensorChanged {\"sensorClose\":1}");
        Assert.False((bool)shown.GetValue(null));
        App.Line("MsgCenter onSensorChanged {\"sensorClose\":0}");
        Assert.True((bool)shown.GetValue(null));
    }

    [Fact]
    public void HeadFollowingButtonsKeepToTheYawAndFadeAndAutoTestSwitchesGazeClick()
    {
        TestApp.Home();
        App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"file:///none.png\",\"sitetitle\":\"none\"}");
        try
        {
            GameObject menu = GameObject.Find("PicCtrl");
            GameObject buttons = menu.transform.Find("Buttons").gameObject;
            // The buttons stay hidden until the gaze reaches the menu.
            Assert.False(buttons.activeSelf);

            App.Line("look PicCtrl");
            Assert.True(buttons.activeSelf);
            Assert.Equal(1f, buttons.GetComponent<Image>().color.a, 3);

            // Turned 40 degrees to the right, the menu follows to within 15 degrees of the view.
            Turn(Quaternion.Euler(new Vector3(20f, 40f, 0f)));
            Vector3 p = menu.transform.position;
            // Atan2(x, z) gives the menu's yaw around the viewer: 40 - 15 = 25 degrees. The height
            // stays -1 at a pitch of 20, so the menu follows the yaw only.
            Assert.Equal(25.0, System.Math.Atan2(p.x, p.z) * 180 / System.Math.PI, 1);
            Assert.Equal(-1f, p.y, 3);

            Turn(Quaternion.Euler(new Vector3(-20f, 40f, 0f)));
            // Looking up 20 degrees at the same yaw takes the gaze off the menu, and the buttons
            // hide.
            Assert.False(buttons.activeSelf);
        }
        finally
        {
            TestApp.Home();
        }

        // The inner JSON travels as a string inside the outer JSON, so its quotes are escaped
        // twice: once for C# and once for the outer JSON.
        App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":3,\"msg\":\"{\\\"Operation\\\":\\\"SetReticleEnableClick\\\",\\\"Enable\\\":\\\"false\\\"}\"}");
        Assert.False(PseudoReticle.bEnableGazeClick);
        // The switch toggles gaze click back on. The other AutoTest test expects it on when that
        // test starts.
        App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":3,\"msg\":\"{\\\"Operation\\\":\\\"SwitchReticleEnableClick\\\"}\"}");
        Assert.True(PseudoReticle.bEnableGazeClick);
    }

    // Rules and branches the jobs rest on.

    [Fact]
    public void BrightnessStaysWithinItsRangeAndADisabledSphereStaysOffAndUntinted()
    {
        ReloadHome();
        // With the sphere not enabled, the sphere starts inactive and is reached through its
        // parent's transform.
        GameObject sphere = GameObject.Find("BrightnessPresenter").transform.Find("BrightnessSphere").gameObject;
        Color before = sphere.GetComponent<MeshRenderer>().sharedMaterial.color;
        try
        {
            // The value starts at 100, and a further increase stays at 100.
            VRPresenter.Instance.Request(new Request<EBrightAction>(EBrightAction.IncreaseBright));
            Assert.Equal(100f, BrightnessPresenter.GetBrightnessValue());
            // Ten decreases reach 0. The eleventh checks that the value stays at 0 and does not go
            // below.
            for (int i = 0; i < 11; i++)
            {
                VRPresenter.Instance.Request(new Request<EBrightAction>(EBrightAction.DecreaseBright));
            }
            Assert.Equal(0f, BrightnessPresenter.GetBrightnessValue());
            Assert.Equal(0.2f, RenderSettings.skybox.GetColor("_Tint").r, 3);
            Assert.False(sphere.activeSelf);
            // A disabled sphere is neither shown nor given a new colour at 0.
            Assert.Equal(before, sphere.GetComponent<MeshRenderer>().sharedMaterial.color);
        }
        finally
        {
            for (int i = 0; i < 10; i++)
            {
                VRPresenter.Instance.Request(new Request<EBrightAction>(EBrightAction.IncreaseBright));
            }
        }
    }

    [Fact]
    public void HeadMovesHideTheHintAndRestartTheCountdownAndEachSourceReportsItsType()
    {
        ReloadHome();
        GameObject hint = GameObject.Find("ResetPresenter/ResetTips").transform.Find("ResetAreaCanvas").gameObject;
        List<string> calls = TestApp.Record();
        try
        {
            Turn(Nowhere);
            Assert.True(hint.activeSelf);
            // Ten more degrees of yaw counts as a head move, and the hint hides within four
            // frames.
            Camera.main.transform.rotation = Quaternion.Euler(new Vector3(-40f, 40f, 0f));
            App.RunFrames(4);
            Assert.False(hint.activeSelf);

            LookAndClick("SceneCtrl/Reset");
            // A countdown started from the Reset button reports 3 under key 213.
            Assert.True(Reported(calls, "\"213\":3"));
            App.Wait(3f);
            Quaternion view = Quaternion.Euler(new Vector3(0f, 20f, 0f));
            // A head move three seconds in restarts the countdown. At six seconds the view is
            // still unturned, where an unbroken countdown would have ended at 5.5 s. It ends 5.5 s
            // after the move and takes this view.
            Turn(view);
            App.Wait(3f);
            Assert.True(SameTurn(Quaternion.identity, VRPresenter.Instance.rot));
            App.Wait(2.5f);
            Assert.True(SameTurn(view, VRPresenter.Instance.rot));
            Assert.True(Reported(calls, "\"4003\":1,\"4004\":1,\"4005\":2"));
        }
        finally
        {
            // RecentreAhead runs before Stop so that its report lands in the recording. That
            // report raises 4005 from 2 to 3, as the check after finally expects.
            RecentreAhead();
            TestApp.Stop(calls);
        }
        Assert.True(Reported(calls, "\"4003\":1,\"4004\":1,\"4005\":3"));
    }

    [Fact]
    public void InTheCinemaTheScreenTurnsWithTheWorldAndItsPanelsFollowIt()
    {
        TestApp.Home();
        App.Line("MsgCenter ShowVRSceneVideo {\"scene\":\"VideoScene\",\"name\":\"v\",\"type\":\"NORMAL_2D\",\"Fts\":[{\"type\":\"HIGH\",\"playUrl\":\"file:///v.mp4\"}]}");
        try
        {
            Transform screen = GameObject.Find("VideoManager").transform;
            // The frame's height equals the screen's y scale divided by 0.005.
            Assert.Equal(screen.localScale.y / 0.005f, ((RectTransform)GameObject.Find("Zoom/Frame").transform).sizeDelta.y, 3);
            // The tips share the control panel's rotation, and that rotation is not zero, so the
            // panel is tilted.
            Assert.Equal(GameObject.Find("CtrlPanel").transform.localRotation, GameObject.Find("CtrlPanel/Tips").transform.localRotation);
            Assert.NotEqual(Quaternion.identity, GameObject.Find("CtrlPanel").transform.localRotation);

            Quaternion view = Quaternion.Euler(new Vector3(0f, -30f, 0f));
            VRPresenter.Instance.Request(new Request<EResetAction>(EResetAction.VoiceShowReset));
            Turn(view);
            App.Wait(5.5f);
            // Re-centring in the cinema turns the Player along with the world.
            Assert.True(SameTurn(view, GameObject.Find("Player").transform.rotation));
        }
        finally
        {
            RecentreAhead();
            TestApp.Home();
        }
    }

    [Fact]
    public void TheChosenDistanceDotTakesNoClickAndClosingUnchangedStoresItAgain()
    {
        TestApp.Home();
        int before = Snapshot.CommonInfo.mDistanceIndex;
        App.Line("MsgCenter UpdatePreferenceSettingData {\"cmd\":0,\"msg\":\"1\"}");
        App.Line("MsgCenter ShowVRSceneWeb {\"scene\":\"SiteScene\",\"siteurl\":\"http://127.0.0.1:9/a\",\"sitetitle\":\"A\"}");
        List<string> calls = TestApp.Record();
        try
        {
            LookAndClick("DistanceCtrl/Distance");
            LookAndClick("DistanceCtrl/DistanceArea/Dot1");
            // Dot1 is already chosen, so the click moves nothing and the current index stays 1.
            Assert.Equal(10f, GameObject.Find("World/WholeWebView/WebPageFlat").transform.localPosition.z);
            Assert.Equal(1, GameObject.Find("DistanceCtrl/DistanceArea").GetComponent<DisImageCtrl>().GetCurIndex());
            LookAndClick("DistanceCtrl/DistanceArea/Finish");
            // Finish with no change still stores index 1 and reports 100 under key 231.
            Assert.Contains("setPreferenceSettingData(0, 1)", calls);
            Assert.True(Reported(calls, "\"231\":100"));
        }
        finally
        {
            TestApp.Stop(calls);
            App.Line("MsgCenter UpdatePreferenceSettingData {\"cmd\":0,\"msg\":\"" + before + "\"}");
            TestApp.Home();
        }
    }

    [Fact]
    public void APictureThatCannotBeHadStaysBlank()
    {
        TestApp.Home();
        List<string> calls = TestApp.Record();
        try
        {
            // The picture at this URL cannot be had, so the sky is never given a texture.
            App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"http://127.0.0.1:9/gone.jpg\",\"sitetitle\":\"Gone\"}");
            Material sky = GameObject.Find("PicPresenter/PicSky").GetComponent<MeshRenderer>().sharedMaterial;
            App.Line("look PicCtrl");
            LookAndClick("PicCtrl/Buttons/Next");
            // Next with no picture loaded leaves the sky blank and the picture id 0. The report
            // carries 0 under "3".
            Assert.Null(sky.mainTexture);
            Assert.Equal(0, Snapshot.Pic360Info.mPicID);
            Assert.True(Reported(calls, "\"244\":1,\"1\":\"Gone\",\"3\":0"));
        }
        finally
        {
            TestApp.Stop(calls);
            TestApp.Home();
        }
    }

    [Fact]
    public void AutoTestTurnsGazeClickOffOnlyOnTheExactFalse()
    {
        TestApp.Home();
        // The first message has no Operation, and the second spells False with a capital letter.
        // Neither turns gaze click off.
        foreach (string msg in new[] { "{\\\"Enable\\\":\\\"false\\\"}", "{\\\"Operation\\\":\\\"SetReticleEnableClick\\\",\\\"Enable\\\":\\\"False\\\"}" })
        {
            App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":3,\"msg\":\"" + msg + "\"}");
            Assert.True(PseudoReticle.bEnableGazeClick);
        }
    }
}
