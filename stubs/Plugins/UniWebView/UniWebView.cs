// Stand-in of the UniWebView plug-in (the in-app web view): it loads nothing and shows the address it was given.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A web view on its game object. Nothing is fetched: the view shows its address as text, and no
/// page ever sends a message, so a payment page never reports success.
/// </summary>
public class UniWebView : MonoBehaviour
{
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public event ReceivedMessageDelegate OnReceivedMessage;

    public string url { get; set; }
    public UniWebViewEdgeInsets insets { get; set; }
    public bool backButtonEnable { get; set; }
    public bool toolBarShow { get; set; }

    public void SetShowSpinnerWhenLoading(bool show) { }

    public void Load()
    {
        GetComponent<Text>().text = url;
    }

    public void Show(bool fade, UniWebViewTransitionEdge edge, float duration, Action finishAction)
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

/// <summary>A message a page sends to the app: its path (e.g. "close") and content.</summary>
public class UniWebViewMessage
{
    public string path { get; set; }
    public string content { get; set; }
}

public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;

    public UniWebViewEdgeInsets(int top, int left, int bottom, int right)
    {
        this.top = top;
        this.left = left;
        this.bottom = bottom;
        this.right = right;
    }
}

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }
