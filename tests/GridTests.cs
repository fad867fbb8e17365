/*
 * Drives the MainScene grids and the debug scripts through gaze presses and MsgCenter lines, then
 * checks labels, pictures and the calls recorded from the Android side. A static constructor sets
 * up the loopback backend once. That backend answers movie details and PNG pictures whose width
 * encodes the requested id, so a test can tell which item a card shows from its texture width
 * alone. Tests that point an item class's sApiHost at the backend set it to another host in
 * finally, and TestApp.Record/Stop bracket the span whose calls are asserted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The paged grids of MainScene (videos, panoramas, sites), fed by the Android side's lists and a
/// loopback backend, and the calibration and debug scripts.
/// </summary>
public class GridTests
{
    /// <summary>
    /// The backend on loopback: a movie's details at api/v1/movie/ID (its name "Movie ID"; movie 12
    /// without area and pictures) and pictures (thumb/ID.png 100+ID wide, icon/N.png 200+N wide,
    /// big.png 640 wide).
    /// </summary>
    static GridTests()
    {
        // Every value comes from the requested id. For movie 8 the reply has name "Movie 8", score
        // "8.8", area CN and thumbnail thumb/8.png. Movie 12 gets score "8.12", no area and an
        // empty smallThumbnails array, to test a card whose details and picture are missing.
        Loopback.Serve("api/v1/movie/", r => Encoding.UTF8.GetBytes("{\"message\":\"ok\",\"data\":{\"name\":\"Movie " + Last(r) + "\",\"score\":\"8." + Last(r)
            + "\",\"playCount\":\"12\"" + (Last(r) == "12" ? "" : ",\"area\":\"CN\"") + ",\"duration\":\"125\",\"smallThumbnails\":["
            + (Last(r) == "12" ? "" : "\"" + Loopback.Root + "thumb/" + Last(r) + ".png\"") + "]}}"));
        // Width is 100 plus the id, so card 0 showing id 1 has a 101-pixel texture; icons are 200
        // plus the number, so icon 11 is 211 wide.
        Loopback.Serve("thumb/", r => Loopback.Png(100 + int.Parse(Last(r)), 1));
        Loopback.Serve("icon/", r => Loopback.Png(200 + int.Parse(Last(r)), 1));
        Loopback.Serve("big.png", r => Loopback.Png(640, 360));
    }

    /// <summary>The last part of the request's path, without an extension.</summary>
    static string Last(HttpListenerRequest r)
    {
        // AbsolutePath leaves out any query, so "/thumb/7.png" gives "7", "/api/v1/movie/12" gives
        // "12", and "big.png?abc" still resolves to big.png.
        return Path.GetFileNameWithoutExtension(r.Url.AbsolutePath);
    }

    static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    static Sprite Picture(string path)
    {
        return GameObject.Find(path).GetComponent<Image>().sprite;
    }

    /// <summary>Looks at the control until the resting gaze clicks it, once.</summary>
    static void Press(string path)
    {
        App.Line("look " + path);
        // Waiting 1.5 s of game time is taken to be longer than the rest a gaze click needs.
        // RunUntilIdle then lets the work started by the click run before the caller checks.
        App.Wait(1.5f);
        App.RunUntilIdle();
    }

    /// <summary>A video list of the Android side: ids from 1, titles that the backend's differ from.</summary>
    static string Videos(int type, int count)
    {
        // Videos(2, 3) yields type 2, range y 3, and items with ids 1 to 3 named "v1" to "v3". The
        // cards later show "Movie N" from the backend, which tells the two sources apart.
        return "{\"type\":" + type + ",\"tag\":\"t\",\"range\":{\"x\":0,\"y\":" + count + "},\"data\":["
            + string.Join(",", Enumerable.Range(1, count).Select(i => "{\"id\":" + i + ",\"name\":\"v" + i + "\"}")) + "]}";
    }

    /// <summary>The list arrives and, in the same frame, the user pages down: the first page's replies land after.</summary>
    static void ListAndPageDown(string grid, int type, int count)
    {
        App.Line("look Grids/" + grid + "/PageDown");
        App.Send("MsgCenter", "setNewVideoTagList", Videos(type, count));
        App.Click();
    }

    [Fact]
    public void VideoGridShowsEightCardsPagesAndPlaysOne()
    {
        TestApp.Home();
        VideoListItem.sApiHost = Loopback.Root;
        List<string> calls = TestApp.Record();
        try
        {
            App.Line("MsgCenter setNewVideoTagList " + Videos(2, 12));
            string card = "Grids/VideoList/Video";
            // Card 7 is the eighth card, so the first page is filled once it shows "Movie 8" with
            // its thumbnail loaded.
            TestApp.Until(() => Label(card + "7/MaskImage/VideoInfo/name") == "Movie 8" && Picture(card + "7/BkImage") != null);
            Assert.Equal("Movie 1", Label(card + "0/MaskImage/VideoInfo/name"));
            Assert.Equal(new[] { "8.1", "12人播放", "地区：CN", "时长：3分钟" },
                new[] { "score", "detail0", "detail1", "detail2" }.Select(t => Label(card + "0/MaskImage/VideoInfo/" + t)));
            Assert.Equal(101, Picture(card + "0/BkImage").texture.width);

            Press("Grids/VideoList/PageDown");
            // Of 12 videos, 8 fit a page, so the second page puts ids 9 to 12 in cards 0 to 3 and
            // leaves card 4 with no name and no picture. Movie 12 has no area, and its duration is
            // expected in detail1.
            TestApp.Until(() => Label(card + "3/MaskImage/VideoInfo/name") == "Movie 12");
            Assert.Equal("时长：3分钟", Label(card + "3/MaskImage/VideoInfo/detail1"));
            Assert.Equal("", Label(card + "4/MaskImage/VideoInfo/name"));
            Assert.Null(Picture(card + "4/BkImage"));
            // Paging down is expected to ask the Android side for more videos.
            Assert.Contains("loadMoreVideoData()", calls);

            Press("Grids/VideoList/PageUp");
            TestApp.Until(() => Label(card + "7/MaskImage/VideoInfo/name") == "Movie 8");
            Press(card + "1/ActBtn");
            Assert.Contains("requestNavSceneInfo(2)", calls);
            Assert.Contains(calls, c => c.Contains("{\"206\":2,\"207\":4}"));
            Assert.Contains(calls, c => c.Contains("{\"206\":1,\"207\":4}"));

            ListAndPageDown("VideoList", 2, 12);
            // Page down was pressed in the frame the list arrived. Card 0 showing Movie 9 and card
            // 4 staying empty means the first page's late replies did not overwrite the second
            // page.
            TestApp.Until(() => Label(card + "0/MaskImage/VideoInfo/name") == "Movie 9");
            Assert.Equal("", Label(card + "4/MaskImage/VideoInfo/name"));
            Assert.Null(Picture(card + "4/BkImage"));
        }
        finally
        {
            TestApp.Stop(calls);
            VideoListItem.sApiHost = "https://vr.video.example/";
        }
    }

    [Fact]
    public void PanoramaGridShowsSixCardsPagesAndPlaysOne()
    {
        TestApp.Home();
        PanoramicListItem.sApiHost = Loopback.Root;
        List<string> calls = TestApp.Record();
        try
        {
            App.Line("MsgCenter setNewVideoTagList " + Videos(1, 8));
            string card = "Grids/PanoramicList/Pano";
            // Panorama pages hold six cards, so card 5 showing "Movie 6" marks a full first page.
            TestApp.Until(() => Label(card + "5/videoTitle/title") == "Movie 6" && Picture(card + "5/BkImage") != null);
            Assert.Equal("时长：3分钟", Label(card + "0/MaskImage/VideoInfo/detail2"));

            Press("Grids/PanoramicList/PageDown");
            // Of 8 panoramas, the second page holds ids 7 and 8 in cards 0 and 1, and card 2 is
            // blank.
            TestApp.Until(() => Label(card + "1/videoTitle/title") == "Movie 8");
            Assert.Equal("", Label(card + "2/videoTitle/title"));
            Assert.Contains("loadMorePanoramicData()", calls);

            Press(card + "1/ActBtn");
            Assert.Contains("requestNavSceneInfo(8)", calls);
            Assert.Contains(calls, c => c.Contains("{\"204\":1,\"207\":3,\"1\":\"Movie 8\",\"4\":8}"));
            Press("Grids/PanoramicList/PageUp");
            TestApp.Until(() => Label(card + "5/videoTitle/title") == "Movie 6");

            ListAndPageDown("PanoramicList", 1, 8);
            // As in the video test, replies for the first page must not fill the second page,
            // which was opened in the same frame as the list.
            TestApp.Until(() => Label(card + "0/videoTitle/title") == "Movie 7");
            Assert.Equal("", Label(card + "2/videoTitle/title"));
            Assert.Null(Picture(card + "2/BkImage"));
        }
        finally
        {
            TestApp.Stop(calls);
            PanoramicListItem.sApiHost = "https://vr.example/";
        }
    }

    [Fact]
    public void GridsKeepTheirPageAtTheEnds()
    {
        // MainScene loads again: its grids have no list yet, and paging does nothing.
        TestApp.Home();
        App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"file:///none.png\",\"sitetitle\":\"none\"}");
        TestApp.Home();
        VideoListItem.sApiHost = Loopback.Root;
        List<string> calls = TestApp.Record();
        try
        {
            // Paging grids that have no list must raise no exception report back to the Android
            // side.
            Press("Grids/VideoList/PageDown");
            Press("Grids/PanoramicList/PageDown");
            Assert.DoesNotContain(calls, c => c.StartsWith("uploadUnityException"));
            App.Line("MsgCenter setNewVideoTagList " + Videos(2, 3));
            string name = "Grids/VideoList/Video0/MaskImage/VideoInfo/name";
            TestApp.Until(() => Label(name) == "Movie 1");
            Press("Grids/VideoList/PageUp");
            Press("Grids/VideoList/PageDown");
            // Three videos fit on one page, so paging up and then down leaves card 0 on Movie 1.
            Assert.Equal("Movie 1", Label(name));

            App.Line("MsgCenter updateWebList {\"range\":{\"x\":0,\"y\":1},\"data\":[{\"id\":0,\"name\":\"S\",\"siteUrl\":\"http://127.0.0.1/s\",\"iconUrlTd\":\"" + Loopback.Root + "icon/0.png\",\"type\":0}]}");
            Press("Grids/WebList/PageDown");
            // With one site, page down is expected to leave its controller disabled and the grid's
            // Item1 object still present.
            Assert.True(GameObject.Find("Grids/WebList/PageDown").GetComponent<WebListTurnPageController>().get_disabled());
            Assert.NotNull(GameObject.Find("Grids/WebList/Item1"));
        }
        finally
        {
            TestApp.Stop(calls);
            VideoListItem.sApiHost = "https://vr.video.example/";
        }
    }

    /// <summary>Fourteen sites, the second a picture gallery, each with its own icon.</summary>
    static void SendSites()
    {
        // Site 1 is named "Gallery" and has type 1; every other site has type 0 and is named "Site
        // i". Each site's icon is icon/i.png, so its width is 200 plus i.
        App.Line("MsgCenter updateWebList {\"range\":{\"x\":0,\"y\":14},\"data\":["
            + string.Join(",", Enumerable.Range(0, 14).Select(i => "{\"id\":" + i + ",\"name\":\"" + (i == 1 ? "Gallery" : "Site " + i)
                + "\",\"siteUrl\":\"http://127.0.0.1/site" + i + "\",\"iconUrlTd\":\"" + Loopback.Root + "icon/" + i + ".png\",\"type\":" + (i == 1 ? 1 : 0) + "}")) + "]}");
        // Twelve items fit a page, so all twelve pictures being set means the first page is
        // loaded.
        TestApp.Until(() => Enumerable.Range(0, 12).All(i => Picture("Grids/WebList/Item" + i) != null));
    }

    [Fact]
    public void SiteGridShowsTwelveIconsPagesAndOpensASiteOrAGallery()
    {
        TestApp.Home();
        SendSites();
        Assert.Equal(211, Picture("Grids/WebList/Item11").texture.width);

        Press("Grids/WebList/PageDown");
        // The second page holds sites 12 and 13 only, so Item1 shows icon 13 (213 wide) and no
        // Item2 exists.
        Assert.Equal(213, Picture("Grids/WebList/Item1").texture.width);
        Assert.Null(GameObject.Find("Grids/WebList/Item2"));
        Press("Grids/WebList/PageUp");
        Assert.Equal(202, Picture("Grids/WebList/Item2").texture.width);

        Press("Grids/WebList/Item0");
        // A type 0 site opens in the web scene with its url and title; the type 1 gallery opens
        // the 360 picture scene and stores its name under "pictype".
        Assert.Equal("WebFlatScene", TestApp.Scene);
        Assert.Equal("http://127.0.0.1/site0", Snapshot.WebpageInfo.mWebpageUrl);
        Assert.Equal("Site 0", Snapshot.WebpageInfo.mWebpageTitle);

        TestApp.Home();
        SendSites();
        Press("Grids/WebList/Item1");
        Assert.Equal("360PicScene", TestApp.Scene);
        Assert.Equal("Gallery", PlayerPrefs.GetString("pictype"));
    }

    [Fact]
    public void FpsInfoReportsTheFrameRateOfTheScene()
    {
        TestApp.Home();
        List<string> calls = TestApp.Record();
        // One report a minute of game time, of the frame rates measured each second.
        App.Wait(61f);
        TestApp.Stop(calls);
        Assert.Contains(calls, c => c.StartsWith("CommonDataReport(" + ReportParam.cmdPerformance + ", {\"6\":") && c.Contains("\"9\":1"));
    }

    [Fact]
    public void RotateInfoShowsTheYawOfTheView()
    {
        TestApp.Home();
        App.Line("look Grids/VideoList/Video0");
        App.Line("look Grids/PanoramicList/Pano0");
        // The yaw is split into digits, each expected as a sprite name: a yaw of 237 gives hh "2",
        // ht "3" and hu "7". The uu image is expected to be fully transparent.
        int yaw = (int)Camera.main.transform.eulerAngles.y;
        Assert.Equal(new[] { (yaw / 100).ToString(), (yaw / 10 % 10).ToString(), (yaw % 10).ToString() },
            new[] { "hh", "ht", "hu" }.Select(d => Picture("Extras/RotateInfo/" + d).name));
        Assert.Equal(0f, GameObject.Find("Extras/RotateInfo/uu").GetComponent<Image>().color.a);
    }

    [Fact]
    public void TestBuildsASubdividedSkyCube()
    {
        TestApp.Home();
        Mesh mesh = UnityEngine.Object.FindObjectsOfType<MeshFilter>().Select(f => f.sharedMesh).First(m => m != null && m.name == "New Game Object");
        // Six faces of 5 by 5 vertices make 150. Each face has 4 by 4 quads of two triangles with
        // three indices each, so 6 × 16 × 6 = 576 indices.
        Assert.Equal(6 * 5 * 5, mesh.vertices.Length);
        Assert.Equal(6 * 4 * 4 * 6, mesh.triangles.Length);
        Assert.Equal(new Vector3(2f, 2f, 2f), mesh.bounds.size);
        // Every triangle faces into the cube, where the sky is seen from.
        Vector3[] v = mesh.vertices;
        int[] t = mesh.triangles;
        // Taking the cube as centred on the origin, a face normal pointing inward has a negative
        // dot product with the vertex position.
        Assert.All(Enumerable.Range(0, t.Length / 3).Select(i => 3 * i), i =>
            Assert.True(Vector3.Dot(Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]), v[t[i]]) < 0f));
    }

    [Fact]
    public void VoiceBridgeButtonsReachTheVoiceEngineAndItsLabelsFollowIt()
    {
        // MainScene loaded afresh: the panel of the former one no longer hears the engine.
        TestApp.Home();
        App.Line("MsgCenter ShowVRSceneWeb {\"scene\":\"SiteScene\",\"siteurl\":\"http://127.0.0.1:9/a\",\"sitetitle\":\"A\"}");
        App.Line("MsgCenter ShowVRScene {\"scene\":\"HomeScene\"}");
        List<string> calls = TestApp.Record();
        // The presses go in order: Listen, then Play, then Quit. The asserts then expect
        // control(5), a save path message, control(6), and control(21) exactly once.
        Press("Extras/VoiceBridge/Listen");
        Press("Extras/VoiceBridge/Play");
        Press("Extras/VoiceBridge/Quit");
        App.Line("voice " + 0x40000000);
        Assert.Equal("开始监听", Label("Extras/VoiceBridge/stat"));
        App.Line("say 你好");
        Assert.Equal("final:你好", Label("Extras/VoiceBridge/disp"));
        App.Line("say 大声");
        TestApp.Stop(calls);
        Assert.Contains("control(5)", calls);
        Assert.Contains("msg(savein:/Download/qiyiyou.pcm)", calls);
        Assert.Contains("control(6)", calls);
        Assert.Single(calls, "control(21)");
    }

    [Fact]
    public void VoiceCtrlInfoKeepsTheLastRecognisedText()
    {
        TestApp.Home();
        VoiceCtrlInfo info = GameObject.Find("Extras/VoiceCtrlInfo").GetComponent<VoiceCtrlInfo>();
        App.Line("say 你好");
        // Reads the private field strName by reflection, so renaming that field breaks this test.
        Assert.Equal("你好", typeof(VoiceCtrlInfo).GetField("strName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(info));
    }

    [Fact]
    public void TestLoadPicSizesItsImageToThePictureFile()
    {
        string file = Path.Combine(Path.GetTempPath(), "grids10-test.png");
        // The written PNG is 300 by 200. sImagePath is set before MainScene reloads, so its
        // TestLoadPic reads this file, and finally points the path away from the temporary file.
        File.WriteAllBytes(file, Loopback.Png(300, 200));
        TestLoadPic.sImagePath = file;
        try
        {
            // MainScene loads again, and the picture with it.
            TestApp.Home();
            App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"" + Loopback.Root + "big.png\",\"sitetitle\":\"P\"}");
            TestApp.Home();
            TestApp.Until(() => Picture("Extras/TestPanel/Picture") != null);
            // The Picture's size matches the file's pixels, and the Size label reads
            // "width/height".
            Assert.Equal(new Vector2(300f, 200f), ((RectTransform)GameObject.Find("Extras/TestPanel/Picture").transform).sizeDelta);
            Assert.Equal(-170f, GameObject.Find("Extras/TestPanel/TitleBK").transform.localPosition.y);
            Assert.Equal("300/200", Label("Extras/TestPanel/Size"));
        }
        finally
        {
            TestLoadPic.sImagePath = @"/storage/emulated/0/Download/baiduvrtest.png";
        }
    }

    [Fact]
    public void TestBtnStepsTheScreenWhileLookedAtAndTheFontOnClickAndTestCtrlLabelsThem()
    {
        TestApp.Home();
        Transform screen = GameObject.Find("Extras/TestPanel/Picture").transform;
        Text sample = GameObject.Find("Extras/TestPanel/Sample").GetComponent<Text>();
        float scale = screen.localScale.x;
        float z = screen.localPosition.z;
        int font = sample.fontSize;
        App.Line("look Extras/TestPanel/TEST_ZOOM");
        App.Wait(1f);
        App.Line("look Extras/TestPanel/TEST_Z");
        App.Wait(1f);
        Press("Extras/TestPanel/TEST_FONTSIZE");
        // Looking at TEST_ZOOM and TEST_Z for a second each steps the scale and distance. The
        // labels must show the exact float text, and one press of TEST_FONTSIZE raises the font by
        // one.
        Assert.True(screen.localScale.x > scale + 0.1f);
        Assert.Equal(screen.localScale.x.ToString(), Label("Extras/TestPanel/Size"));
        Assert.True(screen.localPosition.z > z + 0.5f);
        Assert.Equal(screen.localPosition.z.ToString(), Label("Extras/TestPanel/Distance"));
        Assert.Equal(font + 1, sample.fontSize);
        Assert.Equal((font + 1).ToString(), Label("Extras/TestPanel/FontSize"));
    }

    [Fact]
    public void VideoTestMovesWhileHeldAndStopsOnRelease()
    {
        TestApp.Home();
        Transform self = GameObject.Find("Extras/VideoTest").transform;
        float z = self.localPosition.z;
        App.Line("VideoTest OnIncreaseZStart");
        App.Wait(1f);
        App.Line("VideoTest OnIncreaseZEnd");
        float moved = self.localPosition.z;
        App.Line("VideoTest OnIncreaseDistanceStart");
        App.Wait(0.5f);
        App.Line("VideoTest OnIncreaseDistanceEnd");
        App.Wait(1f);
        // One second of holding IncreaseZ moves the object at least 5 units. The distance hold and
        // a further second must leave z where the release put it.
        Assert.True(moved - z >= 5f);
        Assert.Equal(moved, self.localPosition.z);
        float left = GameObject.Find("Extras/VideoTest/SphereLeft").transform.localPosition.x;
        Assert.True(left > 0f);
        // The spheres sit mirrored about the object's centre on x.
        Assert.Equal(-left, GameObject.Find("Extras/VideoTest/SphereRight").transform.localPosition.x);
    }

    [Fact]
    public void SetSliderValueControllerSetsTheSliderFromTheInputField()
    {
        TestApp.Home();
        GameObject.Find("Extras/SliderSetter/ValueInput").GetComponent<InputField>().text = "0.4";
        Press("Extras/SliderSetter/Set");
        Assert.Equal(0.4f, GameObject.Find("Extras/SliderSetter/ValueSlider").GetComponent<Slider>().value);
    }

    [Fact]
    public void AsyncImageDownloadCachesThePictureAndShowsItAsThePlayersDetail()
    {
        TestApp.Home();
        // A fresh GUID query makes each run's URL new, so the image is downloaded rather than
        // found in the cache. The served file is still big.png, 640 wide.
        string url = Loopback.Root + "big.png?" + Guid.NewGuid().ToString("N");
        string launch = "MsgCenter ShowVRSceneVideo {\"scene\":\"VideoScene\",\"name\":\"d\",\"type\":\"NORMAL_2D\",\"ftType\":\"HIGH\",\"bigThumbnails\":[\"" + url
            + "\"],\"Fts\":[{\"type\":\"HIGH\",\"playUrl\":\"file:///d.mp4\"}]}";
        App.Line(launch);
        Player player = UnityEngine.Object.FindObjectOfType<Player>();
        TestApp.Until(() => player.m_DetailImage.activeSelf);
        Assert.Equal(640, player.m_DetailImage.GetComponent<MeshRenderer>().material.mainTexture.width);
        // The cache file is named by the URL's GetHashCode under ImageCache; it is computed here
        // in the same process as the app.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "ImageCache", url.GetHashCode().ToString())));

        // A picture the server does not have: no detail, nothing cached.
        TestApp.Home();
        string missing = Loopback.Root + "none.png?" + Guid.NewGuid().ToString("N");
        // none.png is not served by the backend, so the player gets no detail image and no cache
        // file is written.
        App.Line(launch.Replace(url, missing));
        Assert.False(UnityEngine.Object.FindObjectOfType<Player>().m_DetailImage.activeSelf);
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "ImageCache", missing.GetHashCode().ToString())));
        TestApp.Home();
    }
}
