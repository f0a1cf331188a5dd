/*
 * Lets the user buy YuanBao from a list of options supplied by the server. Init colours the page
 * and posts GetYuanBaoList; HandleYuanBaoList builds one button per option under the OrderWay
 * grid, and clicking a button stores its Id, Price and Number and highlights it. ClickSurePay then
 * either posts BuyYuanBao for an external payment, with a PayCallBack that credits the chosen
 * Number, or first confirms a balance payment in a popup. HandleBuyYuanBao opens the returned
 * payment page on code -1 and credits the returned amount on code 0.
 */
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;
using BDFramework.ResourceMgr;
using BDFramework.Net;
using BDFramework.Mgr;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Window 模板类
/// </summary>
[UI((int)WindowsID.YuanBaoChongZhi, "Windows/YuanBaoChongZhi")]
public class Window_YuanBaoChongZhi : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

	[TransformPath("Top")]
	public Text Top;	


    [TransformPath("OrderWay")]
    public GridLayoutGroup OrderWay;

    [TransformPath("type")]
    public UIMessageButton type;

    [TransformPath("PayWay/XianJin")]
    public Toggle PayWay_XianJin;

    [TransformPath("SurePay")]
    public UIMessageButton SurePay;
    Color skinColor;
    /// <summary>
    /// Price of the selected option, shown in the balance-payment popup.
    /// </summary>
    int Money;
    /// <summary>
    /// Payment channel sent with BuyYuanBao: 0 for balance, 1 for Android, and 2 for any other
    /// platform.
    /// </summary>
    int Equipment;     


    public Window_YuanBaoChongZhi(string path) : base(path)
    {

    }

    /// <summary>
    /// Set in Init; the ScreenView's GetYuanBaoList and BuyYuanBao listeners call the handlers
    /// through it.
    /// </summary>
    public static Window_YuanBaoChongZhi _thisPage;

    int YuanBao;
    /// <summary>
    /// -1 means no option is selected, and ClickSurePay refuses to pay until a button click
    /// replaces it.
    /// </summary>
    int Id=-1;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        _thisPage = this;

        base.Init();
        skinColor=CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
        StatusBar.color=skinColor;
        TitleBar.color=skinColor;
        // The outline colour is set on the template button, so every clone made from it later
        // shares that colour.
        type.GetComponent<Outline>().effectColor=skinColor;
        SurePay.GetComponent<RoundedRawImage>().color = skinColor;

        //绑定事件
        btn_back.AddClickEvent(()=>
        {
            CommonUtil.BackPage();
        });
        SurePay.AddClickEvent(ClickSurePay, null);

		// This text is set only here; a later purchase does not refresh it.
		Top.text="您当前的元宝数量："+UserData.instance.Yuanbao;
         //请求元宝列表
        HttpHelper.instance.RequestPost("GetYuanBaoList","");
    }

    private void ClickSurePay(object _Message)
    {
        //如果没选择
        if (Id==-1)
        {
            CommonUtil.Toast("请选择充值金额");
            return;
        }
        //微信支付
        if (PayWay_XianJin.isOn)
        {
            if (Application.platform==RuntimePlatform.Android)
            {
                Equipment=1;
            }
            else
            {
                Equipment=2;
            }
            // The callback reads the YuanBao field when it runs, not when it is assigned, so it
            // credits whichever option is selected at that moment.
            ManagerBase<NetMessageProcessing, NETAttribute>.instance.PayCallBack=()=>
            {
                UserData.instance.Yuanbao+=YuanBao;
            };
            //发送充值信息
            HttpHelper.instance.RequestPost("BuyYuanBao",string.Format("Id={0}&UId={1}&Equipment={2}",Id,UserData.instance.UserId,Equipment));
        }
        else//余额支付
        {
            // Balance payment asks for confirmation first: only Sure posts BuyYuanBao, and Cancel
            // just removes the popup.
            Equipment=0;

            GameObject popupWindow=GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon","PopupWindow"));
            popupWindow.transform.SetParent(this.Transform,false);

            // Money is the Price of the selected option, so a price of 30 shows 30 here.
            popupWindow.transform.Find("BG/Content").GetComponent<Text>().text = string.Format("您本次使用余额支付{0}元",Money);
            //取消
            popupWindow.transform.Find("BG/Function/Cancel").GetComponent<UIMessageButton>().AddClickEvent(()=>
            {
                Object.Destroy(popupWindow);
            });

            //确定
            popupWindow.transform.Find("BG/Function/Sure").GetComponent<UIMessageButton>().AddClickEvent(()=>
            {
                Object.Destroy(popupWindow);
                //发送充值信息
                HttpHelper.instance.RequestPost("BuyYuanBao",string.Format("Id={0}&UId={1}&Equipment={2}",Id,UserData.instance.UserId,Equipment));            
            });

        }

    }



    /// <summary>
    /// 处理充值列表
    /// </summary>
    /// <param name="data"></param>
    public void HandleYuanBaoList (ApiResult data)
    {
        switch(data.ReturnCode)
        {
            case 0:     //成功
                // An empty list adds no buttons, and each call appends new clones while leaving
                // earlier ones in the grid.
                List<ChongZhiBean> rows = JsonMapper.ToObject<List<ChongZhiBean>>(data.ReturnData);
                for (int i = 0; i < rows.Count; i++)
                {
                    // Clones the type template and activates the clone; the template itself is not
                    // moved into the grid.
                    Transform button=Object.Instantiate(type).transform;
                    button.gameObject.SetActive (true);
                    button.SetParent(OrderWay.transform,false);

                    button.Find("Text1").GetComponent<Text>().text=rows[i].Title;
                    button.Find("Text2").GetComponent<Text>().text=rows[i].Remarks;
                    button.Find("Text3").GetComponent<Text>().text = string.Format("￥{0}元",rows[i].Price);
                    //按钮颜色  
                    button.GetComponent<UIMessageButton>().AddClickEvent((obj)=>
                    {
                        // The row index i is passed as the click argument and read back here, so
                        // each button knows its row without capturing the loop variable.
                        int index=(int)obj;
                        Id=rows[index].Id;
                        Money=rows[index].Price;
                        YuanBao=rows[index].Number;
                        // Highlighting compares each grid child's position with the row index, so
                        // it holds only while OrderWay contains just these clones in list order.
                        for (int j = 0; j <OrderWay.transform.childCount; j++)
                        {
                            if (index==j)
                            {
                                // The selected button gets the skin colour and white text;
                                // GetChild(0) to GetChild(2) are taken to be its three text
                                // labels.
                                OrderWay.transform.GetChild(j).GetComponent<RoundedRawImage>().color = skinColor;
                                OrderWay.transform.GetChild(j).GetChild(0).GetComponent<Text>().color = new Color32(255,255,255,255);
                                OrderWay.transform.GetChild(j).GetChild(1).GetComponent<Text>().color = new Color32(255,255,255,255);
                                OrderWay.transform.GetChild(j).GetChild(2).GetComponent<Text>().color = new Color32(255,255,255,255);
                            }
                            else
                            {
                                // Every other button is reset to white with dark text.
                                OrderWay.transform.GetChild(j).GetComponent<RoundedRawImage>().color = new Color32(255,255,255,255);
                                OrderWay.transform.GetChild(j).GetChild(0).GetComponent<Text>().color = new Color32(50,50,50,255);
                                OrderWay.transform.GetChild(j).GetChild(1).GetComponent<Text>().color = new Color32(50,50,50,255);
                                OrderWay.transform.GetChild(j).GetChild(2).GetComponent<Text>().color = new Color32(50,50,50,255);
                            }
                            
                        }


                    },i);
                }
                break;
            default://失败
                CommonUtil.Toast(data.ReturnMessage);
                break;
            }
    }

    /// <summary>
    /// 处理购买元宝
    /// </summary>
    /// <param name="data"></param>
    public void HandleBuyYuanBao(ApiResult data)
    {
        switch(data.ReturnCode)
            {
            case -1:
                // Code -1 carries a PayBean whose url is opened in WebviewPage under a fixed
                // title.
                PayBean pay=JsonMapper.ToObject<PayBean>(data.ReturnData);
                UserData.instance.WebViewTitle="元宝充值";
                UserData.instance.WebViewUrl=pay.url;
                CommonUtil.NextPage("WebviewPage");
                break;
            case 0:     //成功
                // Code 0 credits the count returned in ReturnData, which must parse as an int.
                UserData.instance.Yuanbao+=int.Parse(data.ReturnData);
                CommonUtil.Toast(data.ReturnMessage);
                break;
            default://失败
                CommonUtil.Toast(data.ReturnMessage);
                break;
            }
    }
    /// <summary>
    /// 销毁
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();

    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public override void Update()
    {
        base.Update();
    }




}
