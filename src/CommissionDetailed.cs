using System;

/// <summary>
/// 余额明细的一条。
/// </summary>
public class CommissionDetailed
{
    /// <summary>说明</summary>
    public string Remarks { get; set; }
    /// <summary>时间</summary>
    public DateTime CreateTime { get; set; }
    /// <summary>是否收入</summary>
    public bool IsAdd { get; set; }
    /// <summary>金额</summary>
    public decimal Commission { get; set; }
}
