/*
 * Fetches a batch of images, each from a disk cache or the network, and reports each one through
 * eventHandleDownloadFinish with the caller's custom value. Load(urls, customs) sorts entries into
 * uncached ones, all started together, and cached ones, read one at a time. Every completion,
 * network or local, calls LoadNext, which starts the next cached entry. Network bytes are written
 * to the cache and cached files are read on a Loom background thread. Callbacks and texture work
 * are queued back onto the main thread with Loom.QueueOnMainThread.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class AsyncImageDownload : MonoBehaviour {
    /// <summary>
    /// Handlers get the custom value paired with the URL; on failure isDone is false and texture is
    /// null, and an empty URL reports an empty error string.
    /// </summary>
    public delegate void EventHandleDownloadFinish(int custom, bool isDone, Texture2D texture, string error);
    public EventHandleDownloadFinish eventHandleDownloadFinish;

    public struct download_info {
        public string url;
        public int custom;
    }
    string m_CacheFolder;
    bool m_bInit = false;
    /// <summary>
    /// Cleared when the cache folder cannot be created; after that every image is fetched over the
    /// network and nothing is written.
    /// </summary>
    bool m_bWriteFile = true;

    /// <summary>
    /// Uncached entries; all of them are started on the next LoadNext call, and then the list is
    /// cleared.
    /// </summary>
    List<download_info> m_listNet;
    /// <summary>
    /// Cached entries, read one per LoadNext call; m_listCur is the index of the next one and
    /// m_listMax is their count.
    /// </summary>
    List<download_info> m_listLocal;
    int m_listMax;
    int m_listCur;
    // Use this for initialization
    void Start() {
        Init();
    }

    /// <summary>
    /// Idempotent through m_bInit; Load also calls it, so Load works even if it runs before Start.
    /// </summary>
    void Init() {
        if(m_bInit) {
            return;
        }

        m_CacheFolder = Application.persistentDataPath + "/ImageCache/";
        if(!Directory.Exists(m_CacheFolder)) {
            try {
                Directory.CreateDirectory(m_CacheFolder);
            } catch(System.Exception) {
                m_bWriteFile = false;
            }
        }
        m_bInit = true;
    }

    // Update is called once per frame
    void Update() { }

    /// <summary>
    /// The arrays must have equal, non-zero length; for example, 3 URLs with 2 customs loads
    /// nothing and fires no callback. A new call clears any pending entries, but requests already
    /// in flight still report.
    /// </summary>
    public void Load(string[] urls, int[] customs) {
        Init();

        if(null == m_listNet) {
            m_listNet = new List<download_info>();
        } else {
            m_listNet.Clear();
        }

        if(null == m_listLocal) {
            m_listLocal = new List<download_info>();
        } else {
            m_listLocal.Clear();
        }


        if(urls.Length == customs.Length && urls.Length > 0) {
            for(int i = 0; i < urls.Length; ++i) {
                download_info info = new download_info();
                info.url = urls[i];
                info.custom = customs[i];
                // The cache check here only chooses the list; Load(url, custom) checks again when
                // the entry actually starts.
                if(!File.Exists(GetFilePath(urls[i]))) {
                    m_listNet.Add(info);
                } else {
                    m_listLocal.Add(info);
                }
            }

            m_listCur = 0;
            m_listMax = m_listLocal.Count;
            LoadNext();
        } else {
            m_listCur = 0;
            m_listMax = 0;
        }
    }

    void LoadNext() {
        if(m_listNet.Count > 0) {
            foreach(download_info info in m_listNet) {
                Load(info.url, info.custom);
            }
            m_listNet.Clear();
        }

        // Advances by one per call; since every completion calls LoadNext, each finished image,
        // cached or not, starts the next cached one.
        if(m_listCur < m_listMax){
            Load(m_listLocal[m_listCur].url, m_listLocal[m_listCur].custom);
            m_listCur++;
        }        
    }

    /// <summary>
    /// Uses the network when the cache file is missing or writing is disabled. An empty URL makes
    /// no request but still queues a failure callback and advances the queue.
    /// </summary>
    void Load(string url, int custom) {
        if(url != string.Empty) {
            if(!File.Exists(GetFilePath(url)) || !m_bWriteFile) {
                StartCoroutine(LoadNetImage(url, custom));
            } else {
                LoadLocalImage(url, custom);
            }
        } else {
            Loom.QueueOnMainThread(() => {
                if (eventHandleDownloadFinish != null) {
                    eventHandleDownloadFinish(custom, false, null, string.Empty);
                }
                LoadNext();
            });
        }
    }


    /// <summary>
    /// The yield waits until the WWW request ends. An IOException during the cache write is
    /// swallowed, so the callback still fires.
    /// </summary>
    IEnumerator LoadNetImage(string url, int custom) {
        Resources.UnloadUnusedAssets();
        string filePath = GetFilePath(url);
        WWW www = new WWW(url);
        yield return www;
        Texture2D image = null;
        if(string.IsNullOrEmpty(www.error)) {
            byte[] bytes = www.bytes;

            Loom.RunAsync(() => {
                try {
                    if (m_bWriteFile) {
                        File.WriteAllBytes(filePath, bytes);
                    }
                } catch (IOException) {
                }

                Loom.QueueOnMainThread(() => {
                    if (eventHandleDownloadFinish != null) {
                        eventHandleDownloadFinish(custom, www.isDone, www.texture, www.error);
                    }
                    www.Dispose();
                    Resources.UnloadUnusedAssets();
                    LoadNext();
                });
            });
        } else {
            Loom.QueueOnMainThread(() => {
                if (eventHandleDownloadFinish != null) {
                    eventHandleDownloadFinish(custom, false, image, www.error);
                }
                www.Dispose();
                LoadNext();
            });
        }
    }

    /// <summary>
    /// Reads the bytes on a background thread and builds the Texture2D on the main thread, because
    /// Unity objects are created there. LoadImage resizes the placeholder 1500x1500 texture to the
    /// image's own size.
    /// </summary>
    void LoadLocalImage(string url, int custom) {
        Resources.UnloadUnusedAssets();
        string filePath = GetFilePath(url);
        Loom.RunAsync(() => {
            bool isDone = false;
            Texture2D image = null;
            string error = string.Empty;
            byte[] bytes = null;
            try {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
                    bytes = new byte[fs.Length];
                    fs.Read(bytes, 0, (int)fs.Length);
                }
                isDone = true;
            } catch (IOException) {
                // Only an IOException is turned into a reported error; the handler then gets
                // isDone false, a null texture and the text "IOException".
                error = "IOException";
            }

            Loom.QueueOnMainThread(() => {
                if (isDone) {
                    image = new Texture2D(1500, 1500);
                    image.LoadImage(bytes);
                }
                if (eventHandleDownloadFinish != null) {
                    eventHandleDownloadFinish(custom, isDone, image, error);
                }
                Resources.UnloadUnusedAssets();
                LoadNext();
            });
        });
    }

    /// <summary>
    /// The file name is the URL's string hash with no extension; a hash of -123, for example, gives
    /// the path ImageCache/-123.
    /// </summary>
    string GetFilePath(string url) {
        return m_CacheFolder + url.GetHashCode();
    }

}
