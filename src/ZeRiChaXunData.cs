/// <summary>
/// 择日查询找到的一天。
/// </summary>
public class ZeRiChaXunData
{
    /// <summary>日期</summary>
    public ChineseDateTime ZRSJ { get; set; }
    /// <summary>四柱</summary>
    public BaZiShuJuModel BZSJ { get; set; }
}
