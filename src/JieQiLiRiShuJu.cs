using System;

/// <summary>
/// 节气历月视图中的一天。
/// </summary>
public class JieQiLiRiShuJu
{
    /// <summary>公历日期</summary>
    public DateTime GLRQ { get; set; }
    /// <summary>是否本月</summary>
    public bool SFBY { get; set; }
    /// <summary>星期, 0 为星期日</summary>
    public int XQ { get; set; }
    /// <summary>节气名称, 不交节时为空</summary>
    public string JQMC { get; set; }
    /// <summary>干支纪年</summary>
    public BaZiShuJuModel GZJN { get; set; }
}
