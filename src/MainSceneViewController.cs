using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu. Among its children: for each content type a carousel of four MainSceneList pages
/// (its rotation slot 2 in front, 1 on the left with the preceding content, 3 on the right with the
/// following content, 0 hidden behind), the type tabs, the category tabs, the flip buttons, the
/// search result line and the detail panel. Only the current type's pages are shown. It keeps the
/// lists the Android side sent, by type and category, and gives each page the part its content
/// range holds.
/// </summary>
public class MainSceneViewController : MonoBehaviour
{
    public struct STRange
    {
        public int startRange;
        public int endRange;
    }

    public struct STCategory
    {
        /// <summary>
        /// The number of items received for the current type and category.
        /// </summary>
        public int count;
    }

    static int gBehindRotationIndex = 0;
    static int gPreviousRotationIndex = 1;
    static int gFrontRotationIndex = 2;
    static int gNextRotationIndex = 3;

    /// <summary>
    /// Web pages as MainSceneList.SetContentListType sizes them: 6 sites on the first, 10 on each
    /// one after.
    /// </summary>
    static int gWebFirstPageSize = 6;
    static int gWebPageSize = 10;

    public static MainSceneViewController Instance { get; private set; }

    /// <summary>
    /// Placeholders a tile shows while its picture loads: the square one for 3D, web and search
    /// tiles, the rectangle one for VR tiles.
    /// </summary>
    public Texture touchInternetSquare;
    public Texture touchInternetRectangle;

    /// <summary>
    /// Set by a page when it goes back to its start content (MainSceneList.Reset).
    /// </summary>
    public bool ResetFlag;

    private MainSceneList[] mLists;
    private MainSceneTypeController mTypeController;
    private MainSceneTagItem[] mTagItems;
    private MainSceneSearchResult mSearchResult;
    private MainSceneDetail mDetail;

    private EContentListType mContentType = EContentListType.VideoVR;
    private int mCategoryIndex;
    private string mQuery = string.Empty;
    /// <summary>
    /// The page list the category tabs show; they are rebuilt when the Android side sends another.
    /// </summary>
    private PageListConfigInfo mShownPageList;

    /// <summary>
    /// The items received (VideoInfo or WebInfo) by content index, for each type and category.
    /// </summary>
    private Dictionary<string, List<object>> mItems = new Dictionary<string, List<object>>();

    /// <summary>
    /// Loads the tiles' pictures; the items whose picture is loading, by download number.
    /// </summary>
    private AsyncImageDownload mDownload;
    private Dictionary<int, object> mDownloads = new Dictionary<int, object>();
    private int mDownloadCount;

    void Awake()
    {
        Instance = this;
        mLists = GetComponentsInChildren<MainSceneList>(true);
        mTypeController = GetComponentInChildren<MainSceneTypeController>(true);
        mTagItems = GetComponentsInChildren<MainSceneTagItem>(true);
        mSearchResult = GetComponentInChildren<MainSceneSearchResult>(true);
        mDetail = GetComponentInChildren<MainSceneDetail>(true);
        mDownload = GetComponent<AsyncImageDownload>();
        mDownload.eventHandleDownloadFinish += OnPictureDownloaded;
    }

    void Start()
    {
        foreach (MainSceneList list in mLists)
        {
            // Sizes the page for the type the scene gave it.
            list.SetContentListType(list.mContentListType);
        }
        SwitchContent(mContentType, 0);
    }

    void Update()
    {
        if (mShownPageList != Snapshot.PageListInfo.pageList)
        {
            SwitchContent(mContentType, 0);
        }
    }

