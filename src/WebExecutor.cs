/*
 * Drives a web browser shown inside a VR scene, switching the page between flat, enlarged,
 * split-screen and panoramic display surfaces as the page reports its media. Start sets up the
 * XBaseViewPlugin and two clients whose callbacks (page load, title, URL, media sniffing, VR enter
 * and exit, video events) feed the handlers below. Sniffed media details land in mWebMediaArgs and
 * flow through enterSceneMode into SetActivity, which pushes a mode onto mWebTypeStack and calls
 * ActiveWeb to toggle surfaces, control canvases and interaction. RevertActivity pops that stack
 * to go back, and WebEnablePage resets it. Button handlers cover navigation, zoom, scrolling,
 * playback and volume, and report each action through ReportWebScene.
 */
using UnityEngine;

public class WebExecutor : MonoBehaviour
{
	private const int mFastForwardTime	= 60;
	private const int mFastBackwardTime	= 60;

    public GameObject mWebSphere;
    public GameObject mWebPage;
	public GameObject mWebPageMax;
    public GameObject mWebPageMaxRight;
    public GameObject mWebVRLR;
	public GameObject mWebVRLRLeft;
	public GameObject mWebVRLRRight;
	public GameObject mWebVRNormal;
	public GameObject mReset;
	public GameObject mRoundPlaneGround;

	public GameObject mWebPlayBtn;
	public GameObject mWebPauseBtn;
	public GameObject m_ProgressSliderArea;
	public GameObject mDistanceArea;
	public GameObject mBrightControl;
    public Canvas mWebPageCtrl;
	public Canvas mWebPageMaxCtrl;
	public Canvas mWebVRVideoCtrl;
	public UnityEngine.UI.Slider mVolumnSlider;
	public UnityEngine.UI.Text mWebVideoTitle;
	public GameObject mSceneCtrl;
	public GameObject mVideoCtlArea;
	public GameObject mWebExtraBtnArea;
	public GameObject mVideoCtrlFixMenu;
	public GameObject mVideoCtrlBk;
	public GameObject mVideoTitle;
	public GameObject mLockBtn;
	public GameObject mUnlockBtn;
	public GameObject mFullScreen;
	public GameObject mVedioMode;
	public GameObject mVolumePopupMenu;
	public GameObject mWebReturnNormalBtnArea;
	public GameObject mVideoCtrlShowBtnArea;
	/// <summary>
	/// Captured in Start before any layout change, so ShowVedioControl can put the fixed menu and
	/// control area back where the scene placed them when no fixed menu is needed.
	/// </summary>
	Vector3 mFixMenuInitPostion = Vector3.zero;
	Vector3 mFixMenuInitRotation = Vector3.zero;
	Vector3 mVedioCtrlInitPostion = Vector3.zero;
	Vector3 mVedioCtrlInitRotation = Vector3.zero;

	public GameObject mPageDownBtnArea;
	public GameObject mPageUpBtnArea;
	public GameObject mWholeWebView;
	public GameObject mPageZoomBtn;
	public Sprite mPageZoomX1Sprite;
	public Sprite mPageZoomX1HoverSprite;
	public Sprite mPageZoomX2Sprite;
	public Sprite mPageZoomX2HoverSprite;
	public Sprite mPageZoomX3Sprite;
	public Sprite mPageZoomX3HoverSprite;
	public GameObject mImaxZoomBtn;
	public Sprite mImaxZoomX1Sprite;
	public Sprite mImaxZoomX2Sprite;
	public Sprite mImaxZoomX3Sprite;

	private XBaseViewPlugin mXBaseView = null;
	private XBaseVideoClient mXBaseVideoClient = null;
	private XBaseUIClient mXBaseUIClient = null;
    private string mWebType;
	private int m_pageUpAndDownStepSize = 0;
	/// <summary>
	/// Number of ticks a display height is split into while scrolling: each tick moves
	/// GetDisplayHeight() / mPageUpDownStep, e.g. 1080 / 60 = 18.
	/// </summary>
	[Range(1, 100)]
	public uint mPageUpDownStep = 60;
	/// <summary>
	/// Seconds between scroll ticks passed to InvokeRepeating; a value of 0 or less makes the Start
	/// methods do nothing.
	/// </summary>
	[Range(0.01f, 1.0f)]
	public float mPageUpDownFrequence = 0.05f;	// 0.05s
    
	/// <summary>
	/// Wall-clock mark set by RecordCurrentTime at page load and on resume; ReportVideoCurrDuration
	/// measures from it, so it counts time on the page, not actual playback time.
	/// </summary>
	private System.TimeSpan mVediocurrTime = new System.TimeSpan();
	private string mQueryString;
	private WebPresenter mWebPresenter;

	public GameObject mRectile3D;
	/// <summary>
	/// Latest media description from the page. HandleSniffWebInfo replaces it and
	/// HandlePageLoadStarted clears it; isVideoType and the mode choices read it.
	/// </summary>
	public WebMediaArgs mWebMediaArgs;
	/// <summary>
	/// Set when the page reports playback started and reset on each page load; plain video switches
	/// to the enlarged or sphere view only after this is true.
	/// </summary>
	bool mIsStartVideo;

	void Start() 
	{
		// The initial poses are read first, before the early return below, so they are captured
		// even without a browser plugin.
		mFixMenuInitPostion = mVideoCtrlFixMenu.GetComponent<RectTransform> ().anchoredPosition3D;
		mFixMenuInitRotation = mVideoCtrlFixMenu.GetComponent<RectTransform> ().localEulerAngles;
		mVedioCtrlInitRotation = mVideoCtlArea.GetComponent<RectTransform> ().localEulerAngles;
		mVedioCtrlInitPostion = mVideoCtlArea.GetComponent<RectTransform> ().anchoredPosition3D;

		mXBaseView = FindObjectOfType<XBaseViewPlugin>();
		// Without the plugin the clients stay null and mWebMediaArgs is never created, so the
		// guarded methods below do nothing.
		if (mXBaseView == null)
		{
			return;
		}

		string url = Snapshot.WebpageInfo.mWebpageUrl;
		string JSFilePath = Snapshot.CommonInfo.mXBaseJSFilePath;
		string XBaseConfigFilePath = Snapshot.CommonInfo.mXBaseConfigFilePath;

		// Display size goes to the plugin at Initialize and is the size the page is rendered at.
		m_iDisplayWidth = Screen.width;
		m_iDisplayHeight = Screen.height;
		mXBaseView.Initialize(m_iDisplayWidth, m_iDisplayHeight, JSFilePath, XBaseConfigFilePath);
		mXBaseUIClient = new XBaseUIClient(mXBaseView, HandlePageLoadStarted, HandlePageLoadStopped, HandleTitleReceived, HandleUrlChanged, HandleIconUrlReceived);
		mXBaseVideoClient = new XBaseVideoClient(mXBaseView, HandleSniffWebInfo, HandleEnterVRMode, HandleExitVRMode, 
			HandleVideoPrepared, HandleVideoCompletion, HandleVideoError, HandleVideoStarted, HandleVideoPaused);

		// Includes inactive parents; only the first TeleportDrag found gets the volume callbacks,
		// for both end of drag and click.
		TeleportDrag[] checkingTeleportDragArray = mVolumnSlider.GetComponentsInParent<TeleportDrag> (true);		//查找所有

		if (checkingTeleportDragArray.Length > 0) 
		{
			checkingTeleportDragArray[0].eventHandleEndDrag = OnVolumnEndUserSet;
			checkingTeleportDragArray[0].eventHandleClick = OnVolumnEndUserSet;
		}
		// The slider starts at zero until the user sets it; it only sends volume to the page
		// through OnVolumnEndUserSet.
		mVolumnSlider.value = 0.0f;

		// Page mode is set up before loading, so the first load starts with the flat page, its
		// controls and an empty mode history.
		WebEnablePage();
		WebLoad(url);

		mWebMediaArgs = new WebMediaArgs ();
		mWebMediaArgs.Clear ();

		// Surfaces that can show the web output; settingWebInfo walks this list when media details
		// arrive.
		mDisplayGameObjct.Add (mWebSphere);
		mDisplayGameObjct.Add (mWebPage);
		mDisplayGameObjct.Add (mWebPageMax);
		mDisplayGameObjct.Add (mWebPageMaxRight);
		mDisplayGameObjct.Add (mWebVRLRLeft);
		mDisplayGameObjct.Add (mWebVRLRRight);
		mDisplayGameObjct.Add (mWebVRNormal);

		// Every surface with a MeshRenderer is given the same web render texture, so switching
		// surfaces only changes which object is visible.
		for ( int i = 0; i < mDisplayGameObjct.Count; ++i) {
			
			GameObject obj = mDisplayGameObjct [i];
			if (obj.GetComponent<MeshRenderer>() != null )
			{
				Texture rendTexture = mXBaseView.getWebRenderTexture ();
				obj.GetComponent<MeshRenderer> ().material.mainTexture = rendTexture;
			}
		}
	}

