using System;

/// <summary>
/// 公历或农历月视图中的一天。
/// </summary>
public class RiLiRiQiShuJu
{
    /// <summary>公历日期</summary>
    public DateTime GLRQ { get; set; }
    /// <summary>是否本月</summary>
    public bool SFBY { get; set; }
    /// <summary>星期, 0 为星期日</summary>
    public int XQ { get; set; }
    /// <summary>节日, 没有时为空</summary>
    public string JR { get; set; }
    /// <summary>农历日期</summary>
    public NongLiRiQi NLRQ { get; set; }
}
