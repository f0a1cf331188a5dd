using System;

/// <summary>
/// 一条八字记录。
/// </summary>
public class BaZiJiLuShuJu
{
    /// <summary>记录 Id</summary>
    public int JLID { get; set; }
    /// <summary>是否置顶</summary>
    public bool SFZD { get; set; }
    /// <summary>姓名</summary>
    public string XM { get; set; }
    /// <summary>性别: 1 男, 2 女</summary>
    public int XB { get; set; }
    /// <summary>出生时间</summary>
    public DateTime CSRQ { get; set; }
    /// <summary>经度</summary>
    public double JD { get; set; }
    /// <summary>纬度</summary>
    public double WD { get; set; }
    /// <summary>年柱</summary>
    public string NGZ { get; set; }
    /// <summary>月柱</summary>
    public string YGZ { get; set; }
    /// <summary>日柱</summary>
    public string RGZ { get; set; }
    /// <summary>时柱</summary>
    public string SGZ { get; set; }
}
