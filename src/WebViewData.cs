using System;

/// <summary>
/// 网页数据: the address a web view opens, its insets, and what it does with the page's messages.
/// </summary>
public class WebViewData
{
    /// <summary>网址</summary>
    public string url;
    public int top;
    public int left;
    public int bottom;
    public int right;
    /// <summary>收到网页消息 (UniWebViewMessage)</summary>
    public Action<object> action;
}
