using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// No explicit values, so the order sets the numbers. Inserting an entry shifts every value after
/// it, including ones Unity has already serialized.
/// </summary>
public enum AnchorPresets
{
    TopLeft,
    TopCenter,
    TopRight,

    MiddleLeft,
    MiddleCenter,
    MiddleRight,

    BottomLeft,
    BottonCenter,
    BottomRight,
    BottomStretch,

    VertStretchLeft,
    VertStretchRight,
    VertStretchCenter,

    HorStretchTop,
    HorStretchMiddle,
    HorStretchBottom,

    StretchAll
}

public interface CmdParserInterface
{
    VoiceInfo GetVoiceCmdInfo(int mainCmd, int part, int firstSubCmd, int SecondSubCmd);
}

public interface IController
{
    void Init();
    void UnInit();
    bool Proc();
    bool CheckController();
}

//语音指令操作配置数据
public enum PREFERENCESETTINGDATA
{
    DATA_SETTING3DDISTANCE = 0,
}

public enum EAudioPlayAction
{
    PlayAudio = 0,
    EndPlayAudio = 1,
}

public enum EBrightAction
{
    IncreaseBright = 0,
    DecreaseBright = 1,
    SetBright = 2,
    ShowBright = 3,
}

public enum ECommonAction
{
    ReturnHome = 0,
    KeyUp = 1,
    KeyDown = 2,
    KeyLeft = 3,
    KeyRight = 4,
	ShowDistanceAdjust = 5,
}

//被点击控件内容类型
public enum EContentListType
{
    /// <summary>
    /// 0 is the default of an unset field, so new fields read as Undefined.
    /// </summary>
    Undefined = 0,
    VideoVR = 1,
    Video3D = 2,
    Web = 3,
    Search = 4,
}

public enum EControllerType
{
	Default = 0,
    Pico = 1,
    Xiaomi = 2,
    Firesvr = 3,
    Gearvr = 4,
}

public enum EFavScrollAction
{
    kRelayout = 0,
    kFirstMovedToLast = 1,
    kLastMovedToFirst = 2,
    kTotalMoved = 3,
    kReachScrollTop = 4,
    kReachScrollBottom = 5,
}

//输入栏
public enum EInputBarAction
{
    SetText = 0,
    Show = 1,
    Hide = 2,
}
public enum EMAINSCENEPAGEFLIP
{
    EPageFlipLeft,
    EPageFlipRight,
}

public enum EMainSceneAction
{
    UpdateDataVideoVR = 0,
    UpdateDataVideo3D = 1,
    UpdateDataWeb = 2,
    /// <summary>
    /// UpdateDataSearch follows with 7, so this value is not a count of the update kinds.
    /// </summary>
    UpdateDataMaxSize = 3,
    RequestSwitchType = 4,
    RequestSwitchTag = 5,
    RequestPageFlip = 6,
    UpdateDataSearch = 7,
    /// <summary>
    /// Values from 100 up sit apart from the 0–7 update and request range.
    /// </summary>
    BeyondMeNeedSwitchScene = 100,
    RequestSearchInMainScene = 101,
}

public enum ENetWorkStatus
{
    Null = 0,
    WifiEnabled = 1,
    NetEnabled = 2,
    NetDisabled = 3,
}

public enum EPictureAction
{
    Next = 0,
    Pre = 1,
}

public enum EPlaneAction
{
    UpdateNetInfo = 0,
    UpdateBatteryInfo = 1,
}

public enum EResetAction
{
    ResetWorld = 0,
    ShowReset = 1,
    VoiceShowReset = 2,
    SetAreaCanvasDisabled = 3,
}

public enum EReticleAction
{
    Click = 0,
}

public enum EVENT2DTO3D
{
    CMD_NETWORKCONNECTIONFAILED = 0,
    CMD_NETWORKSWITCHTOTELNET = 1,
    CMD_NETWORKCONNECTIONRESTROED = 2,
    CMD_AUTOTEST = 3,
}

// 视频状态同步播放器
public enum EVideoAction
{
    Play = 0,
    Pause = 1,
}

public enum EVideoMode
{
    IMAX = 0,
    IMAXLR = 1,
    IMAXTB = 2,
    PANNORAMA180 = 3,
    PANNORAMA180LR = 4,
    PANNORAMA360 = 5,
    PANNORAMA360TB = 6,
    /// <summary>
    /// Kept far from the mode values 0–6. No mode uses 7.
    /// </summary>
    NONE = 8888,
}

