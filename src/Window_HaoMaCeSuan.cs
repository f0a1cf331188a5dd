/*
 * Window 44 takes a number and a number type, then submits the number to "jc/GetHaoMaCeSuanData"
 * while navigating to "HaoMaDetail". The type toggles change only the input's placeholder prompt,
 * not what is sent. On return code 0, the number and its parsed integer result are stored under
 * the request path, where Window_HaoMaDetail.FirstLoadData reads them back. Code 1 opens a
 * VipDialog prefab that offers a purchase request or the "HuiYuanOrder" screen. Any other code
 * shows a toast.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using ResourceMgr = BDFramework.ResourceMgr;

[UI(44, "Windows/HaoMaCeSuan")]
public class Window_HaoMaCeSuan : AWindow
{
   [TransformPath("StatusBar")]
   public RawImage StatusBar;
   [TransformPath("TitleBar")]
   public RawImage TitleBar;
   [TransformPath("TitleBar/back")]
   public UIMessageButton btn_back;
   [TransformPath("Info")] 
   public ToggleGroup group_CeSuanLeiXing;
   [TransformPath("Info/num")] 
   public Image text_CeSuanHaoMa;
   [TransformPath("Info/phone")] 
   public Toggle toggle_CSLX_ShouJi;
   [TransformPath("Info/qq")] 
   public Toggle toggle_CSLX_QQ;
   [TransformPath("Info/vehicle")] 
   public Toggle toggle_CSLX_ChePai;
   [TransformPath("Info/weixin")] 
   public Toggle  toggle_CSLX_WeiXin;
   [TransformPath("Info/shenfenzheng")] 
   public Toggle toggle_CSLX_SFZH;
   [TransformPath("CeSuan")] 
   public UIMessageButton btn_KaiShiCeSuan;

   /// <summary>
   /// Assigned in Init so static code can reach the most recently initialized instance of this
   /// window.
   /// </summary>
   public static Window_HaoMaCeSuan _thisPage;
   
   //构造悬着信息--------------------------------------------------
   public Window_HaoMaCeSuan(string path) : base(path)
   {
   }
   //Function-------------------------------------------------------


   public override void Init()
   {
      _thisPage = this;
      base.Init();
      // The "SkinColor" preference falls back to the default hex and is converted once. It is then
      // shared by the status bar, the title bar and the start button.
      Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
      StatusBar.color = skinColor;
      TitleBar.color = skinColor;
      btn_KaiShiCeSuan.GetComponent<RoundedRawImage>().color = skinColor;
      btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
      // Each listener acts only when its toggle turns on. With the ToggleGroup, the placeholder
      // therefore follows the selected type; turning a toggle off changes nothing.
      this.toggle_CSLX_QQ.onValueChanged.AddListener((bool ison) =>
      {
         if (ison)
         {
            text_CeSuanHaoMa.transform.Find("Placeholder").GetComponent<Text>().text = "请输入QQ号码";
         }
      });
      this.toggle_CSLX_ChePai.onValueChanged.AddListener((bool ison) =>
      {
         if (ison)
         {
            text_CeSuanHaoMa.transform.Find("Placeholder").GetComponent<Text>().text = "例：京A 888888";
         }
      });
      this.toggle_CSLX_ShouJi.onValueChanged.AddListener((bool ison) =>
      {
         if (ison)
         {
            text_CeSuanHaoMa.transform.Find("Placeholder").GetComponent<Text>().text = "请输入手机号码";
         }
      });
      this.toggle_CSLX_WeiXin.onValueChanged.AddListener((bool ison) =>
      {
         if (ison)
         {
            text_CeSuanHaoMa.transform.Find("Placeholder").GetComponent<Text>().text = "请输入微信号码";
         }
      });
      this.toggle_CSLX_SFZH.onValueChanged.AddListener((bool ison) =>
      {
         if (ison)
         {
            text_CeSuanHaoMa.transform.Find("Placeholder").GetComponent<Text>().text = "请输入身份证号码";
         }
      });
      btn_KaiShiCeSuan.AddClickEvent(KaiShiCeSuanClick, null);
   }

   private void KaiShiCeSuanClick(object _Message)
   {
      // The typed value is read from the input's Text child, never its Placeholder, so a prompt
      // alone is not submitted. Empty or whitespace-only input falls through to the toast below.
      string text = text_CeSuanHaoMa.transform.Find("Text").GetComponent<Text>().text;
      if (!string.IsNullOrWhiteSpace(text))
      {
         // The first lambda sends the POST request. The second lambda receives the response as an
         // ApiResult and returns an int: 0 on success, 1 for each other case.
         ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("HaoMaDetail", () =>
         {
            MonoSingleton<HttpHelper>.instance.RequestPost("jc/GetHaoMaCeSuanData",
               $"Uid={UserData.instance.UserId}&Number={text}");
         }, (object result) =>
         {
            ApiResult apiResult = (ApiResult)result;
            switch (apiResult.ReturnCode)
            {
               case 0:
                  // ReturnData is parsed as an integer into CSJG, for example "12" becomes 12, and
                  // is stored together with the typed number. The detail page looks CSJG up in its
                  // local table.
                  NetMessage.AddDataManager("jc/GetHaoMaCeSuanData",
                     new HaMaCeSuanResult() { CSHM = text, CSJG = int.Parse(apiResult.ReturnData) });
                  return 0;
               case 1:
               {
                  // The dialog is parented to this window without keeping its world position. The
                  // YuanBao button sends the purchase and then destroys the dialog. HuiYuan
                  // navigates away and leaves the dialog in place. A click on the dialog root only
                  // destroys it.
                  GameObject vipDialog = GameObject.Instantiate(BDFramework.ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "VipDialog"));
                  vipDialog.transform.SetParent(Transform, false);
                  vipDialog.transform.Find("BG/Content").GetComponent<Text>().text = apiResult.ReturnMessage;
                  vipDialog.transform.Find("BG/Function/YuanBao").GetComponent<UIMessageButton>().AddClickEvent(() =>
                  {
                     BuyHaoMaCeSuan();
                     GameObject.Destroy(vipDialog);
                  });
                  vipDialog.transform.Find("BG/Function/HuiYuan").GetComponent<UIMessageButton>().AddClickEvent(() =>
                  {
                     CommonUtil.NextPage("HuiYuanOrder");
                  });
                  vipDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
                  {
                     GameObject.Destroy(vipDialog);
                  });
                  return 1;
               }
               default:
                  CommonUtil.Toast(apiResult.ReturnMessage);
                  return 1;
            }
         });
      }
      else
      {
         CommonUtil.Toast("请输入需要测算的号码");
      }
   }

   private void BuyHaoMaCeSuan()
   {
      // sbType is 1 on Android and 2 on every other platform; zfType is always sent as 0.
      int sbType = Application.platform == RuntimePlatform.Android ? 1 : 2;
      MonoSingleton<HttpHelper>.instance.RequestPost("jc/UserBuyHaoMaCeSuan",
         $"uid={UserData.instance.UserId}&zfType={0}&sbType={sbType}");
   }

   public void HandleBuyHaoMaCeSuan(ApiResult data)
   {
      // Code 0 toasts the message and then replaces UserData.Yuanbao with ReturnData parsed as an
      // int. Every other code only toasts.
      switch (data.ReturnCode)
      {
        //购买成功
         case 0:
            CommonUtil.Toast(data.ReturnMessage);
            UserData.instance.Yuanbao = int.Parse(data.ReturnData);
            break;
         default:
            CommonUtil.Toast(data.ReturnMessage);
            break;
      }
   }

   //Destroy-------------------------------------------------------
   public override void Destroy()
   {
      base.Destroy();

   }

   //Close-------------------------------------------------------
   public override void Close()
   {
      base.Close();
   }

   public override void Update()
   {
      base.Update();
   }
}
