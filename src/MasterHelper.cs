using System.Collections.Generic;
using BDFramework.ScreenView;
using LitJson;
using UnityEngine;

/// <summary>
/// 问大师: the state the master pages share (question types, the chosen type and question, paging,
/// orders) and the ways into those pages.
/// </summary>
public static class MasterHelper
{
    /// <summary>首页咨询的热门问题类型</summary>
    public static List<LC_T_Master_QuestionType> Master_HotQuestionType;
    /// <summary>全部问题类型</summary>
    public static List<LC_T_Master_QuestionType> Master_QuestionTypes;
    /// <summary>所选类型下的大师及价格</summary>
    public static List<LC_V_Master_QTypePrice> Master_QTypePrices;
    public static int QTypeId;
    public static int QId;
    public static string Question;
    public static int PageIndex;
    public static int AllPage;
    /// <summary>订单类型: 1 互动问答, 2 即时咨询</summary>
    public static int OTypeId;
    public static List<LC_T_Master_Order> Master_Orders;
    /// <summary>正在咨询的订单, 即当前的聊天室</summary>
    public static LC_T_Master_Order NowChatRoom;

    /// <summary>
    /// 即时咨询: the main page opens on its consult tab when it is shown again.
    /// </summary>
    public static void ToZiXun()
    {
        UserData.instance.NavigationFlag = "btn_zixun";
    }

    /// <summary>
    /// 大师详情: the master's page, which comes with the masters' screens.
    /// </summary>
    public static void ToDaShiDetail(int masterId)
    {
        CommonUtil.NextPage("DaShiDetail");
    }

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
    /// The masters who answer a question type, first page.
    /// </summary>
    public static void ToMasterlist(int id, string name)
    {
        QTypeId = id;
        QId = -1;
        Question = string.Empty;
        ToChooseDaShi(1);
    }

    /// <summary>
    /// The master list of QTypeId, first page, then ChooseDaShi.
    /// </summary>
    public static void ToChooseDaShi(int type)
    {
        PageIndex = 1;
        ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("ChooseDaShi", () =>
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

    /// <summary>我的订单: the orders of OTypeId.</summary>
    public static void ReceiveDsGetOrders(object obj)
    {
        Master_Orders = JsonMapper.ToObject<List<LC_T_Master_Order>>(((ApiResult)obj).ReturnData);
    }
}
