// Stand-in for the WWebView plug-in (ICODES.STUDIO; no browser here): records the cookies set and the page opened.
using System.Collections.Generic;
using UnityEngine;

namespace ICODES.STUDIO.WWebView
{
    /// <summary>
    /// Plain stand-in with no browser. Destroy closes the page (Url becomes null); the
    /// component stays, so the view can navigate again, and cookies set earlier are kept.
    /// </summary>
    public class WWebView : MonoBehaviour
    {
        private readonly List<KeyValuePair<string, string>> cookies = new List<KeyValuePair<string, string>>();

        /// <summary>The page shown; null when none is open.</summary>
        public string Url { get; private set; }

        /// <summary>Every SetCookie call as (url, "name=value"), in order.</summary>
        public IReadOnlyList<KeyValuePair<string, string>> Cookies
        {
            get { return cookies; }
        }

        public void SetCookie(string url, string cookie)
        {
            cookies.Add(new KeyValuePair<string, string>(url, cookie));
        }

        public void Navigate(string url)
        {
            Url = url;
        }

        public void Destroy()
        {
            Url = null;
        }
    }
}