public enum EVoiceAction
{
    ShowVoice = 0,
    HideVoice = 1,
    ShowSearch = 2,
    HideSearch = 3,
    ShowTips = 4,
    HideTips = 5,
}

public enum EVolumeAction
{
    ShowVolume = 0,
    HideVolume = 1,
}

public enum EWEBCTRLTYPE
{
    EWebCtrlNull = 0,
    EWebCtrlPage = 1,
    /// <summary>
    /// Not the last entry: EWebCtrlVideo and later values come after it.
    /// </summary>
    EWebCtrlMax = 2,
    EWebCtrlVideo = 3,
    EWebCtrlPanorama = 4,
    EWebCtrlSphere = 5,
}

public enum EWEBTYPE
{
    EWebNull = 0,
    EWebPage = 1,
    EWebPageMax = 2,
    EWebVRLR = 3,
    EWebVRNormal = 4,
    EWebSphere = 5,
}

public enum EWEBVEDIOCONTROLTYPE
{
    E3DMax = 0,
    EAlive = 1,
    EPanorama = 2,
    EPicture = 3,
}

public enum EWebAction
{
    Forward = 0,
    Backward = 1,
    EnableWebPage = 2,
    EnableIMaxPage = 3,
    EnableVRPage = 4,
    RevertStatus = 5,
    Refresh = 6,
    PageUp = 7,
    PageDown = 8,
    LoadUrl = 9,
}

public enum EWebFavAction
{
    QueryFavItemCount = 0,
    QueryUrlIsFav = 1,
    QueryFavItems = 2,
    AddFav = 3,
    DelFav = 4,
}

public enum GvrConnectionState
{
    Disconnected = 0,
    Scanning = 1,
    Connecting = 2,
    Connected = 3,
    Error = 4,
}

/// <summary>
/// A control that answers to the gaze. PseudoGazeInputModule calls it through
/// IPseudoVRGazeResponder: OnGazeEnter when the gaze reaches its collider, OnGazeStay every frame
/// the gaze stays, OnGazeExit when it leaves, and Click for a click (the trigger, or the gaze resting
/// waitSeconds). The bool of OnGazeEnter and OnGazeStay says whether the spot looked at can be
/// clicked: the reticle grows and the rest counts only while it is true. A disabled control takes no
/// gaze and no click.
/// </summary>
public class Teleport : MonoBehaviour, IPseudoVRGazeResponder
{
    protected bool m_disabled = false;

    // The UI element under the control (GetEventObject) gets pointer enter and exit with the gaze.
    // The web page surfaces turn it off: the web view follows the hover itself.
    public bool autoEnterExit = true;

    // The last gaze point.
    protected Vector3 m_gazePoint;

    // The object that the synthetic pointer events go to; null means this object.
    public GameObject m_EventObject;

    // Seconds the gaze rests on a spot that can be clicked before it clicks.
    public float waitSeconds = 1.0f;

    public virtual bool OnGazeEnter()
    {
        return true;
    }

    public virtual bool OnGazeStay(Vector3 intersectionPosition)
    {
        m_gazePoint = intersectionPosition;
        return true;
    }

    public virtual void OnGazeExit()
    {
    }

    // The click the input module delivers.
    public virtual void Click()
    {
        HandleClick();
    }

    // What a click does; the controls write it.
    public virtual void HandleClick()
    {
    }

    public void disabled(bool disabled)
    {
        m_disabled = disabled;
    }

    public bool get_disabled()
    {
        return m_disabled;
    }

    public GameObject GetEventObject()
    {
        return m_EventObject ? m_EventObject : gameObject;
    }

    // Sends a pointer click to the event object, so a Button there runs its onClick.
    public void TeleportClick()
    {
        ExecuteEvents.ExecuteHierarchy(GetEventObject(), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    bool IPseudoVRGazeResponder.OnGazeEnter()
    {
        if (autoEnterExit)
        {
            ExecuteEvents.Execute(GetEventObject(), new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        }
        return OnGazeEnter();
    }

    bool IPseudoVRGazeResponder.OnGazeExit()
    {
        OnGazeExit();
        if (autoEnterExit)
        {
            ExecuteEvents.Execute(GetEventObject(), new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
        }
        return false;
    }

    void IPseudoVRGazeResponder.OnGazeTrigger()
    {
        Click();
    }
}