    public void IHandleButtonDown(MainSceneDataType.MainSceneButtonArgs _args)
    {
        switch (_args.buttonType)
        {
            // The left button brings in the page on the left, which holds the preceding content.
            case MainSceneDataType.EButtonType.LeftButton:
                Flip(MainSceneDataType.EPageFlippingType.right);
                break;
            case MainSceneDataType.EButtonType.RightButton:
                Flip(MainSceneDataType.EPageFlippingType.left);
                break;
            case MainSceneDataType.EButtonType.VideoVRTypeButton:
                RequestSwitchType(new RequestMainSceneSwitchTypeInfo { toSwitchType = EContentListType.VideoVR });
                break;
            case MainSceneDataType.EButtonType.Video3DTypeButton:
                RequestSwitchType(new RequestMainSceneSwitchTypeInfo { toSwitchType = EContentListType.Video3D });
                break;
            case MainSceneDataType.EButtonType.WebTypeButton:
                RequestSwitchType(new RequestMainSceneSwitchTypeInfo { toSwitchType = EContentListType.Web });
                break;
            case MainSceneDataType.EButtonType.SearchTypeButton:
                RequestSwitchType(new RequestMainSceneSwitchTypeInfo { toSwitchType = EContentListType.Search });
                break;
            case MainSceneDataType.EButtonType.InListSwitchCategoryButton:
                RequestSwitchTag(new RequestMainSceneSwitchCategoryInfo { index = _args.index });
                break;
            case MainSceneDataType.EButtonType.ListItemActionButton:
                // The Android side answers with the video's play info (MsgCenter.ShowVRSceneVideo).
                AndroidProc.Call_1<int>("requestNavSceneInfo", _args.index);
                break;
            case MainSceneDataType.EButtonType.ListItemDetailButton:
                _args.mainSceneItem.ShowDetailContent(mDetail);
                break;
        }
    }

    /// <summary>
    /// Left shows the preceding page, right the following one, as the flip buttons do.
    /// </summary>
    public void RequestPageFlip(RequestMainScenePageFlipInfo _info)
    {
        switch (_info.pageFlipType)
        {
            case EMAINSCENEPAGEFLIP.EPageFlipLeft:
                Flip(MainSceneDataType.EPageFlippingType.right);
                break;
            case EMAINSCENEPAGEFLIP.EPageFlipRight:
                Flip(MainSceneDataType.EPageFlippingType.left);
                break;
        }
    }

    /// <summary>
    /// Shows a type from its first page, the current one too.
    /// </summary>
    public void RequestSwitchType(RequestMainSceneSwitchTypeInfo _info)
    {
        ReportMainScene.ReportMainTabClick(ReportTabType(_info.toSwitchType));
        SwitchContent(_info.toSwitchType, 0);
    }

    public void RequestSwitchTag(RequestMainSceneSwitchCategoryInfo _info)
    {
        ReportMainScene.ReportSubTagClick(ReportTabType(mContentType), CategoryNames(mContentType)[_info.index]);
        SwitchContent(mContentType, _info.index);
    }

    public void DistributeVideoListData(VideoListArgs _args)
    {
        Store(_args.type, _args.tag, (int)_args.range.x, _args.data);
        if (_args.type == EContentListType.Search)
        {
            ShowSearchResult();
        }
    }

    public void DistributeWebData(WebListArgs _args)
    {
        Store(EContentListType.Web, null, (int)_args.range.x, _args.data);
    }

    /// <summary>
    /// A page asks for the content of its range after it was cleared; it gets what has been
    /// received. (The Android side has no call to ask for a range: it sends the lists itself.)
    /// </summary>
    public void RequestData(int _start, int _end)
    {
        foreach (MainSceneList list in CurrentLists())
        {
            if (list.GetContentLowRange() == _start && list.GetContentMaxRange() == _end)
            {
                FillList(list);
            }
        }
    }

