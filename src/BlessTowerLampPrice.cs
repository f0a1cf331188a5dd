/// <summary>
/// 一盏灯的一种时长和价格 (qft/GetLampPrice)。
/// </summary>
public class BlessTowerLampPrice
{
    /// <summary>价格 Id</summary>
    public int Id { get; set; }
    /// <summary>灯代码</summary>
    public int Code { get; set; }
    /// <summary>天数</summary>
    public int Duration { get; set; }
    /// <summary>价格, 元</summary>
    public decimal Price { get; set; }
}
