// Stand-in for the Unity engine (UnityEngine): WWW, which really fetches, http(s) with HttpClient on
// a background task and file:// URLs or plain paths from the disk; isDone turns true when done.
// Each frame first waits in real time, up to 10 s, for the fetches started before it, so that frames
// do not outrun them and results do not depend on the machine's load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        static readonly List<Task> s_InFlight = new List<Task>();

        byte[] m_Bytes = new byte[0];
        string m_Error;
        volatile bool m_Done;

        public WWW(string url)
        {
            s_InFlight.Add(Task.Run(() => Fetch(url)));
        }

        internal static void WaitInFlight()
        {
            Task.WaitAll(s_InFlight.ToArray(), TimeSpan.FromSeconds(10));
            s_InFlight.Clear();
        }

        async Task Fetch(string url)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                else
                {
                    string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                    m_Bytes = File.ReadAllBytes(path);
                }
            }
            catch (Exception e)
            {
                m_Bytes = new byte[0];
                m_Error = e.Message;
            }
            m_Done = true;
        }

        /// <summary>Releases the downloaded bytes; the object reads as empty afterwards.</summary>
        public void Dispose()
        {
            m_Bytes = new byte[0];
        }

        public bool isDone { get { return m_Done; } }

        /// <summary>Null while loading and after a success.</summary>
        public string error { get { return m_Done ? m_Error : null; } }

        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

        /// <summary>The bytes as UTF-8 text, without a byte order mark.</summary>
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return System.Text.Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        /// <summary>A new texture from the bytes on each call; 8x8 when they are not a PNG or JPEG.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }
    }
}
