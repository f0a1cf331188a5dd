using UnityEngine;

using LitJson;

public class WebViewInit
{
    private WebViewData webviewdata;
    public UniWebView _webView;
    public WebViewInit(WebViewData _webviewdata )
    {
        webviewdata = _webviewdata;
    }

    /// <summary>
    /// Each instance opens at most one view. Further calls do nothing while _webView is set.
    /// </summary>
    public void LoadUrl()
    {
        if (_webView != null)
        {
            return;
        }
        // Create a clear UniWebView component on a new GameObject
        _webView = CreateWebView();

        // Set the url, and insets around. You can change the settings at any time.
        _webView.url = webviewdata.url;
      // The argument order is top, left, bottom, right. Swapping fields shifts the page.
      _webView.insets =  new UniWebViewEdgeInsets(            webviewdata.top,              webviewdata.left,            webviewdata.bottom,            webviewdata.right     );
        // Add message listener, so we can communicate between unity and Web page.
        _webView.OnReceivedMessage += OnReceivedMessage;
        _webView.SetShowSpinnerWhenLoading(false);
       _webView.backButtonEnable = false;
        // Trigger the webview loading action.
        _webView.Load();

        _webView.Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
    }

    /// <summary>
    /// Sends an empty message through the handler, so webviewdata.action runs without any page
    /// message.
    /// </summary>
    public void ORM()
    {
        UniWebViewMessage emptyMessage = new UniWebViewMessage();
        UniWebView wv = new UniWebView();
        OnReceivedMessage(wv, emptyMessage);
    }


    private void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        Debug.Log("接收" + message.path);
        // Every page message lands here, so webviewdata.action must be set before the page sends
        // anything, or this throws.
        webviewdata.action(message);
    }
    private UniWebView CreateWebView()
    {
        // Find or create the GameObject which holds the UniWebView.
        var webViewGameObject = GameObject.Find("WebView");
        // An existing "WebView" object is reused, so each instance adds one more UniWebView
        // component to the same object.
        if (webViewGameObject == null)
        {
            webViewGameObject = new GameObject("WebView");
        }
        // Add a UniWebView component to it and return it.
        var webView = webViewGameObject.AddComponent<UniWebView>();
        webView.toolBarShow = true;
        return webView;
    }
    void Start()
    {
        Debug.LogWarning("UniWebView only works on iOS/Android/WP8. Please switch to these platforms in Build Settings.");
    }
    public void CloseWebView()
    {
        if (_webView != null)
        {
            _webView.Hide();
            // Destroys the whole shared "WebView" object, including any other UniWebView on it.
            GameObject.Destroy(_webView.gameObject);
        }
    }
}
