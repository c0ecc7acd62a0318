// Stand-in for the unity-webview plug-in's WebViewObject (no browser here): records what the page would get.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain stand-in with no browser: LoadURL records the address and calls the loaded callback
/// with it at the next frame; headers and scripts are only recorded, no script runs, so the
/// page never calls back through the message callback.
/// </summary>
public class WebViewObject : MonoBehaviour
{
    private Action<string> onLoaded;
    private readonly Dictionary<string, string> customHeaders = new Dictionary<string, string>();
    private readonly List<string> evaluatedJS = new List<string>();

    /// <summary>The address last loaded; null before any LoadURL.</summary>
    public string Url { get; private set; }

    /// <summary>The headers added with AddCustomHeader (a later value replaces an earlier one).</summary>
    public IReadOnlyDictionary<string, string> CustomHeaders
    {
        get { return customHeaders; }
    }

    /// <summary>Every script passed to EvaluateJS, in order.</summary>
    public IReadOnlyList<string> EvaluatedJS
    {
        get { return evaluatedJS; }
    }

    public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> ld, bool enableWKWebView)
    {
        onLoaded = ld;
    }

    public void LoadURL(string url)
    {
        Url = url;
        EngineLoop.Post(() =>
        {
            if (this != null && onLoaded != null)
            {
                onLoaded(url);
            }
        });
    }

    public void EvaluateJS(string js)
    {
        evaluatedJS.Add(js);
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void SetVisibility(bool visibility)
    {
    }

    public void AddCustomHeader(string headerKey, string headerValue)
    {
        customHeaders[headerKey] = headerValue;
    }
}
