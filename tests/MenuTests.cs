/*
 * Exercises the home menu through a text-line host. `App.Line` sends either a gaze target ("look
 * <path>") or a message as the Android side would send it ("MsgCenter <method> <json>").
 * `App.Click` presses the trigger. Assertions read the live scene through the menu singleton. Each
 * test reaches its start state through `Home` or `TestApp.Home`, builds its JSON by hand with
 * `Video`, `List` and `Sites`, and finds pages by content type and rotation slot. Tests that
 * change shared static state (the page-list config, the search address, call recording) put it
 * back in `finally` blocks.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The home menu: content lists from the Android side, type and category tabs, page flips,
/// opening a tile, and the menu kept across scenes.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Expression-bodied, so each use reads `Instance` again instead of keeping the first object it
    /// saw.
    /// </summary>
    static MainSceneViewController Menu => MainSceneViewController.Instance;

    /// <summary>The page of a type in a rotation slot; slot 2 is the front one.</summary>
    static MainSceneList Page(EContentListType type, int slot)
    {
        // Passing true to `GetComponentsInChildren` includes inactive pages. `Single` throws when
        // no page, or more than one, has that type and slot, so a missing page fails the test
        // here. Slot 1 is the page before the front one and slot 3 the page after it.
        return Menu.GetComponentsInChildren<MainSceneList>(true).Single(l => l.mContentListType == type && l.GetAnimationRotationIndex() == slot);
    }

    static string[] Names(MainSceneList page)
    {
        // Titles come back in tile order, and a tile with no content gives "", so a page's length
        // is its tile count, filled or not.
        return page.mItems.Select(i => i.mName.text).ToArray();
    }

    static string PathOf(Transform t)
    {
        // Builds the root-to-object path by recursing up the parents. For example, a Focus child
        // of VRType under Types gives "Types/VRType/Focus", the same form the look command and
        // `GameObject.Find` take.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>The user looks at the object and presses the trigger.</summary>
    static void Press(Transform t)
    {
        // The look line aims the gaze at the object and the click then presses whatever is looked
        // at, so the order matters.
        App.Line("look " + PathOf(t));
        App.Click();
    }

    static void Press(string path)
    {
        // Unity's `GameObject.Find` returns null for an inactive or missing object, so this then
        // throws on `.transform`.
        Press(GameObject.Find(path).transform);
    }

    /// <summary>Home, without categories, on a type: the state the tests start from.</summary>
    static void Home(string typeButton)
    {
        TestApp.Home();
        // With the saved page list cleared, the menu has no category tabs. The frame run
        // afterwards lets the menu update before the type tab is pressed.
        Snapshot.PageListInfo.pageList = null;
        App.RunFrames(1);
        Press("Types/" + typeButton);
    }

    static string Video(int id, string name, string extra = "")
    {
        // `extra` must begin with a comma, since it is appended after the name. For example,
        // `Video(5, "Alpha")` gives {"id":5,"name":"Alpha"}. Names go in unescaped, so they must
        // need no JSON escaping.
        return "{\"id\":" + id + ",\"name\":\"" + name + "\"" + extra + "}";
    }

    /// <summary>A video list of a type and tag from index start on, as the Android side sends it.</summary>
    static string List(int type, string tag, int start, IEnumerable<string> videos)
    {
        // The range runs from `start` to `start` plus the video count. For example, `List(1, "",
        // 9, [Gamma])` gives {"x":9,"y":10}. In these tests type 1 fills the VR pages and type 2
        // the 3D pages.
        return "{\"type\":" + type + ",\"tag\":\"" + tag + "\",\"range\":{\"x\":" + start + ",\"y\":" + (start + videos.Count()) + "},\"data\":[" + string.Join(",", videos) + "]}";
    }

    /// <summary>A PNG file of that size (only its header: what the picture's size is read from).</summary>
    static string Picture(int width, int height)
    {
        // A new GUID per call keeps parallel or repeated runs from sharing a file. The absolute
        // file URI is what goes into the JSON as a thumbnail or icon URL.
        string path = Path.Combine(Path.GetTempPath(), "menu-" + System.Guid.NewGuid() + ".png");
        File.WriteAllBytes(path, Loopback.Png(width, height));
        return new System.Uri(path).AbsoluteUri;
    }

    [Fact]
    public void ListsFromTheAndroidSideFillTheTilesTitlesAndPictures()
    {
        Home("VRType");
        // One 3×5 picture serves every list in this test, so each tile that has it can be
        // recognised by a texture width of 3.
        string picture = Picture(3, 5);
        App.Line("MsgCenter setNewVideoTagList " + List(1, "", 0, new[] { Video(5, "Alpha", ",\"smallThumbnails\":[\"" + picture + "\"]"), Video(6, "Beta") }));
        App.Line("MsgCenter appendMoreVideoTagList " + List(1, "", 9, new[] { Video(7, "Gamma") }));
        App.Line("MsgCenter setVideoTagListSize {\"type\":1,\"tag\":\"\",\"count\":40}");
        // The two malformed lines come after valid ones, and the assertions below show the earlier
        // list survives them.
        App.Line("MsgCenter setNewVideoTagList not json");
        App.Line("MsgCenter setNewVideoTagList [1,2]");
        MainSceneItem alpha = Page(EContentListType.VideoVR, 2).mItems[0];
        // Titles are checked at once, but the picture is waited for, because the texture arrives
        // later than the list.
        TestApp.Until(() => alpha.mImage.texture.width == 3);
        Assert.Equal(new[] { "Alpha", "Beta" }, Names(Page(EContentListType.VideoVR, 2)).Take(2));
        Assert.Equal(5, alpha.mImage.texture.height);
        // Beta was sent with no thumbnails, so its tile shows the menu's placeholder texture
        // rather than an empty one.
        Assert.Same(Menu.touchInternetRectangle, Page(EContentListType.VideoVR, 2).mItems[1].mImage.texture);
        // Gamma was appended at index 9 and lands as the first tile of the next page, so a VR page
        // here holds nine tiles (0 to 8).
        Assert.Equal("Gamma", Names(Page(EContentListType.VideoVR, 3))[0]);

        Press("Types/WebType");
        // Web lists carry no type or tag, and the picture comes from `iconUrlTd` rather than
        // `smallThumbnails`.
        App.Line("MsgCenter updateWebList {\"range\":{\"x\":0,\"y\":1},\"data\":[{\"id\":1,\"name\":\"Site\",\"siteUrl\":\"http://127.0.0.1:9/\",\"iconUrlTd\":\"" + picture + "\",\"type\":0}]}");
        App.Line("MsgCenter updateWebList nothing");
        MainSceneItem site = Page(EContentListType.Web, 2).mItems[0];
        TestApp.Until(() => site.mImage.texture.width == 3);
        Assert.Equal("Site", site.mName.text);
        Assert.Equal(3, site.mImage.texture.width);

        Press("Types/SearchType");
        // The search result's score is shown in the tile's description line.
        App.Line("MsgCenter onUpdateSearchResult " + List(1, "", 0, new[] { Video(9, "Found", ",\"score\":\"8.5\",\"smallThumbnails\":[\"" + picture + "\"]") }));
        MainSceneItem found = Page(EContentListType.Search, 2).mItems[0];
        TestApp.Until(() => found.mImage.texture.width == 3);
        Assert.Equal("Found", found.mName.text);
        Assert.Equal("8.5", found.mDescription.text);
        Assert.Equal(3, found.mImage.texture.width);
    }

    [Fact]
    public void TypeAndCategoryTabsShowTheirListFromTheFirstPageAndAreHighlighted()
    {
        // The config is overwritten below by `UpdatePageListConfigure`, so it is saved here and
        // restored in `finally`, with one frame run so the menu picks it up again.
        PageListConfigInfo pageList = Snapshot.PageListInfo.pageList;
        try
        {
            Home("VRType");
            App.Line("MsgCenter UpdatePageListConfigure {\"pagelist\":{\"pageVR\":{\"pageName\":\"VR\",\"categoryNames\":[\"Hot\",\"Scenery\"]}}}");
            // Twelve Hot videos make two pages, R0 to R8 and R9 to R11, which is why one right
            // flip puts R9 at the front.
            App.Line("MsgCenter setNewVideoTagList " + List(1, "Hot", 0, Enumerable.Range(0, 12).Select(i => Video(100 + i, "R" + i))));
            App.Line("MsgCenter setNewVideoTagList " + List(1, "Scenery", 0, new[] { Video(200, "S0"), Video(201, "S1") }));
            // The 3D list is sent before its tab is pressed, so that tab already has content to
            // show.
            App.Line("MsgCenter setNewVideoTagList " + List(2, "", 0, new[] { Video(300, "T0") }));
            Assert.Equal("R0", Names(Page(EContentListType.VideoVR, 2))[0]);
            Assert.Equal("Hot", GameObject.Find("Tags/Tag0/Text").GetComponent<Text>().text);
            Press("RightFlip");
            Assert.Equal("R9", Names(Page(EContentListType.VideoVR, 2))[0]);

            // From here every call to the Android side is kept in `calls` until `TestApp.Stop`.
            // The last two assertions look for one call carrying all three listed pairs and one
            // carrying both.
            List<string> calls = TestApp.Record();
            Press("Tags/Tag1");
            Assert.Equal(new[] { "S0", "S1" }, Names(Page(EContentListType.VideoVR, 2)).Take(2));
            // The chosen tab's text is drawn at size 22 and the others at 16.
            Assert.Equal(22, GameObject.Find("Tags/Tag1/Text").GetComponent<Text>().fontSize);
            Assert.Equal(16, GameObject.Find("Tags/Tag0/Text").GetComponent<Text>().fontSize);

            Press("Types/3DType");
            TestApp.Stop(calls);
            Assert.Equal("T0", Names(Page(EContentListType.Video3D, 2))[0]);
            Assert.True(GameObject.Find("Types/3DType/Focus").GetComponent<Image>().enabled);
            Assert.False(GameObject.Find("Types/VRType/Focus").GetComponent<Image>().enabled);
            // The 3D type has no categories in this config, so switching type removes the tab row,
            // and the VR pages go too.
            Assert.Null(GameObject.Find("Tags/Tag0"));
            Assert.Null(GameObject.Find("VideoVR/Page2"));
            Assert.Contains(calls, c => c.Contains("\"212\":1") && c.Contains("\"211\":\"Scenery\"") && c.Contains("\"207\":3"));
            Assert.Contains(calls, c => c.Contains("\"210\":1") && c.Contains("\"207\":4"));
        }
        finally
        {
            // Runs even when an assertion fails, so later tests do not start with Hot and Scenery
            // tabs.
            Snapshot.PageListInfo.pageList = pageList;
            App.RunFrames(1);
        }
    }

    [Fact]
    public void FlipsTurnTheCarouselOnePageAndStopAtTheEnds()
    {
        Home("3DType");
        // Eighteen 3D videos at eight per page give pages starting at 0, 8 and 16, the last
        // holding only F16 and F17.
        App.Line("MsgCenter setNewVideoTagList " + List(2, "", 0, Enumerable.Range(0, 18).Select(i => Video(400 + i, "F" + i))));
        MainSceneList front = Page(EContentListType.Video3D, 2);

        Press("RightFlip");
        Assert.Equal("F8", Names(Page(EContentListType.Video3D, 2))[0]);
        Assert.Equal(new[] { "F16", "F17" }, Names(Page(EContentListType.Video3D, 3)).Take(2));
        Press("LeftFlip");
        // The left flip brings back the same page object, so pages rotate through slots rather
        // than being rebuilt.
        Assert.Same(front, Page(EContentListType.Video3D, 2));

        VRPresenter.Instance.Request(new Request<ECommonAction>(ECommonAction.KeyRight));
        Assert.Equal("F8", Names(Page(EContentListType.Video3D, 2))[0]);
        VRPresenter.Instance.Request(new Request<ECommonAction>(ECommonAction.KeyLeft));
        VRPresenter.Instance.Request(new Request<ECommonAction>(ECommonAction.KeyLeft));
        // The second `KeyLeft` is past the first page and changes nothing: the front stays the
        // original page with F0.
        Assert.Same(front, Page(EContentListType.Video3D, 2));
        Assert.Equal("F0", Names(front)[0]);

        RequestMainScenePageFlipInfo next = new RequestMainScenePageFlipInfo { pageFlipType = EMAINSCENEPAGEFLIP.EPageFlipRight };
        // Six right flips go past the end, so the carousel stops on the last page.
        for (int i = 0; i < 6; i++)
        {
            VRPresenter.Instance.Request(new Request<EMainSceneAction, RequestMainScenePageFlipInfo>(EMainSceneAction.RequestPageFlip, next));
        }
        MainSceneList last = Page(EContentListType.Video3D, 2);
        int count = Menu.GetCategory().count;
        // The last page is the one whose range holds the total count: with 18 videos, low 16 and
        // max at least 18.
        Assert.True(last.GetContentLowRange() < count && last.GetContentMaxRange() >= count);
        Assert.Equal("F" + last.GetContentLowRange(), Names(last)[0]);
        VRPresenter.Instance.Request(new Request<ECommonAction>(ECommonAction.KeyLeft));
        // One step back from the last page shows the page eight earlier, F8 when the last starts
        // at 16.
        Assert.Equal("F" + (last.GetContentLowRange() - 8), Names(Page(EContentListType.Video3D, 2))[0]);
    }

    /// <summary>Twenty sites, W0 to W19, from the Android side.</summary>
    static void Sites()
    {
        // Sites have no icon and no type field, and site i links to the loopback address with i as
        // its path.
        App.Line("MsgCenter updateWebList {\"range\":{\"x\":0,\"y\":20},\"data\":["
            + string.Join(",", Enumerable.Range(0, 20).Select(i => "{\"id\":" + i + ",\"name\":\"W" + i + "\",\"siteUrl\":\"http://127.0.0.1:9/" + i + "\"}")) + "]}");
    }

    [Fact]
    public void AfterAFlipTheNewFrontPageStandsInFrontAndOnlyItsTilesTakeClicks()
    {
        Home("WebType");
        Sites();
        Press("RightFlip");
        // After the flip the new front page sits at z 3, in front of the others.
        Assert.Equal(new Vector3(0f, 0f, 3f), Page(EContentListType.Web, 2).transform.localPosition);
        // This tile belongs to the page now behind the front, so pressing it must leave the scene
        // unchanged.
        Press(Page(EContentListType.Web, 1).mItems[0].transform.Find("Action"));
        Assert.Equal("MainScene", TestApp.Scene);
        // Web pages hold W0 to W5, then W6 to W15, so tile 1 of the second page is W7, which gives
        // the URL ending in 7.
        Press(Page(EContentListType.Web, 2).mItems[1].mBkImage.transform);
        Assert.Equal("WebFlatScene", TestApp.Scene);
        Assert.Equal("http://127.0.0.1:9/7", Snapshot.WebpageInfo.mWebpageUrl);
    }

    [Fact]
    public void WebPagesHoldSixSitesFirstAndTenOnEachAfter()
    {
        Home("WebType");
        Sites();
        // The first web page shows six sites and leaves its other four tiles empty, ten tiles in
        // all.
        string[] first = { "W0", "W1", "W2", "W3", "W4", "W5", "", "", "", "" };
        Assert.Equal(first, Names(Page(EContentListType.Web, 2)));
        Assert.Equal(Enumerable.Range(6, 10).Select(i => "W" + i), Names(Page(EContentListType.Web, 3)));

        VRPresenter.Instance.Request(new Request<ECommonAction>(ECommonAction.KeyRight));
        VRPresenter.Instance.Request(new Request<ECommonAction>(ECommonAction.KeyRight));
        // Two steps right reach the third page: W16 to W19 followed by six empty tiles.
        Assert.Equal(new[] { "W16", "W17", "W18", "W19", "", "", "", "", "", "" }, Names(Page(EContentListType.Web, 2)));
        VRPresenter.Instance.Request(new Request<ECommonAction>(ECommonAction.KeyLeft));
        VRPresenter.Instance.Request(new Request<ECommonAction>(ECommonAction.KeyLeft));
        Assert.Equal(first, Names(Page(EContentListType.Web, 2)));
        // The slot before the first page exists but shows only empty tiles.
        Assert.All(Names(Page(EContentListType.Web, 1)), n => Assert.Equal("", n));
    }

    [Fact]
    public void TilesOpenTheirVideoSitePictureOrDetailAndTheSearchLineSearchesTheWeb()
    {
        Home("3DType");
        App.Line("MsgCenter setNewVideoTagList " + List(2, "", 0, new[] { Video(42, "Film", ",\"fullDesc\":\"About it\""), Video(43, "Next") }));
        MainSceneItem film = Page(EContentListType.Video3D, 2).mItems[0];
        // The detail panel takes its title from the video's name and its description from
        // `fullDesc`.
        Press(film.transform.Find("DetailButton"));
        Assert.Equal("Film", GameObject.Find("Detail/Info/Title").GetComponent<Text>().text);
        Assert.Equal("About it", GameObject.Find("Detail/Info/Describe").GetComponent<Text>().text);
        // The open detail takes the next tile's video.
        Press(Page(EContentListType.Video3D, 2).mItems[1].transform.Find("DetailButton"));
        Assert.Equal("Next", GameObject.Find("Detail/Info/Title").GetComponent<Text>().text);

        List<string> calls = TestApp.Record();
        // A tile of the page before the content is empty: its button asks for nothing.
        Press(Page(EContentListType.Video3D, 1).mItems[0].transform.Find("Action"));
        Press(film.transform.Find("Action"));
        Assert.Equal(new[] { "requestNavSceneInfo(42)" }, calls.Where(c => c.StartsWith("requestNavSceneInfo")));
        // An LR 3D video opens the IMax 3D scene.
        App.Line("MsgCenter ShowVRSceneVideo {\"scene\":\"VideoScene\",\"name\":\"Film\",\"type\":\"NORMAL_3D_LR\",\"Fts\":[{\"type\":\"HIGH\",\"playUrl\":\"file:///film.mp4\"}]}");
        Assert.Equal("IMax3DScene", TestApp.Scene);

        Home("WebType");
        // A type 0 site opens as a web page from its `siteUrl`; a type 1 entry opens the picture
        // scene.
        App.Line("MsgCenter updateWebList {\"range\":{\"x\":0,\"y\":2},\"data\":[{\"id\":1,\"name\":\"Site\",\"siteUrl\":\"http://127.0.0.1:9/site\",\"type\":0},{\"id\":2,\"name\":\"Pics\",\"type\":1}]}");
        Press(Page(EContentListType.Web, 2).mItems[0].mBkImage.transform);
        Assert.Equal("WebFlatScene", TestApp.Scene);
        Assert.Equal("http://127.0.0.1:9/site", Snapshot.WebpageInfo.mWebpageUrl);
        Assert.Equal("Site", Snapshot.WebpageInfo.mWebpageTitle);
        // `calls` is still recording here, so the press on the site is also checked for a call
        // carrying the site's name and URL.
        Assert.Contains(calls, c => c.Contains("\"202\":1") && c.Contains("\"1\":\"Site\"") && c.Contains("\"2\":\"http://127.0.0.1:9/site\""));

        Home("WebType");
        Press(Page(EContentListType.Web, 2).mItems[1].mBkImage.transform);
        Assert.Equal("360PicScene", TestApp.Scene);
        // The picture scene receives the entry's name through `PlayerPrefs` under "pictype".
        Assert.Equal("Pics", PlayerPrefs.GetString("pictype"));

        string address = VoiceUtils.mSearchAddress;
        // The query is appended to this address as is, so "cats" yields "…/s?wd=cats". The old
        // address is restored in `finally`.
        VoiceUtils.mSearchAddress = "http://127.0.0.1:9/s?wd=";
        try
        {
            TestApp.Home();
            RequestMainSceneSearchArgs search = new RequestMainSceneSearchArgs { query = "cats" };
            VRPresenter.Instance.Request(new Request<EMainSceneAction, RequestMainSceneSearchArgs>(EMainSceneAction.RequestSearchInMainScene, search));
            App.Line("MsgCenter onUpdateSearchResult " + List(1, "", 0, new[] { Video(9, "Cat film") }));
            // The result row's count text reflects the single search result sent above.
            Assert.Equal("全部1条结果", GameObject.Find("SearchResult/Count").GetComponent<Text>().text);
            Press("SearchResult");
            Assert.Equal("WebFlatScene", TestApp.Scene);
            Assert.Equal("http://127.0.0.1:9/s?wd=cats", Snapshot.WebpageInfo.mWebpageUrl);
        }
        finally
        {
            VoiceUtils.mSearchAddress = address;
            TestApp.Stop(calls);
        }
    }

    [Fact]
    public void LeavingHomeHidesTheMenuAndComingBackShowsItOnce()
    {
        TestApp.Home();
        GameObject menu = Menu.gameObject;
        // Exactly one object carries the Content tag, so the menu is not duplicated.
        Assert.Equal(new[] { menu }, GameObject.FindGameObjectsWithTag("Content"));

        App.Line("MsgCenter ShowVRSceneImage {\"scene\":\"ImageScene\",\"siteurl\":\"http://127.0.0.1:9/p.jpg\",\"sitetitle\":\"P\"}");
        Assert.Equal("360PicScene", TestApp.Scene);
        // Leaving home moves the menu to x 2000 rather than destroying it.
        Assert.Equal(2000f, menu.transform.position.x);

        TestApp.Home();
        // Coming back reuses that same menu at x 0, with no second copy made.
        Assert.Equal(new[] { menu }, GameObject.FindGameObjectsWithTag("Content"));
        Assert.Equal(0f, menu.transform.position.x);
    }

    [Fact]
    public void ACarouselTurnsToEachPanelLookedAtAndNotForTheViewBehindIt()
    {
        TestApp.Home();
        // Panels are built on a bare object so that `MainContent` is tested apart from the menu.
        Transform carousel = new GameObject("Carousel").transform;
        // Three panels 3 ahead, 30 degrees apart: the first on the right.
        carousel.gameObject.AddComponent<MainContent>().m_childTransform = new[] { 30f, 0f, -30f }.Select(yaw =>
        {
            RectTransform panel = (RectTransform)new GameObject("Panel").AddComponent<Image>().transform;
            panel.SetParent(carousel, false);
            // Turning (0, 0, 3) by a yaw of 30° gives about (1.5, 0, 2.6), so positive yaw puts a
            // panel to the right at distance 3.
            panel.localPosition = Quaternion.Euler(new Vector3(0f, yaw, 0f)) * new Vector3(0f, 0f, 3f);
            panel.sizeDelta = new Vector2(1.4f, 1f);
            return panel;
        }).ToArray();
        try
        {
            Camera.main.transform.rotation = Quaternion.identity;
            App.RunFrames(2);
            // A 25° gaze falls on the right-hand panel. The 15 frames give the carousel time to
            // turn toward it.
            Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0f, 25f, 0f));
            App.RunFrames(15);
            Assert.True(carousel.rotation != Quaternion.identity);
            // Back to the middle panel, which turns to the view again; behind, nothing turns.
            Camera.main.transform.rotation = Quaternion.identity;
            App.RunFrames(15);
            Assert.True(carousel.rotation == Quaternion.identity);
            // A 170° gaze points away from all three panels, so the carousel keeps its rotation.
            Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0f, 170f, 0f));
            App.RunFrames(15);
            Assert.True(carousel.rotation == Quaternion.identity);
        }
        finally
        {
            // Unity destroys objects at the end of the frame, so one frame is run to have the
            // carousel gone before the next test.
            Object.Destroy(carousel.gameObject);
            App.RunFrames(1);
        }
    }
}
