/*
 * Takes incoming string messages, mostly JSON, and routes each one of three ways. Typed
 * notifications are parsed by ProcEvent into EventArgs subclasses and raised on the public events.
 * List, search, hot-word and bookmark updates are handed through SafeProc to the MainSceneModule,
 * VRPresenter or WebFavPresenter singletons. Configuration values are written into static holders
 * such as Snapshot and VRConfigure. Subscribers must be attached before a message arrives, because
 * a message that finds no handler is dropped rather than kept for later.
 */
using System;
using LitJson;

#pragma warning disable 0067 //used for eHandleEvent

public class MsgCenter : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Detaches all subscribers from the listed events by setting each delegate to null; later
    /// messages for those events then make ProcEvent return at its first check.
    /// </summary>
    public void ClearHandlers() {
        eHandleEvent2dTo3d = null;
        eHandleEventPreference = null;
        eHandleEventGetUpdateInfo = null;
        eHandleEventDownloadUpdateFileResult = null;
        eHandleEventProgressChange = null;
        eHandleEventUpdatePermission = null;
        eHandleEventBatteryChangeInfo = null;
    }

    public void onCommonNotificationFrom2DTo3D(string jsString) {
        ProcEvent(jsString, eHandleEvent2dTo3d);
    }

    /// <summary>
    /// 启动VR三维网页
    /// </summary>
    public void ShowVRScene(string jsString) {
        // A request that arrives before the scene switcher exists is dropped without notice; the
        // three Show methods below use the same guard.
        if (VRPresenter.Instance.mSceneSwitcher != null) {
            VRPresenter.Instance.mSceneSwitcher.SceneSwitcherShowVRScene(jsString);
        }
    }

    /// <summary>
    /// 启动VR视频播放
    /// </summary>
    /// <param name="jsString"></param>
    public void ShowVRSceneVideo(string jsString) {
        if (VRPresenter.Instance.mSceneSwitcher != null) {
            VRPresenter.Instance.mSceneSwitcher.SceneSwitcherShowVRSceneVideo(jsString);
        }
    }

    /// <summary>
    /// 启动VR沉浸式播放
    /// </summary>
    public void ShowVRSceneWeb(string jsString) {
        if (VRPresenter.Instance.mSceneSwitcher != null) {
            VRPresenter.Instance.mSceneSwitcher.SceneSwitcherShowVRSceneWeb(jsString);
        }
    }

    /// <summary>
    /// 启动VR看图
    /// </summary>
    /// <param name="jsString"></param>
    public void ShowVRSceneImage(string jsString) {
        if (VRPresenter.Instance.mSceneSwitcher != null) {
            VRPresenter.Instance.mSceneSwitcher.SceneSwitcherShowVRSceneImage(jsString);
        }
    }

    /// <summary>
    /// 启动XBase关联的js文件路径
    /// </summary>
    public void SetXBaseJSFilePath(string str) {
        Snapshot.CommonInfo.mXBaseJSFilePath = str;
    }

    /// <summary>
    /// 启动XBase关联的config文件地址
    /// </summary>
    /// <param name="str"></param>
    public void SetXBaseConfigFilePath(string str) {
        Snapshot.CommonInfo.mXBaseConfigFilePath = str;
    }

    /// <summary>
    /// 更新用户配置信息
    /// </summary>
    public void UpdateUserConfigure(string jsString) {
        // The raw string is stored before the screen data refresh runs; any exception from that
        // refresh is swallowed and does not undo the stored value.
        VRConfigure.mUserConfigure = jsString;
        try {
            GvrViewer.Instance.UpdateScreenData();
        } catch (Exception) { }
    }

    public void UpdatePageListConfigure(string jsString) {
        if (string.IsNullOrEmpty(jsString)) return;
        JsonData pageListDataJD = JsonMapper.ToObject(jsString);
        // Leaves the previous page list untouched when the root has no "pagelist" key or its value
        // is null.
        if (pageListDataJD == null || !pageListDataJD.Keys.Contains("pagelist") || pageListDataJD["pagelist"] == null) return;
        try {
            // When "pagelist" holds JSON text as a string, ToString yields that text and it maps
            // directly. When it holds a nested object, mapping the ToString text throws
            // JsonException, and the catch re-serialises the node with ToJson before mapping
            // again.
            string pageListJson = pageListDataJD["pagelist"].ToString();
            Snapshot.PageListInfo.pageList = JsonMapper.ToObject<PageListConfigInfo>(pageListJson);
        } catch (JsonException) {
            string pageListJson = pageListDataJD["pagelist"].ToJson();
            Snapshot.PageListInfo.pageList = JsonMapper.ToObject<PageListConfigInfo>(pageListJson);
        }
    }

    /// <summary>
    /// 偏好更新设置
    /// </summary>
    public void UpdatePreferenceSettingData(string jsString) {
        ProcEvent(jsString, eHandleEventPreference);
    }

    /// <summary>
    /// 2d布局端更新视频条目
    /// </summary>
    public void setNewVideoTagList(string jsString) {
        SafeProc.Call_2_r<string, bool, bool>(MainSceneModule.Instance.UpdateVRList, jsString, false, false);
    }

    /// <summary>
    /// Handled exactly like setNewVideoTagList, with the same method and the same two false
    /// arguments.
    /// </summary>
    public void appendMoreVideoTagList(string jsString) {
        SafeProc.Call_2_r<string, bool, bool>(MainSceneModule.Instance.UpdateVRList, jsString, false, false);
    }

    /// <summary>
    /// 2d布局端更设置视频最大条数
    /// </summary>
    public void setVideoTagListSize(string jsString) {
        SafeProc.Call_1<string>(MainSceneModule.Instance.UpdateDataMaxSize, jsString);
    }

    /// <summary>
    /// 2d布局端更新网页条目
    /// </summary>
    public void updateWebList(string jsString) {
        SafeProc.Call_1_r<string, bool>(MainSceneModule.Instance.UpdateWebList, jsString, false);
    }

    /// <summary>
    /// 黑眼镜检查更新回调
    /// </summary>
    public void onGetUpdateInfo(string jsString) {
        ProcEvent<EventUpdateCtrlInfo>(jsString, eHandleEventGetUpdateInfo);
    }

    /// <summary>
    /// 黑眼镜请求下载黑眼晶升级文件回调
    /// </summary>
    public void onDownloadUpdateFileResult(string jsString) {
        ProcEvent<EventUpdateCtrlInfo>(jsString, eHandleEventDownloadUpdateFileResult);
    }

    /// <summary>
    /// 黑眼晶升级进度回调
    /// </summary>
    public void onProgressChange(string jsString) {
        ProcEvent<EventUpdateCtrlInfo>(jsString, eHandleEventProgressChange);
    }

    /// <summary>
    /// 热词回调
    /// </summary>
    /// <param name="jsString"></param>
    public void onUpdateHotSearchWord(string jsString) {
        SafeProc.Call_1<string>(VRPresenter.Instance.mVoiceCtrl.UpdateHotSearchWord, jsString);
    }

    /// <summary>
    /// 搜索关键字回调
    /// </summary>
    /// <param name="jsString"></param>
    public void onUpdateSearchResult(string jsString) {
        SafeProc.Call_1<string>(MainSceneModule.Instance.GetSearchContent, jsString);
    }

    /// <summary>
    /// 权限变更回调
    /// </summary>
    public void onUpdatePermission(string jsString) {
        ProcEvent<EventUpdatePermission>(jsString, eHandleEventUpdatePermission);
    }

    /// <summary>
    /// 电量变更回调
    /// </summary>
    public void onBatteryChange(string jsString) {
        ProcEvent<EventBatteryChangeInfo>(jsString, eHandleEventBatteryChangeInfo);
    }

    public void onSensorChanged(string jsString) {
        // Sensor messages are raised on eHandleEventSensorClose with an EventSensorClose payload.
        ProcEvent(jsString, eHandleEventSensorClose);
    }

    /// <summary>
    /// The subscribers get the payload that ProcEvent builds from the message JSON;
    /// eHandleEvent2dTo3d and eHandleEventPreference share the Event2DTo3D type.
    /// </summary>
    public event EventHandler<Event2DTo3D> eHandleEvent2dTo3d;
    public event EventHandler<Event2DTo3D> eHandleEventPreference;
    public event EventHandler<EventUpdateCtrlInfo> eHandleEventGetUpdateInfo;
    public event EventHandler<EventUpdateCtrlInfo> eHandleEventDownloadUpdateFileResult;
    public event EventHandler<EventUpdateCtrlInfo> eHandleEventProgressChange;
    public event EventHandler<EventUpdatePermission> eHandleEventUpdatePermission;
    public event EventHandler<EventBatteryChangeInfo> eHandleEventBatteryChangeInfo;
    public event EventHandler<EventSensorClose> eHandleEventSensorClose;

    /// <summary>
    /// Takes the event's current delegate as a parameter, so with no subscribers it returns before
    /// any parsing is done.
    /// </summary>
    void ProcEvent<T>(string jsString, EventHandler<T> eHandleEvent) where T : EventArgs {
        if (eHandleEvent == null) {
            return;
        }

        try {
            // The text is parsed twice: first as generic JsonData to confirm it is an object, then
            // mapped onto T. For example "[1,2]" parses as an array, so no event is raised.
            // Malformed text throws JsonException, which is swallowed, so it also raises nothing.
            JsonData jsData = JsonMapper.ToObject(jsString);
            if (jsData.IsObject) {
                T t = JsonMapper.ToObject<T>(jsString);
                if (eHandleEvent != null)
                    eHandleEvent(this, t);
            }
        } catch (JsonException) {
        }
    }

    /// <summary>
    /// Bookmark results go through SafeProc to WebFavPresenter; the get, count and exists callbacks
    /// below have empty bodies.
    /// </summary>
    public void onGetAllBookmark(string jsString) {
        SafeProc.Call_1<string>(WebFavPresenter.Instance.onGetAllBookmark, jsString);
    }


    public void onGetBookmark(string jsString) {
    }

    public void onGetBookmarkCount(string jsString) {
    }

    public void onIsExistBookmark(string jsString) {
    }

    public void onAddBookmark(string jsString)
    {
        SafeProc.Call_1<string>(WebFavPresenter.Instance.onAddBookmark, jsString);
    }

    public void onDeleteBookmark(string jsString) {
        SafeProc.Call_1<string>(WebFavPresenter.Instance.onDeleteBookmark, jsString);

    }


}
