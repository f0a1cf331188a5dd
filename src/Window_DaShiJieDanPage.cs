/*
 * Lists a master's orders, one page at a time. Init stores the instance, tints the bars, and wires
 * the buttons and the two state toggles. When a toggle turns on, GetOrders clears the rows, resets
 * PageIndex to 1 and requests page 1. GetMasterOrders appends the rows of each reply and, while
 * PageIndex is below AllPage, adds a load-more row that requests the next page. The order-taking
 * button sends a request; MasterEditOrderTaking then flips the local flags and relabels the
 * button.
 */
using System.Collections.Generic;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 老师接单: the master's paid orders by state (进行中, 已完成), a page at a time; order taking
/// switched on and off; the way to the service prices. An order opens its consultation room.
/// </summary>
[UI(14, "Windows/DaShiJieDanPage")]
public class Window_DaShiJieDanPage : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("TitleBar/DingJia")]
    public UIMessageButton btn_DingJia;
    [TransformPath("JieDan")]
    public UIMessageButton btn_JieDan;
    [TransformPath("JieDan/Text")]
    public Text txt_JieDan;
    [TransformPath("Founction/jinxingzhong")]
    public Toggle Toggle_JXZ;
    [TransformPath("Founction/yiwancheng")]
    public Toggle Toggle_YWC;
    [TransformPath("ScrollView/Viewport/item")]
    public Transform transform_item;
    [TransformPath("ScrollView/Viewport/LoadMore")]
    public Transform transform_LoadMore;
    [TransformPath("ScrollView/Viewport/Content")]
    public Transform transform_Content;
    [TransformPath("ScrollView/Viewport/NoData")]
    public Transform transform_NoData;

    /// <summary>
    /// Init sets this so other code can reach the open window; it keeps pointing at the most
    /// recently initialised instance.
    /// </summary>
    public static Window_DaShiJieDanPage _thisPage;
    /// <summary>总页数, the ReturnCode of ds/GetMasterOrders</summary>
    public int AllPage;
    /// <summary>
    /// PageIndex starts at 1, GetOrders resets it to 1, and each load-more click adds one.
    /// GetMasterOrders reads it to decide the no-data marker and whether more pages remain.
    /// </summary>
    private int PageIndex = 1;
    /// <summary>状态: 0 进行中, 1 已完成</summary>
    private int Zt;

    public Window_DaShiJieDanPage(string path) : base(path)
    {
    }

    /// <summary>
    /// The first page of orders in progress comes with the page's load, through GetMasterOrders.
    /// </summary>
    public override void Init()
    {
        _thisPage = this;
        base.Init();
        // SkinColor is read as a hex string. Without a saved value the default e81123 is used, and
        // both bars get the same colour.
        var color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = color;
        TitleBar.color = color;
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        btn_DingJia.AddClickEvent(() => { CommonUtil.NextPage("FuWuDingJia"); });
        btn_JieDan.AddClickEvent(() =>
        {
            // This only sends the request. The local flags and the label change only in
            // MasterEditOrderTaking, not here.
            HttpHelper.instance.RequestPost("ds/MasterEditOrderTaking", "MId=" + UserData.instance.MasterId);
        });
        // Sets the label from the current flag before any toggle has fired.
        ShowOrderTaking();
        // Only a toggle turning on requests orders: state 0 for in-progress orders, state 1 for
        // completed ones.
        Toggle_JXZ.onValueChanged.AddListener(obj => { if (obj) GetOrders(0); });
        Toggle_YWC.onValueChanged.AddListener(obj => { if (obj) GetOrders(1); });
    }

    /// <summary>The first page of the orders of a state, in place of the rows shown.</summary>
    private void GetOrders(int zt)
    {
        // Unity defers Destroy to the end of the frame, so childCount does not change during the
        // loop and every index stays valid.
        for (int i = 0; i < transform_Content.childCount; i++)
        {
            Object.Destroy(transform_Content.GetChild(i).gameObject);
        }
        Zt = zt;
        // Going back to page 1 makes GetMasterOrders treat the next reply as a first page. An
        // empty reply then shows the no-data marker.
        PageIndex = 1;
        HttpHelper.instance.RequestPost("ds/GetMasterOrders", string.Format("MId={0}&PageIndex={1}&Zt={2}", UserData.instance.MasterId, PageIndex, Zt));
    }

    /// <summary>
    /// Adds a page of orders under the rows shown, and a "load more" row while pages remain.
    /// </summary>
    internal void GetMasterOrders(List<LC_T_Master_Order> orders)
    {
        // The marker shows only for an empty first page. For example, PageIndex 2 with 0 orders
        // leaves it hidden.
        transform_NoData.gameObject.SetActive(PageIndex == 1 && orders.Count == 0);
        foreach (var item in orders)
        {
            var trans = Object.Instantiate(transform_item);
            trans.name = item.OrderNumber;
            trans.GetChild(0).GetComponent<Text>().text = "订单号：" + item.OrderNumber;
            // IsEnd comes first: when it is true the row shows 已完成 whatever IsDataIntact holds.
            // Otherwise IsDataIntact chooses between 进行中 and 待完善.
            trans.GetChild(1).GetComponent<Text>().text = item.IsEnd ? "已完成" : (item.IsDataIntact ? "进行中" : "待完善");
            CommonUtil.ShowHead(item.HeadIcon, item.UserId.ToString(), trans.GetChild(3).GetComponent<RoundedRawImage>());
            // OrderType 1 shows the question that was asked; any other type shows the question
            // type's name.
            trans.GetChild(4).GetComponent<Text>().text = item.OrderType == 1 ? item.Question : item.QTypeName;
            trans.GetChild(5).GetComponent<Text>().text = item.NickName;
            trans.GetChild(6).GetComponent<Text>().text = item.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
            trans.GetChild(7).GetComponent<Text>().text = string.Format("￥{0}", item.Price);
            // Unread counts come from the chat room whose key is the order number. An order with
            // no room counts 0, and its badge is hidden.
            var room = NetMessage.chatRoomMessageKeys.Find(n => n.MessageKey == item.OrderNumber);
            int unread = room == null ? 0 : room.UnreadNumber;
            trans.GetChild(8).gameObject.SetActive(unread > 0);
            trans.GetChild(8).GetChild(0).GetComponent<Text>().text = unread.ToString();
            trans.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                // Stores the clicked order as the current chat room before asking the socket for
                // page 1 of that room's messages.
                MasterHelper.NowChatRoom = item;
                ConnecteManager.instance.OnOperationRequest((int)OperationCode.SendMessageCode, (int)SendMessageTypeCode.GetMessage, new Dictionary<int, object>
                {
                    { (int)ParameterCode.UserId, UserData.instance.UserId },
                    { (int)ParameterCode.Key, item.OrderNumber },
                    { (int)ParameterCode.PageIndex, 1 },
                    { 4, PlateEnumCode.Master.ToString() },
                });
            });
            trans.gameObject.SetActive(true);
            // Passing false keeps the template's local layout instead of its world position under
            // the new parent.
            trans.SetParent(transform_Content, false);
        }
        // The load-more row goes after this page's rows. For example, with AllPage 3, PageIndex 2
        // adds it and PageIndex 3 does not.
        if (PageIndex < AllPage)
        {
            var more = Object.Instantiate(transform_LoadMore);
            more.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                // The row removes itself before the request, so the next page's rows, and any new
                // load-more row, take its place at the end.
                Object.Destroy(more.gameObject);
                PageIndex++;
                HttpHelper.instance.RequestPost("ds/GetMasterOrders", string.Format("MId={0}&PageIndex={1}&Zt={2}", UserData.instance.MasterId, PageIndex, Zt));
            });
            more.gameObject.SetActive(true);
            more.SetParent(transform_Content, false);
        }
    }

    /// <summary>接单开关: the server has switched order taking.</summary>
    internal void MasterEditOrderTaking()
    {
        // The flag is inverted locally, not read from a reply, and both kinds of order taking are
        // then given the same value.
        UserData.instance.IsOrderTakingJs = !UserData.instance.IsOrderTakingJs;
        UserData.instance.IsOrderTakingHd = UserData.instance.IsOrderTakingJs;
        ShowOrderTaking();
    }

    /// <summary>A master whose orders are full is offered to take them again.</summary>
    private void ShowOrderTaking()
    {
        // The label offers the opposite of the current state: when IsOrderTakingJs is true, the
        // button reads 开始接单.
        txt_JieDan.text = UserData.instance.IsOrderTakingJs ? "开始接单" : "暂停接单";
    }

    /// <summary>
    /// Destroy, Close and Update only pass on to AWindow.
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
