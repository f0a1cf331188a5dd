/*
 * Runs the personal settings page. It shows the phone number and binding state, opens dialogs for
 * the nickname, phone, unbinding and exit, and posts edit requests through HttpHelper. Init stores
 * the instance in the static _thisPage and wires every button. The request names match the keys
 * ScreenView_PersonalSetting listens on, and those listeners call the public Handle methods on
 * _thisPage. On Android, the avatar path starts a camera activity, polls PlayerPrefs PhotoUrl
 * about once a second until a path appears, then uploads the photo as JPEG base64.
 */
using BDFramework.ResourceMgr;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using BDFramework;
using Framework;
using DG.Tweening;

[UI((int)WindowsID.PersonalSetting, "Windows/PersonalSetting")]
public class Window_PersonalSetting : AWindow
{
    #region 自动生成绑定函数


    #region 变量


    /// <summary>	
    /// 状态栏背景	
    /// </summary>	
    [TransformPath("StatusBar")]
    public RawImage StatusBar;


        /// <summary>	
        /// 标题背景	
        /// </summary>	
        [TransformPath("TitleBar")]
        public RawImage TitleBar;


        /// <summary>	
        /// 返回按钮	
        /// </summary>	
        [TransformPath("TitleBar/back")]
        public UIMessageButton btn_back;


        /// <summary>	
        /// 头像	
        /// </summary>	
        [TransformPath("FunctionCentent/TouXiang")]
        public UIMessageButton btn_TouXiang;


        /// <summary>	
        /// 昵称	
        /// </summary>	
        [TransformPath("FunctionCentent/NickName")]
        public UIMessageButton btn_NickName;


        /// <summary>	
        /// 手机号	
        /// </summary>	
        [TransformPath("FunctionCentent/PhoneNum")]
        public UIMessageButton btn_PhoneNum;


        /// <summary>	
        /// 手机号内容	
        /// </summary>	
        [TransformPath("FunctionCentent/PhoneNum/phone")]
        public Text text_Phone;


        /// <summary>	
        /// QQ号	
        /// </summary>	
        [TransformPath("FunctionCentent/QQNum")]
        public UIMessageButton btn_QQNum;

        /// <summary>	
        /// QQ号详情	
        /// </summary>	
        [TransformPath("FunctionCentent/QQNum/bindqq")]
        public Text text_bindqq;

        /// <summary>	
        /// 微信号	
        /// </summary>	
        [TransformPath("FunctionCentent/WeiXinNum")]
        public UIMessageButton btn_WeiXinNum;

        /// <summary>	
        /// 微信详情	
        /// </summary>	
        [TransformPath("FunctionCentent/WeiXinNum/bindwx")]
        public Text text_bindwx;

        /// <summary>	
        /// 退出按钮	
        /// </summary>	
        [TransformPath("FunctionCentent/Exit")]
        public UIMessageButton btn_Exit;


        /// <summary>	
        /// 修改昵称对话框	
        /// </summary>	
        [TransformPath("NickNameDialog")]
        public RawImage NickNameDialog;


        /// <summary>	
        /// 绑定手机号对话框	
        /// </summary>	
        [TransformPath("BindPhoneDialog")]
        public RawImage BindPhoneDialog;


        /// <summary>	
        /// 绑定qq对话框	
        /// </summary>	
        [TransformPath("BindQQDialog")]
        public RawImage BindQQDialog;


        /// <summary>	
        /// 绑定微信对话框	
        /// </summary>	
        [TransformPath("BindWXDialog")]
        public RawImage BindWXDialog;


        /// <summary>	
        /// 退出app对话框	
        /// </summary>	
        [TransformPath("ExitDialog")]
        public UIMessageButton ExitDialog;




        #endregion

        /// <summary>
        /// Set in Init and read by the ScreenView_PersonalSetting listeners; this is how server
        /// replies reach a page instance. It keeps pointing at the most recently initialized page.
        /// </summary>
        public static Window_PersonalSetting _thisPage;

        public Window_PersonalSetting(string path) : base(path)
        {
        }

