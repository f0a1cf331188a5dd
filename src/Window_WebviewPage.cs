using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using BDFramework.UI;
using BDFramework.ScreenView;
using Vuplex.WebView;
using BDFramework.Net;
using BDFramework.Mgr;
using LitJson;

[UI((int)WindowsID.WIN_WEBVIEWPAGE, "Windows/WebviewPage")]
public class Window_WebviewPage : AWindow
{
    //此代码块为自动化工具生成，请不要修改
    //开始注Tag代码块,Tag_Type=TransfromInit
    #region  变量和控件 
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/title")]
    public Text text_title;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("Webview")]
    public Transform Webview;


    #endregion
    #region 构造
    public Window_WebviewPage(string path)
    : base(path)
    {
    }
    #endregion

    public override void Init()
    {
        //针对控件的初始化（包含按钮的事件绑定）

        base.Init();

        //设置颜色
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        btn_back.AddClickEvent(()=> {
            CommonUtil.BackPage();
        });

        //设置标题
        text_title.text = UserData.instance.WebViewTitle;
        //webview数据
        #region WebView初始化
        WebViewInit init = null;
        WebViewData data;
        data = new WebViewData();
        data.url = UserData.instance.WebViewUrl;
        float iphoneXHeight = CommonUtil.ScreenHeight();
        //x的高度是2436。需要特别处理
        if (1280 <= iphoneXHeight && iphoneXHeight < 1380)
        {
            data.top = 220;
        }
        if (1380 <= iphoneXHeight && iphoneXHeight < 1560)
        {
            data.top = 300;
        }
        if (1560 <= iphoneXHeight && iphoneXHeight < 2000)
        {
            data.top = 360;
        }
        data.left = 0;
        data.bottom = 0;
        data.right = 0;
        data.action += obj =>
        {
            //根据手机系统的不同加载不同的代码
            var myMessage = (UniWebViewMessage)obj;
            if (Application.platform == RuntimePlatform.Android)
            {

                switch (myMessage.path)
                {
                    case "WeChat":
                        //唤起微信
                        Debug.Log("微信支付返回的信息：     " + myMessage.content);
                        ToPay("WeiXinPay", myMessage.content);
                        break;
                    case "Alipay":
                        //唤起支付宝
                        Debug.Log("支付宝支付返回的信息：     " + myMessage.content);
                        ToPay("AliPay", myMessage.content);
                        break;
                    case "close":
                        //打开活动页面或者绑定手机页面完毕之后关闭webview
                        Debug.Log("进入close");
                        init.CloseWebView();
                        //判断当前充值界面inPage为true的时候需要刷新充值界面 为false的时候不需要
                        
                        if (NetMessageProcessing.instance.PayCallBack != null)
                        {
                            NetMessageProcessing.instance.PayCallBack();
                        }
                        NetMessageProcessing.instance.PayCallBack = null;
                        ScreenViewManager.instance.MainLayer.BeginToBack(1);
                        break;
                    case "Cancel":
                        //用户取消支付
                        Debug.Log("取消支付 关闭webView：");
                        init.CloseWebView();
                        NetMessageProcessing.instance.PayCallBack = null;
                        ScreenViewManager.instance.MainLayer.BeginToBack(1);
                        break;
                    default:
                        break;
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

                switch (myMessage.path)
                {
                    case "WeChat":
                        //唤起微信
                        Debug.Log("微信支付返回的信息：     " + myMessage.content);
                        PayInfo_wx wxModel = JsonMapper.ToObject<PayInfo_wx>(Result(myMessage.content));
                        IOSPay._WXPay(wxModel.appid, wxModel.partnerid, wxModel.prepayid, wxModel.noncestr, wxModel.timeStamp, wxModel.sign);
                        break;
                    case "Alipay":
                        Debug.Log("支付宝支付返回的信息：     " + myMessage.content);
                        //唤起支付宝
                        AliPay._Alipay(myMessage.content);
                        break;
                    case "close":
                        //打开活动页面或者绑定手机页面完毕之后关闭webview
                        Debug.Log("进入close 关闭webview");
                        init.CloseWebView();
                        //判断当前充值界面inPage为true的时候需要刷新充值界面 为false的时候不需要
                        
                        if (NetMessageProcessing.instance.PayCallBack != null)
                        {
                            NetMessageProcessing.instance.PayCallBack();
                        }
                        NetMessageProcessing.instance.PayCallBack = null;
                        ScreenViewManager.instance.MainLayer.BeginToBack(1);
                        break;
                    case "Cancel":
                        //用户取消支付
                        Debug.Log("取消支付 关闭webView：");
                        init.CloseWebView();
                        NetMessageProcessing.instance.PayCallBack = null;
                        ScreenViewManager.instance.MainLayer.BeginToBack(1);
                        break;
                    default:
                        break;
                }
            }
        };

        init = new WebViewInit(data);
        init.LoadUrl();
        init.ORM();
        init._webView.transform.SetParent(Webview, false);

        #endregion

    }

    //支付方法调用
    public void ToPay(string method, string payinfo)
    {
#if  UNITY_IOS && !UNITY_EDITOR

#else
        AndroidJavaObject _pluginInstance = new AndroidJavaObject("com.licai.bzwnl.PayUtil");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        _pluginInstance.CallStatic(method, currentActivity, payinfo);
#endif
    }
    public string Result(string json)
    {
        string result = string.Empty;
        string url = string.Empty;
        string pattern = string.Empty;
        string aaa = string.Empty;

        if (json.Contains("%7B") || json.Contains("%22") || json.Contains("%7D"))
        {
            pattern = json.Replace("%7B", "{").Replace("%7", "").Replace("%22", "\"");
            result = pattern.Substring(0, pattern.Length - 1) + "}";
        }
        else
        {
            result = json;
        }

        Debug.Log("微信支付返回的信息转换后：     " + result);
        return result;
    }

    //窗口的销毁
    public override void Destroy()
    {
        base.Destroy();


    }
    //关闭窗口
    public override void Close()
    {
        base.Close();


    }

    //刷新面板
    public override void Update()
    {
        base.Update();
    }

}
