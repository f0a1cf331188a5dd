/*
 * Login and registration window. It serves both phone login and third-party login. Init colours
 * the bars from the saved skin, wires the buttons, requests a picture code and may prefill the
 * invite code from the clipboard. The phone flow goes picture code, then SMS code (with a
 * 120-second countdown), then Login. The third-party flows fill UserData's OpenId, ThirdName,
 * ThirdGender and ThirdHeadUrl. WEIXIN gets these through Social authorization; QQ on Android gets
 * them by polling the "QQ_Info" preference. All flows then post the same Login request through
 * GetZhuChe. Replies are processed by the public Handle methods, which outside code reaches
 * through the static _thisPage field. HandleZhuChe routes by return code to the main page, to
 * phone binding, or to a toast.
 */
using BDFramework.Core;
using BDFramework.ILHotfixSystem;
using BDFramework.Mgr;
using BDFramework.ResourceMgr;
using BDFramework.UI;
using BDFramework.AB;
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

[UI(2, "Windows/LoginRegisterPage")]
public class Window_LoginRegisterPage : AWindow
{
    //页面控件定义
    [TransformPath("statusBar")]
    public RawImage statusBar;
    [TransformPath("titleBar")]
    public RawImage titleBar;
    [TransformPath("titleBar/back")]
    public UIMessageButton button_back;

    [TransformPath("type/register")]
    public UIMessageButton button_register;
    [TransformPath("type/phone/Input/InputField")]
    public InputField input_phone;
    [TransformPath("type/phone/Input/QuHao")]
    public UIMessageButton button_quhao;

    [TransformPath("type/picture/InputField")]
    public InputField input_picture;
    /// <summary>
    /// Both this Image and button_picNum are bound to the same picNum object: it shows the picture
    /// code and tapping it requests a new one.
    /// </summary>
    [TransformPath("type/picture/picNum")]
    public Image image_picNum;
    [TransformPath("type/picture/picNum")]
    public UIMessageButton button_picNum;
    /// <summary>
    /// The checks below read these Text children of the inputs, while GetSmsCode and GetZhuChe read
    /// input_phone.text for the phone number.
    /// </summary>
    [TransformPath("type/phone/Input/InputField/Text")]
    public Text text_phone;
    [TransformPath("type/picture/InputField/Text")]
    public Text text_picture;
    [TransformPath("type/yanzhengma/InputField/Text")]
    public Text text_yanzhengma;
    [TransformPath("type/yaoqingma/InputField")]
    public InputField input_yaoqingma;

    /// <summary>
    /// Like picNum, getYanZheng is bound as an Image for its colour and as a button for clicks and
    /// interactable.
    /// </summary>
    [TransformPath("type/yanzhengma/getYanZheng")]
    public Image image_getYanZheng;
    [TransformPath("type/yanzhengma/getYanZheng/Text")]
    public Text text_getYanZheng;
    [TransformPath("type/yanzhengma/getYanZheng")]
    public UIMessageButton button_getYanZheng;

    [TransformPath("type/way/wechat")]
    public UIMessageButton button_wechat;
    [TransformPath("type/way/QQ")]
    public UIMessageButton button_QQ;

    /// <summary>
    /// Set in Init so that network handlers bound elsewhere can reach the live page instance;
    /// cleared when the page is destroyed.
    /// </summary>
    public static Window_LoginRegisterPage _thisPage;

    public Window_LoginRegisterPage(string path) : base(path)
    {
    }

    public override void Init()
    {
        // Set before base.Init, so the static reference is already in place when the rest of Init
        // runs.
        _thisPage = this;
        base.Init();
        // "e81123" is the fallback when no SkinColor is saved; InputChangeListener uses the same
        // key and fallback for the active button colour.
        Color HeXColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        statusBar.color = HeXColor; 
        titleBar.color = HeXColor;
        button_register.GetComponent<Image>().color = HeXColor;

        button_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        button_quhao.AddClickEvent(ClickQuHao);//区号
        button_getYanZheng.AddClickEvent(ClickGetYZ);//获取验证码
        button_register.AddClickEvent(ClickRegister);//注册
        button_picNum.AddClickEvent(ClickPicNum);//刷新图片
        //监听手机号码输入变化 改变获取验证码颜色
        input_phone.onValueChanged.AddListener(InputChangeListener);
        // Both inputs share one listener because the SMS button's look depends on both fields
        // together.
        input_picture.onValueChanged.AddListener(InputChangeListener);
        //第三方登录
        button_wechat.AddClickEvent(ClickWechat);//微信
        button_QQ.AddClickEvent(ClickQQ);//QQ
        //接口
        GetVerifyCode();
        //剪切板判断领取日历分享奖励
        string relsultStr = CommonUtil.GetTextFromClipboard();
        // Every occurrence of the marker is removed from the clipboard text and the rest becomes
        // the invite code, e.g. "wnl-yqm12345" gives "12345". The field is locked only when
        // something is left after the removal.
        if (relsultStr.Contains("wnl-yqm"))
        {
            input_yaoqingma.text = relsultStr.Replace("wnl-yqm", "");
            Debug.LogError("邀请码  " + input_yaoqingma.text);
            if (!string.IsNullOrEmpty(input_yaoqingma.text))
            {
                input_yaoqingma.enabled = false;
            }
        }
    }

