using System;
using System.Collections.Generic;
using System.Linq;
using com.unity3d.player;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Bookmarks of the web scene: add and remove the page, the list a page at a time, open one.</summary>
public class BookmarkTests
{
    const string Canvas = "BookmarkCanvas/FavScrollView";

    /// <summary>
    /// Runs the test with a fresh Android side that holds the given number of bookmarks, "Bookmark
    /// 1", "Bookmark 2", ... of pages served on loopback, then puts the former one back.
    /// </summary>
    static void WithBookmarks(int count, Action<string[]> test)
    {
        UnityPlayerActivity saved = UnityPlayer.currentActivity;
        UnityPlayer.currentActivity = new UnityPlayerActivity();
        try
        {
            string[] urls = Enumerable.Range(1, count).Select(i => WebPages.Page("bookmark" + i, "Bookmark " + i)).ToArray();
            if (WebFavPresenter.Instance == null)
            {
                // The Android side answers through MsgCenter, which hands the answer to the
                // bookmarks of the web scene.
                WebTests.Open(WebPages.Page("blank", "Blank"));
            }
            for (int i = 0; i < count; i++)
            {
                UnityPlayer.currentActivity.addBookmark(urls[i], "Bookmark " + (i + 1), "");
            }
            test(urls);
        }
        finally
        {
            UnityPlayer.currentActivity = saved;
        }
    }

    static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    static Text Tip
    {
        get { return UnityEngine.Object.FindObjectOfType<WebPresenter>().m_FavTipsArea.GetComponentInChildren<Text>(true); }
    }

    /// <summary>The titles of the rows whose middle lies in the list's view, top to bottom.</summary>
    static string[] VisibleRows()
    {
        ScrollRect view = GameObject.Find(Canvas).GetComponent<ScrollRect>();
        RectTransform viewRect = (RectTransform)view.transform;
        Rect r = viewRect.rect;
        return view.content.GetComponentsInChildren<FavItem>()
            .Select(item => new { item, y = viewRect.InverseTransformPoint(item.transform.position).y })
            .Where(p => p.y > r.y && p.y < r.y + r.height)
            .OrderByDescending(p => p.y)
            .Select(p => p.item.text_.text)
            .ToArray();
    }

    /// <summary>
    /// Asserts that each row of the list shows the bookmark of the 50 pixel slot it stands in, and
    /// that rows stand in every slot the view shows a part of.
    /// </summary>
    static void RowsShowTheirSlots()
    {
        ScrollRect view = GameObject.Find(Canvas).GetComponent<ScrollRect>();
        float top = view.content.offsetMax.y;
        Dictionary<int, string> rows = view.content.GetComponentsInChildren<FavItem>()
            .ToDictionary(i => Mathf.RoundToInt(-((RectTransform)i.transform).offsetMax.y / 50f), i => i.text_.text);
        Assert.All(rows, r => Assert.Equal("Bookmark " + (r.Key + 1), r.Value));
        for (int slot = (int)(top / 50f); slot * 50f < top + ((RectTransform)view.transform).rect.height; slot++)
        {
            Assert.True(rows.ContainsKey(slot), "no row in slot " + slot);
        }
    }

    /// <summary>Moves the list's content up by dy for a frame, as a drag past an end does; returns its height after.</summary>
    static float Pull(float dy)
    {
        RectTransform content = GameObject.Find(Canvas).GetComponent<ScrollRect>().content;
        content.localPosition += new Vector3(0f, dy, 0f);
        App.RunFrames(1);
        return content.rect.height;
    }

    static string[] Names(int first, int last)
    {
        return Enumerable.Range(first, last - first + 1).Select(i => "Bookmark " + i).ToArray();
    }

    /// <summary>
    /// Looks at the favourite button in the given state and presses it, for one frame: the button
    /// of the other state takes its place.
    /// </summary>
    static void PressFavourite(string state)
    {
        App.Line("look SearchAndFavCanvas/" + state);
        Input.PressMouseButton(0);
        App.RunFrames(1);
    }

    [Fact]
    public void FavouriteButtonAddsThePage()
    {
        WithBookmarks(0, urls =>
        {
            string page = WebPages.Page("favourite", "Favourite");
            WebTests.Open(page);
            Assert.True(Shown("SearchAndFavCanvas/NotFav"));
            List<string> calls = TestApp.Record();
            PressFavourite("NotFav");
            Assert.True(Shown("SearchAndFavCanvas/FavTips"));
            Assert.Equal("已成功收藏", Tip.text);
            App.Line("look WebPageFlat");
            TestApp.Stop(calls);
            Assert.False(Shown("SearchAndFavCanvas/FavTips"));
            Assert.True(Shown("SearchAndFavCanvas/Fav"));
            Assert.False(Shown("SearchAndFavCanvas/NotFav"));
            Assert.Contains("addBookmark(" + page + ", Favourite, )", calls);
            Assert.Contains(calls, c => c.StartsWith("CommonDataReport(") && c.Contains("\"2403\":\"" + page + "\""));
        });
    }

