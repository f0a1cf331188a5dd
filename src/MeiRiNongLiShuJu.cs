/// <summary>
/// 每日详情: 农历部分。
/// </summary>
public class MeiRiNongLiShuJu
{
    /// <summary>农历日期</summary>
    public NongLiRiQi NLRQ { get; set; }
    /// <summary>大小月</summary>
    public string DXY { get; set; }
    /// <summary>月天数</summary>
    public int YTS { get; set; }
    /// <summary>干支纪年</summary>
    public BaZiShuJuModel GZJN { get; set; }
    /// <summary>今日宜</summary>
    public string JRY { get; set; }
    /// <summary>今日忌</summary>
    public string JRJ { get; set; }
    /// <summary>三九三伏</summary>
    public string SJSF { get; set; }
}
