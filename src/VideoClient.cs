/*
 * Links Unity-side code to an XBaseViewPlugin through two client classes. Each constructor
 * registers its instance with the plugin and attaches the handlers it is given to private events.
 * Each On* method wraps its argument in a WebModuleArgs and raises the matching event, and does
 * nothing when no handler is attached. XBaseVideoClient also passes playback commands to the same
 * plugin and returns fallback values when it holds none. Reset removes all handlers, and the
 * finalizer calls it.
 */
using System;
using UnityEngine;

public class XBaseUIClient 
{
	private XBaseViewPlugin mXBaseView;
	#region Constructor

	public XBaseUIClient(XBaseViewPlugin xbaseView,
						 EventHandler<WebModuleArgs> handlePageLoadStarted,
						 EventHandler<WebModuleArgs> handlePageLoadStopped,
						 EventHandler<WebModuleArgs> handleTitleReceived,
						 EventHandler<WebModuleArgs> handleUrlChanged,
						 EventHandler<WebModuleArgs> handleIconReceived)
	{
		
		mXBaseView = xbaseView;
		// Registers with the plugin before any handler is attached; xbaseView is not null-checked,
		// so a null argument throws here.
		mXBaseView.SetXBaseUIClient(this);

		// Adding a null delegate leaves an event unchanged, so any handler argument may be null
		// and that callback is then ignored.
		this.eHandlePageLoadStarted += handlePageLoadStarted;
		this.eHandlePageLoadStopped += handlePageLoadStopped;
		this.eHandleTitleReceived += handleTitleReceived;
		this.eHandleUrlChanged += handleUrlChanged;
		this.eHandleIconReceived += handleIconReceived;
	}

	private event EventHandler<WebModuleArgs> eHandlePageLoadStarted;
	private event EventHandler<WebModuleArgs> eHandlePageLoadStopped;
	private event EventHandler<WebModuleArgs> eHandleTitleReceived;
	private event EventHandler<WebModuleArgs> eHandleUrlChanged;
	private event EventHandler<WebModuleArgs> eHandleIconReceived;

	/// <summary>
	/// The finalizer only clears handler references; it never unregisters this instance from the
	/// plugin.
	/// </summary>
	~XBaseUIClient()
	{
		Reset();
	}

	/// <summary>
	/// After Reset every On* call becomes a no-op, but the plugin link remains, so incoming
	/// callbacks are received and dropped.
	/// </summary>
	public void Reset()
	{
    	eHandlePageLoadStarted = null;
    	eHandlePageLoadStopped = null;
    	eHandleTitleReceived = null;
    	eHandleUrlChanged = null;
    	eHandleIconReceived = null;
	}
	#endregion

	#region Client Delegates

	public void OnPageLoadStarted(String url)
	{
		// The null check skips building arguments when nothing is subscribed; for example, if
		// handleTitleReceived was null, OnTitleReceived("Home") returns with no effect.
		if (this.eHandlePageLoadStarted != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			e.data = url;

			this.eHandlePageLoadStarted(this, e);
		}
	}

	public void OnPageLoadStopped(String url)
	{
		if (this.eHandlePageLoadStopped != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			e.data = url;

			this.eHandlePageLoadStopped(this, e);
		}
	}
	public void OnTitleReceived(String title)
	{
		if (this.eHandleTitleReceived != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			e.data = title;

			this.eHandleTitleReceived(this, e);
		}
	}

	public void OnUrlChanged(String url)
	{
		if (this.eHandleUrlChanged != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			e.data = url;

			this.eHandleUrlChanged(this, e);
		}
	}

	public void OnIconReceived(String url)
	{
		if (this.eHandleIconReceived != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			e.data = url;

			this.eHandleIconReceived(this, e);
		}
	}

	#endregion
}

public class XBaseVideoClient 
{
	private XBaseViewPlugin m_XBaseView;
	#region Constructor

	public XBaseVideoClient(XBaseViewPlugin xbaseView,
							EventHandler<WebModuleArgs> handleSniffWebInfo,
							EventHandler<WebModuleArgs> handleEnterVRMode,
							EventHandler<WebModuleArgs> handleExitVRMode,
							EventHandler<WebModuleArgs> handleVideoPrepared,
							EventHandler<WebModuleArgs> handleVideoCompletion,
		                    EventHandler<WebModuleArgs> handleVideoError,
		                    EventHandler<WebModuleArgs> handleVideoStarted,
							EventHandler<WebModuleArgs> handleVideoPaused)
	{
		m_XBaseView = xbaseView;
		// Same registration order as the UI client: the plugin learns of this client before its
		// handlers are added.
		m_XBaseView.SetXBaseVideoClient(this);

		this.eHandleSniffWebInfo += handleSniffWebInfo;
		this.eHandleEnterVRMode += handleEnterVRMode;
		this.eHandleExitVRMode += handleExitVRMode;
		this.eHandleVideoPrepared += handleVideoPrepared;
		this.eHandleVideoCompletion += handleVideoCompletion;
		this.eHandleVideoError += handleVideoError;
		this.eHandleVideoStarted += handleVideoStarted;
		this.eHandleVideoPaused += handleVideoPaused;
	}

