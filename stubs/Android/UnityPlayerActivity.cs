// Stand-in for the app's Android activity (UnityPlayer.currentActivity): every method the scripts call on it, recorded in AndroidSide; it answers from its own state (music volume, preferences, bookmarks), and leaves the other requests to the host/tests, which send their answers to MsgCenter.
using System.Collections.Generic;
using Android;

namespace com.unity3d.player
{
    public class UnityPlayerActivity
    {
        // AudioManager.getStreamMaxVolume(STREAM_MUSIC) on the headset.
        private const int MAX_MUSIC_VOLUME = 15;
        private const string MSG_CENTER = "MsgCenter";

        /// <summary>
        /// The music volume starts at a fixed 7 in this stub and lives only in this object, whereas
        /// on Android the current volume is read from the device's AudioManager and outlasts the
        /// app.
        /// </summary>
        private int m_MusicVolume = 7;
        private readonly Dictionary<int, string> m_Preferences = new Dictionary<int, string>();
        private readonly List<Bookmark> m_Bookmarks = new List<Bookmark>();
        private int m_LastBookmarkId;

        // Serialized as the JSON object of one bookmark.
        internal class Bookmark
        {
            public int id { get; set; }
            public string name { get; set; }
            public string uri { get; set; }
            public string icon { get; set; }
        }

        #region Requests answered by the host/tests through MsgCenter
        public void getUserConfigure()
        {
            AndroidSide.Record("getUserConfigure");
        }

        public void getPageListConfigure()
        {
            AndroidSide.Record("getPageListConfigure");
        }

        public void launchGlassSetting()
        {
            AndroidSide.Record("launchGlassSetting");
        }

        public void CommonDataReport(int cmdId, string data)
        {
            AndroidSide.Record("CommonDataReport", cmdId, data);
        }

        public void uploadUnityException(string logString, string stackTrace)
        {
            AndroidSide.Record("uploadUnityException", logString, stackTrace);
        }

        public void exit()
        {
            AndroidSide.Record("exit");
        }

        public void checkUpdate()
        {
            AndroidSide.Record("checkUpdate");
        }

        public void downloadUpdateFile()
        {
            AndroidSide.Record("downloadUpdateFile");
        }

        public void installApp()
        {
            AndroidSide.Record("installApp");
        }

        public void getPermissionAllowed(int permissionId)
        {
            AndroidSide.Record("getPermissionAllowed", permissionId);
        }

        public void exitWithPlayError(int errorCode)
        {
            AndroidSide.Record("exitWithPlayError", errorCode);
        }

        public void getVideoList()
        {
            AndroidSide.Record("getVideoList");
        }

        public void loadMoreVideoData()
        {
            AndroidSide.Record("loadMoreVideoData");
        }

        public void requestNavSceneInfo(int id)
        {
            AndroidSide.Record("requestNavSceneInfo", id);
        }

        public void getSiteList()
        {
            AndroidSide.Record("getSiteList");
        }

        public void getPanoramicList()
        {
            AndroidSide.Record("getPanoramicList");
        }

        public void loadMorePanoramicData()
        {
            AndroidSide.Record("loadMorePanoramicData");
        }

        public void requestHotSearchWord()
        {
            AndroidSide.Record("requestHotSearchWord");
        }
        #endregion

        #region Music volume
        public int getMaxStreamMusicVolume()
        {
            AndroidSide.Record("getMaxStreamMusicVolume");
            // A fixed 15 in this stub, whereas on Android the maximum of
            // getStreamMaxVolume(STREAM_MUSIC) depends on the device.
            return MAX_MUSIC_VOLUME;
        }

        public int getCurrentStreamMusicVolume()
        {
            AndroidSide.Record("getCurrentStreamMusicVolume");
            return m_MusicVolume;
        }

        /// <summary>
        /// Kept within 0..15, as AudioManager.setStreamVolume does.
        /// </summary>
        public void setStreamMusicVolume(int volume)
        {
            AndroidSide.Record("setStreamMusicVolume", volume);
            m_MusicVolume = System.Math.Clamp(volume, 0, MAX_MUSIC_VOLUME);
        }
        #endregion

        #region Preferences
        public void setPreferenceSettingData(int cmdId, string val)
        {
            AndroidSide.Record("setPreferenceSettingData", cmdId, val);
            m_Preferences[cmdId] = val;
        }

        /// <summary>
        /// A stored value is answered at once with MsgCenter.UpdatePreferenceSettingData
        /// {"cmd":cmdId,"msg":value}; an unknown one is only recorded.
        /// </summary>
        public void getPreferenceSettingData(int cmdId)
        {
            AndroidSide.Record("getPreferenceSettingData", cmdId);
            string val;
            if (m_Preferences.TryGetValue(cmdId, out val))
            {
                UnityPlayer.UnitySendMessage(MSG_CENTER, "UpdatePreferenceSettingData",
                    AndroidSide.ToJson(new { cmd = cmdId, msg = val }));
            }
        }
        #endregion

        #region Bookmarks
        /// <summary>
        /// Answers MsgCenter.onGetAllBookmark with {"bookmarks":[{"id":..,"name":..,"uri":..,"icon":..},...]}
        /// in the order they were added.
        /// </summary>
        public void getAllBookmark()
        {
            AndroidSide.Record("getAllBookmark");
            UnityPlayer.UnitySendMessage(MSG_CENTER, "onGetAllBookmark",
                AndroidSide.ToJson(new { bookmarks = m_Bookmarks }));
        }

        /// <summary>
        /// Ids start at 1 and increase. Answers MsgCenter.onAddBookmark with
        /// {"result":true,"bookmark":{"id":..,"name":title,"uri":url,"icon":icon}}.
        /// </summary>
        public void addBookmark(string url, string title, string icon)
        {
            AndroidSide.Record("addBookmark", url, title, icon);
            Bookmark bookmark = new Bookmark { id = ++m_LastBookmarkId, name = title, uri = url, icon = icon };
            m_Bookmarks.Add(bookmark);
            UnityPlayer.UnitySendMessage(MSG_CENTER, "onAddBookmark",
                AndroidSide.ToJson(new { result = true, bookmark = bookmark }));
        }

        /// <summary>
        /// Answers MsgCenter.onDeleteBookmark with {"result":true,"id":id}, or "result":false when
        /// no bookmark has that id.
        /// </summary>
        public void deleteBookmark(int id)
        {
            AndroidSide.Record("deleteBookmark", id);
            int removed = m_Bookmarks.RemoveAll(b => b.id == id);
            UnityPlayer.UnitySendMessage(MSG_CENTER, "onDeleteBookmark",
                AndroidSide.ToJson(new { result = removed > 0, id = id }));
        }
        #endregion
    }
}
