using System.Collections.Generic;
using BDFramework.ScreenView;
using LitJson;
using UnityEngine;

/// <summary>
/// 问大师: the state the master pages share (question types, the chosen type and question, paging,
/// orders, the open chat room) and the ways into those pages.
/// </summary>
public static class MasterHelper
{
    /// <summary>首页咨询的热门问题类型</summary>
    public static List<LC_T_Master_QuestionType> Master_HotQuestionType;
    /// <summary>全部问题类型</summary>
    public static List<LC_T_Master_QuestionType> Master_QuestionTypes;
    /// <summary>所选类型下的大师及价格</summary>
    public static List<LC_V_Master_QTypePrice> Master_QTypePrices;
    /// <summary>所选分类下的标准问题</summary>
    public static List<LC_T_Master_Question> Master_Questions;
    public static int QTypeId;
    /// <summary>所选问题类型的名称, 大师列表的标题</summary>
    public static string QTypeName;
    public static int QId;
    public static string Question;
    public static int PageIndex;
    public static int AllPage;
    /// <summary>订单类型: 1 互动问答, 2 即时咨询</summary>
    public static int OTypeId;
    /// <summary>互动问答付款后返回的页数</summary>
    public static int DsBuyInteractBackPage;
    public static List<MasterOrder> UnpaidOrders;
    public static List<LC_T_Master_Order> Master_Orders;
    /// <summary>当前的订单, 也是当前的聊天室</summary>
    public static LC_T_Master_Order NowChatRoom;
    /// <summary>正在看的大师</summary>
    public static DaShiDetailModel DaShiDetail;