	/// <summary>
	/// Filled once in Start; entries may be inactive, and settingWebInfo skips those.
	/// </summary>
	private System.Collections.Generic.List<GameObject> mDisplayGameObjct 
		= new System.Collections.Generic.List<GameObject>();

	public void WebEnablePage()
	{
		// The plain page is the bottom of the mode history, so a revert after it stays on the page.
		mWebTypeStack.Clear ();
		SetActivity (EWEBTYPE.EWebPage, EWEBCTRLTYPE.EWebCtrlPage, new WebMediaArgs ());
	}

	public void TryWebPageConvert()
	{
		TryWebPageConvert (mWebMediaArgs.mMediaType);
	}
	/// <summary>
	/// The media type argument is not used; the call only asks the video client to enter VR mode,
	/// and the client's HandleEnterVRMode callback does the actual switch.
	/// </summary>
	private void TryWebPageConvert(string mediaType)
	{
		if (mXBaseVideoClient != null) 
		{
			mXBaseVideoClient.EnterVRMode ();
		}
	}

    public void setWebPresenter(WebPresenter webPresenter)
    {
        mWebPresenter = webPresenter;
    }

	/// <summary>
	/// Any missing reference leaves everything as it is. true turns page interaction on and shows
	/// the unlock button; false turns it off and shows the lock button.
	/// </summary>
	public void WebMaxEnableControl(bool bEnable)
	{
		if (mWebPageMax == null || mWebPageMaxRight == null) 
		{
			return;
		}

		if (mLockBtn == null || mUnlockBtn == null) 
		{
			return;
		}

		if (mXBaseView == null) 
		{
			return;
		}

		mXBaseView.SetWhetherEnableWebInteract (bEnable);
		mLockBtn.SetActive (!bEnable);
		mUnlockBtn.SetActive (bEnable);
	}

	/// <summary>
	/// Only asks the client to leave VR mode; the view goes back to the page when the client calls
	/// HandleExitVRMode.
	/// </summary>
	public void WebRevertStatusFromIMax()
	{
		if (mXBaseVideoClient != null) 
		{
			mXBaseVideoClient.ExitVRMode ();
			ReportWebScene.ReportExitFullScreenClick();
		}
	}

	/// <summary>
	/// zoomFactor 0, 1 and 2 map to scales 1.0, 1.1 and 1.2 with their sprites; any other value
	/// keeps scale 1.0 and the X1 sprites but is still reported, as zoomFactor + 1.
	/// </summary>
	public void WebZoom(int zoomFactor)
	{
		if (mWholeWebView) 
		{
			float scaleValue = 1.0f;
			Sprite webZoomBtnSprite = mPageZoomX1Sprite;
			Sprite webZoomBtnHoverSprite = mPageZoomX1HoverSprite;
			Sprite imaxZoomBtnSprite = mImaxZoomX1Sprite;
			
			switch(zoomFactor)
			{
				case 0:		//1X
					{
						webZoomBtnSprite = mPageZoomX1Sprite;
						webZoomBtnHoverSprite = mPageZoomX1HoverSprite;
						imaxZoomBtnSprite = mImaxZoomX1Sprite;
						scaleValue = 1f;
						break;
					}
				case 1:		//2X
					{
						webZoomBtnSprite = mPageZoomX2Sprite;
						webZoomBtnHoverSprite = mPageZoomX2HoverSprite;
						imaxZoomBtnSprite = mImaxZoomX2Sprite;
						scaleValue = 1.1f;
						break;
					}
				case 2:		//3X
					{
						webZoomBtnSprite = mPageZoomX3Sprite;
						webZoomBtnHoverSprite = mPageZoomX3HoverSprite;
						imaxZoomBtnSprite = mImaxZoomX3Sprite;
						scaleValue = 1.2f;
						break;
					}
				default:
					{
						break;
					}
			}
			// Only x and y are scaled; z stays 1 so the view keeps its depth.
			mWholeWebView.transform.localScale = new Vector3 (scaleValue, scaleValue, 1f);
			if (mPageZoomBtn) 
			{
				mPageZoomBtn.GetComponent<BtnAnim2> ().SetSpriteNormal (webZoomBtnSprite);
				mPageZoomBtn.GetComponent<BtnAnim2> ().SetSpriteHover (webZoomBtnHoverSprite);
				mPageZoomBtn.GetComponent<BtnAnim2> ().SetBtnSprite (webZoomBtnSprite);
			}
			if (mImaxZoomBtn) 
			{
				mImaxZoomBtn.GetComponent<BtnAnim2> ().SetSpriteNormal (imaxZoomBtnSprite);
				mImaxZoomBtn.GetComponent<BtnAnim2> ().SetBtnSprite (imaxZoomBtnSprite);
			}
			if (mXBaseView) 
			{
                // The same scale is also passed to the page itself, on top of the transform scale
                // above.
                mXBaseView.ZoomBy(scaleValue);
			}
			//Record report
			ReportWebScene.ReportPageZoomBtnClick(zoomFactor + 1);
		}
	}

    /// <summary>
    /// Pops one mode from the history and shows the one below it, or the flat page when the history
    /// is empty.
    /// </summary>
    public void WebRevertStatus()
    {
		RevertActivity ();
    }