    /// <summary>One rest, one press: the button that takes the favourite button's place is not pressed by the same rest.</summary>
    [Fact]
    public void RestingGazeOnTheFavouriteButtonAddsThePageOnce()
    {
        WithBookmarks(0, urls =>
        {
            WebTests.Open(WebPages.Page("rest", "Rest"));
            List<string> calls = TestApp.Record();
            App.Line("look SearchAndFavCanvas/NotFav");
            App.Line("wait 5");
            TestApp.Stop(calls);
            Assert.Single(calls, c => c.StartsWith("addBookmark("));
            Assert.DoesNotContain(calls, c => c.StartsWith("deleteBookmark("));
        });
    }

    [Fact]
    public void FavouriteButtonRemovesABookmarkedPage()
    {
        WithBookmarks(2, urls =>
        {
            WebTests.Open(urls[1]);
            Assert.True(Shown("SearchAndFavCanvas/Fav"));
            List<string> calls = TestApp.Record();
            PressFavourite("Fav");
            Assert.Equal("已取消收藏", Tip.text);
            App.Line("look WebPageFlat");
            TestApp.Stop(calls);
            Assert.Contains("deleteBookmark(2)", calls);
            Assert.True(Shown("SearchAndFavCanvas/NotFav"));
            Assert.False(Shown("SearchAndFavCanvas/Fav"));
        });
    }

    [Fact]
    public void ListShowsAPageOfBookmarksAndHeldGazeScrollsToTheEnds()
    {
        WithBookmarks(7, urls =>
        {
            WebTests.Open(WebPages.Page("list", "List"));
            List<string> calls = TestApp.Record();
            WebTests.Press("SearchAndFavCanvas/Bookmarks");
            TestApp.Stop(calls);
            Assert.Contains(calls, c => c.StartsWith("CommonDataReport(") && c.Contains("\"2401\":\"1\""));
            Assert.True(Shown(Canvas));
            Assert.False(Shown("World/WholeWebView/WebPageFlat"));
            Assert.Equal(Names(1, 5), VisibleRows());
            Assert.False(Shown("WebPageCtrl/PageUp"));
            Assert.True(Shown("WebPageCtrl/PageDown"));

            App.Line("look WebPageCtrl/PageDown");
            App.Wait(2f);
            Assert.Equal(Names(3, 7), VisibleRows());
            RowsShowTheirSlots();
            Assert.False(Shown("WebPageCtrl/PageDown"));
            Assert.True(Shown("WebPageCtrl/PageUp"));
            // A pull past the bottom moves the list back, its height kept.
            Assert.Equal(350f, Pull(30f));
            Assert.Equal(Names(3, 7), VisibleRows());

            App.Line("look WebPageCtrl/PageUp");
            App.Wait(2f);
            Assert.Equal(Names(1, 5), VisibleRows());
            Assert.False(Shown("WebPageCtrl/PageUp"));
            Assert.True(Shown("WebPageCtrl/PageDown"));
            Assert.Equal(350f, Pull(-30f));
            Assert.Equal(Names(1, 5), VisibleRows());
        });
    }

    /// <summary>The list closes while page down is held: the gaze leaving the button ends the list's scroll.</summary>
    [Fact]
    public void ListClosedWhilePageDownIsHeldScrollsNoMore()
    {
        WithBookmarks(7, urls =>
        {
            WebTests.Open(WebPages.Page("held", "Held"));
            WebTests.Press("SearchAndFavCanvas/Bookmarks");
            App.Line("look WebPageCtrl/PageDown");
            VRPresenter.Instance.Request(new Request<EWebAction>(EWebAction.Backward));
            App.Line("look WebPageFlat");
            Scrollbar bar = UnityEngine.Object.FindObjectOfType<WebPresenter>().m_BookmarkCanvas.GetComponentInChildren<Scrollbar>(true);
            float value = bar.value;
            App.Wait(1f);
            Assert.Equal(value, bar.value);
            // The page stands at its top.
            Assert.False(Shown("WebPageCtrl/PageUp"));
        });
    }

    [Fact]
    public void PagingDownUpAndDownAgainReachesEveryRowAndAReopenedListOpensTheChosenRow()
    {
        WithBookmarks(7, urls =>
        {
            WebTests.Open(WebPages.Page("round-trip", "Round trip"));
            WebTests.Press("SearchAndFavCanvas/Bookmarks");
            foreach (string button in new[] { "PageDown", "PageUp", "PageDown" })
            {
                App.Line("look WebPageCtrl/" + button);
                App.Wait(2f);
            }
            Assert.Equal(Names(3, 7), VisibleRows());

            WebTests.Press("WebPageCtrl/Back");
            WebTests.Press("SearchAndFavCanvas/Bookmarks");
            Transform content = GameObject.Find(Canvas).GetComponent<ScrollRect>().content;
            Assert.All(UnityEngine.Object.FindObjectsOfType<FavItem>(), i => Assert.Equal(content, i.transform.parent));
            FavItem row = content.GetComponentsInChildren<FavItem>().Single(i => i.text_.text == "Bookmark 2");
            List<string> calls = TestApp.Record();
            WebTests.LookAt(row.transform.Find("Background").position);
            App.Click();
            TestApp.Stop(calls);
            Assert.Contains("load(" + urls[1] + ")", calls);
        });
    }

