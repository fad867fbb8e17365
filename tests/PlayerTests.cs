/*
 * Exercises the video player by launching videos as the Android side would and using its controls
 * by gaze. `Launch` goes home and sends a `ShowVRSceneVideo` message with a play type and sources.
 * `Use` brings the controls up, looks at one and presses the trigger. What the player plug-in is
 * asked shows up as Unity log lines starting with "[player]". A handler registered once collects
 * them into a shared list, which each launch clears. Assertions combine that list with the
 * `MediaPlayerCtrl` state, on-screen texts, the current scene and recorded calls to the Android
 * side.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The video player: launched from the Android side, used by gaze through its controls.</summary>
public class PlayerTests
{
    /// <summary>
    /// Two qualities of one remote video. `LaunchRemote` starts on `Low`, and the quality menu can
    /// switch to `High`.
    /// </summary>
    const string Low = "http://127.0.0.1/low.mp4";
    const string High = "http://127.0.0.1/high.mp4";

    // What the video player plug-in was asked, as the host prints it.
    static readonly List<string> player = new List<string>();

    /// <summary>
    /// A static constructor runs once for the type, so the handler stays attached for every test.
    /// That is why `Launch` clears the list.
    /// </summary>
    static PlayerTests()
    {
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (text != null && text.StartsWith("[player]")) player.Add(text);
        };
    }

    static void Launch(string type, string sources)
    {
        TestApp.Home();
        // Cleared after going home, so any plug-in lines logged while leaving an earlier player
        // are not seen by this test.
        player.Clear();
        App.Line("MsgCenter ShowVRSceneVideo {\"scene\":\"VideoScene\",\"name\":\"Demo\",\"type\":\"" + type + "\"" + sources + "}");
    }

    static void LaunchRemote()
    {
        // `ftType` picks the starting quality among the `Fts` entries.
        Launch("NORMAL_2D", ",\"ftType\":\"LOW\",\"Fts\":[{\"type\":\"LOW\",\"playUrl\":\"" + Low + "\"},{\"type\":\"HIGH\",\"playUrl\":\"" + High + "\"}]");
    }

    static void LaunchLocal()
    {
        // An empty file at a fixed temp path, rewritten on each use. `videoFrom` 1 with a `Local`
        // list marks the video as a local file.
        string file = Path.Combine(Path.GetTempPath(), "player-test.mp4");
        File.WriteAllText(file, "");
        Launch("NORMAL_2D", ",\"videoFrom\":1,\"Local\":[{\"playUrl\":\"file://" + file + "\"}]");
    }

    // Looking just under the picture brings the controls up; then the control is looked at and
    // the trigger pressed.
    static void Use(string control)
    {
        App.Line("look PlayCtrlCanvas");
        App.Line("look " + control);
        App.Click();
    }

    static MediaPlayerCtrl Media => GameObject.Find("Player").GetComponent<MediaPlayerCtrl>();

    static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static bool Active(string name) => GameObject.Find(name) != null;

    [Fact]
    public void LaunchPlaysTheFirstQualityWithNameAndTime()
    {
        // An unknown play type keeps the main scene, and the plug-in is asked nothing.
        Launch("NO_SUCH_TYPE", ",\"ftType\":\"LOW\",\"Fts\":[{\"type\":\"LOW\",\"playUrl\":\"" + Low + "\"}]");
        Assert.Equal("MainScene", TestApp.Scene);
        Assert.Empty(player);
        // With no sources the player scene still opens, but the plug-in is never asked to load, so
        // the state stays `NOT_READY`.
        Launch("NORMAL_2D", "");
        Assert.Equal("IMax3DScene", TestApp.Scene);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.NOT_READY, Media.GetCurrentState());
        Assert.Empty(player);

        LaunchRemote();
        App.Line("look PlayCtrlCanvas");
        Assert.Equal("[player] load " + Low + " (name: Demo, type: SOURCE_TYPE_NORMAL_2D)", player[0]);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, Media.GetCurrentState());
        Assert.Equal("Demo", Text("VideoName"));
        // Reported length is one minute. The position must have moved past 00:00 but stay under a
        // minute.
        Assert.Matches("^00:[0-5][0-9]/01:00$", Text("TimeText"));
        Assert.NotEqual("00:00/01:00", Text("TimeText"));
    }

    [Fact]
    public void PlayButtonAndVideoRequestsPauseAndResume()
    {
        LaunchRemote();
        Use("PlayBtn");
        Image button = GameObject.Find("PlayBtn").GetComponent<Image>();
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, Media.GetCurrentState());
        // The button shows the "play" sprite while paused and "pause" while playing.
        Assert.Equal("play", button.sprite.name);

        VRPresenter.Instance.Request(new Request<EVideoAction>(EVideoAction.Play));
        // Requests take effect only once the host has run until idle.
        App.RunUntilIdle();
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, Media.GetCurrentState());
        Assert.Equal("pause", button.sprite.name);

        VRPresenter.Instance.Request(new Request<EVideoAction>(EVideoAction.Pause));
        App.RunUntilIdle();
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, Media.GetCurrentState());
        Assert.Equal("play", button.sprite.name);
    }

    [Fact]
    public void SeekSliderSeeksExceptForALocalFile()
    {
        LaunchRemote();
        Use("SeekSlider");
        // 30000 ms is half of the one-minute length, and one second after the seek the time text
        // starts from 00:3.
        Assert.Contains("[player] seek 30000", player);
        App.Wait(1);
        Assert.StartsWith("00:3", Text("TimeText"));

        LaunchLocal();
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, Media.GetCurrentState());
        Use("SeekSlider");
        // For a local file the slider sends no seek, and the position stays under 30 s.
        Assert.DoesNotContain(player, p => p.StartsWith("[player] seek"));
        Assert.True(Media.GetSeekPosition() < 30000);
    }

    [Fact]
    public void A3DVideosControlsComeUpUnderEachEyesPicture()
    {
        // The same gaze path works for both 3D layouts.
        foreach (string type in new[] { "NORMAL_3D_LR", "NORMAL_3D_TB" })
        {
            Launch(type, ",\"ftType\":\"LOW\",\"Fts\":[{\"type\":\"LOW\",\"playUrl\":\"" + Low + "\"}]");
            Use("PlayBtn");
            Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, Media.GetCurrentState());
        }
    }

    [Fact]
    public void VolumeMenuShowsAndSliderSetsTheVolume()
    {
        LaunchRemote();
        Use("VolumeBtn");
        // The plug-in starts at 10 of 15.
        Assert.Equal(66f, GameObject.Find("VolumeSlider").GetComponent<Slider>().value);

        App.Line("look VolumeSlider");
        App.Click();
        Assert.Equal(7, Media.GetVolume(3));
    }

    [Fact]
    public void OtherQualityReloadsAtTheSamePosition()
    {
        LaunchRemote();
        Use("FtBtn");
        App.Line("look Ft_HIGH");
        // The position is read before the quality change, so the reload must resume at or after it
        // rather than from 0.
        int position = Media.GetSeekPosition();
        App.Click();
        Assert.Contains(player, p => p.StartsWith("[player] load " + High));
        Assert.True(Media.GetSeekPosition() >= position);
    }

    [Fact]
    public void FlatModeReshadesAndFullModeSwitchesTo360Scene()
    {
        LaunchLocal();
        Use("EyeBtn");
        App.Line("look Eye_NORMAL_3D_LR");
        App.Click();
        Assert.Equal("IMax3DScene", TestApp.Scene);
        Material screen = GameObject.Find("VideoManager").GetComponent<MeshRenderer>().material;
        // Unity's `_ST` vectors hold scale x, scale y, offset x, offset y, so the right eye
        // samples the right half of the frame.
        Assert.Equal(new Vector4(0.5f, 1f, 0.5f, 0f), screen.GetVector("_RightEye_ST"));

        App.Line("look Eye_FULL_2D");
        int position = Media.GetSeekPosition();
        App.Click();
        Assert.Equal("3603DScene", TestApp.Scene);
        // The full mode moves to the 360 scene, keeps playing and resumes at or after the earlier
        // position.
        Assert.Equal(360f, GameObject.Find("VideoSphere").GetComponent<MeshRenderer>().material.GetFloat("_Panorama"));
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, Media.GetCurrentState());
        Assert.True(Media.GetSeekPosition() >= position);
    }

    [Fact]
    public void ZoomStepsTheScreenAndStoresTheDistance()
    {
        TestApp.Home();
        // The stored distance index is saved and reset to 0 first, so the zoom step is known: 0
        // becomes 1 at scale 1.3. The saved index is restored in `finally`.
        int before = Snapshot.CommonInfo.mDistanceIndex;
        App.Line("MsgCenter UpdatePreferenceSettingData {\"cmd\":0,\"msg\":\"0\"}");
        LaunchRemote();
        List<string> calls = TestApp.Record();
        try
        {
            Use("ZoomBtn");
            Assert.Equal(1.3f, GameObject.Find("Zoom").transform.localScale.x);
            Assert.Contains("setPreferenceSettingData(0, 1)", calls);
        }
        finally
        {
            TestApp.Stop(calls);
            Snapshot.CommonInfo.mDistanceIndex = before;
        }
    }

    [Fact]
    public void NetworkNoticesPauseWithTheirAlertAndResume()
    {
        LaunchRemote();
        // Going offline (cmd 0) shows its alert and pauses. Coming back (cmd 2) hides it and
        // resumes by loading `Low` again, hence the second load.
        App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":0}");
        Assert.True(Active("OfflineAlertArea"));
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, Media.GetCurrentState());

        App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":2}");
        Assert.False(Active("OfflineAlertArea"));
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, Media.GetCurrentState());
        Assert.Equal(2, player.Count(p => p.StartsWith("[player] load " + Low)));

        App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":1}");
        Assert.True(Active("NotWifiAlertArea"));
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, Media.GetCurrentState());
        // Back online after a not-Wi-Fi pause does not play on its own.
        App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":2}");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, Media.GetCurrentState());
    }

    [Fact]
    public void NotWifiAlertClosesByItsYesAndNoButtons()
    {
        // Each answer gets a fresh launch, since the alert has already closed after the first one.
        foreach (string answer in new[] { "Yes", "No" })
        {
            LaunchRemote();
            App.Line("MsgCenter onCommonNotificationFrom2DTo3D {\"cmd\":1}");
            App.Line("look NotWifiAlertArea/" + answer);
            App.Click();
            Assert.False(Active("NotWifiAlertArea"));
        }
    }

    [Fact]
    public void EndAndHomeButtonStopAndGoHomeWithThePlayReport()
    {
        // Recording covers the whole test and is stopped in `finally` even when an assertion
        // fails.
        List<string> calls = TestApp.Record();
        try
        {
            LaunchRemote();
            Use("SeekSlider");
            App.Line("look VideoManager");
            // Seeking to 30 s and then waiting 31 s reaches the end of the one-minute video, which
            // stops and goes home with a usage report.
            App.Wait(31);
            Assert.Equal("MainScene", TestApp.Scene);
            Assert.Contains("[player] end " + Low, player);
            Assert.Contains(calls, c => c.StartsWith("CommonDataReport(" + ReportParam.cmdUseData + ", {") && c.Contains("\"266\":"));

            LaunchRemote();
            // Cleared after the second launch, so the checks below see only calls made by the Home
            // button.
            calls.Clear();
            Use("SceneCtrl/Home");
            Assert.Equal("MainScene", TestApp.Scene);
            Assert.Contains("[player] stop " + Low, player);
            Assert.Contains(calls, c => c.Contains("\"262\":1"));
            Assert.Contains(calls, c => c.Contains("\"266\":"));
        }
        finally
        {
            TestApp.Stop(calls);
        }
    }
}
