/*
 * Runs a video player scene. Slider drags, media player callbacks and a network-state event are
 * wired to handlers that read and write the shared Snapshot.VideoInfo state, which Update, the
 * Timer coroutine and the UI methods also use. Start restores the saved projection type and calls
 * Load, which picks a remote or local URL and hands it to MediaPlayerCtrl. When the player reports
 * ready, OnReady sizes the screen, applies any pending seek and restarts the once-a-second Timer.
 * Timer keeps the slider, time text and buffering indicator in step. User actions are sent to
 * ReportPlayerScene as they happen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : CommonBehaviour {
    /// <summary>
    /// The module picks the default projection type in Start. It also decides which types make
    /// ChangeShader switch scenes instead of re-shading.
    /// </summary>
    public ReportPlayerScene.MODULE m_Module = ReportPlayerScene.MODULE.MODULE_VIDEO;
    public MediaPlayerCtrl m_MediaPlayer;
    public Slider m_Slider;
    public Slider m_SliderVolume;
    public Text m_TimeText;
    public Text m_NameText;
    public GameObject m_BufferingImage;
    public GameObject m_PlayStatusBtnArea;
    public GameObject m_PlayZoomBtnArea;
    public GameObject m_FtPopupMenu;
    public GameObject m_EyePopupMenu;
    public Sprite m_SpritePlay;
    public Sprite m_SpritePause;
    public Sprite m_SpriteX1;
    public Sprite m_SpriteX2;
    public Sprite m_SpriteX3;
    public ChangeShader[] m_ChangeShader;
    public GameObject m_DetailImage;
    public GameObject m_Player;
    public GameObject m_VideoManager;
    public GameObject m_OfflineAlertArea;
    public GameObject m_NotWifiAlertArea;

    /// <summary>
    /// Set only when StatusPause pauses a playing video, so that StatusResume restarts just what it
    /// stopped. Network command 1 clears it.
    /// </summary>
    private bool m_NeedPlay = false;
    /// <summary>
    /// The video size is read in OnReady and stays zero before that. While it is zero,
    /// VideoManagerZoom skips scaling.
    /// </summary>
    private int m_Width = 0;
    private int m_Height = 0;
    /// <summary>
    /// Set by network command 0. While it is set, Play reloads the source with a pending seek
    /// instead of resuming the player.
    /// </summary>
    private bool m_Offline = false;
    /// <summary>
    /// Set once Load starts a local file. After that, network events are ignored.
    /// </summary>
    private bool m_LocalPlay = false;

    /// <summary>
    /// Quality keys looked up in mDicFtInfo. They match entries 0 and 1 of the quality popup menu.
    /// </summary>
    private string m_ft1type = "LOW";
    private string m_ft2type = "HIGH";
    private AsyncImageDownload m_Download = null;
    /// <summary>
    /// Fallback for the saved "videotype" preference. It is set in Start, so ChangeShader and
    /// OnReady use it from then on.
    /// </summary>
    private string m_defaultVideoType = string.Empty;

    private Int32 m_downloadSpeedSum = 0;
    private Int32 m_checkTimes = 0;

    public override void Handle_Common_Init() {
        Snapshot.VideoInfo.Clear();
        Snapshot.VideoInfo.mModule = m_Module;
        // Only the first TeleportDrag found among the slider's parents, including inactive ones,
        // gets the handlers. Its drag and click events are switched off for local videos and
        // switched on for everything else.
        if (m_Slider) {
            TeleportDrag[] drags = m_Slider.GetComponentsInParent<TeleportDrag>(true);
            if (drags.Length > 0) {
                drags[0].eventHandleBeginDrag = OnBeginDrag;
                drags[0].eventHandleDrag = OnDrag;
                drags[0].eventHandleEndDrag = OnEndDrag;
                drags[0].eventHandleClick = OnHandleClick;
                if (Snapshot.VideoInfo.mPlayInfo != null && Snapshot.VideoInfo.mPlayInfo.videoFrom == 1) { // local
                    drags[0].disabled(true);
                    drags[0].disabledEvent(true);
                } else {
                    drags[0].disabled(false); 
                    drags[0].disabledEvent(false);
                }
            }
            m_Slider.value = 0;
        }

        if (m_SliderVolume) {
            TeleportDrag[] drags = m_SliderVolume.GetComponentsInParent<TeleportDrag>(true);
            if (drags.Length > 0) {
                drags[0].eventHandleBeginDrag = OnBeginDragVolume;
                drags[0].eventHandleDrag = OnDragVolume;
                drags[0].eventHandleEndDrag = OnEndDragVolume;
                drags[0].eventHandleClick = OnHandleClickVolume;
            }
        }

        if (m_TimeText) {
            m_TimeText.text = FormatTime(0, 0);
        }

        // These callbacks drive the playback flow. OnReady starts Timer, while OnEnd and
        // OnVideoError stop it.
        m_MediaPlayer.OnReady = OnReady;
        m_MediaPlayer.OnEnd = OnEnd;
        m_MediaPlayer.OnVideoError = OnVideoError;
        m_MediaPlayer.OnVideoFirstFrameReady = OnVideoFirstFrameReady;

        m_Download = gameObject.GetComponent<AsyncImageDownload>();
        if (m_Download) {
            m_Download.eventHandleDownloadFinish = EventHandleDownloadFinish;
        }

        // This subscription is removed in Handle_Common_UnInit. Without that, the VRPresenter
        // event would keep invoking this handler.
        VRPresenter.Instance.eHandleEvent2dTo3d += this.EHandleEvent2DTo3D;
        PlayInfo info = Snapshot.VideoInfo.mPlayInfo;
        if (info != null) {
            Snapshot.VideoInfo.mVideoID = info.id;
            Snapshot.VideoInfo.mCategory = info.category;
            Snapshot.VideoInfo.mVideoTitle = info.name;
            Snapshot.VideoInfo.mFtType = info.ftType;
        }
        // Applies the stored play/pause state and distance index to the button sprite and the
        // player scale. Passing no argument means no zoom report is sent.
        ShowPlayBtn();
        PlayerZoom();
    }

	public override void Handle_Common_Start () {
        this.m_defaultVideoType = (m_Module == ReportPlayerScene.MODULE.MODULE_VIDEO) ? "NORMAL_2D" : "FULL_2D";
        // onlyChange keeps this restore from switching scenes. The size is still zero here, so
        // OnReady repeats the call with real values. This must run before Load, because
        // GetVideoType reads the mVideoType set by ChangeShader.
        ChangeShader(PlayerPrefs.GetString("videotype", m_defaultVideoType), true);
		this.ShowFtPopupMenu (false);
		this.ShowEyePopupMenu (false);
        Load();
        DownloadDetail();
        ResetPos.NotifyReset();
	}

	public override void Handle_Common_OnEnable ()
	{
		ReportPlayerScene.ReportEnterScene();
	}

	public override void Handle_Common_OnDisable ()
	{
		// The finish report is flagged by whether the scene switcher is mid-switch.
		if(VRPresenter.Instance.mSceneSwitcher.IsSwitchingScene)
			ReportPlayerScene.ReportFinish(true);
		else 
			ReportPlayerScene.ReportFinish(false);
	}

	public override void Handle_Common_OnApplicationPause(bool pause) {
		// Going to the background is reported as finishing the scene, and coming back as entering
		// it again.
		if (pause) {
			ReportPlayerScene.ReportFinish(true);
		} else {
			ReportPlayerScene.ReportEnterScene();
		}
	}
	public override void Handle_Common_UnInit() {
		VRPresenter.Instance.eHandleEvent2dTo3d -= this.EHandleEvent2DTo3D;
		Snapshot.VideoInfo.Clear ();
	}
	
	/// <summary>
	/// The loop never ends by itself. It is started by name so that StopCoroutine("Timer") in
	/// OnReady, OnEnd and OnVideoError can stop it.
	/// </summary>
	IEnumerator Timer() {
        while(true) {
		    yield return new WaitForSeconds(1);
		    if (Snapshot.VideoInfo.mCurrentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.PREPARED ||
		    	Snapshot.VideoInfo.mCurrentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING ||
		    	Snapshot.VideoInfo.mCurrentState == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED) {
                if (m_Slider && Snapshot.VideoInfo.mDuration > 0) {
                	if (!Snapshot.VideoInfo.mDragging) {
		            	// The slider runs from 0 to 100. For example, position 30000 of duration
		            	// 120000 gives 25. The update is skipped while the user drags, so the
		            	// thumb is not pulled away from the finger.
		            	m_Slider.value = 100 * Snapshot.VideoInfo.mSeekPosition / Snapshot.VideoInfo.mDuration;
                	}
                	if (m_TimeText) { 
                        m_TimeText.text = FormatTime(Snapshot.VideoInfo.mSeekPosition, Snapshot.VideoInfo.mDuration);
                    }
                }
                // Local playback never shows buffering. Streams show it until GetSeekDone reports
                // true.
                if (Snapshot.VideoInfo.mPlayInfo.videoFrom == 1) { // local
                    ShowBufferingAnim(false);
                } else {
                    bool bDone = m_MediaPlayer.GetSeekDone();
                    if (!bDone) {
                        ShowBufferingAnim(true);
                    }
                    else {
                        ShowBufferingAnim(false);
                    }
                }
            }
        }
	}

	public void Update() {
	    Snapshot.VideoInfo.mCurrentState = m_MediaPlayer.GetCurrentState();
	    // While a seek is pending, the saved position is kept. This lets OnReady seek back to it
	    // after a reload, quality change or scene switch.
	    if (!Snapshot.VideoInfo.mNeedSeek) {
	    	Snapshot.VideoInfo.mSeekPosition = m_MediaPlayer.GetSeekPosition();
	    }
		Snapshot.VideoInfo.mDurationSeekPercent = m_MediaPlayer.GetCurrentSeekPercent();
		ReportPlayerScene.Update();
	}

	public void Play() {
		// After an offline event, playing reloads the source and seeks back to the last position.
		// Otherwise it only resumes the player.
		if (m_Offline) {
			Snapshot.VideoInfo.mNeedSeek = true;
			Load();
		} else {
			m_MediaPlayer.Play();
		}
		m_Offline = false;
		// mShowPlay false means the pause icon is shown, i.e. the video counts as playing.
		Snapshot.VideoInfo.mShowPlay = false;
		ShowPlayBtn();
	}	

	public void Pause() {
		m_MediaPlayer.Pause();
		Snapshot.VideoInfo.mShowPlay = true;
		ShowPlayBtn();
	}

	public void StatusPause() {
		// Pauses only a playing video, and records that this call paused it.
		if (Snapshot.VideoInfo.mShowPlay == false) {
			m_NeedPlay = true;
			Pause();
		}
	}

	public void StatusResume() {
		if (m_NeedPlay) {
			m_NeedPlay = false;
			Play();
		}
	}

	public void StatusSwitch (bool bCtrl=false) {
        // The toggle follows the icon: a shown play icon means the click plays, otherwise it
        // pauses.
        if (Snapshot.VideoInfo.mShowPlay) {
            Play();
            ReportPlayerScene.ReportClickPlay (bCtrl);
        } else {
            Pause ();
            ReportPlayerScene.ReportClickPause ();
        }
	}

	public void Exit() {
		// The video id is cleared before the home report is sent and the player is stopped.
		Snapshot.VideoInfo.mVideoID = 0;
		ReportPlayerScene.ReportClickHome ();
		m_MediaPlayer.Stop();
		VRPresenter.Instance.ShowVRSceneDefault();
	}

	public void Reset() {
		ReportPlayerScene.ReportClickReset ();
	}

	public void SelectShader(string videoType) {
		ChangeShader (videoType);
	}
	
	public void ChangeShader(string videoType, bool onlyChange=false) {
		Snapshot.VideoInfo.mVideoType = videoType;
		// Saving the type lets Start and OnReady restore it the next time a video opens.
		PlayerPrefs.SetString("videotype", videoType);
        bool change = true;	
		// True only when the type starts with "FULL". For example, "FULL_3D_LR" gives true and
		// "NORMAL_3D_LR" gives false.
		bool is3D = (videoType.IndexOf("FULL") == 0);
        // When not just restoring, choosing a type that belongs to the other module switches
        // scenes instead of re-shading. mNeedSeek is set so that Update stops overwriting the
        // saved position.
        if (!onlyChange) {
            if (m_Module == ReportPlayerScene.MODULE.MODULE_VIDEO) {
        		if (is3D) {
                    change = false;
        			Snapshot.VideoInfo.mNeedSeek = true;
                    VRPresenter.Instance.SwitchScence(SceneSwitcher.SceneEnum.En3DScene);
                }
        	}
        	else if (m_Module == ReportPlayerScene.MODULE.MODULE_360VIDEO) {
                if (!is3D) {
                    change = false;
                    Snapshot.VideoInfo.mNeedSeek = true;
                    VRPresenter.Instance.SwitchScence(SceneSwitcher.SceneEnum.EnIMaxScene);
                }
            }
		}
		// Every ChangeShader component gets the type and the current video size, which is zero
		// before OnReady.
		if (change && (m_ChangeShader.Length > 0)) {
			foreach (ChangeShader cs in m_ChangeShader) {
				cs.Change(videoType, m_Width, m_Height);
			}
		}
	}

	private void OnReady() {
		// The size must be read first, because the ChangeShader and VideoManagerZoom calls below
		// depend on it.
		m_Width = m_MediaPlayer.GetVideoWidth();
	    m_Height = m_MediaPlayer.GetVideoHeight();
	    ChangeShader(PlayerPrefs.GetString("videotype", this.m_defaultVideoType), true);
        VideoManagerZoom(PlayerPrefs.GetString("videotype", this.m_defaultVideoType));
		Snapshot.VideoInfo.mDuration = m_MediaPlayer.GetDuration();
		// Every volume call in this class passes the same argument, 3.
		Snapshot.VideoInfo.mMaxVolume = m_MediaPlayer.GetMaxVolume(3);
		
    	// A pending seek is applied only for a position above zero. The flag is then cleared so
    	// that Update tracks the position again, and the button is set to show pause.
    	if (Snapshot.VideoInfo.mNeedSeek) {
    		if (Snapshot.VideoInfo.mSeekPosition > 0) {
    			m_MediaPlayer.SeekTo(Snapshot.VideoInfo.mSeekPosition);
    		}
    		Snapshot.VideoInfo.mNeedSeek = false;
    		if (Snapshot.VideoInfo.mShowPlay) {
    			Snapshot.VideoInfo.mShowPlay = false;
    			ShowPlayBtn();
    		}
    	}
    	// Stopping before starting means repeated OnReady calls, such as after a quality reload,
    	// never leave two Timer loops running.
    	StopCoroutine ("Timer");
    	StartCoroutine ("Timer");
	}

	private void OnEnd()
	{
		// Ending the video stops the timer, refreshes the button, stops the player and returns to
		// the default VR scene.
		StopCoroutine ("Timer");
		ShowPlayBtn ();
		m_MediaPlayer.Stop ();
		VRPresenter.Instance.ShowVRSceneDefault ();
	}

	private void OnVideoError(MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCode, MediaPlayerCtrl.MEDIAPLAYER_ERROR errorCodeExtra)
	{
		// An error only stops Timer. The buffering indicator and the button keep whatever they
		// last showed.
		StopCoroutine ("Timer");
	}

	private void OnVideoFirstFrameReady()
	{
    }	


	public void OnBeginDrag() {
		Snapshot.VideoInfo.mDragging = true;
	}
		
	public void OnDrag() {
	}

	public void OnEndDrag() {
		Seek ();
		Snapshot.VideoInfo.mDragging = false;
	}

	/// <summary>
	/// A click that arrives during a drag is ignored, because OnEndDrag already seeks.
	/// </summary>
	public void OnHandleClick() {
		if (!Snapshot.VideoInfo.mDragging) {
			Seek ();
		}
	}


	public void OnBeginDragVolume() {
		Snapshot.VideoInfo.mDraggingVolume = true;
	}
		
	public void OnDragVolume() {
	}

	public void OnEndDragVolume() {
		Snapshot.VideoInfo.mDraggingVolume = false;		
		SetVolume ();
	}

	public void OnHandleClickVolume() {
		// A click during a volume drag is ignored, because OnEndDragVolume already applies the
		// volume.
		if (!Snapshot.VideoInfo.mDraggingVolume) {
			SetVolume ();
		}
	}

	public void OnClickFt1() {
		// Nothing happens when mFtType is empty, as Load sets for local files, or when this
		// quality is already playing. Otherwise the source reloads at the current position.
		if (Snapshot.VideoInfo.mFtType != string.Empty && Snapshot.VideoInfo.mFtType != m_ft1type) {
			Snapshot.VideoInfo.mNeedSeek = true;
			Load (m_ft1type);
			ReportPlayerScene.ReportClickFt (m_ft1type);
		}
	}

	public void OnClickFt2() {
		if (Snapshot.VideoInfo.mFtType != string.Empty && Snapshot.VideoInfo.mFtType != m_ft2type) {
			Snapshot.VideoInfo.mNeedSeek = true;
			Load (m_ft2type);
			ReportPlayerScene.ReportClickFt (m_ft2type);
		}
	}

	private void Seek() {
		if (m_Slider) {
			// The slider percentage is turned into a position and truncated. For example, duration
			// 120000 at slider 25 gives 30000.
			int sec = (int)(Snapshot.VideoInfo.mDuration*m_Slider.value/100);
			// The seek and the buffering indicator are skipped when the target equals the current
			// position, but the seek is still reported.
			if (sec != Snapshot.VideoInfo.mSeekPosition) {
				m_MediaPlayer.SeekTo(sec);
				ShowBufferingAnim(true);
			}
			ReportPlayerScene.ReportSeek (sec);
		}
	}

	private void SetVolume() {
		// Nothing is applied until OnReady has read a maximum volume above zero. For example,
		// slider 50 with maximum 15 gives (int)7.5, which is 7.
		if (m_SliderVolume && Snapshot.VideoInfo.mMaxVolume > 0) {
			m_MediaPlayer.SetVolume(3, (int)(m_SliderVolume.value*Snapshot.VideoInfo.mMaxVolume/100));
			ReportPlayerScene.ReportClickVolume ();
		}
	}

	private void ShowPlayBtn() {
		if (m_PlayStatusBtnArea) {
			BtnAnim2 btn = m_PlayStatusBtnArea.GetComponent<BtnAnim2>();
			// Both the resting sprite and the current sprite are set, so the button shows the
			// correct icon whether or not it is animating.
			if (Snapshot.VideoInfo.mShowPlay) {
				btn.m_spriteNormal = m_SpritePlay;
				btn.SetBtnSprite(m_SpritePlay);
			} else {
				btn.m_spriteNormal = m_SpritePause;
				btn.SetBtnSprite(m_SpritePause);
			}
		}
	}

	/// <summary>
	/// Turns milliseconds into "mm:ss/mm:ss". For example, 75000 and 3600000 give "01:15/60:00".
	/// Minutes are never carried into hours, so more than 99 minutes prints three digits.
	/// </summary>
	private string FormatTime(int current, int duration) {
		int min = current / 1000 / 60;
        int sec = current / 1000 % 60;

        int min1 = duration / 1000 / 60;
        int sec1 = duration / 1000 % 60;

        string msg = string.Format("{0:00}:{1:00}/{2:00}:{3:00}", min, sec, min1, sec1);

        return msg;
	}

	public void EHandleEvent2DTo3D(object sender, Event2DTo3D args) {
		// Local playback does not react to network events at all.
		if (m_LocalPlay) {
			return;
		}
		// Command 0 marks the player offline, pauses it if it was playing (remembering to resume)
		// and shows the offline alert.
		if (args.cmd == 0) {
			m_Offline = true;
			StatusPause();
			if (m_OfflineAlertArea) {
				m_OfflineAlertArea.SetActive(true);
			}

		} else if (args.cmd == 1) {
			m_NeedPlay = false;
			Pause();
			if (m_OfflineAlertArea) {
				m_OfflineAlertArea.SetActive(false);
			}
			if (m_NotWifiAlertArea) {
				m_NotWifiAlertArea.SetActive(true);
			}
		} else if (args.cmd == 2) {
			// Command 2 resumes only what command 0 paused. Because m_Offline is still set, Play
			// then reloads and seeks back.
			if (m_OfflineAlertArea) {
				m_OfflineAlertArea.SetActive(false);
			}
			StatusResume();
		}
	}

    private void Load(string type="") {
		PlayInfo info = Snapshot.VideoInfo.mPlayInfo;
		Dictionary<string, FtInfo> dicFtInfo = Snapshot.VideoInfo.mDicFtInfo;
		string url = string.Empty;
		// Remote qualities take priority. The local list is used only when Fts is null or empty.
		if (info != null) {
			// text
            if (m_NameText) { 
                m_NameText.text = info.name;
            }
            // url
			if (info.Fts != null && info.Fts.Length > 0) { // remote url
				if (dicFtInfo != null) {
					// With no type given, the current quality is reloaded.
					if (string.IsNullOrEmpty(type)) {
						type = Snapshot.VideoInfo.mFtType;
					}
					if (dicFtInfo.ContainsKey(type)) {
						FtInfo ftinfo = dicFtInfo[type];
						// playUrl is preferred over fullUrl. If both are empty, nothing loads and
						// mFtType keeps its old value.
						if (!string.IsNullOrEmpty(ftinfo.playUrl)) {
							url = ftinfo.playUrl;
						} else if (!string.IsNullOrEmpty(ftinfo.fullUrl)) {
							url = ftinfo.fullUrl;
						}
						if (url != string.Empty) {
							ShowBufferingAnim(true);
							m_MediaPlayer.SetDebug(VRPresenter.Instance.IsOfflineChannel());
							m_MediaPlayer.SetVideoName(Snapshot.VideoInfo.mVideoTitle);
							// The source type comes from mVideoType, so the player's projection
							// matches the shader type chosen earlier.
							m_MediaPlayer.m_SourceType = GetVideoType();
							m_MediaPlayer.SetAppKey("YOUR_APP_KEY");
							m_MediaPlayer.Load(url);
							// The quality is recorded only once a load call has been made. That
							// lets FtPopupMenuShow and OnClickFt1/OnClickFt2 compare against what
							// is actually playing.
							Snapshot.VideoInfo.mFtType = type;
							ShowFtPopupMenu(true);
						}
					}
				}
			} else if (info.Local != null && info.Local.Length > 0) { // local
				// Only the first local entry is used.
				LocalInfo localInfo = info.Local[0];
				if (!string.IsNullOrEmpty(localInfo.playUrl)) {
					url = localInfo.playUrl;
				}
				m_MediaPlayer.SetDebug(VRPresenter.Instance.IsOfflineChannel());
				m_MediaPlayer.SetVideoName(Snapshot.VideoInfo.mVideoTitle);
				m_MediaPlayer.m_SourceType = GetVideoType();
				m_MediaPlayer.SetAppKey("YOUR_APP_KEY");
				m_MediaPlayer.Load(url);
				m_LocalPlay = true;
				// An empty quality turns off the quality-click handlers for local files.
				Snapshot.VideoInfo.mFtType = string.Empty;
				ShowEyePopupMenu(true);
			}
		} else {
			// With no play info, nothing loads, but the quality menu is still shown.
			ShowFtPopupMenu(true);
		}
	}

	private void ShowBufferingAnim(bool bShow) {
		if (m_BufferingImage) {
			m_BufferingImage.SetActive(bShow);
		}
        // The buffering state is passed to ReportPlayerScene whether or not an indicator object is
        // assigned.
        ReportPlayerScene.ShowBufferingAnim(bShow);
	}

	private void ShowFtPopupMenu(bool bShow) {
		if (m_FtPopupMenu) {
			m_FtPopupMenu.SetActive(bShow);
		}
	}

	private void ShowEyePopupMenu(bool bShow) {
		if (m_EyePopupMenu) {
			m_EyePopupMenu.SetActive(bShow);
		}
	}

	private void DownloadDetail() {
		PlayInfo info = Snapshot.VideoInfo.mPlayInfo;
		if (info != null) {
			string[] bigThumbnails = info.bigThumbnails;
			// Only the first big thumbnail is fetched, tagged 0. The result arrives in
			// EventHandleDownloadFinish.
			if (bigThumbnails != null && bigThumbnails.Length > 0) {
				string[] urls = new string[1];
				Int32[] customs = new Int32[1];
				urls[0] = bigThumbnails[0];
				customs[0] = 0;
				if (m_Download) {
					m_Download.Load (urls, customs);
				}
			}
		}
	}

	private void ShowDetail(bool bShow) {
		if (m_DetailImage) {
			m_DetailImage.SetActive(bShow);
		}
	}

	public void EventHandleDownloadFinish(Int32 custom, bool isDone, Texture2D texture, string error) {
		// A failed download leaves the detail image hidden. The tag and the error text are not
		// used.
		if (isDone) {
			if (m_DetailImage) {
				m_DetailImage.GetComponent<MeshRenderer>().material.mainTexture = texture;
			}
			ShowDetail(true);
		}
	}
	
	public void FtPopupMenuShow() {
		if (m_FtPopupMenu) {
			PopupMenu menu = m_FtPopupMenu.GetComponent<PopupMenu>();
			// Entry 1 is selected only for the second quality. The first quality and any other
			// value select entry 0.
			if (Snapshot.VideoInfo.mFtType == m_ft1type) {
				menu.SetSelected(0);
			} else if (Snapshot.VideoInfo.mFtType == m_ft2type) {
				menu.SetSelected(1);
			} else {
				menu.SetSelected(0);			
			}
			// Entries for qualities this video lacks are disabled here. Nothing in this method
			// enables them again.
			if (!Snapshot.VideoInfo.HasFtType(m_ft1type)) {
				menu.SetDisabled(0, true);
			}
			if (!Snapshot.VideoInfo.HasFtType(m_ft2type)) {
				menu.SetDisabled(1, true);
			}
		}
	}

	public void EyePopupMenuShow() {
		if (m_EyePopupMenu) {
			PopupMenu menu = m_EyePopupMenu.GetComponent<PopupMenu>();
			// The entry order matches GetVideoType's list. An unrecognised type leaves the
			// selection as it was.
			if (Snapshot.VideoInfo.mVideoType == "NORMAL_2D") {
				menu.SetSelected(0);
			} else if (Snapshot.VideoInfo.mVideoType == "NORMAL_3D_LR") {
				menu.SetSelected(1);
			} else if (Snapshot.VideoInfo.mVideoType == "NORMAL_3D_TB") {
				menu.SetSelected(2);
			} else if (Snapshot.VideoInfo.mVideoType == "FULL_2D") {
				menu.SetSelected(3);
			} else if (Snapshot.VideoInfo.mVideoType == "FULL_3D_LR") {
				menu.SetSelected(4);
			} else if (Snapshot.VideoInfo.mVideoType == "FULL_3D_TB") {
				menu.SetSelected(5);
			}
		}
	}

	public void VolumePopupMenuShow() {
		if (m_SliderVolume) {
			int volume = m_MediaPlayer.GetVolume(3);
			// Integer percentage of the maximum volume, e.g. volume 7 of 15 gives 700/15 = 46. The
			// slider is left alone while it is being dragged.
			if (Snapshot.VideoInfo.mMaxVolume > 0 && !Snapshot.VideoInfo.mDraggingVolume) {
				m_SliderVolume.value = volume * 100 / Snapshot.VideoInfo.mMaxVolume;
			}
		}
	}

    public void VideoManagerZoom(string videoType) {
        float WIDTH = 6.4f;
        float HEIGHT = 3.6f;
        int realWidth = m_Width;
        int realHeight = m_Height;
        // Side-by-side frames halve the width and top-bottom frames halve the height before the
        // aspect ratio is taken.
        if (videoType == "NORMAL_3D_LR") {
            realWidth = m_Width / 2;
        } else if (videoType == "NORMAL_3D_TB") {
            realHeight = m_Height / 2;
        }
        if (realWidth != 0 && realHeight != 0) {
            // Width stays 6.4 and height follows the aspect ratio. For example, a 3840x1080
            // "NORMAL_3D_LR" frame becomes 1920x1080, giving height 6.4*1080/1920 = 3.6.
            HEIGHT = realHeight * WIDTH / realWidth;
            if (m_VideoManager) {
                m_VideoManager.transform.localScale = new Vector3(WIDTH, HEIGHT, 1f);
                ResetPos.NotifyReset();
                LookAtCamera.NotifyReset();
            }
        }
    }

	public void PlayerZoom(bool report=false) {
        int index = Snapshot.CommonInfo.mDistanceIndex;
		// Reporting calls also step the index. The modulo cycles it through 0, 1 and 2, so index 2
		// steps to 3 % 3 = 0.
		index = report ? ++index : index;
		index = index % 3;
		if (m_Player) {
            Single zoomVal = 1f;
            Sprite zoomSprite = null;
            switch (index) {
                case 0:
                    zoomVal = 1f;
                    zoomSprite = m_SpriteX1;
                    break;
                case 1:
                    zoomVal = 1.3f;
                    zoomSprite = m_SpriteX2;
                    break;
                case 2:
                    zoomVal = 1.6f;
                    zoomSprite = m_SpriteX3;
                    break;
            }
            m_Player.transform.localScale = new Vector3(zoomVal, zoomVal, 1f);
            m_PlayZoomBtnArea.GetComponent<BtnAnim2>().SetSpriteNormal(zoomSprite);
            // The index is stored in Snapshot and in preference slot 0, so the next Init applies
            // the same zoom.
            Snapshot.CommonInfo.mDistanceIndex = index;
			PresenterCall2D.setPreferenceSettingData(0, index.ToString());
			ResetPos.NotifyReset();
			if (report) {
				ReportPlayerScene.ReportClickPlayerZoom(index);
			}
		}
	}

	private MediaPlayerCtrl.SOURCE_TYPE GetVideoType()
	{
		// Unrecognised type strings fall back to flat 2D. The "FULL" types map to the panoramic
		// source types.
		MediaPlayerCtrl.SOURCE_TYPE type = MediaPlayerCtrl.SOURCE_TYPE.SOURCE_TYPE_NORMAL_2D;
		if (Snapshot.VideoInfo.mVideoType == "NORMAL_2D") {
			type = MediaPlayerCtrl.SOURCE_TYPE.SOURCE_TYPE_NORMAL_2D;
		} else if (Snapshot.VideoInfo.mVideoType == "NORMAL_3D_LR") {
			type = MediaPlayerCtrl.SOURCE_TYPE.SOURCE_TYPE_NORMAL_3D_LR;
		} else if (Snapshot.VideoInfo.mVideoType == "NORMAL_3D_TB") {
			type = MediaPlayerCtrl.SOURCE_TYPE.SOURCE_TYPE_NORMAL_3D_TB;
		} else if (Snapshot.VideoInfo.mVideoType == "FULL_2D") {
			type = MediaPlayerCtrl.SOURCE_TYPE.SOURCE_TYPE_PANO_2D;
		} else if (Snapshot.VideoInfo.mVideoType == "FULL_3D_LR") {
			type = MediaPlayerCtrl.SOURCE_TYPE.SOURCE_TYPE_PANO_3D_LR;
		} else if (Snapshot.VideoInfo.mVideoType == "FULL_3D_TB") {
			type = MediaPlayerCtrl.SOURCE_TYPE.SOURCE_TYPE_PANO_3D_TB;
		}
		return type;
	}

    /// <summary>
    /// These apply a scale or depth directly. The result is not saved, ResetPos is not notified,
    /// and the position also puts x and y back to zero.
    /// </summary>
    public void TestPlayerZoom(float zoomVal) {
        if (m_Player) {
            m_Player.transform.localScale = new Vector3(zoomVal, zoomVal, 1f);
        }
    }

    public void TestPlayerZ(float zVal) {
        if (m_Player) {
            m_Player.transform.localPosition = new Vector3(0f, 0f, zVal);
        }
    }
}
