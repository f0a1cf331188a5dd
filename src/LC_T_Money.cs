using System;

/// <summary>
/// 一笔不可提现余额。
/// </summary>
public class LC_T_Money
{
    /// <summary>名称</summary>
    public string Title { get; set; }
    /// <summary>金额</summary>
    public decimal AllMoney { get; set; }
    /// <summary>剩余</summary>
    public decimal RemainMoney { get; set; }
    /// <summary>开始时间</summary>
    public DateTime CreateTime { get; set; }
    /// <summary>到期时间</summary>
    public DateTime ExpireTime { get; set; }
}
