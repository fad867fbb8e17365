// Stand-in for the web-view plug-in com.baidu.bbs.unityplugin.XBaseViewU3DPlugin that XBaseViewPlugin creates: a plain browser that really fetches its pages (http on loopback, file URLs) and answers through UnitySendMessage to the object named at initialize ("XBaseViewPlugin").
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android;
using com.unity3d.player;
using UnityEngine;

namespace com.baidu.bbs.unityplugin
{
    /// <summary>
    /// Its commands are recorded in AndroidSide. Not recorded: updateWebContentsTexture, which
    /// XBaseViewPlugin calls every frame, and the read-only queries (canScrollUp, canScrollDown,
    /// isVideoPlaying, getVideoDuration, getVideoCurrentPosition, getLastPageDwellTime), which the
    /// app polls.
    /// A page is laid out as one line of LINE_HEIGHT pixels per line of its source, times the zoom.
    /// A line with a link (&lt;a href="..."&gt;) or the media element can be hovered and clicked:
    /// a click follows the link or plays the video. The media element is the first &lt;video&gt;
    /// or the first element with a data-media-type attribute (a panorama picture), from the line
    /// of its start tag to the line of its end tag; its sniffed media is the WebMediaArgs of its
    /// data-media-type, data-split-type, data-gyro-type and data-interaction attributes, VIDEO,
    /// NORMAL_2D, NONE and true when absent. A VIDEO or PANORAMA_VIDEO lasts VIDEO_DURATION ms,
    /// its position running with Time.time while it plays.
    /// The answers reach the app in the next frame (at updateWebContentsTexture), as Android's
    /// UnitySendMessage reaches Unity's main thread later, never inside the call.
    /// </summary>
    public class XBaseViewU3DPlugin
    {
        public const int LINE_HEIGHT = 40;
        public const int VIDEO_DURATION = 120000;

        // WebViewClient's error codes, and the HTTP status for an answer that is not a success.
        private const int ERROR_OK = 0;
        private const int ERROR_HOST_LOOKUP = -2;
        private const int ERROR_CONNECT = -6;
        private const int ERROR_TIMEOUT = -8;
        private const int ERROR_UNSUPPORTED_SCHEME = -10;
        private const int ERROR_BAD_URL = -12;
        private const int ERROR_FILE_NOT_FOUND = -14;

        private static readonly HttpClient s_Http = new HttpClient(new HttpClientHandler { UseProxy = false })
        {
            Timeout = TimeSpan.FromSeconds(10)
        };

        private string m_UnityObjectName = "XBaseViewPlugin";
        private int m_DisplayHeight;

        private readonly List<string> m_History = new List<string>();
        private int m_HistoryIndex = -1;

        private string m_Url;
        private string m_Title;
        private float m_PageStartTime;
        private int m_PageHeight;
        private float m_ScrollY;
        private float m_Zoom = 1f;

        private string[] m_Lines = new string[0];
        // The sniffed media as WebMediaArgs JSON, or null; the source lines of its element.
        private string m_Media;
        private int m_MediaLine = -1;
        private int m_MediaEndLine = -1;
        private int m_HoverLine = -1;
        private readonly Queue<KeyValuePair<string, string>> m_Messages = new Queue<KeyValuePair<string, string>>();

        private bool m_HasVideo;
        private bool m_VideoPrepared;
        private bool m_VideoPlaying;
        private bool m_VRMode;
        // The position at m_PlayStartTime while playing, else the position.
        private int m_VideoPosition;
        private float m_PlayStartTime;

        public void initialize(AndroidJavaObject activity, int textureId, int screenWidth, int screenHeight,
            int displayWidth, int displayHeight, string injectJSFilePath, string configFilePath, string unityObjectName)
        {
            AndroidSide.Record("initialize", activity, textureId, screenWidth, screenHeight, displayWidth, displayHeight,
                injectJSFilePath, configFilePath, unityObjectName);
            m_DisplayHeight = displayHeight;
            m_UnityObjectName = unityObjectName;
        }

        public void destroy()
        {
            AndroidSide.Record("destroy");
            m_VideoPosition = CurrentPosition();
            m_VideoPlaying = false;
        }

        /// <summary>
        /// Called every frame: a playing video that reaches its end stops and reports completion.
        /// </summary>
        public void updateWebContentsTexture()
        {
            while (m_Messages.Count > 0)
            {
                KeyValuePair<string, string> message = m_Messages.Dequeue();
                UnityPlayer.UnitySendMessage(m_UnityObjectName, message.Key, message.Value);
            }
            if (m_VideoPlaying && CurrentPosition() >= VIDEO_DURATION)
            {
                m_VideoPosition = VIDEO_DURATION;
                m_VideoPlaying = false;
                Send("OnVideoCompletion", "");
            }
        }

