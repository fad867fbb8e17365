using LitJson;

/// <summary>
/// Turns the lists the Android side sends for the main menu (video lists, web sites, list sizes,
/// search results) into requests for MainScenePresenter. MsgCenter calls it through SafeProc,
/// so text that does not parse is logged and changes nothing.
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
        VideoListArgs args = JsonMapper.ToObject<VideoListArgs>(jsString);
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
        DataMaxCountArgs args = JsonMapper.ToObject<DataMaxCountArgs>(jsString);
        VRPresenter.Instance.Request(new Request<EMainSceneAction, DataMaxCountArgs>(EMainSceneAction.UpdateDataMaxSize, args));
    }

    /// <summary>
    /// The web sites: {"range":{"x":0,"y":6},"data":[{"id":1,"name":"...","siteUrl":"...","type":0}]}.
    /// </summary>
    public bool UpdateWebList(string jsString)
    {
        WebListArgs args = JsonMapper.ToObject<WebListArgs>(jsString);
        args.type = EContentListType.Web;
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
}