	private event EventHandler<WebModuleArgs> eHandleSniffWebInfo;
	private event EventHandler<WebModuleArgs> eHandleEnterVRMode;
	private event EventHandler<WebModuleArgs> eHandleExitVRMode;
	private event EventHandler<WebModuleArgs> eHandleVideoPrepared;
	private event EventHandler<WebModuleArgs> eHandleVideoCompletion;
	private event EventHandler<WebModuleArgs> eHandleVideoError;
	private event EventHandler<WebModuleArgs> eHandleVideoStarted;
	private event EventHandler<WebModuleArgs> eHandleVideoPaused;

	~XBaseVideoClient()
	{
		Reset();
	}

	/// <summary>
	/// Only handlers are cleared; m_XBaseView and mIsPlaying are kept, so commands still reach the
	/// plugin and getIsPlaying keeps its last value.
	/// </summary>
	public void Reset()
	{
    	eHandleSniffWebInfo = null;
    	eHandleEnterVRMode = null;
    	eHandleExitVRMode = null;
    	eHandleVideoPrepared = null;
    	eHandleVideoCompletion = null;
    	eHandleVideoError = null;
		eHandleVideoStarted = null;
	    eHandleVideoPaused = null;
	}
	#endregion

	#region Client Methods

	public void EnterVRMode()
	{
		// Each command is skipped without error when no plugin reference is held.
		if(m_XBaseView != null)
		{
			m_XBaseView.EnterVRMode();
		}
	}

	public void ExitVRMode()
	{
		if(m_XBaseView != null)
		{
			m_XBaseView.ExitVRMode();
		}
	}

	public void PauseVideo() 
	{
		if(m_XBaseView != null)
		{
			m_XBaseView.PauseVideo();
		}
	}

	public void StartVideo() 
	{
		if(m_XBaseView != null)
		{
			m_XBaseView.StartVideo();
		}
	}

	public void SetMediaVolume(double vol)
	{
		if(m_XBaseView != null)
		{
			m_XBaseView.SetVideoVolume(vol);
		}
	}

	/// <summary>
	/// Queries the plugin on every call, unlike getIsPlaying, which returns the flag cached from
	/// OnVideoStarted and OnVideoPaused.
	/// </summary>
	public bool IsPlaying()
	{
		bool result = false;
		if(m_XBaseView != null)
		{
			result = m_XBaseView.IsVideoPlaying();
		}

		return result;
	}

	public int GetDuration()
	{
		// -1 signals that no plugin was available, which keeps it apart from a real duration of 0;
		// any other value comes unchanged from GetVideoDuration.
		int duration = -1;
		if(m_XBaseView != null)
		{
			duration = m_XBaseView.GetVideoDuration();
		}

		return duration;
	}

	public int GetCurrentPosition()
	{
		int position = -1;
		if(m_XBaseView != null)
		{
			position = m_XBaseView.GetVideoCurrentPosition();
		}

		return position;
	}

	public void SeekTo(int msec)
	{
		// msec is passed through unchanged, with no clamping against GetDuration or zero.
		if(m_XBaseView != null)
		{
			m_XBaseView.SeekVideoTo(msec);
		}
	}

	#endregion

	#region Client Delegates

	public void OnSniffWebInfo(String webInfoJson)
	{
		if (this.eHandleSniffWebInfo != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			e.data = webInfoJson;

			this.eHandleSniffWebInfo(this, e);
		}
	}
	public void OnEnterVRMode()
	{
		if (this.eHandleEnterVRMode != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			// Events without a payload still get an args object with data set to an empty string
			// rather than null.
			e.data = string.Empty;

			this.eHandleEnterVRMode(this, e);
		}
	}

	public void OnExitVRMode()
	{
		if (this.eHandleExitVRMode != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			e.data = string.Empty;

			this.eHandleExitVRMode(this, e);
		}
	}

	public void OnVideoPrepared()
	{
		if (this.eHandleVideoPrepared != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			e.data = string.Empty;

			this.eHandleVideoPrepared(this, e);
		}
	}

	public void OnVideoCompletion()
	{
		if (this.eHandleVideoCompletion != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			e.data = string.Empty;

			this.eHandleVideoCompletion(this, e);
		}
	}

	public void OnVideoError(int errorCode)
	{
		if (this.eHandleVideoError != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			// The error code is sent as decimal text; for example, errorCode -1004 arrives as data
			// "-1004".
			e.data = errorCode.ToString();

			this.eHandleVideoError(this, e);
		}
	}

	public void OnVideoStarted()
	{
		// The cached flag is set before the subscriber check, so it follows playback state even
		// when no handler is attached.
		setIsPlaying(true);
		if (this.eHandleVideoStarted != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			e.data = string.Empty;

			this.eHandleVideoStarted(this, e);
		}
	}
	
	public void OnVideoPaused()
	{
		setIsPlaying(false);

		if (this.eHandleVideoPaused != null)
		{
			WebModuleArgs e = new WebModuleArgs();
			e.data = string.Empty;

			this.eHandleVideoPaused(this, e);
		}
	}

	/// <summary>
	/// Only OnVideoStarted and OnVideoPaused change this flag; OnVideoCompletion and OnVideoError
	/// leave it alone, so it can still read true after playback has finished.
	/// </summary>
	private bool mIsPlaying = false;
	private void setIsPlaying(bool isPlaying)
	{
		mIsPlaying = isPlaying;
	}

	public bool getIsPlaying()
	{
		return mIsPlaying;
	}
	#endregion
}