        public override void Init()
        {

            _thisPage = this;
            base.Init();
            #region 按钮添加函数

            // Uses the same SkinColor lookup as the other pages, with e81123 as the fallback hex.
            StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
            TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
            btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
            btn_TouXiang.AddClickEvent(TouXiangCkick);
            btn_NickName.AddClickEvent(NickNameClick);
            btn_PhoneNum.AddClickEvent(PhoneNumClick);
            btn_QQNum.AddClickEvent(QQNumClick);
            btn_WeiXinNum.AddClickEvent(WeiXinNumClick);
            btn_Exit.AddClickEvent(ExitClick);

            // These labels are filled from UserData only when Init runs.
            text_Phone.text = UserData.instance.Telephone;
            text_bindqq.text = UserData.instance.IsBindQQ ? "已绑定" : "未绑定";
            text_bindwx.text = UserData.instance.IsBindWx ? "已绑定" : "未绑定";
            #endregion

        }
        /// <summary>
        /// On Android, creates the Java activity object named in the string and calls its
        /// StartCameraActivity with the current Unity activity and 1. It then starts polling for
        /// the photo path through GetPhotoUrl. Other platforms only get a toast.
        /// </summary>
        private void TouXiangCkick(object _Message)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject javaObj = new AndroidJavaObject("com.renrerel.bzwnl.MainActivity");
                AndroidJavaObject jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                javaObj.Call("StartCameraActivity", jo, 1);
                GetPhotoUrl();
            }
            else
            {
                CommonUtil.Toast("暂不支持");
            }
            
            
        }
        /// <summary>
        /// The Cancel and Sure handlers are attached again every time the dialog opens, so
        /// RemoveClickEvents runs before each AddClickEvent.
        /// </summary>
        private void NickNameClick(object _Message)
        {
            NickNameDialog.gameObject.SetActive(true);
            // The field is looked up when the dialog opens, but its text is read inside the Sure
            // handler, so the text at the moment of the click is used.
            InputField nickname = NickNameDialog.transform.Find("InputField").GetComponent<InputField>();

            UIMessageButton cancel = NickNameDialog.transform.Find("Cancel").GetComponent<UIMessageButton>();
            cancel.RemoveClickEvents();
            cancel.AddClickEvent(() => { NickNameDialog.gameObject.SetActive(false); });

            UIMessageButton ok = NickNameDialog.transform.Find("Sure").GetComponent<UIMessageButton>();
            ok.RemoveClickEvents();
            ok.AddClickEvent(()=> { 
                // An empty name keeps the dialog open and shows a toast. Otherwise the request is
                // posted and the dialog hides without waiting for the reply.
                if (string.IsNullOrEmpty(nickname.text))
                {
                    CommonUtil.Toast("昵称不能为空");
                    return;
                }
                else
                {
                    GetReviseNickname(nickname.text);
                    NickNameDialog.gameObject.SetActive(false);
                }
            
            
            });
        }
        private void PhoneNumClick(object _Message)
        {
            BindPhoneDialog.gameObject.SetActive(true);
         
            // The dialog shows the number from UserData, which may be null after a logout.
            BindPhoneDialog.transform.Find("Num").GetComponent<Text>().text= UserData.instance.Telephone;

            UIMessageButton cancel = BindPhoneDialog.transform.Find("Cancel").GetComponent<UIMessageButton>();
            cancel.RemoveClickEvents();
            cancel.AddClickEvent(() => { BindPhoneDialog.gameObject.SetActive(false); });

            UIMessageButton ok = BindPhoneDialog.transform.Find("Change").GetComponent<UIMessageButton>();
            ok.RemoveClickEvents();
            ok.AddClickEvent(  ()=> {
                // BindPhoneType is set to 2 before NextPage, so the value is already in UserData
                // when BindingPhone opens.
                UserData.instance.BindPhoneType = 2;
                CommonUtil.NextPage("BindingPhone");
                BindPhoneDialog.gameObject.SetActive(false);
            });
           
        }
        /// <summary>
        /// Does nothing while IsBindQQ is false. When it is true, the dialog's Unbind button posts
        /// RelieveBindQQWx with type 2.
        /// </summary>
        private void QQNumClick(object _Message)
        {
            if (UserData.instance.IsBindQQ)
            {
                BindQQDialog.gameObject.SetActive(true);
                UIMessageButton cancel = BindQQDialog.transform.Find("Cancel").GetComponent<UIMessageButton>();
                cancel.RemoveClickEvents();
                cancel.AddClickEvent(() => { BindQQDialog.gameObject.SetActive(false); });

                UIMessageButton ok = BindQQDialog.transform.Find("Unbind").GetComponent<UIMessageButton>();
                ok.RemoveClickEvents();
                ok.AddClickEvent(() => {
                    GetRelieveBindQQWx("2");                   
                    BindQQDialog.gameObject.SetActive(false);
                });
            }
        }
        /// <summary>
        /// Same as QQNumClick but keyed on IsBindWx, posting type 1 instead of 2.
        /// </summary>
        private void WeiXinNumClick(object _Message)
        {
            if (UserData.instance.IsBindWx)
            {
                BindWXDialog.gameObject.SetActive(true);
                UIMessageButton cancel = BindWXDialog.transform.Find("Cancel").GetComponent<UIMessageButton>();
                cancel.RemoveClickEvents();
                cancel.AddClickEvent(() => { BindWXDialog.gameObject.SetActive(false); });

                UIMessageButton ok = BindWXDialog.transform.Find("Unbind").GetComponent<UIMessageButton>();
                ok.RemoveClickEvents();
                ok.AddClickEvent(() => {                  
                    GetRelieveBindQQWx("1");                   
                    BindWXDialog.gameObject.SetActive(false);
                });
            }

            
        }
        /// <summary>
        /// The dialog root is itself a button, and clicking it hides the dialog. ExitBzwnl quits
        /// the application and ExitAccount logs out.
        /// </summary>
        private void ExitClick(object _Message)
        {
            ExitDialog.gameObject.SetActive(true);
            ExitDialog.RemoveClickEvents();
            ExitDialog.AddClickEvent(() => { ExitDialog.gameObject.SetActive(false); });

            UIMessageButton ExitBzwnl = ExitDialog.transform.Find("ExitBzwnl").GetComponent<UIMessageButton>();
            ExitBzwnl.RemoveClickEvents();
            ExitBzwnl.AddClickEvent(() => {              
                Application.Quit();
            });
            UIMessageButton ExitAccount = ExitDialog.transform.Find("ExitAccount").GetComponent<UIMessageButton>();
            ExitAccount.RemoveClickEvents();
            ExitAccount.AddClickEvent(() => {
                // Order matters here. The MainPage window is unloaded first, then the PlayerPrefs
                // login keys and the UserData fields are reset: -99 for numbers, null for strings
                // and false for flags. NextPage then opens MainPage last, after UserData already
                // holds these logged-out values.
                UIManager.instance.UnLoadWindows((int)WindowsID.MainPage);
                PlayerPrefs.SetInt("IsLogin", 0);
                PlayerPrefs.SetInt("UserId", 0);
                UserData.instance.NavigationFlag = "btn_wannianli";
                UserData.instance.UserId = -99;
                UserData.instance.NickName = null;
                UserData.instance.Telephone = null;
                UserData.instance.HeadIcon = null;
                UserData.instance.Gender = -99;

                UserData.instance.Yuanbao = -99;
                UserData.instance.Commission = -99;
                UserData.instance.MemberNumber1 = -99;
                UserData.instance.MemberNumber2 = -99;
                UserData.instance.IsVip = false;
                UserData.instance.IsSign = false;
                UserData.instance.IsMaster = -99;
                UserData.instance.MasterId = -99;
                UserData.instance.Grade = -99;
                UserData.instance.IsBindQQ = false;
                UserData.instance.IsBindWx = false;
                UserData.instance.ThirdGender = null;
                UserData.instance.ThirdHeadUrl = null;
                UserData.instance.ThirdName = null;
                CommonUtil.NextPage("MainPage");
            });
        }
        /// <summary>
        /// Posted under the name ReviseNickname; the reply comes back to HandleReviseNickname.
        /// </summary>
        private void GetReviseNickname( string NickName)
        {
            // The nickname is URL encoded in the form body, so characters such as & or = inside it
            // stay part of the value.
            MonoSingleton<HttpHelper>.instance.RequestPost("ReviseNickname", "UId=" + UserData.instance.UserId + "&NickName=" + System.Uri.EscapeDataString(NickName));
        }
        /// <summary>
        /// On code 0, UserData.NickName is taken from ReturnData, not from the text the user typed.
        /// ReturnMessage is shown for every code.
        /// </summary>
        public void HandleReviseNickname(ApiResult data)
        {
            int code = data.ReturnCode;
            if (code == 0)
            {
                CommonUtil.Toast(data.ReturnMessage);
                UserData.instance.NickName = data.ReturnData;
            }
            else
            {
                CommonUtil.Toast(data.ReturnMessage);
            }

        }
        /// <summary>
        /// RelieveType is sent exactly as given: QQNumClick passes 2 and WeiXinNumClick passes 1.
        /// </summary>
        private void GetRelieveBindQQWx(string RelieveType)
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("RelieveBindQQWx", "UId=" + UserData.instance.UserId + "&RelieveType=" + RelieveType);
        }
        /// <summary>
        /// Both branches only show ReturnMessage; the binding flags in UserData are left as they
        /// are.
        /// </summary>
        public void HandleRelieveBindQQWx(ApiResult data)
        {
            int code = data.ReturnCode;
            if (code == 0)
            {
                CommonUtil.Toast(data.ReturnMessage);
            }
            else
            {
                CommonUtil.Toast(data.ReturnMessage);
            }

        }
        /// <summary>
        /// Waits for a photo path to appear in PlayerPrefs PhotoUrl, then uploads it as the new
        /// head icon.
        /// </summary>
        private void GetPhotoUrl()
        {
            string url = PlayerPrefs.GetString("PhotoUrl", "");
            if (string.IsNullOrEmpty(url))
            {
                // The tween moves the transform to where it already is, so nothing visible
                // changes. It only provides a one-second delay before the next check, and the
                // check repeats until PhotoUrl is non-empty.
                Transform.transform.DOLocalMove(Transform.transform.localPosition, 1.0f, false).OnComplete(() =>
                {
                    GetPhotoUrl();
                });
            }
            else
            {
                // The file at url goes through ImgToBase64 and Base64ToImg to become a Texture2D,
                // which is then encoded as JPEG at quality 40. SaveTexture2 writes it to
                // save_common.jpg under persistentDataPath, and its return value is what gets
                // uploaded.
                Texture2D tex = CommonUtil.Base64ToImg(CommonUtil.ImgToBase64(url));
                string savePath = Application.persistentDataPath + "/save_common.jpg";
                string base64 = CommonUtil.SaveTexture2(tex.EncodeToJPG(40), savePath);
                Debug.LogError("最新base64-- " + base64);
                // PhotoUrl is cleared before the upload so the next avatar change waits for a new
                // path instead of reusing this one.
                PlayerPrefs.SetString("PhotoUrl", "");
                ReviseHeadIcon(base64);
            }
        }
        private void ReviseHeadIcon(string HeadIconBase64)
        {
            // In a form body, + would be read as a space and = as a separator, so these characters
            // and / are percent-encoded by hand. For example, ab+c/d== becomes ab%2Bc%2Fd%3D%3D.
            MonoSingleton<HttpHelper>.instance.RequestPost("ReviseHeadIcon", "UId=" + UserData.instance.UserId + "&HeadIcon=" + HeadIconBase64.Replace("+", "%2B").Replace("/", "%2F").Replace("=", "%3D"));
        }
        /// <summary>
        /// Only shows ReturnMessage; HeadIcon in UserData is not updated from the reply.
        /// </summary>
        public void HandleReviseHeadIcon(ApiResult data)
        {
            int code = data.ReturnCode;
            if (code == 0)
            {
                CommonUtil.Toast(data.ReturnMessage);
            }
            else
            {
                CommonUtil.Toast(data.ReturnMessage);
            }

        }
        #endregion


        /// <summary>
        /// Destroy, Close and Update only forward to AWindow.
        /// </summary>
        public override void Destroy()
	{
		base.Destroy();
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
