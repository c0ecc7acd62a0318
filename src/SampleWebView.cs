/*
 * StartWeb builds the view with its callbacks, a top margin of 100, a form-encoded content type
 * and a cookie header taken from the project manager's cookies, then loads Url. After each load, a
 * script installs a Unity.call bridge and sends the user agent back, which reaches the message
 * callback.
 */
using System;
using UnityEngine;
using System.Collections;
using ElraVex;

/// <summary>
/// Each enable creates a new web view in place of the one before, sending the session cookies
/// both as a request header and through page script.
/// </summary>
public class SampleWebView : MonoBehaviour
{
    public string Url;
    public GUIText status;
    public RectTransform objTargetArea;

    private WebViewObject webViewObject;

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        StartCoroutine(StartWeb());
    }

    private IEnumerator StartWeb()
    {
        // Only one view is kept; the old one is destroyed before a new one is made.
        if (webViewObject != null)
        {
            DestroyView();
        }
        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        webViewObject.Init((msg) =>
        {
            Debug.Log(string.Format("CallFromJS[{0}]", msg));
            // Each message from the page writes every stored cookie into document.cookie, so the
            // user-agent call after load sets them too.
            foreach (var _item in TA_ProjectManager.Instance.cookies)
            {
                webViewObject.EvaluateJS("document.cookie = '" + string.Format("{0}={1};", _item.Key, _item.Value) + "';");
            }
        },
        false,
        string.Empty,
        (msg) =>
        {
            Debug.Log(string.Format("CallOnError[{0}]", msg));
        },
        (msg) =>
        {
            Debug.Log(string.Format("CallOnLoaded[{0}]", msg));

            // Uses the WebKit unityControl handler when the page has it; otherwise it posts the
            // message by navigating to a unity: URL.
            webViewObject.EvaluateJS(
                @"
                  if (window && window.webkit && window.webkit.messageHandlers && window.webkit.messageHandlers.unityControl) {
                    window.Unity = {
                      call: function(msg) {
                        window.webkit.messageHandlers.unityControl.postMessage(msg);
                      }
                    }
                  } else {
                    window.Unity = {
                      call: function(msg) {
                        window.location = 'unity:' + msg;
                      }
                    }
                  }
                ");
            webViewObject.EvaluateJS(@"Unity.call('ua=' + navigator.userAgent)");
        },
        true);
        
        webViewObject.SetMargins(0, 100, 0, 0);
        webViewObject.SetVisibility(true);

        string _strCookie = string.Empty;
        foreach (var _item in TA_ProjectManager.Instance.cookies)
        {
            _strCookie += string.Format("{0}={1};", _item.Key, _item.Value);
        }
        // Drops the final semicolon: cookies a=1 and b=2 give "a=1;b=2".
        if (_strCookie.Length > 0)
        {
            _strCookie = _strCookie.Substring(0, _strCookie.Length - 1);
        }

        webViewObject.AddCustomHeader("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
        webViewObject.AddCustomHeader("Cookie", _strCookie);
        // Only spaces are encoded, as %20; other characters pass unchanged.
        webViewObject.LoadURL(Url.Replace(" ", "%20"));
        yield break;
    }

    public void LoadUrl(string strUrl)
    {
        // Only stores the address; it loads on the next Init or enable.
        Url = strUrl;
    }

    public void DestroyView()
    {
        GameObject.Destroy(webViewObject.gameObject);
    }
}
