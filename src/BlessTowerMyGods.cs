/// <summary>
/// 祈福商城的一件物品 (qft/GetShoppingMall)。
/// </summary>
public class BlessTowerMyGods
{
    /// <summary>物品代码</summary>
    public int Code { get; set; }
    /// <summary>类型, 见 TributeTypeEnum</summary>
    public int GoodType { get; set; }
    /// <summary>名称</summary>
    public string Name { get; set; }
    /// <summary>兑换价, 元宝; 0 为免费</summary>
    public int Price { get; set; }
    /// <summary>拥有数量, -1 为不限</summary>
    public int Stock { get; set; }
    /// <summary>每次兑换的数量</summary>
    public int Number { get; set; }
    /// <summary>排序标签</summary>
    public int Label { get; set; }
}
