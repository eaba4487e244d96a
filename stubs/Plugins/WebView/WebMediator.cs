// Stand-in for the native web view plug-in (WebMediator): no page is drawn. It keeps the view's
// state, reads a file:// page through WWW, and posts the "/onload" message a page posts when it
// has loaded.
using System.Collections.Generic;
using UnityEngine;

public class WebMediatorMessage
{
    public string path;
    public Dictionary<string, string> args = new Dictionary<string, string>();
}

public static class WebMediator
{
    private static bool _installed;
    private static bool _visible;
    private static Queue<WebMediatorMessage> _messages = new Queue<WebMediatorMessage>();

    public static string Url { get; private set; }

    public static void Install()
    {
        _installed = true;
    }

    public static void MakeTransparentWebViewBackground()
    {
    }

    public static void SetSize(int left, int top, int right, int bottom)
    {
    }

    public static void Show()
    {
        _visible = _installed;
    }

    public static bool IsVisible()
    {
        return _visible;
    }

    public static void LoadUrl(string url)
    {
        Url = url;
        int query = url.IndexOf('?');
        using (WWW www = new WWW(query < 0 ? url : url.Substring(0, query)))
        {
            if (string.IsNullOrEmpty(www.error))
            {
                _messages.Enqueue(new WebMediatorMessage { path = "/onload" });
            }
            else
            {
                Debug.Log("WebMediator " + url + ": " + www.error);
            }
        }
    }

    public static WebMediatorMessage PollMessage()
    {
        return _messages.Count > 0 ? _messages.Dequeue() : null;
    }

    public static void Destroy()
    {
        _installed = false;
        _visible = false;
        Url = null;
        _messages.Clear();
    }
}
