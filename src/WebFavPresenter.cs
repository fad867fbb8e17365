using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Holds the bookmarks the Android side keeps. It asks for all of them when it starts; adding and
/// deleting are asked of the Android side, and the list changes when its answer comes back through
/// MsgCenter (onGetAllBookmark, onAddBookmark, onDeleteBookmark).
/// </summary>
public class WebFavPresenter : MonoBehaviour
{
    public class FavItemInfo
    {
        public int id;
        public string name;
        public string uri;
        /// <summary>
        /// Null: the list shows a blank icon.
        /// </summary>
        public Sprite sprite;
    }

    public delegate void FnOnAddBookmark(FavItemInfo info, bool result);
    public delegate void FnOnDeleteBookmark(int id, bool result);

    public static WebFavPresenter Instance;

    public FnOnAddBookmark fnOnAddBookmark;
    public FnOnDeleteBookmark fnOnDeleteBookmark;

    private List<FavItemInfo> m_Bookmarks = new List<FavItemInfo>();
    private WebPresenter m_WebPresenter;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        AndroidProc.Call_0("getAllBookmark");
    }

    public void SetWebPresenter(WebPresenter presenter)
    {
        m_WebPresenter = presenter;
    }

    public int GetBookmarkCount()
    {
        return m_Bookmarks.Count;
    }

    /// <summary>
    /// The bookmarks from index start, at most count of them; fewer near the end of the list.
    /// </summary>
    public List<FavItemInfo> GetBookmark(int start, int count)
    {
        List<FavItemInfo> items = new List<FavItemInfo>();
        for (int i = System.Math.Max(start, 0); i < start + count && i < m_Bookmarks.Count; ++i)
        {
            items.Add(m_Bookmarks[i]);
        }
        return items;
    }

    /// <summary>
    /// The id of the bookmark for url, or -1.
    /// </summary>
    public int FindBookmark(string url)
    {
        foreach (FavItemInfo info in m_Bookmarks)
        {
            if (info.uri == url)
            {
                return info.id;
            }
        }
        return -1;
    }

    public void AddBookmark(string url, string title, string icon)
    {
        AndroidProc.Call_3<string, string, string>("addBookmark", url, title, icon);
    }

    public void DeleteBookmark(int id)
    {
        AndroidProc.Call_1<int>("deleteBookmark", id);
    }

    /// <summary>
    /// The list reached its top or bottom: the page up / page down that the web presenter repeats
    /// is stopped.
    /// </summary>
    public void HandleReachScrollTop()
    {
        if (m_WebPresenter)
        {
            m_WebPresenter.HandleReachScrollTop();
        }
    }

    public void HandleReachScrollBottom()
    {
        if (m_WebPresenter)
        {
            m_WebPresenter.HandleReachScrollBottom();
        }
    }

    /// <summary>
    /// {"bookmarks":[{"id":1,"name":"..","uri":"..","icon":".."}, ...]} replaces the list.
    /// </summary>
    public void onGetAllBookmark(string jsString)
    {
        JsonData jsData = JsonMapper.ToObject(jsString);
        List<FavItemInfo> bookmarks = new List<FavItemInfo>();
        if (jsData.ContainsKey("bookmarks") && jsData["bookmarks"] != null && jsData["bookmarks"].IsArray)
        {
            JsonData list = jsData["bookmarks"];
            for (int i = 0; i < list.Count; ++i)
            {
                bookmarks.Add(ToFavItemInfo(list[i]));
            }
        }
        m_Bookmarks = bookmarks;
    }

    /// <summary>
    /// {"result":true,"bookmark":{"id":..,"name":..,"uri":..,"icon":..}}: a new bookmark joins the
    /// end of the list, one with a known id replaces it.
    /// </summary>
    public void onAddBookmark(string jsString)
    {
        JsonData jsData = JsonMapper.ToObject(jsString);
        bool result = ReadResult(jsData);
        FavItemInfo info = null;
        if (jsData.ContainsKey("bookmark") && jsData["bookmark"] != null)
        {
            info = ToFavItemInfo(jsData["bookmark"]);
        }
        if (result && info != null)
        {
            int index = m_Bookmarks.FindIndex(b => b.id == info.id);
            if (index >= 0)
            {
                m_Bookmarks[index] = info;
            }
            else
            {
                m_Bookmarks.Add(info);
            }
        }
        if (fnOnAddBookmark != null)
        {
            fnOnAddBookmark(info, result && info != null);
        }
    }

    /// <summary>
    /// {"result":true,"id":1}
    /// </summary>
    public void onDeleteBookmark(string jsString)
    {
        JsonData jsData = JsonMapper.ToObject(jsString);
        bool result = ReadResult(jsData);
        int id = jsData.ContainsKey("id") && jsData["id"] != null ? int.Parse(jsData["id"].ToString()) : -1;
        if (result)
        {
            m_Bookmarks.RemoveAll(b => b.id == id);
        }
        if (fnOnDeleteBookmark != null)
        {
            fnOnDeleteBookmark(id, result);
        }
    }

    private static bool ReadResult(JsonData jsData)
    {
        return jsData.ContainsKey("result") && jsData["result"] != null && jsData["result"].IsBoolean && (bool)jsData["result"];
    }

    private static FavItemInfo ToFavItemInfo(JsonData jsData)
    {
        FavItemInfo info = new FavItemInfo();
        info.id = int.Parse(jsData["id"].ToString());
        info.name = ReadString(jsData, "name");
        info.uri = ReadString(jsData, "uri");
        return info;
    }

    private static string ReadString(JsonData jsData, string key)
    {
        if (jsData.ContainsKey(key) && jsData[key] != null)
        {
            return jsData[key].ToString();
        }
        return string.Empty;
    }
}
