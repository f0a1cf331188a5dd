using System;

/// <summary>
/// 每日详情: 公历部分。
/// </summary>
public class MeiRiGongLiShuJu
{
    /// <summary>公历日期</summary>
    public DateTime GLRQ { get; set; }
    /// <summary>当前节气</summary>
    public JieQiShuJu DQJQ { get; set; }
    /// <summary>上个节气</summary>
    public JieQiShuJu SGJQ { get; set; }
    /// <summary>下个节气</summary>
    public JieQiShuJu XGJQ { get; set; }
    /// <summary>七十二物候</summary>
    public string QSEWH { get; set; }
    /// <summary>星座</summary>
    public string XZ { get; set; }
}
