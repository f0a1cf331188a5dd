/// <summary>
/// 分享客等级的价格。
/// </summary>
public class LC_T_MoneyGradePrice
{
    /// <summary>Id</summary>
    public int Id { get; set; }
    /// <summary>等级</summary>
    public int Grade { get; set; }
    /// <summary>名称</summary>
    public string Title { get; set; }
    /// <summary>首次开通价, 元</summary>
    public int FirstPrice { get; set; }
    /// <summary>续费价, 元</summary>
    public int SecondPrice { get; set; }
}
