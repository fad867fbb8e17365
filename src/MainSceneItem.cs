/*
 * Drives one tile of a paged content list. It shows a web or video entry's thumbnail and name,
 * plays hover animations through Animator booleans, and turns action and detail clicks into scene
 * switches or button messages for MainSceneViewController. Child gaze targets such as
 * MainSceneItemBkImage report events through IHandleMessage. Enter messages raise the tile to
 * sibling index 20, and leave messages, or Update for non-web tiles, put it back in its saved
 * slot. Content arrives through SetWebInfo or SetVideoInfo and is cleared by SetInitImage, and the
 * mInitContent flag gates both clicks and OpenCollider.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSceneItem : MonoBehaviour {
    public enum EItemChildrenMessageType {
        ItemBkEnter,
        ItemBkStay,
        ItemBkLeave,
        ItemActionButtonClick,
        ItemDetailButtonClick,
        ItemActionButtonEnter,
        ItemActionButtonLeave,
        ItemDetailButtonEnter,
        ItemDetailButtonLeave,
    }

    /// <summary>
    /// Bool parameters named by mEnterItem, mEnterAction and mEnterDetail drive the tile's hover,
    /// action-button and detail-button animations.
    /// </summary>
    public Animator mAnimator;
    /// <summary>
    /// The Range attribute only limits the Inspector slider to 0..7; the initializer value -1 is
    /// not clamped.
    /// </summary>
    [Range( 0, 7 )]
    public int index = -1;
    /// <summary>
    /// Resting position among the parent's children, captured in OnEnable; every leave path and
    /// Update return the tile here after hover raised it.
    /// </summary>
    public int mSiblingIndex;
    string mEnterItem = "bEnterItem";
    string mEnterAction = "bEnterAction";
    string mEnterDetail = "bEnterDetail";
    public int mCurrentIndex;
    public int mDestIndex;

    /// <summary>
    /// Assigned by MainSceneList.Init before content is cleared or delivered; it selects the branch
    /// taken by every switch in this class.
    /// </summary>
    public EContentListType mContentType;

    public RawImage mImage;

    public Text mName;
    public Text mDescription;
    public Text m3D;

    public MainSceneItemBkImage mBkImage;
    /// <summary>
    /// Placeholder texture shared by all tiles, taken from the first tile that wakes with a
    /// textured "Image" child and restored by OnEnable and SetInitImage.
    /// </summary>
    static Texture gInitSprite;
    /// <summary>
    /// Fallback thumbnails copied from the controller in Start; TouchInternetWhileImageUnComplete
    /// picks the rectangle one only for VideoVR and the square one for every other type.
    /// </summary>
    static Texture gTouchInternetSpriteSquare;
    static Texture gTouchInternetSpriteRectangle;

    /// <summary>
    /// Sibling index applied while hovered, which moves the tile toward the end of its parent's
    /// children so UI draws it over its neighbours.
    /// </summary>
    private static int gAnimationIndex = 20;
    private static int gTransitionIndexSpeed = 5;

    /// <summary>
    /// True after SetWebInfo or SetVideoInfo and false after SetInitImage; clicks are ignored and
    /// OpenCollider keeps the background disabled while it is false.
    /// </summary>
    bool mInitContent;
    /// <summary>
    /// Remembers whether OpenCollider or CloseCollider ran last, so content that arrives after the
    /// page opened can re-run OpenCollider and enable the background.
    /// </summary>
    private bool mOpenCollider;

    private WebInfo mWebInfo;
    private VideoInfo mVideoInfo;

    /// <summary>
    /// Non-null while the tile counts as hovered; Update only polls the gaze target while it is
    /// set.
    /// </summary>
    private GameObject hoverGo;
    void Awake()
    {
        // Only the first tile to wake with a textured Image child fills the shared placeholder;
        // later tiles skip the lookup.
        if (null == gInitSprite)
        {
            RawImage img = transform.FindChild("Image").gameObject.GetComponent<RawImage>();
            if (null != img && null != img.texture)
            {
                gInitSprite = img.texture;
            }
        }
    }

    void Start()
    { 
        // Reads the controller's textures in Start rather than Awake, so
        // MainSceneViewController.Instance must exist by then; the first tile to start fills both
        // statics.
        if (null == gTouchInternetSpriteSquare)
        {
            gTouchInternetSpriteSquare = MainSceneViewController.Instance.touchInternetSquare;
        }
        
        if( null == gTouchInternetSpriteRectangle )
        {
            gTouchInternetSpriteRectangle = MainSceneViewController.Instance.touchInternetRectangle;
        }
       
    }
    
    
    void OnEnable()
    {
        // Re-read on every enable, so the resting slot follows any reordering made while the tile
        // was disabled; the background starts disabled and the thumbnail shows the placeholder
        // until content arrives.
        mCurrentIndex = mSiblingIndex = transform.GetSiblingIndex();
        if (mBkImage)
        {
            mBkImage.disabled(true);
        }

        if( null != gInitSprite )
        {
            mImage.texture = gInitSprite;
        }
    }

    
    void Update()
    {
        // Web tiles skip this polling and leave hover only through their background's gaze exit.
        if( mContentType == EContentListType.Web )
        {
            return;
        }

        // While hovered, the tile leaves hover when nothing is gazed or the gazed object belongs
        // to another tile. For example, gaze moving from this tile's detail button to empty space
        // restores the slot and clears mEnterItem.
        if( hoverGo != null )
        {
            bool needExit = false;
            GameObject go = PseudoGazeInputModule.GetCurrentGazeGameObject();
            if (go != null)
            {
                MainSceneItem item = go.GetComponentInParent<MainSceneItem>();
                // GetComponentInParent also checks the gazed object itself, so any child of this
                // tile finds this tile and matches the instance ID.
                if (item == null || item.GetInstanceID() != this.GetInstanceID())
                {
                    needExit = true;
                }
            }
            else
            {
                needExit = true;
            }

            if( needExit )
            {
                SetSiblingIndex(mSiblingIndex);
                mAnimator.SetBool(mEnterItem, false);
                hoverGo = null;
            }
        }
    }
    
    /// <summary>
    /// Enter messages raise the tile, set hoverGo and let the name overflow on one line; leave
    /// messages restore mSiblingIndex and wrap the name again. ItemBkStay has no case and does
    /// nothing.
    /// </summary>
    public void IHandleMessage(EItemChildrenMessageType _childrenMessageType)
    {
        switch (_childrenMessageType)
        {
            case EItemChildrenMessageType.ItemBkEnter:
                {
                    SetSiblingIndex(gAnimationIndex);
                    mAnimator.SetBool(mEnterItem, true);
                    hoverGo = this.gameObject;
                    mName.horizontalOverflow = HorizontalWrapMode.Overflow;
                }
                break;
            // Only the background leave clears hoverGo, because the background covers the whole
            // tile.
            case EItemChildrenMessageType.ItemBkLeave:
                {
                    SetSiblingIndex(mSiblingIndex);
                    mAnimator.SetBool(mEnterItem, false);
                    mName.horizontalOverflow = HorizontalWrapMode.Wrap;
                    hoverGo = null;
                }
                break;
            case EItemChildrenMessageType.ItemActionButtonClick:
                {
                    HandleActionClick();
                }
                break;
            case EItemChildrenMessageType.ItemDetailButtonClick:
                {
                    HandleDetaiClick(); 
                }
                break;
            case EItemChildrenMessageType.ItemActionButtonEnter:
                {
                    SetSiblingIndex(gAnimationIndex);
                    HandleActionBtnIn(); 
                    hoverGo = this.gameObject;
                    mName.horizontalOverflow = HorizontalWrapMode.Overflow;
                }
                break;
            // Button leave messages keep hoverGo set, so gazing from a button onto the background
            // keeps the tile hovered and Update decides when the tile is left.
            case EItemChildrenMessageType.ItemActionButtonLeave:
                {
                    SetSiblingIndex(mSiblingIndex);
                    HandleActionBtnLeave();
                    mName.horizontalOverflow = HorizontalWrapMode.Wrap;
                }
                break;
            case EItemChildrenMessageType.ItemDetailButtonEnter:
                {
                    SetSiblingIndex(gAnimationIndex);
                    HandleDetailBtnIn();
                    hoverGo = this.gameObject;
                    mName.horizontalOverflow = HorizontalWrapMode.Overflow;

                }
                break;
            case EItemChildrenMessageType.ItemDetailButtonLeave:
                {
                    SetSiblingIndex(mSiblingIndex);
                    HandleDetailBtnLeave();
                    mName.horizontalOverflow = HorizontalWrapMode.Wrap;

                }
                break;
        }
    }

    private void SetSiblingIndex( int index )
    {
        transform.SetSiblingIndex(index);
    }

    public void SetWebInfo( WebInfo _info )
    {
        // Marks content present for any content type, but only Web tiles show the image and name;
        // a null texture shows the square fallback.
        mInitContent = true;
        mWebInfo = _info;

        if ( mContentType == EContentListType.Web )
        {
            if (mImage)
            {
                if (null == _info.texture)
                {
                    mImage.texture = gTouchInternetSpriteSquare;    
                }
                else
                {
                    mImage.texture = _info.texture;
                }
            }
            if (mName)
            {
                mName.text = _info.name;
            }
        }

        // If the page opened before data arrived, OpenCollider now runs with mInitContent true and
        // enables the background.
        if (mOpenCollider)
        {
            OpenCollider();
        }
    }

    public void SetVideoInfo( VideoInfo _info )
    {
        mInitContent = true;
        mVideoInfo = _info;
        bool bNotComplete = false;
        
        // A missing thumbnail is replaced on the VideoInfo object itself with the fallback for
        // this content type, and bNotComplete records that the real image is still pending.
        if (null == _info.texture)
        {
            bNotComplete = true;
            _info.texture = TouchInternetWhileImageUnComplete(mContentType);
        }
        
        // VideoVR and Video3D show the fallback at once; only Video3D and Search put the score in
        // the description.
        switch (mContentType)
        {
            case EContentListType.VideoVR:
                {
                    if (mImage)
                    {
                        mImage.texture = _info.texture;
                    }
                    if (mName)
                    {
                        mName.text = _info.name; ;
                    }
                }
                break;
            case EContentListType.Search:
                {
                    if (mName)
                    {
                        mName.text = _info.name;
                    }
                    if (mDescription)
                    {
                        mDescription.text = _info.score;
                    }

                    
                    if( null != mImage )
                    {
                        // With the image pending, a Search tile keeps its current image and
                        // registers a callback instead. The lambda reads _info.texture when
                        // textureDownloadOK arrives, so it shows whatever texture the VideoInfo
                        // holds at that moment.
                        if( bNotComplete )
                        {
                            // Assignment replaces any handler set earlier on this VideoInfo;
                            // SetInitImage clears it so a reused tile no longer receives the
                            // download notice.
                            _info.videoInfoEvent = new VideoInfo.NotifyTexture((VideoInfo.ENNotifyType type) =>
                            {
                                if (type == VideoInfo.ENNotifyType.textureDownloadOK)
                                {
                                    mImage.texture = _info.texture;
                                }
                            });
                        }
                        else
                        {
                            mImage.texture = _info.texture;
                        }
                    }
                    
                }
                break;
            case EContentListType.Video3D:
                {
                    if (mImage)
                    {
                        mImage.texture = _info.texture;
                    }
                    if (mName)
                    {
                        mName.text = _info.name;
                    }
                    if (mDescription)
                    {
                        mDescription.text = _info.score;
                    }
                }
                break;
        }
        
        // As in SetWebInfo, re-running OpenCollider after data arrives enables the background if
        // the page is already open.
        if (mOpenCollider)
        {
            OpenCollider();
        }
    }
    
    /// <summary>
    /// Each listed type disables the background and clears all three hover booleans, but only when
    /// mBkImage is assigned; a type outside these cases only clears mOpenCollider.
    /// </summary>
    public void CloseCollider()
    {
        mOpenCollider = false;
        switch (mContentType)
        {
            case EContentListType.VideoVR:
                {
                    if (mBkImage)
                    {
                        mBkImage.disabled(true);
                        mAnimator.SetBool(mEnterItem, false);
                        mAnimator.SetBool(mEnterAction, false);
                        mAnimator.SetBool(mEnterDetail, false);
                    }
                }
                break;
            case EContentListType.Video3D:
            case EContentListType.Search:
                {
                    if (mBkImage)
                    {
                        mBkImage.disabled(true);
                        mAnimator.SetBool(mEnterItem, false);
                        mAnimator.SetBool(mEnterAction, false);
                        mAnimator.SetBool(mEnterDetail, false);
                    }
                }
                break;
            case EContentListType.Web:
                {
                    if (mBkImage)
                    {
                        mBkImage.disabled(true);
                        mAnimator.SetBool(mEnterItem, false);
                        mAnimator.SetBool(mEnterAction, false);
                        mAnimator.SetBool(mEnterDetail, false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The background is enabled only once content has been set; mOpenCollider is stored either
    /// way, so a later SetWebInfo or SetVideoInfo completes the opening.
    /// </summary>
    public void OpenCollider()
    {
        mOpenCollider = true;
        bool switchOn = false;

        if( mInitContent )
        {
            switchOn = true;
        }

        switch (mContentType)
        {
            case EContentListType.VideoVR:
                {
                    if (mBkImage)
                    {
                        mBkImage.disabled(!switchOn);
                    }
                }
                break;
            case EContentListType.Video3D:
            case EContentListType.Search:
                {
                    if (mBkImage)
                    {
                        mBkImage.disabled( !switchOn );
                    }
                }
                break;
            case EContentListType.Web:
                {
                    if (mBkImage)
                    {
                        mBkImage.disabled(!switchOn);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Returns the tile to its empty state before a new request: content references are dropped,
    /// the image shows the placeholder and the texts are emptied. Web tiles leave mDescription
    /// unchanged.
    /// </summary>
    public void SetInitImage()
    {
        mInitContent = false;
        if (null != mWebInfo)
        {
            mWebInfo = null;

        }
        if (null != mVideoInfo )
        {
            // Detaches the download callback so a late texture for the old entry does not
            // overwrite this tile after it is reused.
            mVideoInfo.videoInfoEvent = null;
            mVideoInfo = null;
        }
        switch (mContentType)
        {
            case EContentListType.VideoVR:
                {
                    if (mImage)
                    {
                        mImage.texture = gInitSprite;
                    }
                    if (mName)
                    {
                        mName.text = string.Empty;
                    }
                    if (mDescription)
                    {
                        mDescription.text = string.Empty;
                    }
                }
                break;
            case EContentListType.Video3D:
            case EContentListType.Search:
                {
                    if (mImage)
                    {
                        mImage.texture = gInitSprite;
                    }
                    if (mName)
                    {
                        mName.text = string.Empty;
                    }
                    if (mDescription)
                    {
                        mDescription.text = string.Empty;
                    }
                }
                break;
            case EContentListType.Web:
                {
                    if (mImage)
                    {
                        mImage.texture = gInitSprite;
                    }
                    if (mName)
                    {
                        mName.text = string.Empty;
                    }
                }
                break;
        }
    }
    private void HandleActionClick()
    {
        // Empty tiles ignore the click; the animator booleans are cleared before any scene switch
        // or message.
        if( !mInitContent )
        {
            return;
        }
        mAnimator.SetBool(mEnterDetail, false);
        mAnimator.SetBool(mEnterItem, false);
        switch (mContentType)
        {
            case EContentListType.Web:
                {
                    // A Web entry of type 1 opens the picture scene with its name saved under
                    // "pictype". Any other Web entry needs a siteUrl; without one the click stops
                    // here after the animations were already reset.
                    if( mWebInfo.type == 1)
                    {
                        PlayerPrefs.SetString("pictype", mWebInfo.name);
                        ReportMainScene.ReportYYPicClick(mWebInfo.name, 0);
                        VRPresenter.Instance.SwitchScence(SceneSwitcher.SceneEnum.EnPictureScene);
                    }
                    else
                    {
                        if( string.IsNullOrEmpty(mWebInfo.siteUrl)  )
                        {
                            return;
                        }

                        // The web scene's inputs are written both to PlayerPrefs and to the static
                        // Snapshot fields before the scene switch.
                        PlayerPrefs.SetString("JSContentFilePath", Snapshot.CommonInfo.mXBaseJSFilePath );
                        PlayerPrefs.SetString("XBaseConfigFilePath", Snapshot.CommonInfo.mXBaseConfigFilePath );
                        PlayerPrefs.SetString("siteurl", mWebInfo.siteUrl);
                        PlayerPrefs.SetString("sitetitle", mWebInfo.name);

                        Snapshot.WebpageInfo.mWebpageUrl = mWebInfo.siteUrl;
                        Snapshot.WebpageInfo.mWebpageTitle = mWebInfo.name;
                        ReportMainScene.ReportWebSiteClick(mWebInfo.name, mWebInfo.siteUrl );
                        VRPresenter.Instance.SwitchScence(SceneSwitcher.SceneEnum.EnWebScene);
                    }
                }
                break;
            case EContentListType.VideoVR:
            case EContentListType.Video3D:
            case EContentListType.Search:
                {
                    MainSceneDataType.MainSceneButtonArgs _args = new MainSceneDataType.MainSceneButtonArgs();
                    _args.buttonType = MainSceneDataType.EButtonType.ListItemActionButton;
                    // The controller receives the video id cast to int, not the tile's position.
                    // Video3D clicks are reported as video plays, and VideoVR and Search clicks as
                    // pano plays.
                    _args.index = (int)mVideoInfo.id;
                    if (mContentType == EContentListType.Video3D)
                    {
                        ReportMainScene.ReportVideoPlayClick(mVideoInfo.name, (int)mVideoInfo.id);
                    }
                    else
                    {
                        ReportMainScene.ReportPanoPlayClick( mVideoInfo.name, (int)mVideoInfo.id);
                    }
                    MainSceneViewController.Instance.IHandleButtonDown(_args);
                }
                break;
        }
    }
    /// <summary>
    /// Only video-type tiles with content react; Web tiles do nothing. The tile passes itself in
    /// the arguments, so the controller receives a reference to it.
    /// </summary>
    public void HandleDetaiClick()
    {
        if( !mInitContent )
        {
            return;
        }
        
        switch (mContentType)
        {
            case EContentListType.VideoVR:
            case EContentListType.Video3D:
            case EContentListType.Search:
                {
                    mAnimator.SetBool(mEnterDetail, false);
                    mAnimator.SetBool(mEnterItem, false);
                    MainSceneDataType.MainSceneButtonArgs _args = new MainSceneDataType.MainSceneButtonArgs();
                    _args.buttonType = MainSceneDataType.EButtonType.ListItemDetailButton;
                    _args.index = (int)mVideoInfo.id;
                    _args.mainSceneItem = this;
                    MainSceneViewController.Instance.IHandleButtonDown(_args);
                }
                break;
        }
    }
   
    /// <summary>
    /// Button hover animations exist only for video types; the item boolean is set together with
    /// the button boolean so the tile expands even if its background was not entered first.
    /// </summary>
    public void HandleActionBtnIn()
    {
        switch (mContentType)
        {
            case EContentListType.VideoVR:
            case EContentListType.Video3D:
            case EContentListType.Search:
                {
                    mAnimator.SetBool(mEnterItem, true);
                    mAnimator.SetBool(mEnterAction, true);
                }
                break;
        }
    }

    public void HandleDetailBtnIn()
    {
        switch (mContentType)
        {
            case EContentListType.VideoVR:
            case EContentListType.Video3D:
            case EContentListType.Search:
                {
                    mAnimator.SetBool(mEnterItem, true);
                    mAnimator.SetBool(mEnterDetail, true);
                }
                break;
        }
    }

    /// <summary>
    /// Clears only the button boolean and keeps mEnterItem, so the tile stays expanded until the
    /// background leave or Update clears it.
    /// </summary>
    public void HandleActionBtnLeave()
    {
        switch (mContentType)
        {
            case EContentListType.VideoVR:
            case EContentListType.Video3D:
            case EContentListType.Search:
                {
                    mAnimator.SetBool(mEnterAction, false);
                }
                break;
        }
    }

    public void HandleDetailBtnLeave()
    {
        switch (mContentType)
        {
            case EContentListType.VideoVR:
            case EContentListType.Video3D:
            case EContentListType.Search:
                {
                    mAnimator.SetBool(mEnterDetail, false);
                }
                break;
        }
    }

    /// <summary>
    /// Passes the current mVideoInfo, which is null after SetInitImage until new content arrives.
    /// </summary>
    public void ShowDetailContent(MainSceneDetail _detailController)
    {
        if (_detailController)
        {
            _detailController.ShowVideoDetail(mContentType, mVideoInfo);
        }
    }

    /// <summary>
    /// Returns null if Start has not yet copied the controller textures into the statics.
    /// </summary>
    private Texture TouchInternetWhileImageUnComplete(EContentListType _type)
    {
        Texture tTexture = null;

        switch (_type)
        {
            case EContentListType.Web:
            case EContentListType.Video3D:
                {
                    tTexture = gTouchInternetSpriteSquare;
                }
                break;
            case EContentListType.VideoVR:
                {
                    tTexture = gTouchInternetSpriteRectangle;
                }
                break;
            case EContentListType.Search:
            default:
                {
                    tTexture = gTouchInternetSpriteSquare;
                }
                break;
        }

        return tTexture;
    }
}
