/// <summary>
/// 一种会员。
/// </summary>
public class VipDataBean
{
    /// <summary>会员类型 Id</summary>
    public int Id { get; set; }
    /// <summary>名称</summary>
    public string Title { get; set; }
    /// <summary>价格, 元</summary>
    public decimal Price { get; set; }
}