    [Fact]
    public void OnePageOfBookmarksHasNoPageDownAndOneMoreScrollsOneRow()
    {
        WithBookmarks(5, urls =>
        {
            WebTests.Open(WebPages.Page("one-page", "One page"));
            for (int i = 0; i < 2; i++)
            {
                WebTests.Press("SearchAndFavCanvas/Bookmarks");
                Assert.Equal(Names(1, 5), VisibleRows());
                Assert.False(Shown("WebPageCtrl/PageUp"));
                Assert.False(Shown("WebPageCtrl/PageDown"));
                // Back closes the list.
                WebTests.Press("WebPageCtrl/Back");
                Assert.False(Shown("BookmarkCanvas"));
            }
        });
        WithBookmarks(6, urls =>
        {
            WebTests.Open(WebPages.Page("one-more", "One more"));
            WebTests.Press("SearchAndFavCanvas/Bookmarks");
            Assert.Equal(Names(1, 5), VisibleRows());
            Assert.True(Shown("WebPageCtrl/PageDown"));
            App.Line("look WebPageCtrl/PageDown");
            App.Wait(2f);
            Assert.Equal(Names(2, 6), VisibleRows());
            Assert.False(Shown("WebPageCtrl/PageDown"));
        });
    }

    /// <summary>
    /// A long list pages down; in a view of 4.4 rows, jumps of the scrollbar and a scroll without
    /// a scrollbar leave each row in its slot and no slot of the view empty.
    /// </summary>
    [Fact]
    public void ALongListPagesAndJumpsKeepEachRowInItsSlot()
    {
        WithBookmarks(206, urls =>
        {
            WebTests.Open(WebPages.Page("long", "Long"));
            WebTests.Press("SearchAndFavCanvas/Bookmarks");
            App.Line("look WebPageCtrl/PageDown");
            App.Wait(1f);
            Assert.NotEqual(Names(1, 5), VisibleRows());

            GameObject view = GameObject.Find(Canvas);
            ((RectTransform)view.transform).sizeDelta = new Vector2(600f, 220f);
            WebTests.Press("WebPageCtrl/Back");
            WebTests.Press("SearchAndFavCanvas/Bookmarks");
            // The content is 10300 pixels, 10080 more than the view; each jump gives the pixels
            // clipped off the top.
            Scrollbar bar = view.GetComponent<ScrollRect>().verticalScrollbar;
            foreach (float clipped in new[] { 40f, 6010f, 5065f })
            {
                bar.value = 1f - clipped / 10080f;
                App.RunFrames(1);
                RowsShowTheirSlots();
            }
            // The scrollbar is optional: a scroll without it still recycles the rows.
            view.GetComponent<ScrollViewController>().verticalSB_ = null;
            view.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f - 5140f / 10080f;
            App.RunFrames(1);
            RowsShowTheirSlots();
        });
    }

    [Fact]
    public void ChoosingABookmarkClosesTheListAndLoadsIt()
    {
        WithBookmarks(3, urls =>
        {
            WebTests.Open(WebPages.Page("choose", "Choose"));
            WebTests.Press("SearchAndFavCanvas/Bookmarks");
            FavItem row = GameObject.Find(Canvas).GetComponentsInChildren<FavItem>().Single(i => i.text_.text == "Bookmark 2");
            List<string> calls = TestApp.Record();
            WebTests.LookAt(row.transform.Find("Background").position);
            App.Click();
            TestApp.Stop(calls);
            Assert.False(Shown("BookmarkCanvas"));
            Assert.True(Shown("World/WholeWebView/WebPageFlat"));
            Assert.Contains("load(" + urls[1] + ")", calls);
            Assert.Contains(calls, c => c.StartsWith("CommonDataReport(") && c.Contains("\"2402\":\"1\"") && c.Contains(urls[1]));
            Assert.Equal("Bookmark 2", WebTests.Executor.mWebVideoTitle.text);
            Assert.True(Shown("SearchAndFavCanvas/Fav"));
        });
    }

    [Fact]
    public void NoBookmarksShowAnEmptyListWithoutPageButtons()
    {
        WithBookmarks(0, urls =>
        {
            WebTests.Open(WebPages.Page("empty", "Empty"));
            WebTests.Press("SearchAndFavCanvas/Bookmarks");
            Assert.True(Shown("BookmarkCanvas/NoData"));
            Assert.False(Shown(Canvas));
            Assert.False(Shown("WebPageCtrl/PageUp"));
            Assert.False(Shown("WebPageCtrl/PageDown"));
        });
    }

}
