// Stands in for UniWebView, the native web view plug-in: no page is drawn. Loading a URL fetches it
// through the engine's web requests (file:// URLs from disk) and keeps its text in `html`; the host
// reads `url`, `html` and `visible`, and hands in a page's uniwebview:// calls with ReceiveMessage.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class UniWebView : MonoBehaviour
{
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void LoadBeginDelegate(UniWebView webView, string loadingUrl);

    public event ReceivedMessageDelegate OnReceivedMessage;
    public event LoadBeginDelegate OnLoadBegin;

    public string url;
    public bool toolBarShow;
    /// <summary>The text of the page on display: fetched, or given to LoadHTMLString.</summary>
    public string html;
    public bool visible;

    private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

    public void Load()
    {
        Load(url);
    }

    public void Load(string aUrl)
    {
        url = aUrl;
        if (OnLoadBegin != null)
        {
            OnLoadBegin(this, aUrl);
        }
        if (aUrl.StartsWith("file://"))
        {
            html = File.ReadAllText(new System.Uri(aUrl).LocalPath);
        }
        else
        {
            StartCoroutine(Fetch(aUrl));
        }
    }

    private IEnumerator Fetch(string aUrl)
    {
        UnityWebRequest www = UnityWebRequest.Get(aUrl);
        foreach (KeyValuePair<string, string> header in headers)
        {
            www.SetRequestHeader(header.Key, header.Value);
        }
        yield return www.Send();
        // A later load wins over a slower earlier one.
        if (url != aUrl)
        {
            yield break;
        }
        if (www.isError)
        {
            Debug.Log("UniWebView: " + aUrl + ": " + www.error);
            html = null;
        }
        else
        {
            html = www.downloadHandler.text;
        }
    }

    public void LoadHTMLString(string htmlString, string baseUrl)
    {
        url = baseUrl ?? "about:blank";
        html = htmlString;
    }

    public void Show()
    {
        visible = true;
    }

    public void Hide()
    {
        visible = false;
    }

    public void ShowToolBar(bool show)
    {
        toolBarShow = show;
    }

    public void SetHeaderField(string key, string value)
    {
        headers[key] = value;
    }

    /// <summary>The page calls a uniwebview://path?key=value&amp;… URL (the host's `message` command).</summary>
    public void ReceiveMessage(string rawMessage)
    {
        if (OnReceivedMessage != null)
        {
            OnReceivedMessage(this, new UniWebViewMessage(rawMessage));
        }
    }
}
