/// <summary>
/// 农历日期: 年、月、日(汉字)、时辰, 和是否闰月。
/// </summary>
public class NongLiRiQi
{
    /// <summary>农历年, 数字, 公元前为负</summary>
    public string NLN { get; set; }
    /// <summary>农历月, 如 "正"、"腊"</summary>
    public string NLY { get; set; }
    /// <summary>农历日, 如 "初一"</summary>
    public string NLR { get; set; }
    /// <summary>时辰, 地支</summary>
    public string NLS { get; set; }
    /// <summary>是否闰月</summary>
    public bool RYZT { get; set; }
}