	public void WebAdjustDistance()
	{
		if (!mDistanceArea) 
		{
			return;
		}
		mDistanceArea.SetActive(true);
	}

	public void WebShowBrightControl()
	{
		if (!mBrightControl) 
		{
			return;	
		}
		mBrightControl.SetActive (true);
	}

	public void WebHideBrightControl()
	{
		if (!mBrightControl) 
		{
			return;	
		}
		mBrightControl.SetActive (false);
	}

    public void WebLoad(string url)
	{
		if (mXBaseView)
        {
            mXBaseView.Load(url);
        }
	}

	public void WebForward()
	{
		if (mXBaseView)
		{
			mXBaseView.GoForward();
			ReportWebScene.ReportForwardClick ();
		}
	}

	public void WebBackward()
	{
		if (mXBaseView)
		{
			mXBaseView.GoBack();
			ReportWebScene.ReportBackwardClick ();
		}
	}

	public void WebRefresh()
	{
		if (mXBaseView)
		{
			mXBaseView.Refresh();
			ReportWebScene.ReportRefreshClick ();
		}
	}

	public void WebReturnHome()
	{
		VRPresenter.Instance.ShowVRSceneDefault();
		ReportWebScene.ReportReturnHomeClick ();
	}

	/// <summary>
	/// A single press scrolls half a display height; unlike the held scroll it runs no timer.
	/// </summary>
	public void WebPageUp()
	{
		if (mXBaseView)
		{
			mXBaseView.PageUp (mXBaseView.GetDisplayHeight() / 2);
		}
	}

    /// <summary>
    /// Set when a held scroll starts and read by the Stop methods to estimate how far the page
    /// moved.
    /// </summary>
    private System.DateTime m_pageUpAndDownStartTime = System.DateTime.Now;
	public void WebPageUpStart()
	{
		if (mPageUpDownFrequence > 0) {
			if ( mXBaseView != null )
			{
				// Passes false to the plugin's gaze enter and exit before the repeated scroll
				// begins.
				mXBaseView.SetGazeEnterExitWebPage (0, 0, false);
			}
			// The first tick comes after 0.1 s, then one every mPageUpDownFrequence seconds until
			// WebPageUpStop cancels it.
			InvokeRepeating ("PageUpOneStep", 0.1f, mPageUpDownFrequence);
			m_pageUpAndDownStartTime = System.DateTime.Now;
		}
	}

	public void WebPageUpStop()
	{
		System.TimeSpan diffTime = System.DateTime.Now - m_pageUpAndDownStartTime;
		// Direction code 1 means up. The distance counts one step per whole 500 ms held: 1200 ms
		// with an 18 pixel step gives 2 * 18 = 36.
		ReportWebScene.ReportPageUpOrDown (1, (int)(diffTime.TotalMilliseconds / 500 ) * m_pageUpAndDownStepSize);

		// The up button is hidden only when the page reports it cannot scroll further up.
		if (mXBaseView && mXBaseView.CanScrollUp() == false && mPageUpBtnArea) 
		{
			mPageUpBtnArea.SetActive (false);
		}
		CancelInvoke ("PageUpOneStep");
	}

	public void WebPageDown()
	{
		if (mXBaseView)
		{
			mXBaseView.PageDown(mXBaseView.GetDisplayHeight() / 2);
			ReportWebScene.ReportPageDownClick ();
		}
	}

	/// <summary>
	/// Mirrors WebPageUpStart with PageDownOneStep as the repeated method.
	/// </summary>
	public void WebPageDownStart()
	{
		if (mPageUpDownFrequence > 0) {
			if ( mXBaseView != null )
			{
				mXBaseView.SetGazeEnterExitWebPage (0, 0, false);
			}
			InvokeRepeating ("PageDownOneStep", 0.1f, mPageUpDownFrequence);
			m_pageUpAndDownStartTime = System.DateTime.Now;
		}
	}

	public void WebPageDownStop()
	{
		System.TimeSpan diffTime = System.DateTime.Now - m_pageUpAndDownStartTime;
		// Direction code 2 means down, with the same 500 ms rounding as the up case.
		ReportWebScene.ReportPageUpOrDown (2, (int)(diffTime.TotalMilliseconds / 500 ) * m_pageUpAndDownStepSize);

		if (mXBaseView && mXBaseView.CanScrollDown() == false && mPageDownBtnArea) 
		{
			mPageDownBtnArea.SetActive (false);
		}
		CancelInvoke ("PageDownOneStep");
	}

	/// <summary>
	/// Called by name through InvokeRepeating, so renaming it breaks the held scroll. A negative
	/// amount scrolls toward the top.
	/// </summary>
	public void PageUpOneStep()
	{
		if( (mXBaseView != null) && mPageUpDownStep > 0 )
		{
			mXBaseView.ScrollBy (- mXBaseView.GetDisplayHeight() / mPageUpDownStep);
			// The step size is kept from the first tick and used only for reporting, so later
			// display height changes do not update it.
			if ( m_pageUpAndDownStepSize == 0)
			{
				m_pageUpAndDownStepSize = (int)(mXBaseView.GetDisplayHeight () / mPageUpDownStep);
			}
		}
	}

	/// <summary>
	/// Called by name through InvokeRepeating from WebPageDownStart; a positive amount scrolls
	/// toward the bottom.
	/// </summary>
	public void PageDownOneStep()
	{
		if( (mXBaseView != null) && mPageUpDownStep > 0)
		{
			mXBaseView.ScrollBy (mXBaseView.GetDisplayHeight() / mPageUpDownStep);
			if ( m_pageUpAndDownStepSize == 0)
			{
				m_pageUpAndDownStepSize = (int)(mXBaseView.GetDisplayHeight () / mPageUpDownStep);
			}
		}
	}

	/// <summary>
	/// Both buttons must exist before the video is started, so the play and pause buttons always
	/// change together.
	/// </summary>
	public void WebPlayWebVideo()
	{
		if (mXBaseVideoClient == null) 
		{
			return;	
		}

		if (mWebPlayBtn == null || mWebPauseBtn == null) 
		{
			return;	
		}

		mXBaseVideoClient.StartVideo();
		mWebPlayBtn.SetActive(false);
		mWebPauseBtn.SetActive(true);

		ReportWebScene.ReportPlayClick ();
	}

	public void WebPauseWebVideo()
	{
		if (mXBaseVideoClient == null) 
		{
			return;	
		}

		if (mWebPlayBtn == null || mWebPauseBtn == null) 
		{
			return;	
		}

		mXBaseVideoClient.PauseVideo();
		mWebPlayBtn.SetActive(true);
		mWebPauseBtn.SetActive(false);

		ReportWebScene.ReportPauseClick ();
	}

