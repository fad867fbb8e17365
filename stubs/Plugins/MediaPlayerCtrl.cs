// Stands in for MediaPlayerCtrl, the video player plug-in: a plain player that keeps its state and clock and prints "[player]" lines, with no decoding or picture.
using System;
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY,
        READY,
        PREPARED,
        PLAYING,
        PAUSED,
        STOPPED,
        END,
        ERROR,
    }

    public enum SOURCE_TYPE
    {
        SOURCE_TYPE_NORMAL_2D,
        SOURCE_TYPE_NORMAL_3D_LR,
        SOURCE_TYPE_NORMAL_3D_TB,
        SOURCE_TYPE_PANO_2D,
        SOURCE_TYPE_PANO_3D_LR,
        SOURCE_TYPE_PANO_3D_TB,
    }

    public enum MEDIAPLAYER_ERROR
    {
        NONE,
        /// <summary>The URL's scheme is not one the player opens (http, https, file).</summary>
        UNSUPPORTED,
        /// <summary>The local file does not exist.</summary>
        IO,
    }

    public delegate void VideoEvent();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

    public SOURCE_TYPE m_SourceType = SOURCE_TYPE.SOURCE_TYPE_NORMAL_2D;
    public VideoEvent OnReady;
    public VideoEvent OnEnd;
    public VideoEvent OnVideoFirstFrameReady;
    public VideoError OnVideoError;

    // Every video lasts one minute and each of its pictures is full HD: two side by side in a
    // left-right video, one above the other in a top-bottom one.
    private const int DURATION = 60000;
    private const int WIDTH = 1920;
    private const int HEIGHT = 1080;
    private const int MAX_VOLUME = 15;

    private MEDIAPLAYER_STATE m_State = MEDIAPLAYER_STATE.NOT_READY;
    private string m_Url = string.Empty;
    private SOURCE_TYPE m_LoadedType = SOURCE_TYPE.SOURCE_TYPE_NORMAL_2D;
    private bool m_Loading = false;
    private int m_LoadFrame = 0;
    private float m_Position = 0;
    private bool m_SeekDone = true;
    private int m_Volume = 10;
    private string m_VideoName = string.Empty;
    private string m_AppKey = string.Empty;
    private bool m_Debug = false;

    /// <summary>
    /// Prepares the URL; a later frame raises OnReady, or OnVideoError when the URL cannot be
    /// opened.
    /// </summary>
    public void Load(string url)
    {
        Debug.Log("[player] load " + url + " (name: " + m_VideoName + ", type: " + m_SourceType + ")");
        m_Url = url;
        m_LoadedType = m_SourceType;
        m_State = MEDIAPLAYER_STATE.NOT_READY;
        m_Position = 0;
        m_SeekDone = true;
        m_Loading = true;
        m_LoadFrame = Time.frameCount;
    }

    public void Play()
    {
        if (m_State == MEDIAPLAYER_STATE.READY || m_State == MEDIAPLAYER_STATE.PAUSED ||
            m_State == MEDIAPLAYER_STATE.STOPPED || m_State == MEDIAPLAYER_STATE.END)
        {
            if (m_State == MEDIAPLAYER_STATE.END)
            {
                m_Position = 0;
            }
            Debug.Log("[player] play " + m_Url);
            m_State = MEDIAPLAYER_STATE.PLAYING;
        }
    }

    public void Pause()
    {
        if (m_State == MEDIAPLAYER_STATE.PLAYING)
        {
            Debug.Log("[player] pause " + m_Url);
            m_State = MEDIAPLAYER_STATE.PAUSED;
        }
    }

    /// <summary>
    /// Also cancels a load still being prepared.
    /// </summary>
    public void Stop()
    {
        if (m_State != MEDIAPLAYER_STATE.NOT_READY || m_Loading)
        {
            Debug.Log("[player] stop " + m_Url);
            m_Loading = false;
            m_Position = 0;
            m_State = MEDIAPLAYER_STATE.STOPPED;
        }
    }

    /// <summary>
    /// Moves to msec (clamped to the video); the move is done in the next frame.
    /// </summary>
    public void SeekTo(int msec)
    {
        Debug.Log("[player] seek " + msec);
        m_Position = Math.Clamp(msec, 0, DURATION);
        m_SeekDone = false;
    }

    public bool GetSeekDone()
    {
        return m_SeekDone;
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return m_State;
    }

    public int GetDuration()
    {
        return IsOpen() ? DURATION : 0;
    }

    public int GetSeekPosition()
    {
        return (int)m_Position;
    }

    /// <summary>
    /// How far the position is into the video, 0..100.
    /// </summary>
    public int GetCurrentSeekPercent()
    {
        return IsOpen() ? (int)(m_Position * 100 / DURATION) : 0;
    }

    public int GetVideoWidth()
    {
        bool leftRight = m_LoadedType == SOURCE_TYPE.SOURCE_TYPE_NORMAL_3D_LR || m_LoadedType == SOURCE_TYPE.SOURCE_TYPE_PANO_3D_LR;
        return IsOpen() ? (leftRight ? 2 * WIDTH : WIDTH) : 0;
    }

    public int GetVideoHeight()
    {
        bool topBottom = m_LoadedType == SOURCE_TYPE.SOURCE_TYPE_NORMAL_3D_TB || m_LoadedType == SOURCE_TYPE.SOURCE_TYPE_PANO_3D_TB;
        return IsOpen() ? (topBottom ? 2 * HEIGHT : HEIGHT) : 0;
    }

    /// <summary>
    /// streamType is Android's audio stream; the app only uses the music stream (3), so one
    /// volume is kept.
    /// </summary>
    public void SetVolume(int streamType, int volume)
    {
        m_Volume = Math.Clamp(volume, 0, MAX_VOLUME);
        Debug.Log("[player] volume " + m_Volume);
    }

    public int GetVolume(int streamType)
    {
        return m_Volume;
    }

    public int GetMaxVolume(int streamType)
    {
        return MAX_VOLUME;
    }

    public void SetAppKey(string appKey)
    {
        m_AppKey = appKey;
    }

    public void SetDebug(bool debug)
    {
        m_Debug = debug;
    }

    public void SetVideoName(string name)
    {
        m_VideoName = name;
    }

    void Update()
    {
        if (m_Loading)
        {
            if (Time.frameCount == m_LoadFrame)
            {
                return;
            }
            m_Loading = false;
            Open();
            return;
        }
        m_SeekDone = true;
        if (m_State == MEDIAPLAYER_STATE.PLAYING)
        {
            m_Position += Time.deltaTime * 1000;
            if (m_Position >= DURATION)
            {
                m_Position = DURATION;
                m_State = MEDIAPLAYER_STATE.END;
                Debug.Log("[player] end " + m_Url);
                if (OnEnd != null)
                {
                    OnEnd();
                }
            }
        }
    }

    /// <summary>
    /// Opens the loaded URL. Once ready it starts playing on its own unless OnReady paused,
    /// stopped or reloaded it.
    /// </summary>
    private void Open()
    {
        MEDIAPLAYER_ERROR error = CheckUrl(m_Url);
        if (error != MEDIAPLAYER_ERROR.NONE)
        {
            Debug.Log("[player] error " + error + " " + m_Url);
            m_State = MEDIAPLAYER_STATE.ERROR;
            if (OnVideoError != null)
            {
                OnVideoError(error, MEDIAPLAYER_ERROR.NONE);
            }
            return;
        }
        m_State = MEDIAPLAYER_STATE.READY;
        if (OnReady != null)
        {
            OnReady();
        }
        if (m_State == MEDIAPLAYER_STATE.READY && !m_Loading)
        {
            Play();
            if (OnVideoFirstFrameReady != null)
            {
                OnVideoFirstFrameReady();
            }
        }
    }

    private bool IsOpen()
    {
        return m_State != MEDIAPLAYER_STATE.NOT_READY && m_State != MEDIAPLAYER_STATE.ERROR;
    }

    /// <summary>
    /// http(s) URLs are taken as playable; a file URL or a plain path must name an existing file.
    /// </summary>
    private static MEDIAPLAYER_ERROR CheckUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return MEDIAPLAYER_ERROR.UNSUPPORTED;
        }
        if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
            url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            return MEDIAPLAYER_ERROR.NONE;
        }
        string path = null;
        if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
        {
            path = Uri.UnescapeDataString(url.Substring("file://".Length));
        }
        else if (!url.Contains("://") && Path.IsPathRooted(url))
        {
            path = url;
        }
        if (path == null)
        {
            return MEDIAPLAYER_ERROR.UNSUPPORTED;
        }
        return File.Exists(path) ? MEDIAPLAYER_ERROR.NONE : MEDIAPLAYER_ERROR.IO;
    }
}