    /// <summary>
    /// The range a page shows when it starts at _index with _size items. Web pages are not all
    /// the same size (6 sites on the first, 10 on the others), so a web page shows the whole web
    /// page that holds _index. An index from -5 to -1, as the page left of the second one asks
    /// (6 less its size 10), stands for the first page; one further before gives a range before
    /// the content, which shows nothing.
    /// </summary>
    public STRange ChildRequstRange(int _index, int _size, EContentListType _type)
    {
        STRange range;
        if (_type != EContentListType.Web || _index <= -gWebFirstPageSize)
        {
            range.startRange = _index;
            range.endRange = _index + _size;
        }
        else if (_index < gWebFirstPageSize)
        {
            range.startRange = 0;
            range.endRange = gWebFirstPageSize;
        }
        else
        {
            int page = (_index - gWebFirstPageSize) / gWebPageSize;
            range.startRange = gWebFirstPageSize + page * gWebPageSize;
            range.endRange = range.startRange + gWebPageSize;
        }
        return range;
    }

    public STCategory GetCategory()
    {
        STCategory category;
        category.count = CurrentItems().Count;
        return category;
    }

    /// <summary>
    /// The page of the current type in a rotation slot.
    /// </summary>
    public MainSceneList FindMainSceneListByAnimationRotationIndex(int _index)
    {
        foreach (MainSceneList list in CurrentLists())
        {
            if (list.GetAnimationRotationIndex() == _index)
            {
                return list;
            }
        }
        return null;
    }

    /// <summary>
    /// A search asked for from another scene: back to the main scene, on the search list.
    /// </summary>
    public void OtherSceneRequestSearch(string _query)
    {
        mQuery = _query;
        // The results of a former search are dropped; the new ones come through
        // MsgCenter.onUpdateSearchResult.
        mItems.Remove(DataKey(EContentListType.Search, null));
        if (VRPresenter.Instance.mSceneSwitcher.GetCurrentScene() != SceneSwitcher.SceneEnum.EnMainScene)
        {
            VRPresenter.Instance.SwitchScence(SceneSwitcher.SceneEnum.EnMainScene);
        }
        SwitchContent(EContentListType.Search, 0);
    }

    /// <summary>
    /// Opens the web scene on _query: its web presenter loads the search engine's page for it
    /// when _isSearch.
    /// </summary>
    public void NavigateToXbaseWeb(string _query, bool _isSearch)
    {
        // The web scene reports its entry from the saved site, so the search page is saved first.
        if (_isSearch)
        {
            PlayerPrefs.SetString("siteurl", VoiceUtils.ConcatenateSearchQuery(_query));
            PlayerPrefs.SetString("sitetitle", "百度");
        }
        VRPresenter.Instance.SwitchScence(SceneSwitcher.SceneEnum.EnWebScene);
        WebLoadUrlArgs args = new WebLoadUrlArgs();
        args.url = _query;
        args.isSearch = _isSearch;
        VRPresenter.Instance.Request(new Request<EWebAction, WebLoadUrlArgs>(EWebAction.LoadUrl, args));
    }

    /// <summary>
    /// While the voice window is open the front page's tiles take no gaze.
    /// </summary>
    public void VoiceControllerNotifyVoiceWindowOpened(bool _closeColliders)
    {
        MainSceneList front = FindMainSceneListByAnimationRotationIndex(gFrontRotationIndex);
        if (_closeColliders && front)
        {
            front.CloseAllCollider();
        }
    }

    public void VoiceControllerNotifyVoiceWindowClosed(bool _openColliders)
    {
        MainSceneList front = FindMainSceneListByAnimationRotationIndex(gFrontRotationIndex);
        if (_openColliders && front)
        {
            front.OpenAllCollider();
        }
    }

    /// <summary>
    /// Moves every page one slot. Nothing moves when the page that would come to the front lies
    /// outside the content received.
    /// </summary>
    private void Flip(MainSceneDataType.EPageFlippingType _flipType)
    {
        int toFront = _flipType == MainSceneDataType.EPageFlippingType.left ? gNextRotationIndex : gPreviousRotationIndex;
        MainSceneList coming = FindMainSceneListByAnimationRotationIndex(toFront);
        if (coming.GetContentLowRange() < 0 || coming.GetContentLowRange() >= GetCategory().count)
        {
            return;
        }

        // The page behind moves first: it takes its new content from the page that is still in
        // the slot it moves to.
        MainSceneList behind = FindMainSceneListByAnimationRotationIndex(gBehindRotationIndex);
        behind.IPageFlip(_flipType);
        foreach (MainSceneList list in CurrentLists())
        {
            if (list != behind)
            {
                list.IPageFlip(_flipType);
            }
        }
    }

