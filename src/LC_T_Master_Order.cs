using System;

/// <summary>
/// 咨询订单, 也是当前的聊天室 (MasterHelper.NowChatRoom)。
/// </summary>
public class LC_T_Master_Order
{
    /// <summary>订单号</summary>
    public string OrderNumber { get; set; }
    /// <summary>订单类型: 1 互动问答, 2 即时咨询</summary>
    public int OrderType { get; set; }
    /// <summary>下单时间</summary>
    public DateTime CreateTime { get; set; }
    /// <summary>价格</summary>
    public decimal Price { get; set; }
    /// <summary>用户 Id</summary>
    public int UserId { get; set; }
    /// <summary>用户昵称</summary>
    public string NickName { get; set; }
    /// <summary>用户头像</summary>
    public string HeadIcon { get; set; }
    /// <summary>大师的用户 Id</summary>
    public int MasterUserId { get; set; }
    /// <summary>大师名字</summary>
    public string MasterName { get; set; }
    /// <summary>大师头像</summary>
    public string MasterIcon { get; set; }
    /// <summary>大师评分</summary>
    public double Score { get; set; }
    /// <summary>问题类型</summary>
    public string QTypeName { get; set; }
    /// <summary>问题</summary>
    public string Question { get; set; }
    /// <summary>姓名</summary>
    public string Qname { get; set; }
    /// <summary>性别</summary>
    public string Qsex { get; set; }
    /// <summary>出生时间</summary>
    public string Qbirthdate { get; set; }
    /// <summary>出生地址</summary>
    public string Qaddress { get; set; }
    /// <summary>报数</summary>
    public string Qrandom { get; set; }
    /// <summary>资料已填</summary>
    public bool IsDataIntact { get; set; }
    /// <summary>已结束</summary>
    public bool IsEnd { get; set; }
    /// <summary>已评价</summary>
    public bool IsComment { get; set; }
    /// <summary>大师已结单</summary>
    public bool IsStatement { get; set; }
}
