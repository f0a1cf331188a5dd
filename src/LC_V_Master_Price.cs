/// <summary>
/// 大师的一项服务价格; MasterId 为 0 时大师还没开通。
/// </summary>
public class LC_V_Master_Price
{
    /// <summary>Id</summary>
    public int Id { get; set; }
    /// <summary>问题类型 Id</summary>
    public int QTypeId { get; set; }
    /// <summary>问题类型名称</summary>
    public string QTypeName { get; set; }
    /// <summary>图标名</summary>
    public string Icon { get; set; }
    /// <summary>说明</summary>
    public string Detail { get; set; }
    /// <summary>即时咨询价格</summary>
    public int ZxPrice { get; set; }
    /// <summary>互动问答价格</summary>
    public int HdPrice { get; set; }
    /// <summary>大师 Id</summary>
    public int MasterId { get; set; }
}
