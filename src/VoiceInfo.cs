/*
 * Carries one voice event as EventArgs: the event kind, a recognised command, its subject and
 * action, an integer value and a string. Clear restores the state of a new instance, so one object
 * can be reused.
 */
using System;

public class VoiceInfo : EventArgs
{
    public enum EVoiceType
    {
        /// <summary>
        /// Every enum here starts at Null = 0, so a new instance, or one after Clear, has all four
        /// enum fields set to Null.
        /// </summary>
        Null = 0,

        ListenStart,
        ListenEnd,                  // Listen End
        ListenWave,
        ListenNoSound,
        ListenNoMatch,
        ListenCmd,
        ListenString,

        CloseListenWindow,
    }

    public enum ECmdType
    {
        Null = 0,

        Video,
        Web,
        Volumn,                     // 声音
        Bright,                     // 亮度
        Screen,                     // 屏幕
        Mainscene,                  // 视频管理

        View,                       // 视角
        Pure,                       // 黑色
        fuzzy,                      // 虚化
    }

    /// <summary>
    /// ESubject shares names with ECmdType but not numbers: ECmdType.Web is 2 while ESubject.Web is
    /// 7, so casting one enum to the other by number changes the meaning.
    /// </summary>
    public enum ESubject
    {
        Null = 0,

        Video,                      // 视频
        VideoBeauty,                // 视频美容
        VideoRecommand,
        VideoEntertain,
        VideoOutdoor,
        VideoFilm,

        Web,                        // 3d播放
        Volumn,                     // 声音
        Bright,                     // 亮度
        Screen,                     // 屏幕
        Mainscene,                  // 视频管理

        View,                       // 视角
        Pure,                       // 黑色
        fuzzy,                      // 虚化
    }

    public enum EAction
    {
        Null = 0,

        Pause,
        Play,
        Open,
        Close,
        Forward,
        Backward,

        Increase,
        Decrease,
        Previous,
        Next,
        Refresh,
        Return,
        Reset,
    }

    public EVoiceType voice;
    public ECmdType command;
    public ESubject subject;
    public EAction action;
    public int value;
    public string str = string.Empty;

    public void Clear()
    {
        voice = EVoiceType.Null;
        command = ECmdType.Null;
        subject = ESubject.Null;
        action = EAction.Null;
        value = 0;
        // Reset to empty rather than null, matching the initial value.
        str = string.Empty;
    }
}