	/// <summary>
	/// Stores the search URL in PlayerPrefs and in Snapshot before loading, so GetCurrentUrl
	/// reports it at once, before HandleUrlChanged fires.
	/// </summary>
	public void NavigateSearch(string query)
	{
		string queryUrl = VoiceUtils.ConcatenateSearchQuery (query);
		
		PlayerPrefs.SetString("siteurl", queryUrl);
		PlayerPrefs.SetString("sitetitle", "百度");
		PlayerPrefs.SetString("siteua", string.Empty);
		PlayerPrefs.SetString("hoverable", false.ToString());
		
		Snapshot.WebpageInfo.mWebpageUrl = queryUrl;
		Snapshot.WebpageInfo.mWebpageTitle = "百度";
		Snapshot.WebpageInfo.mHoverable = false;
		
		// Unlike WebEnablePage this pushes the page mode on top of the existing history instead of
		// clearing it.
		SetActivity (EWEBTYPE.EWebPage, EWEBCTRLTYPE.EWebCtrlPage, new WebMediaArgs ());
		WebLoad(queryUrl);
	}

	public int GetDuration()
	{
		int duration = 0;
		if (mXBaseVideoClient != null) 
		{
			duration = mXBaseVideoClient.GetDuration ();
		}
		return duration;
	}

	public int GetCurrentPosition()
	{
		int currentPosition = 0;
		if (mXBaseVideoClient != null) 
		{
			currentPosition = mXBaseVideoClient.GetCurrentPosition ();
		}
		return currentPosition;
	}

	/// <summary>
	/// A target greater than the duration is ignored; a target equal to it still seeks.
	/// </summary>
	public void SeekTo(int mesc)
	{
		if (mXBaseVideoClient != null) 
		{
			if (GetDuration () < mesc) 
			{
				return;
			}
			mXBaseVideoClient.SeekTo (mesc);
		}
	}

	/// <summary>
	/// A parse failure throws before the assignment, so the previous media description is kept and
	/// nothing is converted.
	/// </summary>
	private void  HandleSniffWebInfo(object sender, WebModuleArgs args)
	{
		try
		{
			mWebMediaArgs = LitJson.JsonMapper.ToObject<WebMediaArgs> (args.data);
		}
		catch (LitJson.JsonException)
		{
			return;
		}
		// A panorama picture converts at once; a video converts only after playback has started,
		// otherwise HandleVideoStarted converts later.
		if (mWebMediaArgs.mMediaType.Equals (SWebMediaType.panoramaPicture) ||
			(mIsStartVideo && isVideoType ())) 
		{
			TryWebPageConvert (mWebMediaArgs.mMediaType);
		}
	}

	/// <summary>
	/// For each active surface in the list, applies the web texture with a shader mode chosen from
	/// the split type, then sets collider and reticle from the interaction flag.
	/// </summary>
	private void settingWebInfo(WebMediaArgs webMediaParams)
	{
		for(int i = 0; i < mDisplayGameObjct.Count; ++i)
		{
			GameObject obj = mDisplayGameObjct [i];
			if (obj == null || obj.activeInHierarchy == false) 
			{
				continue;
			}
			// A split type of none leaves the surface's texture and shader unchanged.
			if (!webMediaParams.mSplitType.Equals (SWebSpliteType.none)) 
			{
				if (obj.GetComponent<MeshRenderer> () != null) 
				{
					Texture rendTexture = mXBaseView.getWebRenderTexture ();

					if (rendTexture != null) 
					{
						ChangeShader changeShader = obj.GetComponent<ChangeShader> ();
						if (changeShader != null) 
						{
							obj.GetComponent<MeshRenderer> ().material.mainTexture = rendTexture;

							if (webMediaParams.mSplitType.Equals (SWebSpliteType.normal3DLR)) 
							{
								obj.GetComponent<ChangeShader> ().Change ("NORMAL_3D_LR", rendTexture.width, rendTexture.height);
							} 
							else if (webMediaParams.mSplitType.Equals (SWebSpliteType.normal3DTB)) 
							{
								obj.GetComponent<ChangeShader> ().Change ("NORMAL_3D_TB", rendTexture.width, rendTexture.height);
							} 
							else if (webMediaParams.mSplitType.Equals (SWebSpliteType.panorama2D)) 
							{
								obj.GetComponent<ChangeShader> ().Change ("FULL_2D", rendTexture.width, rendTexture.height);
							} 
							else if (webMediaParams.mSplitType.Equals (SWebSpliteType.panoramaLR)) 
							{
								obj.GetComponent<ChangeShader> ().Change ("FULL_3D_LR", rendTexture.width, rendTexture.height);
							} 
							else if (webMediaParams.mSplitType.Equals (SWebSpliteType.panoramaTB)) 
							{
								obj.GetComponent<ChangeShader> ().Change ("FULL_3D_TB", rendTexture.width, rendTexture.height);
							} 
							else if (webMediaParams.mSplitType.Equals (SWebSpliteType.panorama180)) 
							{
								obj.GetComponent<ChangeShader> ().Change ("NORMAL_2D_HALF", rendTexture.width, rendTexture.height);
							}
							else if (webMediaParams.mSplitType.Equals (SWebSpliteType.panorama180LR)) 
							{
								obj.GetComponent<ChangeShader> ().Change ("NORMAL_3D_HALF_LR", rendTexture.width, rendTexture.height);
							}
							else 
							{
								// Any split type not matched above, such as normal2D, falls back
								// to the plain 2D shader mode.
								obj.GetComponent<ChangeShader> ().Change ("NORMAL_2D", rendTexture.width, rendTexture.height);
							}
						}
					}
				}
			}

			if (obj.GetComponent<Collider> () != null) 
			{
				// The collider follows the interaction flag, so a non-interactive surface no
				// longer takes gaze hits.
				obj.GetComponent<Collider> ().enabled = webMediaParams.mInteraction;
				if (mRectile3D) {
					// The reticle is dimmed only for a non-interactive panorama picture; every
					// other case shows it fully.
					if (webMediaParams.mMediaType.Equals (SWebMediaType.panoramaPicture) &&
					    webMediaParams.mInteraction == false) {
						showRectile (false);
					} else {
						showRectile (true);
					}
				}
			}
		}
		// Runs even when the list is empty, so the full screen button always matches the media
		// type.
		CheckFullScreenBtnActivity(webMediaParams.mMediaType);
	}

	/// <summary>
	/// When the video is ready the view converts for the current media and the pause button is
	/// shown, since playback is expected next.
	/// </summary>
	private void HandleVideoPrepared(object sender, WebModuleArgs args)
	{
		TryWebPageConvert (mWebMediaArgs.mMediaType);
		CheckFullScreenBtnActivity (mWebMediaArgs.mMediaType);
		mWebPlayBtn.SetActive(false);
		mWebPauseBtn.SetActive(true);
		if (mWebPresenter) 
		{
			mWebPresenter.OnVideoPrepared ();
		}
	}

	private void HandleVideoCompletion(object sender, WebModuleArgs args)
	{
		// Acts only for videos longer than 31000 with the position within 3000 of the end; e.g.
		// duration 120000 at position 118500 passes, as 118500 > 117000.
		if (mWebPresenter && mWebPresenter.m_Duration > 31 * 1000 && GetCurrentPosition () > mWebPresenter.m_Duration - 3 * 1000) 
		{
			mWebPresenter.OnVideoCompletion ();
			if(isVideoType())
			{
				// For video media the view leaves VR mode and goes back to the flat page with the
				// full screen button hidden.
				mXBaseView.ExitVRMode ();
				WebEnablePage ();
				mFullScreen.SetActive (false);
			}
		}
	}

