using System.Collections.Generic;

/// <summary>
/// 八字反推生日 (bz/GetShengRiByBaZi)。
/// </summary>
public class BaZiZalraRixShuJu
{
    /// <summary>八字</summary>
    public BaZiShuJuModel MLBZ { get; set; }
    /// <summary>出生时间列表</summary>
    public List<BaZiZalraRixList> SJLB { get; set; }
}
