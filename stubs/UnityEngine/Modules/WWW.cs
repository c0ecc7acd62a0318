// Stand-in for UnityEngine's WWW and UnityEngine.Networking (engine not available here): hands on to System.Net.Http and to files.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A GET of an http(s) address on a worker thread (the player loop waits for it, and isDone turns
    /// true from that thread, so a busy-wait on isDone ends too), or of a file:// address at once.
    /// A coroutine can yield it. A non-2xx status sets error to "code reason", as Unity.
    /// </summary>
    public class WWW : IEngineWaitable, IDisposable
    {
        private static readonly HttpClient Http = new HttpClient();

        private readonly string url;
        private volatile bool done;
        private byte[] data;
        private string failure;
        private AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring("file://".Length);
                if (File.Exists(path))
                {
                    data = File.ReadAllBytes(path);
                }
                else
                {
                    failure = "Couldn't open file " + path;
                }
                done = true;
            }
            else
            {
                EngineLoop.Track(Task.Run(Fetch));
            }
        }

        public bool isDone
        {
            get { return done; }
        }

        bool IEngineWaitable.IsDone
        {
            get { return done; }
        }

        /// <summary>Null while loading and after success.</summary>
        public string error
        {
            get { return done ? failure : null; }
        }

        /// <summary>The body as UTF-8 (byte order mark dropped); empty while loading.</summary>
        public string text
        {
            get { return done && data != null ? Encoding.UTF8.GetString(data).TrimStart('\uFEFF') : string.Empty; }
        }

        /// <summary>A new texture sized from the PNG/JPEG body (8x8 for other data).</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8);
                t.name = Path.GetFileNameWithoutExtension(url);
                t.LoadImage(done ? data : null);
                return t;
            }
        }

        /// <summary>A placeholder bundle for any body that loaded; null after an error.</summary>
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && done && failure == null && data != null)
                {
                    bundle = new AssetBundle();
                    bundle.name = Path.GetFileName(url);
                }
                return bundle;
            }
        }

        /// <summary>A clip of the body (its length read from WAV data); null after an error.</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return done && failure == null ? AudioClip.FromData(Path.GetFileNameWithoutExtension(url), data) : null;
        }

        public void Dispose()
        {
        }

        private async Task Fetch()
        {
            try
            {
                using (HttpResponseMessage response = await Http.GetAsync(url))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        /// <summary>Form-style escaping (space as '+').</summary>
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