        #region Navigation
        public void load(string url)
        {
            AndroidSide.Record("load", url);
            m_History.RemoveRange(m_HistoryIndex + 1, m_History.Count - m_HistoryIndex - 1);
            m_History.Add(url);
            m_HistoryIndex = m_History.Count - 1;
            Navigate(url);
        }

        public void goBack()
        {
            AndroidSide.Record("goBack");
            if (m_HistoryIndex > 0)
            {
                m_HistoryIndex--;
                Navigate(m_History[m_HistoryIndex]);
            }
        }

        public void goForward()
        {
            AndroidSide.Record("goForward");
            if (m_HistoryIndex < m_History.Count - 1)
            {
                m_HistoryIndex++;
                Navigate(m_History[m_HistoryIndex]);
            }
        }

        public void refresh()
        {
            AndroidSide.Record("refresh");
            if (m_Url != null)
            {
                Navigate(m_Url);
            }
        }

        /// <summary>
        /// Fetches at once and answers: OnPageLoadStarted(url), OnUrlChanged(url), then
        /// OnTitleReceived(title or, without a title, the url), OnPageLoadStopped(url) and, for a
        /// page with media, OnSniffWebInfo(json). A page that cannot be fetched ends with
        /// OnPageLoadStopped(url) and SumitReportData({"type":"loadErrorInfo","url":..,"errorCode":..}).
        /// </summary>
        private void Navigate(string url)
        {
            // The element under the pointer goes with the old page.
            Hover(-1);
            m_Url = url;
            m_Title = null;
            m_PageStartTime = Time.time;
            m_PageHeight = 0;
            m_ScrollY = 0f;
            m_Lines = new string[0];
            m_Media = null;
            m_MediaLine = -1;
            m_MediaEndLine = -1;
            m_HasVideo = false;
            m_VideoPrepared = false;
            m_VideoPlaying = false;
            m_VRMode = false;
            m_VideoPosition = 0;

            Send("OnPageLoadStarted", url);
            Send("OnUrlChanged", url);

            string html;
            int errorCode = Fetch(url, out html);
            if (errorCode != ERROR_OK)
            {
                Send("OnPageLoadStopped", url);
                Send("SumitReportData", AndroidSide.ToJson(new { type = "loadErrorInfo", url = url, errorCode = errorCode }));
                return;
            }

            Match title = Regex.Match(html, @"<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            m_Title = title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value).Trim() : url;
            m_Lines = html.Split('\n');
            m_PageHeight = m_Lines.Length * LINE_HEIGHT;
            Sniff();

            Send("OnTitleReceived", m_Title);
            Send("OnPageLoadStopped", url);
            if (m_Media != null)
            {
                Send("OnSniffWebInfo", m_Media);
            }
        }

        private void Sniff()
        {
            for (int i = 0; i < m_Lines.Length; i++)
            {
                Match tag = Regex.Match(m_Lines[i], @"<(video)[\s>/][^>]*|<(\w+)[^>]*\bdata-media-type\s*=[^>]*", RegexOptions.IgnoreCase);
                if (!tag.Success)
                {
                    continue;
                }
                string mediaType = Attribute(tag.Value, "data-media-type", "VIDEO");
                // The fields of WebMediaArgs, as WebExecutor parses them.
                m_Media = AndroidSide.ToJson(new
                {
                    mMediaType = mediaType,
                    mSplitType = Attribute(tag.Value, "data-split-type", "NORMAL_2D"),
                    mGyroType = Attribute(tag.Value, "data-gyro-type", "NONE"),
                    mInteraction = Attribute(tag.Value, "data-interaction", "true") != "false"
                });
                m_MediaLine = i;
                m_MediaEndLine = i;
                string end = "</" + tag.Groups[1].Value + tag.Groups[2].Value;
                while (m_MediaEndLine < m_Lines.Length - 1 && m_Lines[m_MediaEndLine].IndexOf(end, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    m_MediaEndLine++;
                }
                if (m_Lines[m_MediaEndLine].IndexOf(end, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    m_MediaEndLine = i;
                }
                m_HasVideo = mediaType == "VIDEO" || mediaType == "PANORAMA_VIDEO";
                return;
            }
        }

        private static string Attribute(string tag, string name, string absent)
        {
            Match value = Regex.Match(tag, @"\b" + name + @"\s*=\s*""([^""]*)""", RegexOptions.IgnoreCase);
            return value.Success ? value.Groups[1].Value : absent;
        }

        /// <summary>
        /// The address of the link on a source line, resolved against the page's, or null.
        /// </summary>
        private string LinkAt(int line)
        {
            if (line < 0 || line >= m_Lines.Length)
            {
                return null;
            }
            Match href = Regex.Match(m_Lines[line], @"<a\s[^>]*href\s*=\s*""([^""]*)""", RegexOptions.IgnoreCase);
            Uri link;
            if (!href.Success || !Uri.TryCreate(new Uri(m_Url), href.Groups[1].Value, out link))
            {
                return null;
            }
            return link.AbsoluteUri;
        }

        private bool OnMedia(int line)
        {
            return m_MediaLine >= 0 && line >= m_MediaLine && line <= m_MediaEndLine;
        }

        /// <summary>
        /// The source line under a point y of the display area.
        /// </summary>
        private int LineAt(float y)
        {
            return (int)Math.Floor((m_ScrollY + y) / (LINE_HEIGHT * m_Zoom));
        }

        /// <summary>
        /// Reads a file URL or an http(s) URL on loopback; other hosts are not reached.
        /// </summary>
        private static int Fetch(string url, out string html)
        {
            html = null;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return ERROR_BAD_URL;
            }
            if (uri.IsFile)
            {
                if (!File.Exists(uri.LocalPath))
                {
                    return ERROR_FILE_NOT_FOUND;
                }
                html = File.ReadAllText(uri.LocalPath);
                return ERROR_OK;
            }
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                return ERROR_UNSUPPORTED_SCHEME;
            }
            if (!uri.IsLoopback)
            {
                return ERROR_HOST_LOOKUP;
            }
            try
            {
                using (HttpResponseMessage response = s_Http.GetAsync(uri).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        return (int)response.StatusCode;
                    }
                    html = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    return ERROR_OK;
                }
            }
            catch (TaskCanceledException)
            {
                return ERROR_TIMEOUT;
            }
            catch (HttpRequestException)
            {
                return ERROR_CONNECT;
            }
        }