    /// <summary>
    /// Shows the first page of a type and category: the pages of that type go back to their start
    /// slots and contents, the pages of the other types are hidden.
    /// </summary>
    private void SwitchContent(EContentListType _type, int _category)
    {
        mContentType = _type;
        mCategoryIndex = _category;

        foreach (MainSceneList list in mLists)
        {
            bool shown = list.mContentListType == _type;
            list.gameObject.SetActive(shown);
            if (shown)
            {
                list.Reset();
            }
        }

        mTypeController.SetContentListType(_type);
        ShowCategories();
        mSearchResult.gameObject.SetActive(_type == EContentListType.Search);
        ShowSearchResult();
    }

    /// <summary>
    /// One tab for each category of the current type, the current one in focus; the others are
    /// hidden.
    /// </summary>
    private void ShowCategories()
    {
        mShownPageList = Snapshot.PageListInfo.pageList;
        List<string> names = CategoryNames(mContentType);
        for (int i = 0; i < mTagItems.Length; i++)
        {
            MainSceneTagItem tag = mTagItems[i];
            bool used = names != null && i < names.Count;
            tag.gameObject.SetActive(used);
            if (!used)
            {
                continue;
            }

            tag.SetIndex(i);
            tag.SetText(names[i]);
            if (i == mCategoryIndex)
            {
                tag.SetFocus();
            }
            else
            {
                tag.SetUnFocus();
            }
        }
    }

    private void ShowSearchResult()
    {
        if (mContentType == EContentListType.Search)
        {
            mSearchResult.SetQueryAndResultCount(mQuery, Items(DataKey(EContentListType.Search, null)).Count);
        }
    }

    /// <summary>
    /// Keeps _data from content index _start on, and gives it to the pages whose range holds it
    /// when it belongs to what is shown.
    /// </summary>
    private void Store(EContentListType _type, string _tag, int _start, System.Collections.IList _data)
    {
        DownloadPictures(_data);
        List<object> items = Items(DataKey(_type, _tag));
        for (int i = 0; i < _data.Count; i++)
        {
            int index = _start + i;
            while (items.Count <= index)
            {
                items.Add(null);
            }
            items[index] = _data[i];
        }

        if (items != CurrentItems())
        {
            return;
        }
        int end = _start + _data.Count;
        foreach (MainSceneList list in CurrentLists())
        {
            if (list.GetContentLowRange() < end && _start < list.GetContentMaxRange())
            {
                FillList(list);
            }
        }
    }

    /// <summary>
    /// Starts loading the items' pictures: a video's first small thumbnail, a site's icon.
    /// </summary>
    private void DownloadPictures(System.Collections.IList _data)
    {
        List<string> urls = new List<string>();
        List<int> customs = new List<int>();
        foreach (object item in _data)
        {
            VideoInfo video = item as VideoInfo;
            WebInfo web = item as WebInfo;
            string url = null;
            if (video != null && video.smallThumbnails != null && video.smallThumbnails.Length > 0)
            {
                url = video.smallThumbnails[0];
            }
            else if (web != null)
            {
                url = web.iconUrlTd;
            }
            if (string.IsNullOrEmpty(url))
            {
                continue;
            }
            mDownloadCount++;
            mDownloads[mDownloadCount] = item;
            urls.Add(url);
            customs.Add(mDownloadCount);
        }
        mDownload.Load(urls.ToArray(), customs.ToArray());
    }

