using System;

/// <summary>
/// 起卦时间 (六爻、梅花): 公历、农历、节气和四柱。
/// </summary>
public class LiuYaoBean
{
    /// <summary>起卦公历</summary>
    public DateTime QGGL { get; set; }
    /// <summary>起卦农历</summary>
    public NongLiRiQi QGNL { get; set; }
    /// <summary>上个节气</summary>
    public JieQiShuJu SSJQ { get; set; }
    /// <summary>下个节气</summary>
    public JieQiShuJu XGJQ { get; set; }
    /// <summary>四柱</summary>
    public BaZiShuJuModel MLBZ { get; set; }
}