	private void HandleVideoError(object sender, WebModuleArgs args)
	{
		if (mWebPresenter) 
		{
			mWebPresenter.OnVideoError ();
		}
		// The coroutine is started by name with one argument, so renaming _exitFullScreen breaks
		// error handling.
		StartCoroutine ("_exitFullScreen", 1.0f);
	}

	/// <summary>
	/// Waits the given seconds, then drops back to the flat page if the current media is still a
	/// video type.
	/// </summary>
	System.Collections.IEnumerator  _exitFullScreen(float time)
	{
		yield return new WaitForSeconds (time);
		if(isVideoType())
		{
			mXBaseView.ExitVRMode ();
			WebEnablePage ();
		}
	}

	/// <summary>
	/// Only plain video and panorama video count; pictures and none do not.
	/// </summary>
	private bool isVideoType()
	{
		if (mWebMediaArgs.mMediaType.Equals (SWebMediaType.video) ||
		    mWebMediaArgs.mMediaType.Equals (SWebMediaType.panoramaVideo))
		{
			return true;
		}
		return false;
	}

	private void HandleVideoStarted(object sender, WebModuleArgs args)
	{
		// Set before enterSceneMode, because the plain video branch there checks this flag.
		mIsStartVideo = true;
		if (isVideoType ()) 
		{
			TryWebPageConvert (mWebMediaArgs.mMediaType);
			CheckFullScreenBtnActivity (mWebMediaArgs.mMediaType);
			enterSceneMode (mWebMediaArgs);
		}
		// 当视频开始之后则将paused按钮显示，播放按钮隐藏
		mWebPlayBtn.SetActive(false);
		mWebPauseBtn.SetActive(true);
		if (mWebPresenter) 
		{
			mWebPresenter.OnVideoStarted ();
		}
	}

	private void HandleVideoPaused(object sender, WebModuleArgs args)
	{
		// 当视频paused 之后则将paused按钮隐藏，播放按钮显示
		mWebPlayBtn.SetActive(true);
		mWebPauseBtn.SetActive(false);
		if (mWebPresenter) 
		{
			mWebPresenter.OnVideoPaused ();
		}
	}

	/// <summary>
	/// The switch uses the stored mWebMediaArgs; the callback's own data is not read.
	/// </summary>
	private void HandleEnterVRMode(object sender, WebModuleArgs args)
	{
		enterSceneMode (mWebMediaArgs);
	}

	/// <summary>
	/// Chooses the display surface and controls from the media type and gyro setting. Each call
	/// that reaches SetActivity pushes one more mode onto the history.
	/// </summary>
	public void enterSceneMode (WebMediaArgs webMediaParams) 
	{
		if (webMediaParams.mMediaType.Equals (SWebMediaType.video)) {
			if (mIsStartVideo) {
				// The outside_controller gyro puts a plain video on the sphere; any other gyro
				// value uses the enlarged page with full video controls.
				if (webMediaParams.mGyroType.Equals (SWebSyroType.outside_controller)) {
					SetActivity (EWEBTYPE.EWebSphere, EWEBCTRLTYPE.EWebCtrlPanorama, webMediaParams);
					ShowVedioControl (EWEBVEDIOCONTROLTYPE.EPanorama, true);
				} else {
					SetActivity (EWEBTYPE.EWebPageMax, EWEBCTRLTYPE.EWebCtrlMax, webMediaParams);
					ShowVedioControl (EWEBVEDIOCONTROLTYPE.E3DMax);
				}
			}
		} else if (webMediaParams.mMediaType.Equals (SWebMediaType.panoramaPicture)) {
			SetActivity (EWEBTYPE.EWebVRLR, EWEBCTRLTYPE.EWebCtrlPanorama, webMediaParams);
			ShowVedioControl (EWEBVEDIOCONTROLTYPE.EPicture, true);
		} else if (webMediaParams.mMediaType.Equals (SWebMediaType.panoramaVideo)) {
			// A gyro of none falls back to the stored mWebMediaArgs gyro, not the argument's, so
			// both must be webInner-compatible for the VR surface to be chosen.
			if (webMediaParams.mGyroType.Equals(SWebSyroType.webInner) ||
				(webMediaParams.mGyroType.Equals (SWebSyroType.none) && mWebMediaArgs.mGyroType.Equals(SWebSyroType.webInner))) {
				SetActivity (EWEBTYPE.EWebVRLR, EWEBCTRLTYPE.EWebCtrlPanorama, webMediaParams);
			} else {
				SetActivity (EWEBTYPE.EWebSphere, EWEBCTRLTYPE.EWebCtrlPanorama, webMediaParams);
			}
			ShowVedioControl (EWEBVEDIOCONTROLTYPE.EPanorama, true);
		} else {
			SetActivity (EWEBTYPE.EWebPage, EWEBCTRLTYPE.EWebCtrlPage, webMediaParams);
		}
	}

	/// <summary>
	/// Resets the mode history as well as showing the page, so a later revert stays on the page.
	/// </summary>
	private void HandleExitVRMode(object sender, WebModuleArgs args)
	{
		WebEnablePage ();
	}

	private void HandleMediaVolumeUpdate(object sender, WebModuleArgs args)
	{
		if (mVolumnSlider != null)
		{
			// The incoming text is read as a fraction of full volume and scaled to the slider
			// range, e.g. 0.5 with maxValue 100 gives 50.
			double intensity = System.Convert.ToDouble(args.data);
			mVolumnSlider.value = (float)intensity * mVolumnSlider.maxValue;
		}
	}

	/// <summary>
	/// Title and URL are written to both Snapshot and PlayerPrefs so GetCurrentTitle and
	/// GetCurrentUrl return the newest values.
	/// </summary>
	private void HandleTitleReceived(object sender, WebModuleArgs args)
	{
		Snapshot.WebpageInfo.mWebpageTitle = args.data;
		PlayerPrefs.SetString("sitetitle", args.data);
		if(mWebVideoTitle != null)
		{
			mWebVideoTitle.text = args.data;
		}
	}

	private void HandleUrlChanged(object sender, WebModuleArgs args)
	{
		Snapshot.WebpageInfo.mWebpageUrl = args.data;
		PlayerPrefs.SetString("siteurl", args.data);
	}

	private void HandleIconUrlReceived(object sender, WebModuleArgs args)
	{
		Snapshot.WebpageInfo.mWebPageIconUrl = args.data;
	}

	/// <summary>
	/// Order matters: the duration of the previous page is reported while mWebMediaArgs still holds
	/// its media type, and only then is the timer restarted and the args cleared.
	/// </summary>
	private void HandlePageLoadStarted(object sender, WebModuleArgs args)
	{
		ReportVideoCurrDuration();
		RecordCurrentTime();

		ShowFullScreen (false);
		mIsStartVideo = false;
		mWebMediaArgs.Clear ();
		showRectile (true);
		Snapshot.WebpageInfo.mWebPageIconUrl = string.Empty;
        if (mWebPresenter)
        {
            mWebPresenter.OnPageLoadStarted(args.data);
        }
	}

