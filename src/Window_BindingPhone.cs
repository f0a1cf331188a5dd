/*
 * Lets the user bind a phone number, either to finish a first third-party login or to change the
 * bound number. Init tints the bars, wires the buttons, watches the phone and picture-code fields
 * and requests a picture code at once. Each request is sent with a null callback and has a
 * matching public Handle method that takes its ApiResult. The expected order is picture code, then
 * SMS code, then submit. Submit registers through the Login request when BindPhoneType is 1 and
 * otherwise sends ChangeTelePhone; a successful registration saves the login state and moves to
 * the main page.
 */
using System;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using BDFramework.ResourceMgr;

[UI((int)WindowsID.Window_BindingPhone, "Windows/BindingPhone")]
public class Window_BindingPhone : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage statusBar;
    [TransformPath("TitleBar")]
    public RawImage titleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton button_back;

    [TransformPath("explain")]
    public Image explain;
    [TransformPath("explain/Image")]
    public RoundedRawImage image_explain;
    [TransformPath("explain/Text")]
    public Text text_explain;

    [TransformPath("type/next")]
    public UIMessageButton button_next;
    [TransformPath("type/phone/Input/InputField")]
    public InputField input_phone;
    [TransformPath("type/phone/Input/QuHao")]
    public UIMessageButton button_quhao;
    [TransformPath("type/picture/InputField")]
    public InputField input_picture;
    [TransformPath("type/picture/picNum")]
    public Image image_picNum;
    [TransformPath("type/picture/picNum")]
    public UIMessageButton button_picNum;
    [TransformPath("type/phone/Input/InputField/Text")]
    public Text text_phone;
    [TransformPath("type/picture/InputField/Text")]
    public Text text_picture;
    [TransformPath("type/yanzhengma/InputField/Text")]
    public Text text_yanzhengma;

    [TransformPath("type/yanzhengma/getYanZheng")]
    public Image image_getYanZheng;
    [TransformPath("type/yanzhengma/getYanZheng/Text")]
    public Text text_getYanZheng;
    [TransformPath("type/yanzhengma/getYanZheng")]
    public UIMessageButton button_getYanZheng;

    [TransformPath("type/yaoqingma")]
    public HorizontalLayoutGroup yaoqingma;
    [TransformPath("type/yaoqingma/InputField")]
    public InputField input_yaoqingma;

    /// <summary>
    /// Set in Init so response handlers reached by name from outside can find the open window;
    /// cleared when the window is destroyed.
    /// </summary>
    public static Window_BindingPhone _thisPage;

    public Window_BindingPhone(string path) : base(path)
    {
    }

    public override void Init()
    {
        // Set first, so the window can be reached as soon as Init runs, including when the
        // picture-code request sent at the end of Init is answered.
        _thisPage = this;
        base.Init();

        Color currentSkinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        statusBar.color = currentSkinColor;
        titleBar.color = currentSkinColor;
        button_next.GetComponent<Image>().color = currentSkinColor;

        button_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        button_quhao.AddClickEvent(ClickQuHao, null);
        button_getYanZheng.AddClickEvent(ClickGetYZ, null);
        button_next.AddClickEvent(ClickChangePhone, null);
        button_picNum.AddClickEvent(ClickPicNum, null);

        // Both fields share one listener, which recolors the SMS-code button from the two
        // displayed texts.
        input_phone.onValueChanged.AddListener(InputChangeListener);
        input_picture.onValueChanged.AddListener(InputChangeListener);
        GetVerifyCode();

        // BindPhoneType 1 shows the third-party avatar and the authorization message and keeps the
        // invite-code row, whose value is sent on registration; any other value hides both and
        // leaves only the phone-change form.
        if (UserData.instance.BindPhoneType == 1)
        {
            MonoSingleton<HttpHelper>.instance.GetPIC(UserData.instance.ThirdHeadUrl, (texture) =>
            {
                image_explain.texture = texture;
            });

            text_explain.text = "<color=#00DD00>√</color>授权成功！\n首次登录需绑定手机号码\n以后用手机号码也可登录";

            string copyText = CommonUtil.GetTextFromClipboard();
            // If the clipboard holds the marker text, whatever remains after removing it becomes
            // the invite code, and the field is locked when that is non-empty. For example, the
            // marker followed by 1234 gives 1234 and disables editing, while the marker alone
            // leaves an empty, editable field.
            if (copyText.Contains("wnl-yqm"))
            {
                input_yaoqingma.text = copyText.Replace("wnl-yqm","");

                if (!string.IsNullOrEmpty(input_yaoqingma.text))
                {
                    input_yaoqingma.enabled = false;
                }
            }
        }
        else
        {
            explain.gameObject.SetActive(false);
            yaoqingma.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点击取号
    /// </summary>
    /// <param name="_Message"></param>
    private void ClickQuHao(object _Message)
    {
        // The dialog is parented to this window with worldPositionStays false, so it keeps its
        // prefab layout. Tapping its bg object destroys it without choosing a code.
        GameObject QuHaoDialog = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "QuHaoDialog"));
        QuHaoDialog.transform.SetParent(Transform, false); ;
        QuHaoDialog.transform.Find("bg").GetComponent<UIMessageButton>().AddClickEvent((() =>
        {
            UnityEngine.Object.Destroy(QuHaoDialog);
        }));

        Transform child = QuHaoDialog.transform.Find("ScrollView/Viewport/item");
        Transform content = QuHaoDialog.transform.Find("ScrollView/Viewport/Content");
        // QuHaoCountry and QuHaoCode are parallel arrays: row i shows entry i of each, so
        // QuHaoCode must be at least as long as QuHaoCountry. The template item is cloned once per
        // country and activated.
        for (int i = 0; i < NativeData.QuHaoCountry.Length; i++)
        {
            Transform T = UnityEngine.Object.Instantiate(child).transform;
            T.gameObject.SetActive(true);
            T.SetParent(content, false);

            T.GetChild(0).GetComponent<Text>().text = NativeData.QuHaoCountry[i];
            T.GetChild(1).GetComponent<Text>().text = NativeData.QuHaoCode[i];

            // The row index is passed as the click argument and unboxed back to int, so each row
            // picks its own code instead of reading the shared loop variable. The chosen code
            // becomes the button text that GetSmsCode sends.
            T.GetComponent<UIMessageButton>().AddClickEvent((((object obj) =>
            {
                int A = (int)obj;

                button_quhao.GetComponent<Text>().text = NativeData.QuHaoCode[A];
                UnityEngine.Object.Destroy(QuHaoDialog);
            }
            )), i);
        }
    }

    /// <summary>
    /// 点击验证码
    /// </summary>
    /// <param name="obj"></param>
    private void ClickPicNum(object obj)
    {
        GetVerifyCode();
    }

    /// <summary>
    /// 取验证码
    /// </summary>
    /// <param name="obj"></param>
    private void ClickGetYZ(object obj)
    {
        // These checks read the displayed Text children of the input fields; both phone and
        // picture code must be non-empty before an SMS code is requested.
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
    /// 换绑手机
    /// </summary>
    /// <param name="obj"></param>
    private void ClickChangePhone(object obj)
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
        // With all three codes present, BindPhoneType selects registration (1) or changing the
        // bound number (any other value).
        if (UserData.instance.BindPhoneType == 1)
        {
            GetZhuChe();
        }
        else
        {
            GetChangeTelePhone();
        }
    }

    /// <summary>
    /// 输入框改变
    /// </summary>
    /// <param name="content"></param>
    private void InputChangeListener(string content)
    {
        // Only colors change here: white text on the skin color when both phone and picture code
        // are filled, black on white otherwise. The button stays clickable either way, so
        // ClickGetYZ runs its own checks.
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

    /// <summary>
    /// 获取图片验证码
    /// </summary>
    void GetVerifyCode()
    {
        // The request carries only the device MAC value; HandleVerifyCode turns the base64
        // ReturnData into the picture.
        MonoSingleton<HttpHelper>.instance.RequestPost("GetVerifyCode", "Mac=" + CommonUtil.GetMacValue(), null);
    }

    public void HandleVerifyCode(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                Texture2D texture = CommonUtil.Base64ToImg(data.ReturnData);
                // The sprite covers the whole decoded texture and uses a centered pivot.
                image_picNum.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    /// <summary>
    /// 获取短信验证码
    /// </summary>
    void GetSmsCode()
    {
        // The phone comes from the input field, the picture code from its displayed text, and the
        // area code from the quhao button's text, which ClickQuHao may have changed.
        MonoSingleton<HttpHelper>.instance.RequestPost("GetSmsCode",
            "Telephone=" + input_phone.text + "&VerifyCode=" + text_picture.text + "&QuHao=" + button_quhao.GetComponent<Text>().text + "&MAC=" + CommonUtil.GetMacValue(), null);
    }

    public void HandleSmsCode(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                CommonUtil.Toast(data.ReturnMessage);
                // On success the button is disabled, and it is re-enabled only when the countdown
                // below reaches zero.
                button_getYanZheng.interactable = false;

                float timecal = 0;
                float showTime = 0;
                float timehelp = 0;
                float Timer = 120;
                // The tween moves the window to its own position over 120 seconds, so nothing
                // visibly moves and its OnUpdate serves as a per-frame timer. Each time the
                // accumulated time passes the next whole second, showTime takes Timer and Timer
                // drops by one, so the label reads 120s, then 119s about a second later, and so
                // on. When showTime hits 0 the label resets and the button is enabled again.
                Transform.DOLocalMove(Transform.transform.localPosition, Timer).OnUpdate(() =>
                {
                    timecal += Time.deltaTime;
                    if (timecal >= timehelp)
                    {
                        timehelp++;

                        showTime = Timer;
                        Timer -= 1;

                        if (showTime >= 0)
                        {
                            button_getYanZheng.transform.Find("Text").GetComponent<Text>().text = showTime + "s后获取";
                        }

                        if (showTime <= 0)
                        {
                            button_getYanZheng.transform.Find("Text").GetComponent<Text>().text = "获取验证码";
                            button_getYanZheng.interactable = true;
                        }
                    }
                });
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    /// <summary>
    /// 注册
    /// </summary>
    void GetZhuChe()
    {
        string Telephone = input_phone.text;
        string Pin = text_yanzhengma.text;
        string FatherId = input_yaoqingma.text;
        string LoginType = UserData.instance.LoginType;
        // PhoneType is a fixed label in the Windows editor and the device model everywhere else;
        // LoginPlatform is 1 on Android and 2 on any other platform.
        string PhoneType = Application.platform == RuntimePlatform.WindowsEditor ? "WindowsEditor" : SystemInfo.deviceModel;
        string Channel = MonoSingleton<ProjectSetting>.instance.QuDaoHao.ToString();
        string LoginPlatform = Application.platform == RuntimePlatform.Android ? "1" : "2";
        string Openid = UserData.instance.OpenId;
        string NickName = UserData.instance.ThirdName;
        // Gender is 1 only when ThirdGender is exactly "男"; any other value, null included, maps
        // to 2.
        string Gender = UserData.instance.ThirdGender == "男" ? "1" : "2";
        string HeadIcon = DESHelper.EncryptString(UserData.instance.ThirdHeadUrl);

        // Uri.EscapeDataString throws on null, so the UserData values and the encrypted head icon
        // are replaced by an empty string when null before escaping.
        MonoSingleton<HttpHelper>.instance.RequestPost("Login",
            "Telephone=" + Uri.EscapeDataString(Telephone) + "&Pin=" + Uri.EscapeDataString(Pin) + "&Openid=" + Uri.EscapeDataString(Openid ?? "") + "&LoginType=" + Uri.EscapeDataString(LoginType ?? "") + "&Gender=" + Gender + "&PhoneType=" + Uri.EscapeDataString(PhoneType) + "&Channel=" + Uri.EscapeDataString(Channel) + "&LoginPlatform=" + LoginPlatform + "&NickName=" + Uri.EscapeDataString(NickName ?? "") + "&FatherId=" + Uri.EscapeDataString(FatherId) + "&HeadIcon=" + Uri.EscapeDataString(HeadIcon ?? "") + "&PlateType=0", null);
    }

    public void HandleZhuChe(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                // On success the login flag and the user id are saved in PlayerPrefs and
                // NavigationFlag is set, all before switching to MainPage.
                PlayerPrefs.SetInt("IsLogin", 1);
                // ReturnData must be the integer user id; int.Parse throws on anything else.
                PlayerPrefs.SetInt("UserId", int.Parse(data.ReturnData));
                UserData.instance.NavigationFlag = "btn_wannianli";

                CommonUtil.NextPage("MainPage");
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    /// <summary>
    /// 换绑
    /// </summary>
    void GetChangeTelePhone()
    {
        // Sends the stored user id, the typed phone and the displayed SMS code.
        MonoSingleton<HttpHelper>.instance.RequestPost("ChangeTelePhone", $"UId={UserData.instance.UserId}&Telephone={input_phone.text}&Pin={text_yanzhengma.text}", null);
    }

    public void HandleChangeTelePhone(ApiResult data)
    {
        // Success and failure both just show the server's message, and the window stays open.
        switch (data.ReturnCode)
        {
            case 0:
                CommonUtil.Toast(data.ReturnMessage);
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        // _thisPage is cleared only after base.Destroy, and the LiCaiPic asset is unloaded along
        // with the window.
        _thisPage = null;
        BResources.UnloadAsset("LiCaiPic", false);
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Nothing runs per frame beyond the base update; the SMS countdown runs through the tween
    /// instead.
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
}
