using System.Collections.Generic;

/// <summary>
/// 公历月视图 (rl/GetGongRiLiData)。
/// </summary>
public class GlData
{
    /// <summary>年</summary>
    public int ThisY { get; set; }
    /// <summary>月</summary>
    public int ThisM { get; set; }
    /// <summary>按星期排好的日子</summary>
    public List<RiLiRiQiShuJu> Data { get; set; }
}
