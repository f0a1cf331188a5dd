using System;

/// <summary>
/// 农历年文件中的一天。
/// </summary>
public class NongLiInitRiShuJu
{
    /// <summary>公历日期</summary>
    public DateTime GLRQ { get; set; }
    /// <summary>农历日期</summary>
    public NongLiRiQi NLRQ { get; set; }
}
