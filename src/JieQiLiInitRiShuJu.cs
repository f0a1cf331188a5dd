using System;

/// <summary>
/// 节气历年文件中的一天。
/// </summary>
public class JieQiLiInitRiShuJu
{
    /// <summary>公历日期</summary>
    public DateTime GLRQ { get; set; }
    /// <summary>节气历日期</summary>
    public JieQiLiRiQi JQLSJ { get; set; }
}
