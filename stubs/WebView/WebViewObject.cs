// Stand-in for the web-view plugin's WebViewObject (a native view drawn over the game). Nothing is
// drawn or fetched: it remembers its visibility, margins and URL; loading a URL calls the loaded
// callback on the next frame, as a page that has finished loading; the host's SendJS delivers a
// message as the page's script would.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public delegate void Callback(string msg);

    private Callback onJS;
    private Callback onLoaded;
    private string loading;

    public bool Visibility { get; private set; }

    public string Url { get; private set; }

    /// <summary>Left, top, right, bottom.</summary>
    public int[] Margins { get; private set; } = new int[4];

    /// <summary>cb receives the page's messages, ld the URL of each page that has loaded.</summary>
    public void Init(Callback cb = null, Callback ld = null)
    {
        onJS = cb;
        onLoaded = ld;
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        Margins = new[] { left, top, right, bottom };
    }

    public void SetVisibility(bool v)
    {
        Visibility = v;
    }

    public void LoadURL(string url)
    {
        Url = url;
        loading = url;
    }

    /// <summary>The host's side: the page's script sends msg.</summary>
    public void SendJS(string msg)
    {
        if (onJS != null) onJS(msg);
    }

    void Update()
    {
        if (loading == null)
        {
            return;
        }
        string url = loading;
        loading = null;
        if (onLoaded != null) onLoaded(url);
    }
}
