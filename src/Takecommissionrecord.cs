/// <summary>
/// 一条提现记录。
/// </summary>
public class Takecommissionrecord
{
    /// <summary>状态: 0/1 申请中, 3 已结算</summary>
    public int Status { get; set; }
    /// <summary>金额</summary>
    public decimal Money { get; set; }
    /// <summary>处理时间</summary>
    public string HandleTime { get; set; }
}
