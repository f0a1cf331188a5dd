/*
 * Recharge screen: the screen view manages window 66 and handles the "RechargeMoney" reply, while
 * the window lets the user pick one of six fixed amounts and posts the request. Pressing the pay
 * button stores a PayCallBack that adds the chosen Price to AllMoney and CanNotMoney, then sends
 * the request. A reply with ReturnCode -1 opens the web view at the url parsed from ReturnData.
 * Any other reply clears the callback and shows its message as a toast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.ScreenView;
using BDFramework.UI;
using BDFramework.Mgr;
using BDFramework.Net;

[ScreenView("YuErChongZhi", false)]
public class ScreenView_YuErChongZhi : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(66);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(66, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(66, true, UILayer.Bottom);
        }
        Debug.Log("进入  YuErChongZhi");
    }

    public void ScreenViewCodeBinding()
    {
        NetMessage.BlindCode("RechargeMoney",(obj) => {
            ApiResult apiResult = (ApiResult)obj;
            // A ReturnCode of -1 is the branch that continues to payment; PayCallBack is left in
            // place here and is cleared only on the other branch.
            if (apiResult.ReturnCode == -1)
            {
                PayBean payBean = LitJson.JsonMapper.ToObject<PayBean>(apiResult.ReturnData);
                UserData.instance.WebViewTitle = "余额充值";
                UserData.instance.WebViewUrl = payBean.url;
                CommonUtil.NextPage("WebviewPage");
            }
            else
            {
                NetMessageProcessing.instance.PayCallBack = null;
                CommonUtil.Toast(apiResult.ReturnMessage);
            }
        });
    }
}

[UI(66,Path = "Windows/YuErChongZhi")]
public class Window_YuErChongZhi : AWindow
{
    #region 脚本工具生成的代码
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
	[TransformPath("TitleBar")]
	public RawImage TitleBar;
	[TransformPath("TitleBar/back")]
	public UIMessageButton btn_back;
	[TransformPath("Top")]
	public Text txt_Top;
	[TransformPath("OrderWay")]
	public Transform transform_OrderWay;
	[TransformPath("type")]
	public Transform transform_type;
	[TransformPath("SurePay")]
	public UIMessageButton btn_SurePay;
	#endregion

	public Window_YuErChongZhi(string path) : base(path) { }
    Dictionary<int, decimal> keyValuePairsDic;

    decimal Price;
    public override void Init()
    {
		base.Init();
		txt_Top.text = $"您当前的不可提现余额为：<color=#e81123><size=35>{UserData.instance.userMyMoney.CanNotMoney}</size></color> 元";
		// Maps option key to amount; the keys are only iterated, and just the values become button
		// labels and Price.
		keyValuePairsDic = new Dictionary<int, decimal> { {1,10},{2,50 },{3,100 },{4,300 },{5,500 },{6,1000 }};
		Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
		StatusBar.color = skinColor;
		TitleBar.color = skinColor;
		transform_type.GetComponent<Outline>().effectColor = skinColor;
		btn_SurePay.GetComponent<RoundedRawImage>().color = skinColor;

		//UI事件绑定unit
		btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });

        foreach (var item in keyValuePairsDic)
        {
            var _tranf = UnityEngine.Object.Instantiate(transform_type);
            _tranf.GetChild(0).GetComponent<Text>().text = $"￥{item.Value}元";
            // Each click uses its own item and _tranf, so Price becomes that option's value. Every
            // option is reset to white with dark text before the clicked one takes the skin color.
            _tranf.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                Price = item.Value;
                for (int i = 0; i < transform_OrderWay.childCount; i++)
                {
                    transform_OrderWay.GetChild(i).GetComponent<RoundedRawImage>().color = new Color32(255, 255, 255, 255);
                    transform_OrderWay.GetChild(i).GetChild(0).GetComponent<Text>().color = new Color32(50, 50, 50, 255);
                }
                _tranf.GetComponent<RoundedRawImage>().color = skinColor;
                _tranf.GetChild(0).GetComponent<Text>().color = new Color32(255, 255, 255, 255);
                // 选中某个
            });
            _tranf.gameObject.SetActive(true);
            _tranf.SetParent(transform_OrderWay, false);
        }
        btn_SurePay.AddClickEvent(() =>
        {
            // Price starts at 0 and only an option click sets it, so this blocks paying before a
            // choice is made.
            if (Price == 0)
            {
                CommonUtil.Toast("请选择充值金额");
                return;
            }
            // Set before the request so the balance update is already in place when the reply
            // arrives; the error branch of the reply handler sets it back to null.
            NetMessageProcessing.instance.PayCallBack = () => {
                UserData.instance.userMyMoney.AllMoney += Price;
                UserData.instance.userMyMoney.CanNotMoney += Price;
            };
            // DeviceType is 1 on Android and 2 on every other platform.
            HttpHelper.instance.RequestPost("RechargeMoney", $"UId={UserData.instance.UserId}&Money={Price}&DeviceType={(RuntimePlatform.Android == Application.platform?1:2)}");
        });
    }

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
