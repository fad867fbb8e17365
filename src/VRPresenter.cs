/*
 * Keeps one presenter object alive across scene loads and routes requests to whichever handlers
 * take them. Create builds it once, with its SceneSwitcher and VoiceController and a separate
 * MsgCenter object, then starts preferences, configuration and the update check. Request passes a
 * request to eHandleRequest only once a handler for its action type has been seen since the last
 * scene load. Otherwise the request is queued until CheckRequestStack finds such a handler.
 * Brightness and skybox lightness are stored together, and both go into the skybox tint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 全局呈现器：跨场景保留，持有场景切换器与 MsgCenter，转发请求与 2D 端事件
/// </summary>
public class VRPresenter : MonoBehaviour
{
    /// <summary>
    /// Set only by Create; other code reaches the presenter through it.
    /// </summary>
    public static VRPresenter Instance { get; private set; }

    public SceneSwitcher mSceneSwitcher;
    public VoiceController mVoiceCtrl;
    public VoiceControlInterface voiceInterface;
    private MsgCenter mMsgCenter;

    /// <summary>
    /// 复位时记录的世界朝向
    /// </summary>
    public Quaternion rot = Quaternion.identity;

    /// <summary>
    /// 离线渠道包开关
    /// </summary>
    public static bool bOfflineChannel = false;

    /// <summary>
    /// 当前亮度 (0..100) 与天空盒亮度
    /// </summary>
    public float mBrightness = 100;
    /// <summary>
    /// -1 means the scene's own skybox lightness, which is read as 1 when the tint is computed.
    /// </summary>
    private float mSkyboxLightness = -1;

    /// <summary>
    /// Requests still waiting for a handler of their action type, kept in the order they arrived.
    /// </summary>
    private readonly List<RequestArgs> mRequestStack = new List<RequestArgs>();
    /// <summary>
    /// Action types of handlers seen since the last scene load. The sceneLoaded handler clears it,
    /// so a new scene's requests wait for that scene's own handlers.
    /// </summary>
    private readonly HashSet<Type> mListenedTypes = new HashSet<Type>();

    public event EventHandler<RequestArgs> eHandleRequest;

    public static void Create()
    {
        // A second call keeps the first presenter, so the components and the sceneLoaded handler
        // are added only once.
        if (Instance != null)
        {
            return;
        }
        GameObject go = new GameObject("VRPresenter");
        DontDestroyOnLoad(go);
        Instance = go.AddComponent<VRPresenter>();
        Instance.mSceneSwitcher = go.AddComponent<SceneSwitcher>();
        Instance.mVoiceCtrl = go.AddComponent<VoiceController>();
        Instance.voiceInterface = Instance.mVoiceCtrl;
        Instance.mVoiceCtrl.OnRequestSearchString += Instance.RequestSearch;
        // 每个场景载入后重新记下监听者，新场景的请求先保存到其呈现器出现
        SceneManager.sceneLoaded += (scene, mode) => Instance.mListenedTypes.Clear();

        // MsgCenter lives on its own persistent object. The event accessors at the end of the
        // class go to it, so they work only on the presenter Create made.
        GameObject msg = new GameObject("MsgCenter");
        DontDestroyOnLoad(msg);
        Instance.mMsgCenter = msg.AddComponent<MsgCenter>();

        // Runs after Instance and mMsgCenter are set, so the start-up code it reaches may already
        // use the presenter.
        new LogException();
        new PreferenceSettingCtrl().getPrefercenSettingData(0);
        VRConfigure.getUserConfigure();
        VRConfigure.getPageListConfigure();
        new UpdateCtrl().CheckUpdate();
    }

    /// <summary>
    /// 发出请求；本场景载入后同类呈现器还从未出现过的请求先保存，由 CheckRequestStack 重发
    /// </summary>
    public void Request(RequestArgs req)
    {
        NoteListeners();
        // A request whose action type has no handler yet is held back, not dropped.
        if (!mListenedTypes.Contains(ActionType(req)))
        {
            mRequestStack.Add(req);
            return;
        }
        if (eHandleRequest != null)
        {
            eHandleRequest(this, req);
        }
    }

    public void CheckRequestStack()
    {
        NoteListeners();
        // Iterates a copy because matched requests are removed during the loop; unmatched ones
        // stay queued in their order.
        foreach (RequestArgs req in mRequestStack.ToArray())
        {
            if (mListenedTypes.Contains(ActionType(req)))
            {
                mRequestStack.Remove(req);
                eHandleRequest(this, req);
            }
        }
    }

    private static Type ActionType(RequestArgs req)
    {
        Type[] types = req.GetType().GetGenericArguments();
        // Request<EMainSceneAction, RequestMainSceneSearchArgs> gives EMainSceneAction; a
        // non-generic request falls back to typeof(RequestArgs).
        return types.Length < 1 ? typeof(RequestArgs) : types[0];
    }

    /// <summary>
    /// 记下当前监听者的动作类型
    /// </summary>
    private void NoteListeners()
    {
        if (eHandleRequest == null)
        {
            return;
        }
        foreach (Delegate d in eHandleRequest.GetInvocationList())
        {
            // Walks the handler target's class and all its base classes. Every generic one adds
            // all its type arguments, so a class deriving from a generic base over
            // EMainSceneAction marks that action type as listened.
            for (Type t = d.Target.GetType(); t != null; t = t.BaseType)
            {
                if (t.IsGenericType)
                {
                    mListenedTypes.UnionWith(t.GetGenericArguments());
                }
            }
        }
    }

    /// <summary>
    /// 语音识别的搜索交给主场景
    /// </summary>
    private void RequestSearch(string query)
    {
        RequestMainSceneSearchArgs args = new RequestMainSceneSearchArgs();
        args.query = query;
        // Goes through Request, so a voice search made before the main scene's handler exists
        // waits in the queue.
        Request(new Request<EMainSceneAction, RequestMainSceneSearchArgs>(EMainSceneAction.RequestSearchInMainScene, args));
    }

    public void SwitchScence(SceneSwitcher.SceneEnum scene)
    {
        mSceneSwitcher.SwitchScene(scene);
    }

    public void ShowVRSceneDefault()
    {
        mSceneSwitcher.SceneSwitcherShowVRSceneDefault();
    }

    public GameObject GetCurCamera()
    {
        Camera cam = Camera.main;
        // Null when Camera.main finds no camera tagged MainCamera.
        return cam ? cam.gameObject : null;
    }

    /// <summary>
    /// 亮度 0..100，调暗天空盒
    /// </summary>
    public void ApplyBrightness(float value)
    {
        mBrightness = value;
        // Re-applies the stored lightness, so the new brightness combines with the current skybox
        // setting.
        ApplySkyboxLightness(mSkyboxLightness);
    }

    /// <summary>
    /// 天空盒亮度；-1 恢复场景自带的值
    /// </summary>
    public void ApplySkyboxLightness(float value)
    {
        // Stored before the null check, so a later ApplyBrightness still uses it once a skybox is
        // set.
        mSkyboxLightness = value;
        Material skybox = RenderSettings.skybox;
        if (skybox == null)
        {
            return;
        }
        float lightness = value < 0 ? 1f : value;
        // Brightness scales the tint between 0.2 and 1 of the lightness. At brightness 50 and
        // lightness -1, c = 1 * (0.2 + 0.4) = 0.6.
        float c = lightness * (0.2f + 0.8f * mBrightness / 100);
        skybox.SetColor("_Tint", new Color(c, c, c, 1));
    }

    public bool IsOfflineChannel()
    {
        return bOfflineChannel;
    }

    public void exit()
    {
        PresenterCall2D.exit();
    }

    /// <summary>
    /// 把当前网络与电量状态交给状态栏
    /// </summary>
    public void UpdateAndroidInfo(string msg)
    {
        AndroidInfo.Instance.Send();
    }

    public event EventHandler<Event2DTo3D> eHandleEvent2dTo3d
    {
        // Handlers are attached to MsgCenter's event itself; removing goes the same way.
        add { mMsgCenter.eHandleEvent2dTo3d += value; }
        remove { mMsgCenter.eHandleEvent2dTo3d -= value; }
    }

    public event EventHandler<Event2DTo3D> eHandleEventPreference
    {
        add { mMsgCenter.eHandleEventPreference += value; }
        remove { mMsgCenter.eHandleEventPreference -= value; }
    }

    public event EventHandler<EventUpdateCtrlInfo> eHandleEventGetUpdateInfo
    {
        add { mMsgCenter.eHandleEventGetUpdateInfo += value; }
        remove { mMsgCenter.eHandleEventGetUpdateInfo -= value; }
    }

    public event EventHandler<EventUpdateCtrlInfo> eHandleEventDownloadUpdateFileResult
    {
        add { mMsgCenter.eHandleEventDownloadUpdateFileResult += value; }
        remove { mMsgCenter.eHandleEventDownloadUpdateFileResult -= value; }
    }

    public event EventHandler<EventUpdateCtrlInfo> eHandleEventProgressChange
    {
        add { mMsgCenter.eHandleEventProgressChange += value; }
        remove { mMsgCenter.eHandleEventProgressChange -= value; }
    }

    public event EventHandler<EventUpdatePermission> eHandleEventUpdatePermission
    {
        add { mMsgCenter.eHandleEventUpdatePermission += value; }
        remove { mMsgCenter.eHandleEventUpdatePermission -= value; }
    }

    public event EventHandler<EventBatteryChangeInfo> eHandleEventBatteryChangeInfo
    {
        add { mMsgCenter.eHandleEventBatteryChangeInfo += value; }
        remove { mMsgCenter.eHandleEventBatteryChangeInfo -= value; }
    }

    public event EventHandler<EventSensorClose> eHandleEventSensorClose
    {
        add { mMsgCenter.eHandleEventSensorClose += value; }
        remove { mMsgCenter.eHandleEventSensorClose -= value; }
    }
}