    /// <summary>
    /// 即时咨询: all question types (tid=0), then the question type page.
    /// </summary>
    public static void ToMasterQTypes()
    {
        ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("FindDaShi", () =>
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("ds/GetQuestionTypes", "tid=0", null);
        }, obj =>
        {
            Master_QuestionTypes = JsonMapper.ToObject<List<LC_T_Master_QuestionType>>(((ApiResult)obj).ReturnData);
            return 0;
        });
    }

    /// <summary>
    /// The masters who answer a question type, first page, then the master list (MasterList),
    /// whose rows open their profiles.
    /// </summary>
    public static void ToMasterlist(int id, string name)
    {
        QTypeId = id;
        QTypeName = name;
        ToSelectMaster("MasterList");
    }

    /// <summary>
    /// The masters of QTypeId, first page, then ChooseDaShi to pick some for a question; type is
    /// the number of pages to go back once the order is paid.
    /// </summary>
    public static void ToChooseDaShi(int type)
    {
        DsBuyInteractBackPage = type;
        ToSelectMaster("ChooseDaShi");
    }

    /// <summary>The first page of the masters of QTypeId, then the screen that lists them.</summary>
    static void ToSelectMaster(string screen)
    {
        PageIndex = 1;
        ScreenViewManager.instance.MainLayer.BeginNavToLoadApi(screen, () =>
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("ds/SelectMaster", string.Format("QTypeId={0}&Page={1}", QTypeId, PageIndex), null);
        }, obj =>
        {
            var result = (ApiResult)obj;
            AllPage = result.ReturnCode;
            Master_QTypePrices = JsonMapper.ToObject<List<LC_V_Master_QTypePrice>>(result.ReturnData);
            return 0;
        });
    }

    /// <summary>
    /// A master's profile, then DaShiDetail.
    /// </summary>
    public static void ToDaShiDetail(int masterId)
    {
        ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("DaShiDetail", () =>
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("ds/GetMasterDetail", string.Format("UId={0}&MId={1}", UserData.instance.UserId, masterId), null);
        }, obj =>
        {
            DaShiDetail = JsonMapper.ToObject<DaShiDetailModel>(((ApiResult)obj).ReturnData);
            return 0;
        });
    }

    /// <summary>
    /// 咨询: the main page opens again on its consultation tab, which keeps the chat socket.
    /// </summary>
    public static void ToZiXun()
    {
        UserData.instance.NavigationFlag = "btn_zixun";
    }

    /// <summary>The next page of the open list's masters: the master list's or ChooseDaShi's.</summary>
    public static void ReceiveDsSelectMaster(object obj)
    {
        var result = (ApiResult)obj;
        AllPage = result.ReturnCode;
        var masters = JsonMapper.ToObject<List<LC_V_Master_QTypePrice>>(result.ReturnData);
        if (ScreenViewManager.instance.MainLayer.Current == "MasterList")
        {
            // Kept with the first page, so the list comes back whole from a profile.
            Master_QTypePrices.AddRange(masters);
            Window_MasterList._thisPage.ReceiveDsSelectMaster(masters);
            return;
        }
        Window_ChooseDaShi._thisPage.ReceiveDsSelectMaster(masters);
    }

    /// <summary>
    /// 互动问答下单: -1 pays on the web page, 0 is paid and goes back DsBuyInteractBackPage pages.
    /// </summary>
    public static void ReceiveDsBuyInteract(object obj)
    {
        var result = (ApiResult)obj;
        if (result.ReturnCode == -1)
        {
            ToPay(result);
            return;
        }
        CommonUtil.Toast(result.ReturnMessage);
        if (result.ReturnCode == 0)
        {
            ScreenViewManager.instance.MainLayer.BeginToBack(DsBuyInteractBackPage);
        }
    }

    /// <summary>
    /// 未付款订单付款: -1 pays on the web page, 0 is paid and the client's details come next.
    /// </summary>
    public static void ReceiveDsPayOrders(object obj)
    {
        var result = (ApiResult)obj;
        if (result.ReturnCode == -1)
        {
            ToPay(result);
        }
        else if (result.ReturnCode == 0)
        {
            CommonUtil.NextPage("ZiXunTianXiePage");
        }
        else
        {
            CommonUtil.Toast(result.ReturnMessage);
        }
    }

    /// <summary>我的订单: the unpaid orders and the paid ones of OTypeId.</summary>
    public static void ReceiveDsGetOrders(object obj)
    {
        JsonData data = JsonMapper.ToObject(((ApiResult)obj).ReturnData);
        UnpaidOrders = JsonMapper.ToObject<List<MasterOrder>>(data["UnpaidOrders"].ToJson());
        Master_Orders = JsonMapper.ToObject<List<LC_T_Master_Order>>(data["Orders"].ToJson());
    }

    /// <summary>互动问答: the standard questions of the chosen category; 0 opens WenDaTiWen.</summary>
    public static int ReceiveDsGetQuestions(object obj)
    {
        Master_Questions = JsonMapper.ToObject<List<LC_T_Master_Question>>(((ApiResult)obj).ReturnData);
        return 0;
    }

    /// <summary>
    /// 咨询聊天室: a page of a consultation room. An older page goes to the open room's page;
    /// otherwise the room is kept as the one being opened and ZiXunChatPage opens.
    /// </summary>
    public static void ReceiveChatRoom(object obj)
    {
        ChatRoomMessageKey room = JsonMapper.ToObject<ChatRoomMessageKey>(((OperationResponse)obj).ReturnData);
        AllPage = room.allPage;
        if (ScreenViewManager.instance.MainLayer.Current == "ZiXunChatPage" && NetMessage.chatRoomMessageKey.MessageKey == room.MessageKey)
        {
            Window_ZiXunChatPage._thisPage.SetMessages(room.chatRoomMessages);
            return;
        }
        NetMessage.chatRoomMessageKey = room;
        CommonUtil.NextPage("ZiXunChatPage");
    }

    /// <summary>The payment web page of a reply's PayBean.</summary>
    static void ToPay(ApiResult result)
    {
        PayBean payBean = JsonMapper.ToObject<PayBean>(result.ReturnData);
        UserData.instance.WebViewTitle = "支付";
        UserData.instance.WebViewUrl = payBean.url;
        CommonUtil.NextPage("WebviewPage");
    }
}
