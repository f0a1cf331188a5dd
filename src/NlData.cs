using System.Collections.Generic;

/// <summary>
/// 农历月视图 (rl/GetNongRiLiData)。
/// </summary>
public class NlData
{
    /// <summary>农历年</summary>
    public int ThisY { get; set; }
    /// <summary>农历月</summary>
    public int ThisM { get; set; }
    /// <summary>是否闰月</summary>
    public bool IsRun { get; set; }
    /// <summary>按星期排好的日子</summary>
    public List<RiLiRiQiShuJu> Data { get; set; }
}