	private void HandlePageLoadStopped(object sender, WebModuleArgs args)
	{
        if (mWebPresenter)
        {
            mWebPresenter.OnPageLoadStopped(args.data);
        }
	}

	public void CheckFullScreenBtnActivity()
	{
		CheckFullScreenBtnActivity (mWebMediaArgs.mMediaType);
	}
	/// <summary>
	/// Only plain video shows the full screen button; panorama video, pictures and none hide it.
	/// </summary>
	private void CheckFullScreenBtnActivity(string mediaType)
	{
		if (mFullScreen != null) 
		{
			bool ret = string.Compare(mediaType, SWebMediaType.video) == 0 ? true : false;
			mFullScreen.SetActive(ret);
		}
	}

	public void ShowFullScreen(bool show)
	{
		if (mFullScreen) 
		{
			mFullScreen.SetActive (show);
		}
	}

	/// <summary>
	/// The slider value is scaled to a 0 to 1 fraction before it is sent, e.g. 30 with maxValue 100
	/// sends 0.3.
	/// </summary>
	private void OnVolumnEndUserSet()
	{
		if (mVolumnSlider == null)
		{
			return;
		}
		
		if (mXBaseVideoClient != null)
		{
			mXBaseVideoClient.SetMediaVolume(mVolumnSlider.value / mVolumnSlider.maxValue);
			ReportWebScene.ReportClickVolume ();
		}
	}

	/// <summary>
	/// 端ui 设置是否是webpage
	/// </summary>
	/// <param name="eWebType">E web type.</param>
	/// <param name="eCtrlType">E ctrl type.</param>
	private bool SetActivity(EWEBTYPE eWebType, EWEBCTRLTYPE eCtrlType, WebMediaArgs webMediaParams)
	{
		// Every call pushes a new state, even when activation fails. RevertActivity pops one state
		// per call, so calls to the two methods pair up; WebEnablePage empties the history first.
		SWebType webType = new SWebType(eWebType, eCtrlType, webMediaParams.mMediaType);
		// The pushed state stores the media type as its name; only the page and control types are
		// read back later.
		mWebTypeStack.Push (webType);

		// The split decision comes from the split type alone and only changes the enlarged page,
		// which then shows its left and right halves.
		bool neddToSplitScreen = isNeedToSplitScreen (webMediaParams.mSplitType);
		bool bActiveRet = ActiveWeb (mWebTypeStack.Peek().mPageType, mWebTypeStack.Peek().mCtrlType, neddToSplitScreen);
		// Media details are applied only when activation worked and there is media; a none type
		// just switches surfaces.
		if (bActiveRet &&
		    webMediaParams.mMediaType.Equals(SWebMediaType.none) == false) 
		{
			settingWebInfo (webMediaParams);
			setVideoSelectState (eWebType, webMediaParams.mSplitType);
		}
		return bActiveRet;
	}

	/// <summary>
	/// Syncs the play and pause buttons with the client's actual playing state.
	/// </summary>
	public void SetPlayStatus()
	{
		// 当视频paused 之后则将paused按钮隐藏，播放按钮显示
		
		if (mXBaseVideoClient.IsPlaying ()) 
		{
			mWebPlayBtn.SetActive (false);
			mWebPauseBtn.SetActive (true);
		} 
		else 
		{
			mWebPlayBtn.SetActive (true);
			mWebPauseBtn.SetActive (false);
		}
	}

	/// <summary>
	/// Lays out the video control bar for the given type. With isNeedFixMenu the bar moves to the
	/// extra button area's pose and follows the fixed menu; without it the poses captured in Start
	/// are restored.
	/// </summary>
	public void ShowVedioControl(EWEBVEDIOCONTROLTYPE type, bool isNeedFixMenu = false)
	{
		if (!mWebPlayBtn || !mWebPauseBtn || !mVolumePopupMenu
			|| !mLockBtn || !mVedioMode || !mUnlockBtn || !mImaxZoomBtn
			|| !mWebReturnNormalBtnArea || !mVideoCtrlShowBtnArea || !mVideoCtlArea
			|| !mVideoCtrlFixMenu || !mWebExtraBtnArea) 
		{
			return;	
		}
		mWebExtraBtnArea.SetActive (isNeedFixMenu);
		// The show button appears only with the fixed menu and never for pictures, since the bar
		// is hidden at the end for every non-3DMax type.
		mVideoCtrlShowBtnArea.SetActive (isNeedFixMenu && EWEBVEDIOCONTROLTYPE.EPicture != type);
		mVideoCtlArea.SetActive (true);
		if (mVideoCtrlFixMenu) 
		{
			if (isNeedFixMenu == false) 
			{
				mVideoCtrlFixMenu.GetComponent<RectTransform> ().localEulerAngles = mFixMenuInitRotation;
				mVideoCtrlFixMenu.GetComponent<RectTransform> ().anchoredPosition3D = mFixMenuInitPostion;

				mVideoCtlArea.GetComponent<RectTransform> ().localEulerAngles = mVedioCtrlInitRotation;
				mVideoCtlArea.GetComponent<RectTransform> ().anchoredPosition3D = mVedioCtrlInitPostion;
			} 
			else 
			{
				mVideoCtlArea.GetComponent<RectTransform> ().anchoredPosition3D = mWebExtraBtnArea.GetComponent<RectTransform> ().anchoredPosition3D;
				mVideoCtlArea.GetComponent<RectTransform> ().localEulerAngles = mWebExtraBtnArea.GetComponent<RectTransform> ().localEulerAngles;
			}

			FixedMenu menu = mVideoCtrlFixMenu.GetComponent<FixedMenu> ();
			FixedMenuHelper helper = mVideoCtrlFixMenu.GetComponent <FixedMenuHelper> ();
			if (menu) 
			{
				menu.enabled = isNeedFixMenu;
				// The helper is switched together with the menu, so it must sit on the same object
				// whenever FixedMenu does.
				helper.enabled = isNeedFixMenu;
			}
		}


		// The bar is 600 wide for panorama and 780 for every other type; only the width changes.
		float vediocontrolWidth = 780.0f;
		if (type == EWEBVEDIOCONTROLTYPE.EPanorama) {
			vediocontrolWidth = 600.0f;
		}
			
		mVideoCtrlBk.GetComponent<RectTransform> ().sizeDelta =
		new Vector2 (vediocontrolWidth, mVideoCtrlBk.GetComponent<RectTransform> ().sizeDelta.y);

		// The progress bar is hidden only for the alive type; title, lock, zoom and return buttons
		// appear only for the enlarged 3D view.
		m_ProgressSliderArea.SetActive (EWEBVEDIOCONTROLTYPE.EAlive != type);
		mVideoTitle.SetActive (EWEBVEDIOCONTROLTYPE.E3DMax == type);
		mLockBtn.SetActive (EWEBVEDIOCONTROLTYPE.E3DMax == type);
		mImaxZoomBtn.SetActive (EWEBVEDIOCONTROLTYPE.E3DMax == type);
		mWebReturnNormalBtnArea.SetActive (EWEBVEDIOCONTROLTYPE.E3DMax == type);
		// Positions step right from -30: play and pause at -30, mode 440, volume 500, lock and
		// unlock 560, zoom 620, return 680.
		if (EWEBVEDIOCONTROLTYPE.EAlive != type) {
			int xp = -30;		// xp表示游标位置
			SetRectTransformX (mWebPlayBtn, xp);
			SetRectTransformX (mWebPauseBtn, xp);
			xp += 470;		//xp    表示控件位置
			SetRectTransformX (mVedioMode, xp);
			xp += 60;
			SetRectTransformX (mVolumePopupMenu, xp);
			xp += 60;
			SetRectTransformX (mLockBtn, xp);
			SetRectTransformX (mUnlockBtn, xp);
			xp += 60;
			SetRectTransformX (mImaxZoomBtn, xp);
			xp += 60;
			SetRectTransformX (mWebReturnNormalBtnArea, xp);
		} else if (EWEBVEDIOCONTROLTYPE.EAlive == type) {
			int xp = -30;		// xp表示游标位置
			SetRectTransformX (mWebPlayBtn, xp + 205);
			SetRectTransformX (mWebPauseBtn, xp + 205);
			xp += 470;		//xp    表示控件位置
			SetRectTransformX (mVedioMode, xp - 205);
			xp += 60;
			SetRectTransformX (mVolumePopupMenu, xp - 205);
			xp += 60;
			SetRectTransformX (mLockBtn, xp - 205);
			SetRectTransformX (mUnlockBtn, xp - 205);
			xp += 60;
			SetRectTransformX (mImaxZoomBtn, xp - 205);
			xp += 60;
			SetRectTransformX (mWebReturnNormalBtnArea, xp - 205);
		}

		// The bar stays visible only in the enlarged 3D view; in other modes it opens through
		// HandleVideoCtrlShow.
		mVideoCtlArea.SetActive (EWEBVEDIOCONTROLTYPE.E3DMax == type);
	}

