/*
 * Routes common and web actions to a WebExecutor found among the children. It also manages the
 * bookmark list canvas, the favourite button state, the video progress slider and timer, the
 * skybox texture and video scene modes. Handle_Common_Init has to run first: both request handlers
 * do nothing while the executor is null. isShowBookmark is shared state that redirects paging and
 * navigation input to the bookmark list while that list is open. m_FavStatus and m_CurrentFavId
 * track whether the current URL is bookmarked. m_Duration and isMaxPage decide whether the
 * once-a-second Timer coroutine runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class WebPresenter : CommonPresenter2<ECommonAction, EWebAction>
{
    private WebExecutor mExt = null;

    public GameObject m_ProgressSliderArea = null;
    public Slider m_Slider = null;
    public Text m_TimeText = null;


    public int m_SliderPosition = 0;
    /// <summary>
    /// Video length in milliseconds. It stays -1 until OnVideoPrepared, and any value of 0 or less
    /// is treated as having no known length (panorama or live).
    /// </summary>
    public int m_Duration = -1;


    public bool m_FavStatus = false;
    public GameObject m_FavStatusBtnArea = null;
    public GameObject m_NotFavStatusBtnArea = null;
    public GameObject m_FavTipsArea = null;
    public Canvas m_SearchAndFavCanvas = null;
    public Canvas m_BookmarkCanvas = null;
    public GameObject mSkyBox;

    public WebFavPresenter m_WebFavPresenter = null;
    public FavScrollViewPresenter m_FavScrollViewPresenter = null;
    /// <summary>
    /// Bookmark id of the current page. -1 means none has been found yet. It is not cleared when a
    /// lookup fails; m_FavStatus then being false keeps FavStatusSwitch from deleting with it.
    /// </summary>
    private int m_CurrentFavId = -1;
    public UnityEvent mEventEnable;
    public UnityEvent mEventDisable;
    private bool isShowBookmark = false;
    private bool isMaxPage = false;
    /// <summary>
    /// Interval in seconds between repeated bookmark-list scrolls while a page button is held. The
    /// default 0.05 gives 20 scrolls per second.
    /// </summary>
    [Range(0.01f, 1.0f)]
    public float mPageUpDownFrequence = 0.05f;

    public override void Handle_Common_Init()
    {
        // Registers this presenter with the executor, so the executor can call back into methods
        // such as OnPageLoadStarted and the video callbacks.
        mExt = (WebExecutor)gameObject.GetComponentInChildren(typeof(WebExecutor));
        if (mExt)
        {
            mExt.setWebPresenter(this);
        }

        m_FavScrollViewPresenter = (FavScrollViewPresenter)gameObject.GetComponent(typeof(FavScrollViewPresenter));
        if (m_Slider)
        {

            // The true argument also searches inactive parents. Only the first TeleportDrag found
            // gets the slider drag callbacks.
            TeleportDrag[] drags = m_Slider.GetComponentsInParent<TeleportDrag>(true);
            if (drags.Length > 0)
            {
                drags[0].eventHandleBeginDrag = OnBeginDrag;
                drags[0].eventHandleDrag = OnDrag;
                drags[0].eventHandleEndDrag = OnEndDrag;
                drags[0].eventHandleClick = OnHandleClick;
            }

            m_Slider.value = 0.0f;
        }
        if (m_TimeText)
        {
            // Starts the label at 00:00/00:00.
            m_TimeText.text = FormatTime(0, 0);
        }
        m_WebFavPresenter = WebFavPresenter.Instance;
        if (m_WebFavPresenter)
        {
            m_WebFavPresenter.SetWebPresenter(this);

            // Add and delete results come back through these callbacks, which update the favourite
            // button after FavStatusSwitch.
            m_WebFavPresenter.fnOnAddBookmark += new WebFavPresenter.FnOnAddBookmark(OnAddBookmark);
            m_WebFavPresenter.fnOnDeleteBookmark += new WebFavPresenter.FnOnDeleteBookmark(OnDeleteBookmark);
        }
        ShowStatus();
    }

    public override void Handle_Common_UnInit()
    {

    }

    /// <summary>
    /// The zoom level is static, so every instance shares one cycle position.
    /// </summary>
    static int zoomFactor = 1;

    public override void Handle_CommonRequest(System.Object sender, Request<ECommonAction> req)
    {
        if (mExt == null)
        {
            return;
        }
        switch (req.action)
        {
            case ECommonAction.ReturnHome:
                {
                    HandleReturnHome();
                    break;
                }

            case ECommonAction.ShowDistanceAdjust:
                {
                    HandleAdjustDistance();
                    break;
                }
            case ECommonAction.KeyUp:
                {
                    HandleWebPageUpOneStep();
                    break;
                }
            case ECommonAction.KeyDown:
                {
                    HandleWebPageDownOneStep();
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    public override void Handle_CommonRequest(System.Object sender, Request<EWebAction> request)
    {
        if (mExt == null)
        {
            return;
        }
        switch (request.action)
        {
            case EWebAction.Forward:
                {
                    HandleForward();
                    break;
                }
            case EWebAction.Backward:
                {
                    HandleBackward();
                    break;
                }
            case EWebAction.EnableWebPage:
                {
                    HandleEnableWebPage();
                    break;
                }
            case EWebAction.EnableIMaxPage:
                {
                    HandleEnableWebPageMax();
                    break;
                }
            // This action is accepted but does nothing.
            case EWebAction.EnableVRPage:
                {
                    break;
                }
            case EWebAction.RevertStatus:
                {
                    HandleRevert();
                    break;
                }
            case EWebAction.Refresh:
                {
                    HandleRefresh();
                    break;
                }
            case EWebAction.PageUp:
                {
                    HandleWebPageUp();
                    break;
                }
            case EWebAction.PageDown:
                {
                    HandleWebPageDown();
                    break;
                }

            case EWebAction.LoadUrl:
                {
                    HandleWebLoadUrl(request);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    private void HandleWebLoadUrl(Request<EWebAction> req)
    {
        // Only requests that carry WebLoadUrlArgs go further; for any other request the cast gives
        // null. Non-search loads and empty URLs are also ignored.
        Request<EWebAction, WebLoadUrlArgs> request = req as Request<EWebAction, WebLoadUrlArgs>;
        if (null != mExt && request != null)
        {
            if (request.data.isSearch && !string.IsNullOrEmpty(request.data.url))
            {
                mExt.NavigateSearch(request.data.url);
                // Showing the page before hiding the list refreshes the favourite state for the
                // new URL. Hiding with restoreWeb false skips mEventDisable.
                ShowWebPage(true);
                ShowBookmarkCanvas(false, false);
            }
        }
    }

    public void OnLoadBookmarkUrl(string url)
    {
        if (mExt)
        {
            // The executor shows the page directly first. The presenter's ShowWebPage below runs
            // only when a bookmark canvas exists, and its job is to refresh the favourite state
            // and close the list.
            mExt.ShowWebPage(true);
            mExt.WebLoad(url);
            if (m_BookmarkCanvas)
            {
                ShowWebPage(true);
                ShowBookmarkCanvas(false, false);
            }
            ReportBookmarkHelper.ReportLoadBookmarkUrl(url);
        }
    }

    private void ShowWebPage(bool show)
    {
        if (mExt)
        {
            mExt.ShowWebPage(show);
            if (show && m_WebFavPresenter)
            {
                // A lookup result of -1 means the current URL is not bookmarked.
                int id = m_WebFavPresenter.FindBookmark(mExt.GetCurrentUrl());
                if (id != -1)
                {
                    m_CurrentFavId = id;
                    m_FavStatus = true;
                }
                else
                {
                    m_FavStatus = false;
                }
                ShowFavBtn();
            }
        }
    }

    private void ShowBookmarkCanvas(bool show, bool restoreWeb = true)
    {
        // Repeated calls with the same state return at once, so the events fire only on a real
        // change.
        if (isShowBookmark == show)
        {
            return;
        }
        isShowBookmark = show;
        // Opening the list always shows the not-favourite button, whatever the page's state.
        if (m_FavStatusBtnArea && m_NotFavStatusBtnArea && show)
        {
            m_FavStatusBtnArea.SetActive(false);
            m_NotFavStatusBtnArea.SetActive(true);
        }
        if (isShowBookmark)
        {
            mEventEnable.Invoke();
            mExt.ShowFullScreen(false);
        }
        else
        {
            // mEventDisable fires only when restoreWeb is true; callers that are switching
            // elsewhere pass false.
            if (restoreWeb)
            {
                mEventDisable.Invoke();
            }
            mExt.CheckFullScreenBtnActivity();
        }

        m_BookmarkCanvas.gameObject.SetActive(show);
    }
    public void HandlePageZoom()
    {
        if (mExt)
        {
            mExt.WebZoom(zoomFactor);

            // Cycles the next factor 1 → 2 → 0 → 1, so three calls zoom with 1, 2, then 0.
            zoomFactor = (zoomFactor + 1) % 3;
        }
    }

    public void HandleShowBrightControl()
    {
        if (mExt)
        {
            mExt.WebShowBrightControl();
        }
    }
    public void HandleHideBrightControl()
    {
        if (mExt)
        {
            mExt.WebHideBrightControl();
        }
    }

    public void HandleEnableWebPage()
    {
        if (mExt)
        {
            mExt.WebEnablePage();
        }
    }

    public void HandleEnableWebPageMax()
    {
        if (mExt)
        {
            mExt.TryWebPageConvert();
        }
    }

    public void HandleRevertFromIMax()
    {
        if (mExt)
        {
            mExt.WebRevertStatusFromIMax();
        }
    }

    public void HandleRevert()
    {
        if (mExt)
        {
            mExt.WebRevertStatus();
        }
    }

    public void HandleForward()
    {
        if (isShowBookmark)
        {

        }
        else if (mExt)
        {
            mExt.WebForward();
        }
    }
    public void HandleBackward()
    {
        if (isShowBookmark)
        {
            ShowWebPage(true);
            ShowBookmarkCanvas(false);
        }
        else if (mExt)
        {
            mExt.WebBackward();
        }
    }
    public void HandleRefresh()
    {
        if (isShowBookmark)
        {

        }
        else if (mExt)
        {
            mExt.WebRefresh();
        }
    }
    public void HandleReturnHome()
    {
        if (mExt)
        {
            // VR mode is switched on before the executor goes home.
            if (!GvrViewer.Instance.VRModeEnabled)
            {
                GvrViewer.Instance.VRModeEnabled = true;
            }
            mExt.WebReturnHome();
        }
    }


    public void HandleVideoCtrlShow()
    {
        if (mExt)
        {
            mExt.HandleVideoCtrlShow();
        }
    }

    public void HandleWebPageUp()
    {
        if (isShowBookmark)
        {
        }
        else if (mExt)
        {
            mExt.WebPageUp();
        }
    }

    public void HandleWebPageUpStart()
    {
        if (isShowBookmark)
        {
            // The repeat is looked up by method name, so renaming BookmarkPageUp breaks it without
            // any error. The first scroll comes after 0.1 s, then one every mPageUpDownFrequence
            // seconds.
            InvokeRepeating("BookmarkPageUp", 0.1f, mPageUpDownFrequence);
        }
        else if (mExt)
        {
            mExt.WebPageUpStart();
        }
    }

    public void HandleWebPageUpEnd()
    {
        // Cancelled whatever shows now: the list may have closed while the button was held.
        CancelInvoke("BookmarkPageUp");
        if (isShowBookmark)
        {
        }
        else if (mExt)
        {
            mExt.WebPageUpStop();
        }
    }
    public void HandleWebPageUpOneStep()
    {
        if (isShowBookmark)
        {
        }
        else if (mExt)
        {
            mExt.PageUpOneStep();
        }
    }


    public void HandleWebPageDown()
    {
        if (isShowBookmark)
        {
        }
        else if (mExt)
        {
            mExt.WebPageDown();
        }
    }

    public void HandleWebPageDownStart()
    {
        if (isShowBookmark)
        {
            InvokeRepeating("BookmarkPageDown", 0.1f, mPageUpDownFrequence);
        }
        else if (mExt)
        {
            mExt.WebPageDownStart();
        }
    }

    public void HandleWebPageDownEnd()
    {
        // Cancelled whatever shows now: the list may have closed while the button was held.
        CancelInvoke("BookmarkPageDown");
        if (isShowBookmark)
        {
        }
        else if (mExt)
        {
            mExt.WebPageDownStop();
        }
    }
    /// <summary>
    /// Called at a scroll limit, so a held button stops repeating there.
    /// </summary>
    public void HandleReachScrollTop()
    {
        CancelInvoke("BookmarkPageUp");
    }

    public void HandleReachScrollBottom()
    {
        CancelInvoke("BookmarkPageDown");
    }

    public void HandleWebPageDownOneStep()
    {
        if (isShowBookmark)
        {
        }
        else if (mExt)
        {
            mExt.PageDownOneStep();
        }
    }

    public void HandleAdjustDistance()
    {
        if (mExt)
        {
            mExt.WebAdjustDistance();
        }
    }

    public void HandlePlayWebVideo()
    {
        if (mExt)
        {
            mExt.WebPlayWebVideo();
        }
    }

    public void HandlePauseWebVideo()
    {
        if (mExt)
        {
            mExt.WebPauseWebVideo();
        }
    }
    public void HandleUnlockImaxCtrl()
    {
        if (mExt)
        {
            mExt.WebMaxEnableControl(true);
        }
    }
    public void HandleLockImaxCtrl()
    {
        if (mExt)
        {
            mExt.WebMaxEnableControl(false);
        }
    }
    public void HandleSetSound()
    {

    }
    public void HandleSearchBtnClick()
    {

    }

    public void HandleFavBtnClick()
    {
        if (!m_FavScrollViewPresenter)
        {
            return;
        }
        // Opening the list hides the web page and fires mEventEnable through ShowBookmarkCanvas.
        // Clicking while the list is already open does nothing.
        if (!isShowBookmark)
        {
            ShowWebPage(false);
            ShowBookmarkCanvas(true);
            m_FavScrollViewPresenter.OnGotoBookmarkPageClick();
            ReportBookmarkHelper.ReportGotoBookmark();
        }
        else
        {
        }
    }

    void OnApplicationPause(bool bPause)
    {
        if (bPause)
        {
        }
        else
        {
            if (mExt)
            {
            }
        }
    }

    public void OnAddBookmark(WebFavPresenter.FavItemInfo info, bool result)
    {
        if (result)
        {
            // On a successful add, the new id becomes the current page's id, which lets a later
            // FavStatusSwitch delete it.
            m_CurrentFavId = info.id;
            ShowBookmarkTips(true);
            m_FavStatus = true;
            ShowFavBtn();
            ReportBookmarkHelper.ReportAddBookmarkUrl(info.uri);
        }
    }

    public void OnDeleteBookmark(int id, bool result)
    {
        if (result)
        {
            // Deleting some other bookmark leaves this page's favourite state alone.
            if (id == m_CurrentFavId)
            {

                ShowBookmarkTips(false);
                m_FavStatus = false;
                ShowFavBtn();
            }
        }
    }

    private void ShowBookmarkTips(bool add)
    {
        if (!m_FavTipsArea)
        {
            return;
        }
        Text text = m_FavTipsArea.GetComponentInChildren<Text>(true);
        if (text)
        {
            if (add)
            {
                // Chooses one of two fixed texts by the add flag.
                text.text = "已成功收藏";
            }
            else
            {
                text.text = "已取消收藏";
            }
            // Stopping first restarts the countdown, so the tip closes 1 s after the latest
            // change, not after an earlier one. StopCoroutine with a name only stops coroutines
            // started by name, so both calls must keep using the string form.
            StopCoroutine("DelayClose");
            m_FavTipsArea.SetActive(true);
            StartCoroutine("DelayClose", 1);
        }
    }

    private void BookmarkPageUp()
    {
        if (m_FavScrollViewPresenter)
        {
            m_FavScrollViewPresenter.ScrollUp();
        }
    }
    private void BookmarkPageDown()
    {
        if (m_FavScrollViewPresenter)
        {
            m_FavScrollViewPresenter.ScrollDown();
        }
    }

    IEnumerator DelayClose(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (m_FavTipsArea)
        {
            m_FavTipsArea.SetActive(false);
        }
    }

    void ShowStatus()
    {
        ShowFavBtn();
    }

    public void OnPageLoadStopped(string url)
    {

    }

    /// <summary>
    /// Favourite state is refreshed when loading starts, so the button matches the new URL before
    /// the page finishes.
    /// </summary>
    public void OnPageLoadStarted(string url)
    {
        if (m_WebFavPresenter)
        {
            int id = m_WebFavPresenter.FindBookmark(url);
            if (id != -1)
            {
                m_CurrentFavId = id;
                m_FavStatus = true;
            }
            else
            {
                m_FavStatus = false;
            }
            ShowFavBtn();
        }
    }

    public void OnVideoPrepared()
    {
        if (mExt)
        {
            // The duration must be stored before ResetWebPageMaxControl, which reads it to choose
            // the control type.
            m_Duration = mExt.GetDuration();
        }
        ResetWebPageMaxControl();
    }
    public void OnVideoStarted()
    {
        ResetWebPageMaxControl();
    }
    private void ResetWebPageMaxControl()
    {
        if (mExt)
        {
            // m_Duration of 0 or less selects the EAlive control; a positive length selects the
            // E3DMax control. Either is only chosen when the executor's current media is a video.
            bool isPanoramaVideo = m_Duration <= 0;
            WebMediaArgs args = mExt.mWebMediaArgs;
            if (args != null && args.mMediaType.Equals(SWebMediaType.video))
            {
                if (isPanoramaVideo)
                {
                    mExt.ShowVedioControl(EWEBVEDIOCONTROLTYPE.EAlive, false);
                }
                else
                {
                    mExt.ShowVedioControl(EWEBVEDIOCONTROLTYPE.E3DMax, false);
                }
            }
            // The Timer restarts only on a max page with a known length. Stopping first keeps a
            // single Timer running.
            if (isMaxPage && m_Duration > 0)
            {
                StopCoroutine("Timer");
                StartCoroutine("Timer");
            }
        }
    }
    public void OnVideoPaused()
    {
        if (m_Duration > 0)
        {
            StopCoroutine("Timer");
        }
    }
    public void OnVideoError()
    {
        if (m_Duration > 0)
        {
            StopCoroutine("Timer");
        }
    }
    public void OnVideoCompletion()
    {
        if (m_Duration > 0)
        {
            StopCoroutine("Timer");
        }
    }

    public void OnActiveWeb(EWEBTYPE eWebType, EWEBCTRLTYPE eCtrlType)
    {
        if (m_SearchAndFavCanvas == null)
        {
            return;
        }
        // The search and favourite canvas shows only for the plain web page. Any other type hides
        // it, closes the bookmark list without mEventDisable and hides the page.
        if (eWebType == EWEBTYPE.EWebPage)
        {
            m_SearchAndFavCanvas.gameObject.SetActive(true);
        }
        else
        {
            m_SearchAndFavCanvas.gameObject.SetActive(false);
            ShowBookmarkCanvas(false, false);
            ShowWebPage(false);
        }


        // This reads the incoming type, not isMaxPage, because isMaxPage is only updated below.
        if (eWebType == EWEBTYPE.EWebPageMax && m_Duration > 0)
        {
            StopCoroutine("Timer");
            StartCoroutine("Timer");
        }
        else
        {
            StopCoroutine("Timer");
        }

        if (eWebType == EWEBTYPE.EWebPageMax)
        {
            isMaxPage = true;
        }
        else
        {
            isMaxPage = false;
        }
    }

    IEnumerator Timer()
    {
        while (true)
        {
            // Polls the executor once a second while it runs; Stop calls by name end it.
            yield return new WaitForSeconds(1.0f);
            if (mExt && m_Slider)
            {
                m_SliderPosition = mExt.GetCurrentPosition();

                if (m_Duration > 0)
                {
                    // Integer math truncates: a position of 45000 with a duration of 120000 gives
                    // 4500000/120000 = 37, on a 0–100 scale.
                    m_Slider.value = 100 * m_SliderPosition / m_Duration;
                }

                if (m_TimeText)
                {
                    m_TimeText.text = FormatTime(m_SliderPosition, m_Duration);
                }
            }
        }
    }

    string FormatTime(int current, int duration)
    {
        // Converts milliseconds to mm:ss. For example, 125000 and 3600000 give "02:05/60:00";
        // minutes do not roll into hours. A duration of -1 truncates to 0 and shows 00:00.
        int currentMinute = current / 1000 / 60;
        int currentSecond = current / 1000 % 60;

        int durationMinute = duration / 1000 / 60;
        int durationSecond = duration / 1000 % 60;
        return string.Format("{0:00}:{1:00}/{2:00}:{3:00}", currentMinute, currentSecond, durationMinute, durationSecond);
    }

    public void OnBeginDrag()
    {
        // Cleared again in OnEndDrag.
        Snapshot.VideoInfo.mDragging = true;
    }

    public void OnDrag()
    {

    }
    public void OnEndDrag()
    {
        if (mExt && m_Slider)
        {
            // Values above 100 seek to the full duration. Otherwise the seek is proportional: with
            // a 200000 ms video and a slider at 25, it seeks to 50000.
            if (m_Slider.value > 100.0f)
            {
                mExt.SeekTo(m_Duration);
            }
            else
            {
                mExt.SeekTo((int)(m_Duration * m_Slider.value / 100.0f));
            }
        }
        Snapshot.VideoInfo.mDragging = false;
    }


    public void OnHandleClick()
    {
    }

    /// <summary>
    /// Does nothing while the list is open. Otherwise it adds the current page when it is not a
    /// favourite, or deletes it when it is and its id is known. Results arrive later in
    /// OnAddBookmark and OnDeleteBookmark.
    /// </summary>
    public void FavStatusSwitch(bool bCtrl = false)
    {
        if (isShowBookmark)
        {
        }
        else if (!m_FavStatus)
        {
            m_WebFavPresenter.AddBookmark(mExt.GetCurrentUrl(), mExt.GetCurrentTitle(), mExt.GetCurrentIconUrl());
        }
        else if (m_CurrentFavId != -1)
        {
            m_WebFavPresenter.DeleteBookmark(m_CurrentFavId);
        }
    }

    private void ShowFavBtn()
    {
        if (!m_FavStatusBtnArea)
        {
            return;
        }
        // Both button areas must be assigned; exactly one of them is shown, chosen by m_FavStatus.
        if (m_FavStatusBtnArea && m_NotFavStatusBtnArea)
        {
            m_FavStatusBtnArea.SetActive(m_FavStatus);
            m_NotFavStatusBtnArea.SetActive(!m_FavStatus);
        }

    }

    public void setSkyBoxToDefault(bool isDarkBackground)
    {
        if (mSkyBox)
        {
            Texture2D skyTexture = null;
            if (isDarkBackground)
            {
                // A texture that fails to load casts to null, and the check below then leaves the
                // material unchanged.
                skyTexture = (Texture2D)Resources.Load("SkyBox/others");
            }
            else
            {
                skyTexture = (Texture2D)Resources.Load("SkyBox/Z+");
            }
            // Reading .material gives this renderer its own material instance, so the change does
            // not reach other objects that share the material.
            Material skyMaterial = mSkyBox.GetComponent<MeshRenderer>().material;
            if (skyMaterial && skyTexture)
            {
                skyMaterial.SetTexture("_MainTex", skyTexture);
            }
        }
    }

    public void playVideoMode(int source = 0)
    {
        // The int is cast to EVideoMode without any check. Values that match no case reach the
        // default branch and still enter scene mode with only interaction and the none gyro set.
        EVideoMode mode = (EVideoMode)source;

        if (mExt)
        {
            WebMediaArgs scene = new WebMediaArgs();
            scene.mInteraction = true;
            scene.mGyroType = SWebSyroType.none;

            switch (mode)
            {
                case EVideoMode.IMAX:
                    {
                        scene.mMediaType = SWebMediaType.video;
                        scene.mSplitType = SWebSpliteType.normal2D;
                        break;

                    }
                case EVideoMode.IMAXLR:
                    {
                        scene.mMediaType = SWebMediaType.video;
                        scene.mSplitType = SWebSpliteType.normal3DLR;
                        break;

                    }
                case EVideoMode.IMAXTB:
                    {
                        scene.mMediaType = SWebMediaType.video;
                        scene.mSplitType = SWebSpliteType.normal3DTB;
                        break;

                    }
                // Only the two 180 modes take their gyro input from the outside controller; the
                // 360 modes keep none.
                case EVideoMode.PANNORAMA180:
                    {
                        scene.mMediaType = SWebMediaType.panoramaVideo;
                        scene.mSplitType = SWebSpliteType.panorama180;
                        scene.mGyroType = SWebSyroType.outside_controller;
                        break;

                    }
                case EVideoMode.PANNORAMA180LR:
                    {
                        scene.mMediaType = SWebMediaType.panoramaVideo;
                        scene.mSplitType = SWebSpliteType.panorama180LR;
                        scene.mGyroType = SWebSyroType.outside_controller;
                        break;

                    }
                case EVideoMode.PANNORAMA360:
                    {
                        scene.mMediaType = SWebMediaType.panoramaVideo;
                        scene.mSplitType = SWebSpliteType.normal2D;
                        scene.mGyroType = SWebSyroType.none;
                        break;

                    }
                case EVideoMode.PANNORAMA360TB:
                    {
                        scene.mMediaType = SWebMediaType.panoramaVideo;
                        scene.mSplitType = SWebSpliteType.normal3DTB;
                        scene.mGyroType = SWebSyroType.none;
                        break;

                    }
                default:
                    {
                        break;
                    }
            }
            mExt.enterSceneMode(scene);
        }
    }
}