        /// <summary>
        /// {"type":"pageDwellTime","url":..,"title":..,"pageDwellTime":ms} for the current page, or
        /// null before any page.
        /// </summary>
        public string getLastPageDwellTime()
        {
            if (m_Url == null)
            {
                return null;
            }
            return AndroidSide.ToJson(new
            {
                type = "pageDwellTime",
                url = m_Url,
                title = m_Title,
                pageDwellTime = (int)((Time.time - m_PageStartTime) * 1000)
            });
        }
        #endregion

        #region Input, scroll and zoom
        public void setWhetherEnableWebInteract(bool enableInteract)
        {
            AndroidSide.Record("setWhetherEnableWebInteract", enableInteract);
        }

        /// <summary>
        /// Leaving the page ends a hover.
        /// </summary>
        public void setGazeEnterLeaveWebPage(float x, float y, bool enter)
        {
            AndroidSide.Record("setGazeEnterLeaveWebPage", x, y, enter);
            if (!enter)
            {
                Hover(-1);
            }
        }

        /// <summary>
        /// On a link: loads it. On the video: plays it.
        /// </summary>
        public void clickEvent(float x, float y)
        {
            AndroidSide.Record("clickEvent", x, y);
            int line = LineAt(y);
            string link = LinkAt(line);
            if (link != null)
            {
                load(link);
            }
            else if (OnMedia(line))
            {
                Play();
            }
        }

        /// <summary>
        /// The pointer moves: onto a link or the video, OnHoverEnterWebElement(the link, or
        /// "video"); off it, OnHoverExitWebElement.
        /// </summary>
        public void genericMotionEvent(float x, float y)
        {
            AndroidSide.Record("genericMotionEvent", x, y);
            int line = LineAt(y);
            bool clickable = LinkAt(line) != null || (OnMedia(line) && m_HasVideo);
            Hover(clickable ? line : -1);
        }

        private void Hover(int line)
        {
            if (line == m_HoverLine)
            {
                return;
            }
            if (m_HoverLine >= 0)
            {
                Send("OnHoverExitWebElement", LinkAt(m_HoverLine) ?? "video");
            }
            m_HoverLine = line;
            if (line >= 0)
            {
                Send("OnHoverEnterWebElement", LinkAt(line) ?? "video");
            }
        }

        public void enableHighLight()
        {
            AndroidSide.Record("enableHighLight");
        }