    public override void FirstLoadData()
    {
        base.FirstLoadData();
        // When this page first loads its data, the MainPage window is unloaded.
        UIManager.instance.UnLoadWindows((int)WindowsID.MainPage);
    }

    /// <summary>
    /// 选择区号
    /// </summary>
    /// <param name="_Message"></param>
    private void ClickQuHao(object _Message)
    {
        // The dialog is parented to this window; tapping its bg object destroys it without
        // changing the area code.
        GameObject QuHaoDialog = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "QuHaoDialog"));
        QuHaoDialog.transform.SetParent(Transform, false);
        QuHaoDialog.transform.Find("bg").GetComponent<UIMessageButton>().AddClickEvent(() => { GameObject.Destroy(QuHaoDialog); });
        Transform Item = QuHaoDialog.transform.Find("ScrollView/Viewport/item");
        Transform Content = QuHaoDialog.transform.Find("ScrollView/Viewport/Content");
        // One row is added per entry of QuHaoCountry, and QuHaoCode is read with the same index,
        // so QuHaoCode needs at least as many entries.
        for (int i = 0; i < NativeData.QuHaoCountry.Length; i++)
        {

            Transform temp = GameObject.Instantiate(Item).transform;
            temp.gameObject.SetActive(true);
            temp.SetParent(Content, false);
            temp.GetChild(0).GetComponent<Text>().text = NativeData.QuHaoCountry[i];
            temp.GetChild(1).GetComponent<Text>().text = NativeData.QuHaoCode[i];
            // The row index is handed to the button as its click argument and unboxed in the
            // handler. This gives each row its own value, whereas a closure over the for-loop
            // variable would see one shared i.
            temp.GetComponent<UIMessageButton>().AddClickEvent((obj) =>
            {
                int _thisindex = (int)obj;
                // The chosen code is kept as the button's own text, and GetSmsCode reads it from
                // there as the QuHao parameter.
                button_quhao.GetComponent<Text>().text = NativeData.QuHaoCode[_thisindex];
                GameObject.Destroy(QuHaoDialog);
            }, i);

        }

    }

    /// <summary>
    /// 点击获取图形码
    /// </summary>
    /// <param name="obj"></param>
    private void ClickPicNum(object obj)
    {
        GetVerifyCode();
    }

    /// <summary>
    /// 点击获取验证码
    /// </summary>
    /// <param name="obj"></param>
    private void ClickGetYZ(object obj)
    {
        if (string.IsNullOrEmpty(text_phone.text))
        {
            CommonUtil.Toast("手机号不能为空");
            return;
        }
        if (string.IsNullOrEmpty(text_picture.text))
        {
            CommonUtil.Toast("图形码不能为空");
            return;
        }
        GetSmsCode();
    }
    /// <summary>
    /// 点击注册
    /// </summary>
    /// <param name="obj"></param>
    private void ClickRegister(object obj)
    {
        if (string.IsNullOrEmpty(text_phone.text))
        {
            CommonUtil.Toast("手机号不能为空");
            return;
        }
        if (string.IsNullOrEmpty(text_picture.text))
        {
            CommonUtil.Toast("图形码不能为空");
            return;
        }
        if (string.IsNullOrEmpty(text_yanzhengma.text))
        {
            CommonUtil.Toast("验证码不能为空");
            return;
        }
        // LoginType is "3" for phone, "1" for WEIXIN in ClickWechat and "2" for QQ in ClickQQ.
        UserData.instance.LoginType = "3";
        // A phone login carries no third-party identity left from an earlier attempt.
        UserData.instance.OpenId = UserData.instance.ThirdName = UserData.instance.ThirdGender = UserData.instance.ThirdHeadUrl = null;
        GetZhuChe(); 
    }

    /// <summary>
    /// 输入发生改变
    /// </summary>
    /// <param name="content"></param>
    private void InputChangeListener(string content)
    {
        // The SMS button is drawn as active only when both phone and picture text are non-empty.
        // The changed value passed in is not used; both fields are reread.
        if (!string.IsNullOrEmpty(text_phone.text) && !string.IsNullOrEmpty(text_picture.text))
        {
            text_getYanZheng.color = CommonUtil.HexToColor("ffffff");
            image_getYanZheng.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        }
        else
        {
            text_getYanZheng.color = CommonUtil.HexToColor("000000");
            image_getYanZheng.color = CommonUtil.HexToColor("ffffff");
        }
    }

    #region 网络请求
    /// <summary>
    /// 获取图形码
    /// </summary>
    private void GetVerifyCode()
    {
        // The same MAC value is also sent with the SMS code request.
        HttpHelper.instance.RequestPost("GetVerifyCode", "Mac=" + CommonUtil.GetMacValue());
    }
    public void HandleVerifyCode(ApiResult data)
    {
        int resultcode = data.ReturnCode;
        if (resultcode == 0)
        {
            // ReturnData is a Base64 image; the sprite covers the whole texture with a centred
            // pivot.
            Texture2D validateImg = CommonUtil.Base64ToImg(data.ReturnData);
            image_picNum.sprite = Sprite.Create(validateImg, new Rect(0, 0, validateImg.width, validateImg.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// 获取验证码
    /// </summary>
    private void GetSmsCode()
    {
        // The phone comes from the input field, the picture code from its Text child, and the area
        // code from the area-code button's text.
        HttpHelper.instance.RequestPost("GetSmsCode", "Telephone=" + input_phone.text + "&VerifyCode=" + text_picture.text + "&QuHao=" + button_quhao.GetComponent<Text>().text + "&MAC=" + CommonUtil.GetMacValue());
    }

    public void HandleSmsCode(ApiResult data)
    {
        int resultcode = data.ReturnCode;
        if (resultcode == 0)
        {
            CommonUtil.Toast(data.ReturnMessage);
            // The button stays disabled until the countdown below reaches zero.
            button_getYanZheng.interactable = false;
            float timecal = 0;
            float showTime = 0;
            float timehelp = 0;
            float Timer = 120;
            // The tween moves the window to its current position, so nothing moves; it only
            // supplies per-frame OnUpdate calls for 120 seconds.
            Transform.DOLocalMove(Transform.transform.localPosition, Timer).OnUpdate(() =>
            {
                timecal = timecal + Time.deltaTime;
                // Once per elapsed second (timehelp 0, 1, 2, ...) showTime takes Timer's value and
                // then Timer drops by one. The first frame shows "120s后获取", one second later
                // "119s后获取", and so on.
                if (timecal >= timehelp)
                {
                    timehelp++;
                    showTime = Timer--;
                    if (showTime >= 0)
                    {
                        button_getYanZheng.transform.Find("Text").GetComponent<Text>().text = showTime + "s后获取";
                    }
                    // At zero both branches run, and this one overwrites the "0s" text, restores
                    // the label and re-enables the button.
                    if (showTime <= 0)
                    {
                        button_getYanZheng.transform.Find("Text").GetComponent<Text>().text = "获取验证码";
                        button_getYanZheng.interactable = true;
                    } 
                }
            });

        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }
    /// <summary>
    /// 登录与注册
    /// </summary>
    private void GetZhuChe()
    {
        string Telephone = input_phone.text;
        string yanzheng = text_yanzhengma.text;
        string yaoqingma = input_yaoqingma.text;//上级邀请码
        string loginType = UserData.instance.LoginType;
        // In the Windows editor the fixed name is sent instead of the device model.
        string myPhoneType = Application.platform == RuntimePlatform.WindowsEditor ? "WindowsEditor" : SystemInfo.deviceModel;
        string channel = ProjectSetting.instance.QuDaoHao.ToString();
        // Android sends "1"; every other platform, editor included, sends "2".
        string loginPlatform = Application.platform == RuntimePlatform.Android ? "1" : "2";
        string openID = UserData.instance.OpenId;//第三方ID
        string nickName = UserData.instance.ThirdName;//第三方昵称
        // Only the exact value "男" maps to "1"; anything else, null included, maps to "2".
        string gender = UserData.instance.ThirdGender == "男" ? "1" : "2";//第三方性别
        string headIcon = DESHelper.EncryptString(UserData.instance.ThirdHeadUrl);//第三方头像

        // Every free-text field goes through EscapeParam; Gender and LoginPlatform are always
        // single digits and PlateType is fixed at 0, so those are appended as they are.
        HttpHelper.instance.RequestPost("Login", "Telephone=" + EscapeParam(Telephone) + "&Pin=" + EscapeParam(yanzheng) + "&Openid=" + EscapeParam(openID) + "&LoginType=" + EscapeParam(loginType) + "&Gender=" + gender + "&PhoneType=" + EscapeParam(myPhoneType) + "&Channel=" + EscapeParam(channel) + "&LoginPlatform=" + loginPlatform + "&NickName=" + EscapeParam(nickName) + "&FatherId=" + EscapeParam(yaoqingma) + "&HeadIcon=" + EscapeParam(headIcon) + "&PlateType=0");
    }
    private static string EscapeParam(string value)
    {
        // A null value such as a missing OpenId is sent as an empty parameter. EscapeDataString
        // percent-encodes reserved characters, so "+" becomes "%2B".
        return Uri.EscapeDataString(value ?? "");
    }
    public void HandleZhuChe(ApiResult data)
    {
        // Code 0 is a completed login, code 2 sends the user to phone binding, and any other code
        // shows the server message.
        switch (data.ReturnCode)
        {
            case 0:
                PlayerPrefs.SetInt("IsLogin", 1);
                // ReturnData must be a plain integer user id; int.Parse throws on anything else,
                // and in that case the page is not changed.
                PlayerPrefs.SetInt("UserId", int.Parse(data.ReturnData));
                UserData.instance.NavigationFlag = "btn_wannianli";
                CommonUtil.NextPage("MainPage");
                break;
            case 2:
                UserData.instance.BindPhoneType = 1;
                CommonUtil.NextPage("BindingPhone");
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }
    #endregion

    #region 第三方登录

    private void ClickWechat(object obj)
    {
        UserData.instance.LoginType = "1";
        // The existing authorization is removed first, and WXCallBack then asks for authorization
        // again, whatever status the removal returned.
        Social.DeleteAuthorization(Platform.WEIXIN, WXCallBack);//解除授权
    }

    private void ClickQQ(object obj)
    {
        // Only Android starts the QQ login. On iPhone nothing happens and nothing is logged; other
        // platforms only log.
        if (Application.platform == RuntimePlatform.Android)
        {
            UserData.instance.LoginType = "2";
            AndroidJavaObject jo = new AndroidJavaObject("com.renrerel.bzwnl.MainActivity");
            AndroidJavaObject curActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("StartQQloginActivity", curActivity);
            // The flag stops a second tap from starting a second polling chain while one is
            // running.
            if (!isPollingQQ)
            {
                isPollingQQ = true;
                GetQQInfo();
            }
        }
        else if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("当前平台无法进行QQ登陆");
        }
    }

    /// <summary>
    /// 解除微信授权
    /// </summary>
    /// <param name="platform"></param>
    /// <param name="stCode"></param>
    /// <param name="message"></param>
    private void WXCallBack(Platform platform, int stCode, Dictionary<string, string> message)
    {
        Debug.Log("解除微信授权");
        Social.Authorize(Platform.WEIXIN, CallBack);
    }
    /// <summary>
    /// 微信授权回调
    /// </summary>
    /// <param name="platform"></param>
    /// <param name="stCode"></param>
    /// <param name="message"></param>
    private void CallBack(Platform platform, int stCode, Dictionary<string, string> message)
    {
        // Status 200 means the authorization succeeded. The message must then hold uid, name,
        // gender and iconurl, otherwise the indexer throws KeyNotFoundException.
        if (stCode == 200)   // 授权成功
        {
            Debug.Log("授权成功");
            //请求网络登录/账号绑定手机页面
            UserData.instance.OpenId = message["uid"];
            UserData.instance.ThirdName = message["name"];
            UserData.instance.ThirdGender = message["gender"];
            UserData.instance.ThirdHeadUrl = message["iconurl"];
            GetZhuChe();
        }
        else
        {
            Debug.Log("授权失败：！！！！！！！！！！！！");
        }
    }


    private bool isPollingQQ = false;

    //获取QQ信息
    private void GetQQInfo()
    {
        // While the preference is empty, a one-second no-op tween reschedules this method from its
        // OnComplete, so the check repeats about once a second.
        string pp = PlayerPrefs.GetString("QQ_Info", "");
        if (string.IsNullOrEmpty(pp))
        {
            Transform.DOLocalMove(Transform.transform.localPosition, 1).OnComplete(() => { GetQQInfo(); });
        }
        else
        {
            isPollingQQ = false;
            // Fewer than four comma-separated fields throws IndexOutOfRangeException, and a comma
            // inside a field shifts every field after it.
            string[] infos = pp.Split(',');//openID,nickName,headIcon,gender
            // The preference is emptied at once, so a later QQ login polls for new data instead of
            // reusing this entry.
            PlayerPrefs.SetString("QQ_Info", "");
            UserData.instance.OpenId = infos[0];
            UserData.instance.ThirdName = infos[1];
            UserData.instance.ThirdHeadUrl = infos[2];
            UserData.instance.ThirdGender = infos[3];
            GetZhuChe();
        }
    }
    #endregion

    public override void Destroy()
    {
        base.Destroy();
        // Cleared so no handler reaches a destroyed page through the static field.
        _thisPage = null;
        //卸载游戏公共图集
        BResources.UnloadAsset("RenreRelPic", false);
    }
    public override void Close()
    {
        base.Close();
    }
    public override void Update()
    {
        base.Update();
    }
}
