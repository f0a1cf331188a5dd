using System.Collections.Generic;

/// <summary>
/// 节气历月视图 (rl/GetJieQiLiData)。
/// </summary>
public class JieQiLiShuJuBean
{
    /// <summary>节气历年</summary>
    public int ThisY { get; set; }
    /// <summary>节气历月</summary>
    public int ThisM { get; set; }
    /// <summary>按星期排好的日子</summary>
    public List<JieQiLiRiShuJu> Data { get; set; }
}