        public void disableHighLight()
        {
            AndroidSide.Record("disableHighLight");
        }

        public void setDisplayAreaSize(int width, int height)
        {
            AndroidSide.Record("setDisplayAreaSize", width, height);
            m_DisplayHeight = height;
            ScrollTo(m_ScrollY);
        }

        public void pageUp(float length)
        {
            AndroidSide.Record("pageUp", length);
            ScrollTo(m_ScrollY - length);
        }

        public void pageDown(float length)
        {
            AndroidSide.Record("pageDown", length);
            ScrollTo(m_ScrollY + length);
        }

        /// <summary>
        /// A positive length scrolls down, a negative one up.
        /// </summary>
        public void scrollBy(float length)
        {
            AndroidSide.Record("scrollBy", length);
            ScrollTo(m_ScrollY + length);
        }

        /// <summary>
        /// The factor is the page's zoom, kept within 0.01..100: WebExecutor.WebZoom steps it
        /// 1.1, 1.2, 1 with the size it gives the page.
        /// </summary>
        public void zoomBy(float factor)
        {
            AndroidSide.Record("zoomBy", factor);
            m_Zoom = Math.Clamp(factor, 0.01f, 100f);
            ScrollTo(m_ScrollY);
        }

        public bool canScrollUp()
        {
            return m_ScrollY > 0f;
        }

        public bool canScrollDown()
        {
            return m_ScrollY < MaxScroll();
        }

        private float MaxScroll()
        {
            return Math.Max(0f, m_PageHeight * m_Zoom - m_DisplayHeight);
        }

        private void ScrollTo(float y)
        {
            m_ScrollY = Math.Clamp(y, 0f, MaxScroll());
        }
        #endregion

        #region Video
        /// <summary>
        /// The first start on a page reports OnVideoPrepared, then every start OnVideoStarted. A
        /// video at its end starts again from 0. Nothing happens without a video on the page.
        /// </summary>
        public void startVideo()
        {
            AndroidSide.Record("startVideo");
            Play();
        }

        private void Play()
        {
            if (!m_HasVideo || m_VideoPlaying)
            {
                return;
            }
            if (m_VideoPosition >= VIDEO_DURATION)
            {
                m_VideoPosition = 0;
            }
            m_VideoPlaying = true;
            m_PlayStartTime = Time.time;
            if (!m_VideoPrepared)
            {
                m_VideoPrepared = true;
                Send("OnVideoPrepared", "");
            }
            Send("OnVideoStarted", "");
        }

        public void pauseVideo()
        {
            AndroidSide.Record("pauseVideo");
            if (!m_VideoPlaying)
            {
                return;
            }
            m_VideoPosition = CurrentPosition();
            m_VideoPlaying = false;
            Send("OnVideoPaused", "");
        }

        public void seekVideoTo(int msec)
        {
            AndroidSide.Record("seekVideoTo", msec);
            m_VideoPosition = Math.Clamp(msec, 0, VIDEO_DURATION);
            m_PlayStartTime = Time.time;
        }

        /// <summary>
        /// Recorded only: the stand-in plays no sound.
        /// </summary>
        public void setVideoVolume(double volume)
        {
            AndroidSide.Record("setVideoVolume", volume);
        }

        public bool isVideoPlaying()
        {
            return m_VideoPlaying;
        }

        /// <summary>
        /// -1 without a video on the page, as MediaPlayer answers before it has a source.
        /// </summary>
        public int getVideoDuration()
        {
            return m_HasVideo ? VIDEO_DURATION : -1;
        }

        public int getVideoCurrentPosition()
        {
            return CurrentPosition();
        }

        /// <summary>
        /// Full-screen media: reports OnEnterVRMode once, only with media on the page.
        /// </summary>
        public void enterVRMode()
        {
            AndroidSide.Record("enterVRMode");
            if (m_Media == null || m_VRMode)
            {
                return;
            }
            m_VRMode = true;
            Send("OnEnterVRMode", "");
        }

        public void exitVRMode()
        {
            AndroidSide.Record("exitVRMode");
            if (!m_VRMode)
            {
                return;
            }
            m_VRMode = false;
            Send("OnExitVRMode", "");
        }

        private int CurrentPosition()
        {
            if (!m_VideoPlaying)
            {
                return m_VideoPosition;
            }
            return Math.Min(VIDEO_DURATION, m_VideoPosition + (int)((Time.time - m_PlayStartTime) * 1000));
        }
        #endregion

        private void Send(string method, string arg)
        {
            m_Messages.Enqueue(new KeyValuePair<string, string>(method, arg));
        }
    }
}
