/*
 * Builds the VIP purchase page. Init tints the bars and buttons with the saved skin color and
 * posts GetVipList. HandleVipList turns the returned packages into cloned option buttons under
 * OrderWay, and clicking one records its Id in VipTypeId and highlights it. SurePay then posts
 * BuyVip with that Id and a device code chosen from the payment toggle and the platform.
 * HandleBuyVip either shows the server message or, on return code -1, opens the returned payment
 * URL in WebviewPage. Init also stores the current instance in the static _thisPage.
 */
using System.Collections.Generic;
using BDFramework.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[UI(69, "Windows/HuiYuanOrder")]
public class Window_HuiYuanOrder : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("OrderWay")]
    public HorizontalLayoutGroup OrderWay;

    [TransformPath("type")]
    public UIMessageButton type;

    [TransformPath("PayWay/XianJin")]
    public Toggle PayWay_XianJin;

    [TransformPath("SurePay")]
    public UIMessageButton SurePay;

    //分类颜色
    private Color skinColor;
    //购买Id
    private int VipTypeId = 0;

    public static Window_HuiYuanOrder _thisPage;
    //支付方式
    private int PayWayFlag = 2;

    public Window_HuiYuanOrder(string path) : base(path)
    {

    }

    public override void Init()
    {
        _thisPage = this;
        base.Init();
        //获取颜色
        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        // skinColor is read just above from the saved SkinColor hex string, with e81123 as the
        // default when nothing is saved. It is applied to the bars and buttons here and reused
        // later to mark the selected package.
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;
        type.GetComponent<Outline>().effectColor = skinColor;
        SurePay.GetComponent<RoundedRawImage>().color = skinColor;
        btn_back.AddClickEvent(() => {
            CommonUtil.BackPage();
        });
        SurePay.AddClickEvent(ClickSurePay, null);
        //获取Vip列表
        GetVipList();
    }

    private void ClickSurePay(object _Message)
    {
        // A VipTypeId of 0 means no package has been clicked since Init, so the user is asked to
        // choose one and nothing is posted.
        if (VipTypeId==0)
        {
            CommonUtil.Toast("请选择订购方式");
            return;
        }
        // With the XianJin toggle on, Android sends 1 and any other platform, the editor included,
        // sends 2. With the toggle off, 0 is sent whatever the platform.
        if (PayWay_XianJin.isOn)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                GetBuyVip(1);
            }
            else
            {
                GetBuyVip(2);
            }
        }
        else
        {
            GetBuyVip(0);
        }
    }

    #region Http 请求

    /// <summary>
    /// 获取Vip 套餐
    /// </summary>
    private void GetVipList()
    {
        // No callback is passed here, and HandleVipList is the method that consumes the GetVipList
        // result.
        HttpHelper.instance.RequestPost("GetVipList", "", null);
    }

    public void HandleVipList(ApiResult data)
    {
        // Return code 0 builds the package buttons. Any other code only shows the server's
        // ReturnMessage and builds nothing.
        if (data.ReturnCode == 0)
        {
            List<VipDataBean> vipDataBean = JsonMapper.ToObject<List<VipDataBean>>(data.ReturnData);
            for (int i = 0; i < vipDataBean.Count; i++)
            {
                // Each package clones the type button as a template, activates the clone and
                // parents it under OrderWay without keeping world position. The label joins title,
                // price and 元, so Title Gold with Price 30 shows Gold30元.
                Transform item = GameObject.Instantiate(type).transform;
                item.gameObject.SetActive(true);
                item.SetParent(OrderWay.transform, false);
                item.Find("Text").GetComponent<Text>().text = vipDataBean[i].Title + vipDataBean[i].Price + "元";
                //添加点击事件 以确定购买的是哪个
                item.GetComponent<UIMessageButton>().AddClickEvent((obj) => {
                    int value = (int)obj;
                    VipTypeId = vipDataBean[value].Id;
                    for (int j = 0; j < OrderWay.transform.childCount; j++)
                    {
                        if (value==j)
                        {
                            // The selected child gets a skin-colored background with white text.
                            // Every other child gets a white background with dark grey 323232
                            // text.
                            OrderWay.transform.GetChild(j).GetComponent<RoundedRawImage>().color = skinColor;
                            OrderWay.transform.GetChild(j).Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("ffffff");
                        }
                        else
                        {
                            OrderWay.transform.GetChild(j).GetComponent<RoundedRawImage>().color = CommonUtil.HexToColor("ffffff");
                            OrderWay.transform.GetChild(j).Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                        }
                    }
                } , i);
            }
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// 购买VIP
    /// </summary>
    private void GetBuyVip(int equipment)
    {
        //Equipment 0PC端 1 安卓 2 Ios 3WebH5
        HttpHelper.instance.RequestPost("BuyVip", string.Format("UId={0}&Id={1}&Equipment={2}",UserData.instance.UserId, VipTypeId,equipment), null);
    }

    public void HandleBuyVip(ApiResult data)
    {
        // Return code -1 parses ReturnData as a PayBean. Its url is then passed to WebviewPage
        // through UserData's WebViewTitle and WebViewUrl, which are set before NextPage opens the
        // page. Code 0 and every other code just show ReturnMessage.
        switch (data.ReturnCode)
        {
            case 0:
                CommonUtil.Toast(data.ReturnMessage);
                break;
            case -1:
                PayBean payBean = JsonMapper.ToObject<PayBean>(data.ReturnData);
                //打开支付网页
                UserData.instance.WebViewTitle = "支付";
                UserData.instance.WebViewUrl = payBean.url;
                CommonUtil.NextPage("WebviewPage");
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    #endregion

    /// <summary>
    /// 析构
    /// </summary>
    public override void Destroy()
    {
        // Destroy, Close and Update do nothing beyond the AWindow base versions.
        base.Destroy();
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 刷新
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
}
