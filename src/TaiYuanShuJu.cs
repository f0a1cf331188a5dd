/// <summary>
/// 胎元。
/// </summary>
public class TaiYuanShuJu
{
    /// <summary>干支</summary>
    public string TYGZ { get; set; }
    /// <summary>纳音</summary>
    public string TYNY { get; set; }
}