    /// <summary>
    /// A loaded picture goes to its item, whose video tile waits for it (VideoInfo.videoInfoEvent),
    /// and to the pages that show the item.
    /// </summary>
    private void OnPictureDownloaded(int _custom, bool _isDone, Texture2D _texture, string _error)
    {
        object item;
        if (!mDownloads.TryGetValue(_custom, out item))
        {
            return;
        }
        mDownloads.Remove(_custom);
        if (!_isDone || _texture == null || !string.IsNullOrEmpty(_error))
        {
            return;
        }

        VideoInfo video = item as VideoInfo;
        WebInfo web = item as WebInfo;
        if (video != null)
        {
            video.texture = _texture;
            if (video.videoInfoEvent != null)
            {
                video.videoInfoEvent(VideoInfo.ENNotifyType.textureDownloadOK);
            }
        }
        else if (web != null)
        {
            web.texture = _texture;
        }

        int index = CurrentItems().IndexOf(item);
        foreach (MainSceneList list in CurrentLists())
        {
            if (index >= 0 && list.IsInRange(index))
            {
                FillList(list);
            }
        }
    }

    /// <summary>
    /// Gives a page the items received for its range.
    /// </summary>
    private void FillList(MainSceneList _list)
    {
        int start = _list.GetContentLowRange();
        int end = _list.GetContentMaxRange();
        if (start < 0)
        {
            return;
        }

        List<object> items = CurrentItems();
        for (int i = start; i < end && i < items.Count; i++)
        {
            VideoInfo video = items[i] as VideoInfo;
            WebInfo web = items[i] as WebInfo;
            if (video != null)
            {
                VideoListArgs args = new VideoListArgs();
                args.type = mContentType;
                args.range = new Vector2(i, i + 1);
                args.data = new List<VideoInfo> { video };
                _list.DistributeVideoData(args);
            }
            else if (web != null)
            {
                WebListArgs args = new WebListArgs();
                args.type = mContentType;
                args.range = new Vector2(i, i + 1);
                args.data = new List<WebInfo> { web };
                _list.DistributeWebData(args);
            }
        }
    }

    private List<MainSceneList> CurrentLists()
    {
        List<MainSceneList> lists = new List<MainSceneList>();
        foreach (MainSceneList list in mLists)
        {
            if (list.mContentListType == mContentType)
            {
                lists.Add(list);
            }
        }
        return lists;
    }

    private List<object> CurrentItems()
    {
        List<string> names = CategoryNames(mContentType);
        string tag = names != null && mCategoryIndex < names.Count ? names[mCategoryIndex] : null;
        return Items(DataKey(mContentType, tag));
    }

    private List<object> Items(string _key)
    {
        List<object> items;
        if (!mItems.TryGetValue(_key, out items))
        {
            items = new List<object>();
            mItems.Add(_key, items);
        }
        return items;
    }

    /// <summary>
    /// Lists are told apart by their tag only for a type that has categories.
    /// </summary>
    private string DataKey(EContentListType _type, string _tag)
    {
        List<string> names = CategoryNames(_type);
        if (names == null || names.Count == 0)
        {
            return _type.ToString();
        }
        return _type + "/" + _tag;
    }

    /// <summary>
    /// The categories of a type from the page list the Android side sent; only the video types
    /// have them.
    /// </summary>
    private List<string> CategoryNames(EContentListType _type)
    {
        PageListConfigInfo pageList = Snapshot.PageListInfo.pageList;
        if (pageList == null)
        {
            return null;
        }

        PageConfigInfo page = null;
        if (_type == EContentListType.VideoVR)
        {
            page = pageList.pageVR;
        }
        else if (_type == EContentListType.Video3D)
        {
            page = pageList.page3D;
        }
        return page == null ? null : page.categoryNames;
    }

    /// <summary>
    /// The tab type the reports use: 1 web sites, 3 panorama (VR) videos, 4 3D videos. Search
    /// results are reported as panorama videos, as their tiles report their plays.
    /// </summary>
    private static int ReportTabType(EContentListType _type)
    {
        switch (_type)
        {
            case EContentListType.Web:
                return 1;
            case EContentListType.Video3D:
                return 4;
            default:
                return 3;
        }
    }
}
