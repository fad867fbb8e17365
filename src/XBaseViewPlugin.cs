using System;
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Contain all xbaseview's Events,callback etc.
/// </summary>
public class XBaseViewPlugin : MonoBehaviour
{

	private XBaseVideoClient mXBaseVideoClient;
	private XBaseUIClient mXBaseUIClient;
	private EventHandler<WebModuleArgs> eHandleHoverEnterWebItem;
	private EventHandler<WebModuleArgs> eHandleHoverExitWebItem;
	private EventHandler<WebModuleArgs> triggerVoiceControl;

	
	private string mXBaseViewName = "XBaseViewPlugin";
	private GameObject mObjResize;
	private Texture2D mWebContentsTexture;
	private AndroidJavaObject mXBasePluginJavaObject;
	
	
	private bool mIsObjectResize = true;
	
	private bool mIsPlayingBefore;
	
	private int mDisplayWidth;
	private int mDisplayHeight;

	private bool mIsXBaseViewPluginInitialized = false;
	
	
	void Start ()
	{
		name = mXBaseViewName;
	}

	void Update ()
	{
		if (mIsObjectResize ) {
			mIsObjectResize = false;
			if (null != mObjResize) {

				
				float fPctRatio = mDisplayHeight / (float)mDisplayWidth;
				
				mObjResize.transform.localScale	= new Vector3 (mObjResize.transform.localScale.x, mObjResize.transform.localScale.x * fPctRatio, mObjResize.transform.localScale.z);
				
			}
		}
		
		UpdateWebTexture ();
		
	}
	
	
	private void UpdateWebTexture ()
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("updateWebContentsTexture");
		}
	}
	
	void OnApplicationPause (bool bPause)
	{
	}

	void OnDestroy ()
	{	
		//上报上一次web页面的停留时间
		GetLastPageDwellTime();
		Destroy ();
		mIsXBaseViewPluginInitialized = false;
	}
	

	private void Destroy ()
	{
		if (null != mWebContentsTexture) {
			Destroy (mWebContentsTexture);
		}
		
		if (CheckIfAndroid () && null != mXBasePluginJavaObject) {

			mXBasePluginJavaObject.Call ("destroy");
		}
	}
	

	private bool CheckIfAndroid ()
	{
		bool bIfIsAndroid;
		#if UNITY_ANDROID
		bIfIsAndroid = true;
		#else
		bIfIsAndroid = false;
		#endif
		return bIfIsAndroid;
	}

	/// <summary>
	/// Initialize plugin.
	/// </summary>
	/// <param name="iDisplayWidth">width of xbase display-area. </param>
	/// <param name="iDisplayHeight">height of xbase display-area. </param>
	/// <param name="xbaseInjectJSFilePath">path of xbase inject-Javascript configuration file on current device. </param>
	/// <param name="xbaseConfigFilePath">path of xbase configuration file on current device. </param>
	public void Initialize (int iDisplayWidth, int iDisplayHeight, String xbaseInjectJSFilePath, String xbaseConfigFilePath)
	{
		if (mIsXBaseViewPluginInitialized == true) {
			return;
		}

		//Create mWebContentsTexture
		mWebContentsTexture = new Texture2D (iDisplayWidth, iDisplayHeight, TextureFormat.ARGB32, false);
		mWebContentsTexture.filterMode = FilterMode.Bilinear;
		mWebContentsTexture.wrapMode = TextureWrapMode.Clamp;
		

		// Create android plugin instance.
		mXBasePluginJavaObject = new AndroidJavaObject ("com.baidu.bbs.unityplugin.XBaseViewU3DPlugin");		
		

		if (CheckIfAndroid ()) {
			AndroidJavaClass cls = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentAcitivityInstance = cls.GetStatic<AndroidJavaObject> ("currentActivity");
			try {
				mXBasePluginJavaObject.Call ("initialize", currentAcitivityInstance,
					mWebContentsTexture.GetNativeTextureID (), Screen.width, Screen.height, iDisplayWidth, iDisplayHeight,
					xbaseInjectJSFilePath, xbaseConfigFilePath, mXBaseViewName);
					
				mDisplayWidth = iDisplayWidth;
				mDisplayHeight = iDisplayHeight;
				mIsXBaseViewPluginInitialized = true;

			} catch (Exception e) {
				Debug.LogException (e);
			}
		}

				
	}

	/// <summary>
	/// Sets the video client.
	/// If set, onVideoPlay, onPlay, onCompletion, onError, onPaused
	/// will be invoked correspondingly when video activity occurs.
	/// </summary>
	/// <param name="xbaseVideoClient">Object which extend class XbaseVideoClient.</param>
	public void SetXBaseVideoClient (XBaseVideoClient xbaseVideoClient)
	{
		mXBaseVideoClient = xbaseVideoClient;		
	}

	/// <summary>
	/// Sets the UI client.
	/// If set, onTitleReceived onPageLoadStarted etc  
	/// will be invoked correspondingly when page activity occurs.
	/// </summary>
	/// <param name="xbaseUIClient">Object which extend class XBaseUIClient.</param>
	public void SetXBaseUIClient (XBaseUIClient xbaseUIClient)
	{
		mXBaseUIClient = xbaseUIClient;
	}

	/// <summary>
	/// Add hover state observer which receive WebModuleArgs if hover in or hover out web element.
	/// </summary>
	/// <param name="handleHoverEnterWebItem">Object which  implement EventHandler<WebModuleArgs>.</param>
	/// <param name="handleHoverExitWebItem">Object which  implement EventHandler<WebModuleArgs>.</param>
	public void AddHoverStateObserver (EventHandler<WebModuleArgs> handleHoverEnterWebItem,
	                                   EventHandler<WebModuleArgs> handleHoverExitWebItem)
	{
		if (null != handleHoverEnterWebItem) {
			this.eHandleHoverEnterWebItem += handleHoverEnterWebItem;
		}
		
		if (null != handleHoverExitWebItem) {
			this.eHandleHoverExitWebItem += handleHoverExitWebItem;
		}
	}

	/// <summary>
	/// Remove handleHoverEnterWebItem,handleHoverExitWebItem.
	/// </summary>
	public void RemoveHoverStateObserver (EventHandler<WebModuleArgs> handleHoverEnterWebItem,
	                                      EventHandler<WebModuleArgs> handleHoverExitWebItem)
	{
		if (null != handleHoverEnterWebItem) {
			this.eHandleHoverEnterWebItem -= handleHoverEnterWebItem;
		}
		
		if (null != handleHoverExitWebItem) {
			this.eHandleHoverExitWebItem -= handleHoverExitWebItem;
		}
	}


	/// <summary>
	/// Add voice control trigger observer.
	/// </summary>
	/// <param name="triggerVoiceControl">Trigger voice control.</param>
	public void AddVoiceControlTriggerObserver (EventHandler<WebModuleArgs> triggerVoiceControl)
	{
		if (null != triggerVoiceControl) {
			this.triggerVoiceControl += triggerVoiceControl;
		}
	}

	/// <summary>
	/// Remove voice control trigger observer.
	/// </summary>
	/// <param name="triggerVoiceControl">Trigger voice control.</param>
	public void RemoveVoiceControlTriggerObserver (EventHandler<WebModuleArgs> triggerVoiceControl)
	{
		if (null != triggerVoiceControl) {
			this.triggerVoiceControl -= triggerVoiceControl;
		}
	}

	/// <summary>
	/// Set object which should be resized when web-page(in XbaseView) has been loaded.
	/// </summary>
	/// <param name="resizeObject">Object which will be resized.</param>
	public void SetResizeObject (ref GameObject resizeObject)
	{
		this.mObjResize = resizeObject;
		this.mIsObjectResize = true;
	}

	/// <summary>
	/// Gets xbase-display-area width.
	/// </summary>
	/// <returns>xbase-display-area width./</returns>
	public int GetDisplayWidth ()
	{
		return mDisplayWidth;
	}

	/// <summary>
	/// Gets xbase-display-area height.
	/// </summary>
	/// <returns>xbase-display-area height./</returns>
	public int GetDisplayHeight ()
	{
		return mDisplayHeight;
	}

	public bool CanScrollUp ()
	{
		bool bCanScrollUp = false;
		if (CheckIfAndroid ()) {
			bCanScrollUp = mXBasePluginJavaObject.Call<bool> ("canScrollUp");
		}
		return bCanScrollUp;
	}
	
	public bool CanScrollDown ()
	{
		bool bCanScrollDown = false;
		if (CheckIfAndroid ()) {
			bCanScrollDown = mXBasePluginJavaObject.Call<bool> ("canScrollDown");
		}
		return bCanScrollDown;
	}

	//获取上一次我们上报上一次web页面停留时间(dwell time)
	private void GetLastPageDwellTime(){
		string reportJonResultFormat = null; 
		
		if(CheckIfAndroid () && mXBasePluginJavaObject != null) {
			reportJonResultFormat = mXBasePluginJavaObject.Call<string>("getLastPageDwellTime");
		}

		//调用上报DWELL TIME 报告
		SumitReportData(reportJonResultFormat);
	}

	/// <summary>
	/// The method is used to load web-page in XbaseView.
	/// If success all clients add into applications(I.e: XBaseVideoClient,XBaseUIClient) 
	/// will receive messages correspondingly.
	/// </summary>
	/// <param name="strUrl">Url of web-page to be load.</param>
	public void Load (string strUrl)
	{
		String strProcessedUrl = strUrl.Trim ();
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("load", strProcessedUrl);
		}
	}
	
	public void GoBack ()
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("goBack");
		}
	}
	
	public void GoForward ()
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("goForward");
		}
	}
	
	public void Refresh ()
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("refresh");
		}
	}

	/// <summary>
	/// Sets whether enable web-interact.
	/// </summary>
	/// <param name="enableInteract">If set to <c>true</c> enable web interact.</param>
	public void SetWhetherEnableWebInteract (bool enableInteract)
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("setWhetherEnableWebInteract", enableInteract);
		}
	}

	/// <summary>
	/// Sets whether gaze enter/exit on web-page.
	/// </summary>
	/// <param name="enter">If set to <c>true</c> gaze enter on web-page.</param>
	public void SetGazeEnterExitWebPage (float fX, float fY, bool enter)
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("setGazeEnterLeaveWebPage", fX, fY, enter);
		}
	}
	
	/// <summary>
	/// Click on the location specified by fX and fY.
	/// </summary>
	/// <param name="fX">Specify position.</param>
	/// <param name="fY">Specify position.</param>
	public void ClickEvent (float fX, float fY)
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("clickEvent", fX, fY);
		}
	}
	
	/// <summary>
	/// Trigger mouse-wheel event on the location specified by fX and fY.
	/// e.g. Zoom in及Zoom out.
	/// </summary>
	/// <param name="fX">F x.</param>
	/// <param name="fY">F y.</param>
	public void GenericMotionEvent (float fX, float fY)
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("genericMotionEvent", fX, fY);
		}
	}
	
	/// <summary>
	/// Page up  with length pixels.
	/// </summary>
	/// <param name="length">webpage will scroll length pixels.</param>
	public void PageUp (float length)
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("pageUp", length);
		}
	}

	/// <summary>
	/// Page down with length pixels.
	/// </summary>
	/// <param name="length">webpage will scroll length pixels.</param>
	public void PageDown (float length)
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("pageDown", length);
		}
	}
	
	public void ZoomBy (float delta)
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("zoomBy", delta);
		}
	}

	public void ScrollBy (float length)
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("scrollBy", length);
		}
	}

	/// <summary>
	/// If displayarea's width and height are changed, 
	/// this method can be used to reset them.
	/// </summary>
	public void SetDisplayAreaSize (int width, int height)
	{
		if(width==mDisplayWidth && height==mDisplayHeight){
			return;
		}
		mDisplayWidth = width;
		mDisplayHeight = height;
		
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("setDisplayAreaSize", width, height);
		}
	}
	
	
	public void SuspendMediaSession ()
	{
		if (mXBaseVideoClient != null && CheckIfAndroid ()) {
			mIsPlayingBefore = mXBaseVideoClient.getIsPlaying ();
			mXBasePluginJavaObject.Call ("pauseVideo");
		}
	}

	public void ResumeMediaSession ()
	{
		if (CheckIfAndroid () && mIsPlayingBefore) {
			mXBasePluginJavaObject.Call ("startVideo");
		}
	}

	public void EnterVRMode ()
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("enterVRMode");
		}
	}


	public void ExitVRMode ()
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("exitVRMode");
		}
	}

	/// <summary>
	/// Enables the high light.
	/// </summary>
	public void EnableHighLight ()
	{
		if (CheckIfAndroid()) {
			mXBasePluginJavaObject.Call("enableHighLight");
		}
	}

	/// <summary>
	/// Disables the high light.
	/// </summary>
	public void DisableHighLight ()
	{
		if (CheckIfAndroid ()) {
			mXBasePluginJavaObject.Call ("disableHighLight");
		}
	}

	/// <summary>
	/// Pauses the video.
	/// </summary>
	public void PauseVideo ()
	{
		if (CheckIfAndroid()) {
			mXBasePluginJavaObject.Call("pauseVideo");
		}
	}

	/// <summary>
	/// Starts/Resume the video.
	/// </summary>
	public void StartVideo ()
	{
		if (CheckIfAndroid()) {
			mXBasePluginJavaObject.Call("startVideo");
		}
	}

	/// <summary>
	/// Sets the volume.
	/// </summary>
	/// <param name="vol">volume should be 0.0 to 1.0.</param>
	public void SetVideoVolume(double vol){
		if (CheckIfAndroid()) {
			mXBasePluginJavaObject.Call("setVideoVolume", vol);
		}
	}
	
	/// <summary>
	/// Determines whether this video is playing.
	/// </summary>
	/// <returns><c>true</c> if this video is playing; otherwise, <c>false</c>.</returns> 
	public bool IsVideoPlaying()
	{
		bool isPlaying = false;
		if (CheckIfAndroid()) {
			isPlaying = mXBasePluginJavaObject.Call<bool>("isVideoPlaying");
		}
		return isPlaying;
	}

	/// <summary>
	/// Gets the duration of current video-resource.
	/// </summary>
	/// <returns>The video duration.</returns>
	public int GetVideoDuration(){
		int duration = -1;
		if (CheckIfAndroid()) {
			duration = mXBasePluginJavaObject.Call<int>("getVideoDuration");
		}
		return duration;
	}

	/// <summary>
	/// Gets the video current position.
	/// </summary>
	/// <returns>The position of current video.</returns>
	public int GetVideoCurrentPosition(){
		int currPosition = -1;
		if (CheckIfAndroid()) {
			currPosition = mXBasePluginJavaObject.Call<int>("getVideoCurrentPosition");
		}
		return currPosition;
	}
	
	/// <summary>
	/// Seeks video to the specify position with msec.
	/// </summary>
	/// <param name="msec">Mse.</param>
	public void SeekVideoTo(int msec){
		if (CheckIfAndroid()) {
			mXBasePluginJavaObject.Call("seekVideoTo", msec);
		}
	}
	

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnHoverEnterWebElement (string info)
	{
		if (null != eHandleHoverEnterWebItem) {

			WebModuleArgs args = new WebModuleArgs ();
			args.data = info;
			
			eHandleHoverEnterWebItem (this, args);
		}
	}
	
	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnHoverExitWebElement (string info)
	{
		if (null != eHandleHoverExitWebItem) {
			
			WebModuleArgs args = new WebModuleArgs ();
			args.data = info;
			
			eHandleHoverExitWebItem (this, args);
		}
		
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void TriggerHeiChaVoiceControl(string info)
	{
		if (null != triggerVoiceControl) {
			
			WebModuleArgs args = new WebModuleArgs ();
			args.data = info;
			
			triggerVoiceControl (this, args);
		}
	}


	//-----XBaseView直接处理上报逻辑--------//
	public void SumitReportData(string jsonFormatData){
		if(jsonFormatData == null){//无效数据，不用上报
			return;
		}	

		try{

			JsonData reportJonData = JsonMapper.ToObject(jsonFormatData);				
			IDictionary dict = reportJonData as IDictionary;
			if (null!=dict && reportJonData != null && dict.Contains("type")) {
				string reportType = dict ["type"].ToString();
				switch (reportType) {
				case "pageVisitInfo":
					{
						ReportPageVisitInfo(reportJonData);
						break;
					}	
				
				case "loadErrorInfo":{
						ReportLoadErrorInfo(reportJonData);
						break;
					}

				case "pageDwellTime":{
						ReportPageDwellTime(reportJonData);
						break;
					}
				}
			}
		
		}catch(Exception){
		}
		
	}
	
	//查询加载信息,视为unity查询界面
	private void ReportPageVisitInfo(JsonData reportJsonData){
		
		try{

			IDictionary dict = reportJsonData as IDictionary;
			if(dict == null){
				return;
			}

			if(dict.Contains("url") && dict.Contains("title")){

				string webUrl = dict["url"].ToString();
				string webTitle = dict["title"].ToString();

				//"1" 表示查询
				ReportWebScene.ReportLoadInfo(webUrl, webTitle, "1");
				
			}
		}catch(SystemException){
		}
		
	}
	
	//加载过网页的停留时间
	private void ReportPageDwellTime(JsonData reportJsonData){

		try{

			//上报 网页停留时间
			IDictionary dict = reportJsonData as IDictionary;
			if(dict == null){
				return;
			}
			
			if(dict.Contains("pageDwellTime")){
				string webUrl;
				
				if(dict.Contains("url")){
					webUrl = dict["url"].ToString();
				}else{
					return;
				}

				int dwell_time = int.Parse(dict["pageDwellTime"].ToString());

				string webTitle = null;
				if(dict.Contains("title")){
					webTitle = dict["title"].ToString();
				}
				
				ReportWebScene.ReportWebXbaseDuration(dwell_time, webTitle , webUrl);
				
			}
		}catch(SystemException){
		}
	}

	//加载过失败的错误码
	private void ReportLoadErrorInfo(JsonData reportJsonData){

		try{

			IDictionary dict = reportJsonData as IDictionary;
			if(dict == null){
				return;
			}
			
			if(dict.Contains("errorCode")){
				string webUrl;
				
				if(dict.Contains("url")){
					webUrl = dict["url"].ToString();
				}else{
					return;
				}

				int errorCode = int.Parse(dict["errorCode"].ToString());//错误码
				
				//错误码不为0才上报，0（ERROR_OK）表示没错。
				if(errorCode != 0){
					//暂未区分视频和web，类型暂时都传空,如果出现空的，那么可以分析出哪些是web，哪些是视频
					ReportWebScene.ReportErrorCode(webUrl, null, errorCode);
				}
			}
		}catch(SystemException){
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnPageLoadStarted (string info)
	{
		OnSniffWebInfo ("none");
		if (mXBaseUIClient != null) {
			mXBaseUIClient.OnPageLoadStarted (info);
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnPageLoadStopped (string info)
	{
		if (mXBaseUIClient != null) {
			mXBaseUIClient.OnPageLoadStopped (info);
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnTitleReceived (string title)
	{
		if (mXBaseUIClient != null) {
			mXBaseUIClient.OnTitleReceived (title);
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnUrlChanged (string url)
	{
		if (mXBaseUIClient != null) {
			mXBaseUIClient.OnUrlChanged (url);
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnIconReceived (string url)
	{
		if (mXBaseUIClient != null) {
			mXBaseUIClient.OnIconReceived (url);
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnSniffWebInfo (string webInfoJson)
	{
		if (webInfoJson.Equals ("none")) {
			return;
		}
		if (mXBaseVideoClient != null) {
			mXBaseVideoClient.OnSniffWebInfo (webInfoJson);
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnEnterVRMode ()
	{
		if (mXBaseVideoClient != null) {
			mXBaseVideoClient.OnEnterVRMode ();
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnExitVRMode ()
	{
		if (mXBaseVideoClient != null) {
			mXBaseVideoClient.OnExitVRMode ();
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnVideoPrepared (string info)
	{
		if (mXBaseVideoClient != null) {
			mXBaseVideoClient.OnVideoPrepared ();
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnVideoCompletion (string info)
	{
		if (mXBaseVideoClient != null) {
			mXBaseVideoClient.OnVideoCompletion ();
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnVideoError (string strErrorCode)
	{
		int errorCode = int.Parse (strErrorCode);
		if (mXBaseVideoClient != null) {
			mXBaseVideoClient.OnVideoError (errorCode);
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnVideoStarted (string info)
	{
		if (mXBaseVideoClient != null) {
			mXBaseVideoClient.OnVideoStarted ();
		}
	}

	/// <summary>
	/// Callback of Android
	/// </summary>
	public void OnVideoPaused (string info)
	{
		if (mXBaseVideoClient != null) {
			mXBaseVideoClient.OnVideoPaused ();
		}
	}

	/// <summary>
	/// Gets the texture the web contents are rendered into.
	/// </summary>
	public Texture2D getWebRenderTexture ()
	{
		return mWebContentsTexture;
	}

}
