using BDFramework.Mgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Newtonsoft.Json.JsonConvert;

[UI((int)WindowsID.Window_ZiXunOrderList, "Windows/ZiXunOrderList")]
public class Window_ZiXunOrderList : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/title")]
    public Text txt_title;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("Founction/daizhifu")]
    public Toggle Toggle_daizhifu;

    [TransformPath("Founction/jinxingzhong")]
    public Toggle Toggle_JXZ;

    [TransformPath("Founction/yiwancheng")]
    public Toggle Toggle_YWC;

    [TransformPath("Founction/quanbu")]
    public Toggle Toggle_QB;

    [TransformPath("Founction/daizhifu/Background/Checkmark")]
    public Image line_daizhifu;

    [TransformPath("Founction/jinxingzhong/Background/Checkmark")]
    public Image line_JXZ;

    [TransformPath("Founction/yiwancheng/Background/Checkmark")]
    public Image line_YWC;

    [TransformPath("Founction/quanbu/Background/Checkmark")]
    public Image line_QB;

    [TransformPath("ScrollView/Viewport/item")]
    public Transform transform_item;

    [TransformPath("ScrollView/Viewport/Content")]
    public Transform transform_Content;

    [TransformPath("ScrollView/Viewport/NoData")]
    public Transform transform_NoData;
    public Window_ZiXunOrderList(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();
        var color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = color;
        TitleBar.color = color;
        line_daizhifu.color = color;
        line_JXZ.color = color;
        line_YWC.color = color;
        line_QB.color = color;
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        // Status codes: 0 is unpaid, 1 is in progress, 2 is completed, and -1 is all. Only the
        // toggle being turned on rebuilds the list.
        Toggle_daizhifu.onValueChanged.AddListener(obj => { if (obj) GetOrders(0); });
        Toggle_JXZ.onValueChanged.AddListener(obj => { if (obj) GetOrders(1); });
        Toggle_YWC.onValueChanged.AddListener(obj => { if (obj) GetOrders(2); });
        Toggle_QB.onValueChanged.AddListener(obj => { if (obj) GetOrders(-1); });
        // The list opens showing all orders.
        GetOrders(-1);
        if (MasterHelper.OTypeId == 2)
            txt_title.text = "即时咨询订单";
        else
            txt_title.text = "互动问答订单";
    }

    /// <summary>
    /// Rebuilds the rows for one status from the cached MasterHelper.UnpaidOrders and
    /// Master_Orders. It sends no request for the list itself.
    /// </summary>
    private void GetOrders(int status)
    {
        // Object.Destroy is deferred to the end of the frame, so childCount stays fixed during the
        // loop and every old row is reached.
        for (int i = 0; i < transform_Content.childCount; i++)
        {
            UnityEngine.Object.Destroy(transform_Content.GetChild(i).gameObject);
        }
        // Unpaid orders are listed for status 0 and also for -1, ahead of the other orders.
        if (status == 0 || status == -1)
        {
            // For -1 this NoData setting is overwritten below, where only the Master_Orders count
            // decides it.
            if (MasterHelper.UnpaidOrders.Count == 0)
            {
                transform_NoData.gameObject.SetActive(true);
            }
            else
            {
                transform_NoData.gameObject.SetActive(false);
            }
            foreach (var item in MasterHelper.UnpaidOrders)
            {
                // Each row is a clone of the template transform_item. It is activated and parented
                // last.
                var trans = UnityEngine.Object.Instantiate(transform_item);
                trans.GetChild(0).GetComponent<Text>().text = "订单号：" + item.OrderNumber;
                trans.GetChild(1).GetComponent<Text>().text = "未付款";
                // Children 0 to 8 are fixed slots in the template. Child 2 is never touched here,
                // and child 8 is the unread badge.
                CommonUtil.ShowHead(item.MasterIcon, item.MasterUserId.ToString(), trans.GetChild(3).GetComponent<RoundedRawImage>());
                // OrderType 1 shows the question text. Any other type shows the type name.
                trans.GetChild(4).GetComponent<Text>().text = item.OrderType == 1 ? item.Question : item.QTypeName;
                trans.GetChild(5).GetComponent<Text>().text = item.MasterUserName;
                trans.GetChild(6).GetComponent<Text>().text = item.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
                trans.GetChild(7).GetComponent<Text>().text = string.Format("￥{0}", item.Price);
                // Unpaid rows never show an unread badge.
                trans.GetChild(8).gameObject.SetActive(false);
                trans.GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    // A new order object is built with IsDataIntact false, so the fill-in page
                    // accepts it after payment.
                    MasterHelper.NowChatRoom = new LC_T_Master_Order()
                    {
                        CreateTime = item.CreateTime,
                        IsDataIntact = false,
                        MasterIcon = item.MasterIcon,
                        MasterName = item.MasterUserName,
                        Price = item.Price,
                        OrderNumber = item.OrderNumber,
                        Question = item.Question,
                        Qaddress = item.Qaddress,
                        Qbirthdate = item.Qbirthdate,
                        Qname = item.Qname,
                        Qrandom = item.Qrandom,
                        QTypeName = item.QTypeName,
                        Score = item.Score,
                    };
                    // Payment is requested again for this order. The reply is handled by
                    // MasterHelper.ReceiveDsPayOrders.
                    HttpHelper.instance.RequestPost("ds/PayOrders", $"uid={UserData.instance.UserId}&OTypeId={item.OrderType}&OId={item.OrderNumber}&DeviceType={(Application.platform == RuntimePlatform.IPhonePlayer ? 1 : 2)}");

                });
                trans.name = item.OrderNumber.ToString();
                trans.gameObject.SetActive(true);
                trans.SetParent(transform_Content, false);
            }
        }
        // Status 0 lists unpaid orders only.
        if (status == 0)
        {
            return;
        }
        List<LC_T_Master_Order> data;
        switch (status)
        {
            case 1:
                // FindAll returns new lists. The default case uses Master_Orders itself,
                // unfiltered.
                data = MasterHelper.Master_Orders.FindAll((n) => { return n.IsEnd == false; });
                break;
            case 2:
                data = MasterHelper.Master_Orders.FindAll((n) => { return n.IsEnd == true; });
                break;
            default:
                data = MasterHelper.Master_Orders;
                break;
        }

        if (data.Count == 0)
        {
            transform_NoData.gameObject.SetActive(true);
        }
        else
        {
            transform_NoData.gameObject.SetActive(false);
        }
        foreach (var item in data)
        {
            var trans = UnityEngine.Object.Instantiate(transform_item);
            trans.GetChild(0).GetComponent<Text>().text = "订单号：" + item.OrderNumber;
            // A completed order wins. Otherwise the label depends on whether the fill-in data is
            // complete.
            trans.GetChild(1).GetComponent<Text>().text = item.IsEnd ? "已完成" : (item.IsDataIntact ? "进行中" : "请完善");
            CommonUtil.ShowHead(item.MasterIcon, item.MasterUserId.ToString(), trans.GetChild(3).GetComponent<RoundedRawImage>());
            trans.name = item.OrderNumber.ToString();
            trans.GetChild(4).GetComponent<Text>().text = item.OrderType == 1 ? item.Question : item.QTypeName;
            trans.GetChild(5).GetComponent<Text>().text = item.MasterName;
            trans.GetChild(6).GetComponent<Text>().text = item.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
            trans.GetChild(7).GetComponent<Text>().text = string.Format("￥{0}", item.Price);
            int UnreadNumber = 0;
            // Unread counts are looked up by order number. An order with no entry gets an empty
            // one with count 0. Because the lookup comes before the add, each order has at most
            // one entry.
            var data1 = NetMessage.chatRoomMessageKeys.Find((n) => { return n.MessageKey == item.OrderNumber; });
            if (data1 == null)
            {
                data1 = new ChatRoomMessageKey()
                {
                    SecondType = item.OrderType,
                    MessageKey = item.OrderNumber,
                    CreateTime = DateTime.Now,
                    chatRoomMessages = new List<ChatRoomMessage>()
                };
                NetMessage.chatRoomMessageKeys.Add(data1);
            }
            else
            {
                UnreadNumber = data1.UnreadNumber;
            }
            // The badge is hidden at zero. Otherwise it shows the count.
            if (UnreadNumber == 0)
            {
                trans.GetChild(8).gameObject.SetActive(false);
            }
            else
            {
                trans.GetChild(8).gameObject.SetActive(true);
                trans.GetChild(8).GetChild(0).GetComponent<Text>().text = UnreadNumber.ToString();
            }
            trans.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                // The foreach variable is fresh on each iteration, so each row's handler opens its
                // own order.
                MasterHelper.NowChatRoom = item;
                // Complete orders go straight to the chat room request. Incomplete ones open the
                // fill-in page with DsBuyInteractBackPage set to 2.
                if (item.IsDataIntact)
                {
                    // This uses the same key layout as the request sent after ImmediateWrite
                    // succeeds.
                    ConnecteManager.instance.OnOperationRequest(1, 2, new System.Collections.Generic.Dictionary<int, object>()
                                {
                                 {0,UserData.instance.UserId},
                                 { 1,item.OrderNumber},
                                 {3,1},
                                 {4,PlateEnumCode.Master.ToString() },
                            });
                }
                else
                {
                    MasterHelper.DsBuyInteractBackPage = 2;
                    ManagerBase<ScreenViewManager, ScreenViewAttribute>.instance.MainLayer.BeginNavTo("ZiXunTianXiePage");
                }
            });
            trans.gameObject.SetActive(true);
            trans.SetParent(transform_Content, false);
        }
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
