using System.Collections.Generic;

// Process-wide state that outlives scene loads: what the Android side configured, what the user
// picked before a scene switch, and what the current scene is showing. Reports read it to tag
// their events.
namespace Snapshot
{
    public static class CommonInfo
    {
        /// <summary>
        /// Index into the three preset distances and zoom steps (0, 1, 2); 0 is the nearest and
        /// 1x. Preference slot 0 on the Android side overwrites it.
        /// </summary>
        public static int mDistanceIndex = 0;
        /// <summary>
        /// Text of the web scene's input bar, kept so it shows again when the bar comes back.
        /// </summary>
        public static string mInputText = string.Empty;
        // XBase web engine files, sent by the Android side through MsgCenter.
        public static string mXBaseJSFilePath = string.Empty;
        public static string mXBaseConfigFilePath = string.Empty;
    }

    public static class PageListInfo
    {
        public static PageListConfigInfo pageList = null;
    }

    /// <summary>
    /// The video being played. SceneSwitcher stores the chosen PlayInfo before the player scene
    /// loads; the Player fills in the rest while it plays.
    /// </summary>
    public static class VideoInfo
    {
        // What was chosen to play; kept by Clear.
        public static PlayInfo mPlayInfo = null;
        /// <summary>
        /// The PlayInfo's formats by type ("LOW", "HIGH", ...); null when it has none.
        /// </summary>
        public static Dictionary<string, FtInfo> mDicFtInfo = null;
        /// <summary>
        /// Stereo mode: NORMAL_2D, NORMAL_3D_LR, NORMAL_3D_TB, FULL_2D, FULL_3D_LR or FULL_3D_TB.
        /// </summary>
        public static string mVideoType = string.Empty;
        /// <summary>
        /// Format type playing now; empty for a local file.
        /// </summary>
        public static string mFtType = string.Empty;
        /// <summary>
        /// Null until a video is chosen; the player reports skip their event while it is null.
        /// </summary>
        public static string mVideoTitle = null;
        public static int mVideoID = 0;
        public static string mCategory = string.Empty;
        public static ReportPlayerScene.MODULE mModule = ReportPlayerScene.MODULE.MODULE_VIDEO;

        /// <summary>
        /// Set when the next player that becomes ready must seek to mSeekPosition (after a scene
        /// switch, a format change or a reload); kept by Clear.
        /// </summary>
        public static bool mNeedSeek = false;
        /// <summary>
        /// Playback position in milliseconds.
        /// </summary>
        public static int mSeekPosition = 0;

        // Per-playback state, reset by Clear.
        public static MediaPlayerCtrl.MEDIAPLAYER_STATE mCurrentState = default(MediaPlayerCtrl.MEDIAPLAYER_STATE);
        /// <summary>
        /// Duration in milliseconds; 0 until the player is ready.
        /// </summary>
        public static int mDuration = 0;
        public static int mDurationSeekPercent = 0;
        public static int mMaxVolume = 0;
        public static bool mDragging = false;
        public static bool mDraggingVolume = false;
        /// <summary>
        /// True while the play button shows, that is while the video is paused.
        /// </summary>
        public static bool mShowPlay = false;

        /// <summary>
        /// Resets the per-playback state. What SceneSwitcher stored for the video to play (and the
        /// video's identity, type and format) stays, and so does a pending seek, so a player
        /// started by a scene switch resumes where the last one stopped.
        /// </summary>
        public static void Clear()
        {
            mCurrentState = default(MediaPlayerCtrl.MEDIAPLAYER_STATE);
            mDuration = 0;
            mDurationSeekPercent = 0;
            mMaxVolume = 0;
            mDragging = false;
            mDraggingVolume = false;
            mShowPlay = false;
            if (!mNeedSeek)
            {
                mSeekPosition = 0;
            }
        }

        public static bool HasFtType(string type)
        {
            return mDicFtInfo != null && type != null && mDicFtInfo.ContainsKey(type);
        }
    }

    /// <summary>
    /// The web page being shown in the web scene.
    /// </summary>
    public static class WebpageInfo
    {
        public static string mWebpageUrl = string.Empty;
        public static string mWebpageTitle = string.Empty;
        public static string mWebPageIconUrl = string.Empty;
        /// <summary>
        /// False for pages that must not get gaze hover events, such as search results.
        /// </summary>
        public static bool mHoverable = true;
        // Where the page was opened from, as the Android side sent it.
        public static string mIpName = string.Empty;
        public static int mIpId = 0;
        public static string mVideoName = string.Empty;
        public static int mVideoId = 0;
        public static int mDuration = 0;
        public static int mBannerType = 0;
    }

    /// <summary>
    /// The 360 picture being shown.
    /// </summary>
    public static class Pic360Info
    {
        /// <summary>
        /// Null until a picture is chosen; ReportPicSecne skips its events while it is null.
        /// </summary>
        public static string mPicTitle = null;
        public static int mPicID = 0;
    }

    public static class VoiceControlInfo
    {
        /// <summary>
        /// Set when the voice engine sent a command, cleared when a final recognised string
        /// arrives.
        /// </summary>
        public static bool bSpecialCmd = false;
    }
}
