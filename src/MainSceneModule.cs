using LitJson;

/// <summary>
/// Turns the lists the Android side sends for the main menu (video lists, web sites, list sizes,
/// search results) into requests for MainScenePresenter. Text that is not a JSON object is
/// dropped and changes nothing.
/// </summary>
public class MainSceneModule
{
    private static MainSceneModule gInstance;

    public static MainSceneModule Instance
    {
        get
        {
            if (gInstance == null)
            {
                gInstance = new MainSceneModule();
            }
            return gInstance;
        }
    }

    /// <summary>
    /// The lists for the paged grids: the 3D video lists for VideoList, the VR (panorama) lists for
    /// PanoramicList, the sites for WebListContent.
    /// </summary>
    public event System.EventHandler<VideoListArgs> eHandleUpdateVRVideoList;
    public event System.EventHandler<VideoListArgs> eHandleUpdateVRPanoramicList;
    public event System.EventHandler<WebListArgs> eHandleUpdateVRWebInfoList;

    /// <summary>
    /// A video list of one type and tag: {"type":1,"tag":"...","range":{"x":0,"y":8},"data":[...]}.
    /// The list's type picks the request, VideoVR or Video3D; with _isSearch it is a search result.
    /// </summary>
    public bool UpdateVRList(string jsString, bool _isSearch)
    {
        VideoListArgs args = Parse<VideoListArgs>(jsString);
        if (args == null)
        {
            return false;
        }

        if (_isSearch)
        {
            args.type = EContentListType.Search;
        }

        EMainSceneAction action;
        switch (args.type)
        {
            case EContentListType.VideoVR:
                action = EMainSceneAction.UpdateDataVideoVR;
                break;
            case EContentListType.Video3D:
                action = EMainSceneAction.UpdateDataVideo3D;
                break;
            case EContentListType.Search:
                action = EMainSceneAction.UpdateDataSearch;
                break;
            default:
                // Not a video list.
                return false;
        }

        if (args.data == null)
        {
            args.data = new System.Collections.Generic.List<VideoInfo>();
        }
        VRPresenter.Instance.Request(new Request<EMainSceneAction, VideoListArgs>(action, args));
        System.EventHandler<VideoListArgs> grid = (action == EMainSceneAction.UpdateDataVideo3D) ? eHandleUpdateVRVideoList
            : (action == EMainSceneAction.UpdateDataVideoVR) ? eHandleUpdateVRPanoramicList : null;
        if (grid != null)
        {
            grid(this, args);
        }
        return true;
    }

    /// <summary>
    /// The size of a list: {"type":1,"tag":"...","count":40}.
    /// </summary>
    public void UpdateDataMaxSize(string jsString)
    {
        DataMaxCountArgs args = Parse<DataMaxCountArgs>(jsString);
        if (args == null)
        {
            return;
        }
        VRPresenter.Instance.Request(new Request<EMainSceneAction, DataMaxCountArgs>(EMainSceneAction.UpdateDataMaxSize, args));
    }

    /// <summary>
    /// The web sites: {"range":{"x":0,"y":6},"data":[{"id":1,"name":"...","siteUrl":"...","type":0}]}.
    /// </summary>
    public bool UpdateWebList(string jsString)
    {
        WebListArgs args = Parse<WebListArgs>(jsString);
        if (args == null)
        {
            return false;
        }

        args.type = EContentListType.Web;
        if (args.data == null)
        {
            args.data = new System.Collections.Generic.List<WebInfo>();
        }
        VRPresenter.Instance.Request(new Request<EMainSceneAction, WebListArgs>(EMainSceneAction.UpdateDataWeb, args));
        if (eHandleUpdateVRWebInfoList != null)
        {
            eHandleUpdateVRWebInfoList(this, args);
        }
        return true;
    }

    /// <summary>
    /// The result of a search, a video list like UpdateVRList's.
    /// </summary>
    public void GetSearchContent(string jsString)
    {
        UpdateVRList(jsString, true);
    }

    /// <summary>
    /// Null for empty text, text that is not JSON and JSON that is not an object.
    /// </summary>
    private static T Parse<T>(string jsString) where T : class
    {
        if (string.IsNullOrEmpty(jsString))
        {
            return null;
        }

        try
        {
            JsonData jsData = JsonMapper.ToObject(jsString);
            if (jsData == null || !jsData.IsObject)
            {
                return null;
            }
            return JsonMapper.ToObject<T>(jsString);
        }
        catch (JsonException)
        {
            return null;
        }
    }
}