	public void HandleVideoCtrlShow()
	{
		mVideoCtlArea.SetActive (true);
		mVideoCtrlShowBtnArea.SetActive (false);
	}

	/// <summary>
	/// Sets an absolute x and keeps y and z; objects without a RectTransform are left as they are.
	/// </summary>
	private void SetRectTransformX(GameObject go, int x)
	{
		RectTransform rect = go.GetComponent<RectTransform> ();
		if (rect) {
			Vector3 pos = rect.anchoredPosition3D;
			pos.x = x;
			rect.anchoredPosition3D = pos;
		}
	}

	private void SetRectTransformDeltX(GameObject go, int deltX)
	{
		RectTransform rect = go.GetComponent<RectTransform> ();
		if (rect) {
			Vector3 pos = rect.anchoredPosition3D;
			pos.x += deltX;
			rect.anchoredPosition3D = pos;
		}
	}

	/// <summary>
	/// Pops the current mode and activates the one below with split screen off; an empty history
	/// falls back to the flat page.
	/// </summary>
	private bool RevertActivity()
	{
		if (mWebTypeStack.Count > 0) {
			mWebTypeStack.Pop ();
		}
		EWEBTYPE webType = EWEBTYPE.EWebPage;;
		EWEBCTRLTYPE ctrlType = EWEBCTRLTYPE.EWebCtrlPage;
		if (mWebTypeStack.Count == 0) {
			webType = EWEBTYPE.EWebPage;
			ctrlType = EWEBCTRLTYPE.EWebCtrlPage;
		} else {
			webType = mWebTypeStack.Peek ().mPageType;
			ctrlType = mWebTypeStack.Peek ().mCtrlType;
		}
		return ActiveWeb (webType, ctrlType);
	}

	/// <param name="eWebType">E web type.</param>
	/// <param name="eCtrlType">E ctrl type.</param>
	/// <param name="isNeedSpliteScreen">若为true 则全景显示3D pageMax 左右各显示一半</param>
	private bool ActiveWeb(EWEBTYPE eWebType, EWEBCTRLTYPE eCtrlType, bool isNeedSpliteScreen = false)
	{
		bool ret = false;
        // If any required reference is missing, nothing is toggled but the presenter is still told
        // of the requested mode, and false is returned.
        if (mXBaseVideoClient == null || mXBaseView == null
            || !mWebPage || !mWebSphere || !mWebPageMax || !mWebVRLR
            || !mWebVRNormal || !mWebPageMaxRight || !mWebPageCtrl || !mWebPageMaxCtrl
            || !mWebVRVideoCtrl || !mSceneCtrl)
        {
            if (mWebPresenter)
            {
                mWebPresenter.OnActiveWeb(eWebType, eCtrlType);
            }
            return ret;
        }
		// Each mode change starts with the reticle fully shown; settingWebInfo may dim it again
		// after.
		showRectile (true);

        mWebPage.SetActive(EWEBTYPE.EWebPage == eWebType);
        mWebSphere.SetActive(EWEBTYPE.EWebSphere == eWebType);
        mWebPageMax.SetActive(EWEBTYPE.EWebPageMax == eWebType);
		// The right half is shown only for the enlarged page with split screen. The enlarged page
		// moves to the LeftEye layer whenever split is asked, so each eye sees one half.
		mWebPageMaxRight.SetActive (eWebType == EWEBTYPE.EWebPageMax && isNeedSpliteScreen);
		mWebPageMax.layer = (isNeedSpliteScreen == true ? LayerMask.NameToLayer ("LeftEye") : LayerMask.NameToLayer ("Default"));

		mWebVRLR.SetActive(EWEBTYPE.EWebVRLR == eWebType);
        mWebVRNormal.SetActive(EWEBTYPE.EWebVRNormal == eWebType);
        
		if (mWebPresenter) 
		{
            mWebPresenter.setSkyBoxToDefault(EWEBTYPE.EWebVRNormal == eWebType);
        }

        // Each control canvas matches one control type; the panorama control type turns all three
        // off.
        mWebPageCtrl.gameObject.SetActive(EWEBCTRLTYPE.EWebCtrlPage == eCtrlType);
        mVideoCtlArea.SetActive (EWEBCTRLTYPE.EWebCtrlMax == eCtrlType);
        mWebVRVideoCtrl.gameObject.SetActive(EWEBCTRLTYPE.EWebCtrlVideo == eCtrlType);
        
		// Reset, ground and scene controls appear only for the flat and enlarged page surfaces,
		// not for sphere or VR surfaces.
		bool bVrEnable = (eWebType == EWEBTYPE.EWebPage || eWebType == EWEBTYPE.EWebPageMax) ? true : false;

		mReset.SetActive (bVrEnable);
		mRoundPlaneGround.SetActive (bVrEnable);
		mSceneCtrl.SetActive (bVrEnable);


        SceneCtrlConfig sceneCtrl = mSceneCtrl.GetComponentInChildren<SceneCtrlConfig>();
        if (sceneCtrl != null)
        {
            sceneCtrl.SwitchBarStatusByWebPageType(eWebType);
        }

		// The enlarged page starts with interaction off and the lock button shown; VR surfaces
		// have interaction off; the flat page and sphere keep it on.
		if (eWebType == EWEBTYPE.EWebPageMax) 
		{
			WebMaxEnableControl(false);
		} 
		else if(eWebType == EWEBTYPE.EWebVRLR || eWebType == EWEBTYPE.EWebVRNormal)
		{
			mXBaseView.SetWhetherEnableWebInteract (false);
		}
		else
		{
			mXBaseView.SetWhetherEnableWebInteract (true);
		}

		// Highlighting is on only for the flat page.
		if (eWebType == EWEBTYPE.EWebPage) 
		{
			mXBaseView.EnableHighLight ();
		} 
		else
		{
			mXBaseView.DisableHighLight ();
		}
		ret = true;

        if (mWebPresenter)
        {
            mWebPresenter.OnActiveWeb(eWebType, eCtrlType);
        }

		return ret;
	}


