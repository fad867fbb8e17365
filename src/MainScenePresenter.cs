/// <summary>
/// Routes main-scene requests to MainSceneViewController. Left and right key actions become
/// page-flip requests, and each main-scene action casts the request to the generic subclass
/// carrying its payload and forwards that payload to the matching controller method. Init marks the
/// object DontDestroyOnLoad, so one instance lives across scene loads. Start shows it and
/// subscribes to scene-switch events, and OnDestroy hides it and unsubscribes. In between, each
/// switch moves it off-screen when the main scene is unloaded and back to the origin once the main
/// scene has loaded.
/// </summary>
public class MainScenePresenter : CommonPresenter2<ECommonAction, EMainSceneAction>
{
    public MainScenePresenter()
    {

    }

    
    /// <summary>
    /// Builds a new flip info for each key press; common actions other than KeyLeft and KeyRight
    /// are ignored.
    /// </summary>
    public override void Handle_CommonRequest(object sender, Request<ECommonAction> request)
    {
        switch (request.action)
        {
            case ECommonAction.KeyLeft:

                RequestMainScenePageFlipInfo leftFlipInfo = new RequestMainScenePageFlipInfo();
                leftFlipInfo.pageFlipType = EMAINSCENEPAGEFLIP.EPageFlipLeft;
                MainSceneViewController.Instance.RequestPageFlip(leftFlipInfo);
                break;
            case ECommonAction.KeyRight:

                RequestMainScenePageFlipInfo rightFlipInfo = new RequestMainScenePageFlipInfo();
                rightFlipInfo.pageFlipType = EMAINSCENEPAGEFLIP.EPageFlipRight;
                MainSceneViewController.Instance.RequestPageFlip(rightFlipInfo);
                break;
        }
    }

    /// <summary>
    /// Each case expects the request to be the generic subclass with that case's payload type. A
    /// direct cast throws InvalidCastException if it is not, while an "as" cast yields null and
    /// then throws on x.data.
    /// </summary>
    public override void Handle_CommonRequest(object sender, Request<EMainSceneAction> request)
    {

        switch (request.action)
        {
            // The 3D, VR and search updates all go to DistributeVideoListData; only the payload is
            // passed on, not which action sent it.
            case EMainSceneAction.UpdateDataVideo3D:
                {
                    Request<EMainSceneAction, VideoListArgs> x = (Request<EMainSceneAction, VideoListArgs>)request;
                    MainSceneViewController.Instance.DistributeVideoListData(x.data);
                }
                break;
            case EMainSceneAction.UpdateDataVideoVR:
                {
                    Request<EMainSceneAction, VideoListArgs> x = (Request<EMainSceneAction, VideoListArgs>)request;
                    MainSceneViewController.Instance.DistributeVideoListData(x.data);
                }
                break;
            case EMainSceneAction.UpdateDataWeb:
                {
                    Request<EMainSceneAction, WebListArgs> x = (Request<EMainSceneAction, WebListArgs>)request;

                    MainSceneViewController.Instance.DistributeWebData(x.data);
                }
                break;
            case EMainSceneAction.UpdateDataMaxSize:
                {
                    Request<EMainSceneAction, DataMaxCountArgs> x = (Request<EMainSceneAction, DataMaxCountArgs>)request;

                }
                break;
            case EMainSceneAction.RequestSwitchType:
                {
                    Request<EMainSceneAction, RequestMainSceneSwitchTypeInfo> x = request as Request<EMainSceneAction, RequestMainSceneSwitchTypeInfo>;
                    MainSceneViewController.Instance.RequestSwitchType(x.data);
                }
                break;
            case EMainSceneAction.RequestSwitchTag:
                {
                    Request<EMainSceneAction, RequestMainSceneSwitchCategoryInfo> x = request as Request<EMainSceneAction, RequestMainSceneSwitchCategoryInfo>;
                    MainSceneViewController.Instance.RequestSwitchTag(x.data);
                }
                break;
            case EMainSceneAction.RequestPageFlip:
                {
                    Request<EMainSceneAction, RequestMainScenePageFlipInfo> x = request as Request<EMainSceneAction, RequestMainScenePageFlipInfo>;
                    MainSceneViewController.Instance.RequestPageFlip(x.data);
                }
                break;
            case EMainSceneAction.UpdateDataSearch:
                {
                    Request<EMainSceneAction, VideoListArgs> x = (Request<EMainSceneAction, VideoListArgs>)request;
                    MainSceneViewController.Instance.DistributeVideoListData(x.data);
                }
                break;
            case EMainSceneAction.RequestSearchInMainScene:
                {
                    Request<EMainSceneAction, RequestMainSceneSearchArgs> x = request as Request<EMainSceneAction, RequestMainSceneSearchArgs>;
                    // Only the query string from the search args is forwarded.
                    MainSceneViewController.Instance.OtherSceneRequestSearch(x.data.query);
                }
                break;
        }
    }

    #region ICommonBehaviour
    public override void Handle_Common_Init()
    {
        // Unity's bool conversion on an Object is false once it has been destroyed, so a destroyed
        // object is skipped here.
        if (this.gameObject)
        {
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
        }
    }

    public override void Handle_Common_UnInit()
    { }

    public override void Handle_Common_Start()
    {
        Show();
        // Show comes first so the object is visible even before any switch event arrives.
        VRPresenter.Instance.mSceneSwitcher.eHandleSceneSwitch += new System.EventHandler<ScenceSwitchInfo>(this.HandleSwitchScene);
    }

    public void OnDestroy()
    {
        Hide();
        // Removing a newly built delegate still unsubscribes, because delegate equality compares
        // the target and the method.
        VRPresenter.Instance.mSceneSwitcher.eHandleSceneSwitch -= new System.EventHandler<ScenceSwitchInfo>(this.HandleSwitchScene);
    }

    #endregion

    #region static
    public static void RequestMainSceneContent(EContentRequestType type, ContentRequstArgs args)
    {
    }
    #region 以下废弃

    //注意区分上面的Request和下面的请求动作
    public delegate void RequestCallBack(object sender, System.EventArgs args);
    #endregion
    #endregion

    #region API
    public enum EContentRequestType
    {
        GetNormalVideoList,
        GetPanoramicVideoList,
        GetWebList,
        GetPanoramicPictureList,
    }

    public class ContentRequstArgs
    {
        public int lowRange { get; set; }
        public int highRange { get; set; }
    }
    #endregion
    /// <summary>
    /// bStartSwitch is true at the start of a switch and false at its end. Unloading the main scene
    /// with true hides the object, and loading it with false shows it again. Every other scene pair
    /// does nothing.
    /// </summary>
    public void HandleSwitchScene(object sender, ScenceSwitchInfo args)
    {
        if (args.unloadedScene == SceneSwitcher.SceneEnum.EnMainScene && args.bStartSwitch)
        {
            Hide();
        }
        if (args.loadedScene == SceneSwitcher.SceneEnum.EnMainScene && !args.bStartSwitch)
        {
            Show();
        }
    }

    private void Show()
    {
        if (this.gameObject)
        {
            this.gameObject.transform.position = new UnityEngine.Vector3(0, 0, 0);
        }
    }
    private void Hide()
    {
        if (this.gameObject)
        {
            // The object is shifted to x = 2000 rather than deactivated, so its components keep
            // running and its event subscription stays in place.
            this.gameObject.transform.position = new UnityEngine.Vector3(2000, 0, 0);
        }
    }
}