	/// <summary>
	/// none, normal2D, panorama180 and panorama2D need no split; every other value, including
	/// unknown strings, returns true.
	/// </summary>
	private bool isNeedToSplitScreen(string sSplitType)
	{
		if (sSplitType.Equals (SWebSpliteType.none) 
			|| sSplitType.Equals (SWebSpliteType.normal2D)
			|| sSplitType.Equals (SWebSpliteType.panorama180)
			|| sSplitType.Equals (SWebSpliteType.panorama2D)) 
		{
			return false;
		}
		return true;
	}

	private void OnApplicationPause(bool bPause)
	{
		// On pause the session is reported finished and the time counted so far is sent; on resume
		// the timer restarts, so paused time is not counted.
		if (bPause) {
			ReportWebScene.ReportFinish (true);
			ReportVideoCurrDuration ();
		} else {
			RecordCurrentTime ();
		}
	}

	public void ShowWebPage(bool show)
	{
		if(mWebPage)
		{
			mWebPage.SetActive(show);
		}
	}

	public void OnDisable()
	{
		// The finish flag is false only when the app is switching scenes, and true for any other
		// disable.
		if (VRPresenter.Instance.mSceneSwitcher.IsSwitchingScene) 
		{
			ReportWebScene.ReportFinish (false);
		} 
		else 
		{
			ReportWebScene.ReportFinish (true);
		}
		ReportVideoCurrDuration ();
		// The reticle is set back to full so it does not stay dimmed outside the web view.
		showRectile (true);
	}

	private void RecordCurrentTime()
	{
		mVediocurrTime = new System.TimeSpan(System.DateTime.Now.Ticks);
	}

	private void ReportVideoCurrDuration()
	{
		// The null check matters when Start returned early and mWebMediaArgs was never created.
		if (mWebMediaArgs != null && isVideoType ()) {
			// Duration() makes the span positive; e.g. a mark 95.7 s ago reports 95, as
			// TotalSeconds is truncated.
			System.TimeSpan playtime = new System.TimeSpan(System.DateTime.Now.Ticks).Subtract(mVediocurrTime).Duration();
			ReportWebScene.ReportVideoDuration ((int)playtime.TotalSeconds, Snapshot.WebpageInfo.mWebpageTitle, Snapshot.WebpageInfo.mWebpageUrl);
		}
	}

	public string GetCurrentUrl()
	{
		return Snapshot.WebpageInfo.mWebpageUrl;
	}
	public string GetCurrentTitle()
	{
		return Snapshot.WebpageInfo.mWebpageTitle;
	}
	public string GetCurrentIconUrl()
	{
		return Snapshot.WebpageInfo.mWebPageIconUrl;
	}

	/// <summary>
	/// Alpha is 1.0 when shown and 0.5 when dimmed. The scale is halved or doubled only when the
	/// alpha actually changes state, so repeated calls with the same value do not keep resizing the
	/// reticle.
	/// </summary>
	public void showRectile(bool isShow)
	{
		if (mRectile3D) {
			if (isShow == true) {
				float ret = mRectile3D.GetComponent<MeshRenderer> ().material.GetFloat ("_SetAlpha");
				if (ret < 1.0f) {
					mRectile3D.transform.localScale *= 0.5f;
				}
				mRectile3D.GetComponent<MeshRenderer> ().material.SetFloat ("_SetAlpha", 1.0f);
			} else {
				float ret = mRectile3D.GetComponent<MeshRenderer> ().material.GetFloat ("_SetAlpha");
				if (ret >= 1.0f) {
					mRectile3D.transform.localScale *= 2.0f;
				}
				mRectile3D.GetComponent<MeshRenderer> ().material.SetFloat ("_SetAlpha", 0.5f);
			}
		}
	}

	/// <summary>
	/// Maps mode and split type to a popup index: enlarged page gives 1 for normal3DLR, 2 for
	/// normal3DTB, else 0; sphere and VR give 4, 3, 6 or else 5; the flat page gives 0.
	/// </summary>
	public void setVideoSelectState(EWEBTYPE eWebType, string sSpliteType)
	{
		int index = 0;
		if (eWebType == EWEBTYPE.EWebPageMax) 
		{
			if (sSpliteType.Equals (SWebSpliteType.normal3DLR)) 
			{
				index = 1;
			} 
			else if (sSpliteType.Equals (SWebSpliteType.normal3DTB)) 
			{
				index = 2;
			}
			else
			{
				index = 0;
			}
		} 
		else if (eWebType == EWEBTYPE.EWebSphere || eWebType == EWEBTYPE.EWebVRNormal || eWebType == EWEBTYPE.EWebVRLR) 
		{
			if (sSpliteType.Equals (SWebSpliteType.panorama180LR)) 
			{
				index = 4;
			} 
			else if (sSpliteType.Equals (SWebSpliteType.panorama180)) 
			{
				index = 3;
			}
			else if (sSpliteType.Equals (SWebSpliteType.normal3DTB)) 
			{
				index = 6;
			}
			else
			{
				index = 5;
			}
		}
		setVideoSelectIndex (index);
	}

	public void setVideoSelectIndex(int i)
	{
		// Negative indexes are ignored and the popup keeps its selection.
		if( mVedioMode != null && i >= 0)
		{
			mVedioMode.GetComponent<PopupMenu>().SetSelected(i);
		}
	}

	/// <summary>
	/// Mode history: SetActivity pushes, RevertActivity pops, WebEnablePage clears; the top decides
	/// what a revert shows next.
	/// </summary>
	private System.Collections.Generic.Stack<SWebType> mWebTypeStack = new System.Collections.Generic.Stack<SWebType>();
	private struct SWebType 
	{
		public string mName; public EWEBTYPE mPageType; public EWEBCTRLTYPE mCtrlType;
		public SWebType(EWEBTYPE eWebType, EWEBCTRLTYPE eCtrlType, string sName)
		{
			mPageType = eWebType; mCtrlType = eCtrlType; mName = sName;
		}
	}
	/// <summary>
	/// The display size is read once, in Start: Unity refuses Screen in a field initializer.
	/// </summary>
	private int m_iDisplayWidth;
	private int m_iDisplayHeight;
}
