using System;

/// <summary>
/// 八字反推出的一个出生时间。
/// </summary>
public class BaZiZalraRixList
{
    /// <summary>出生时间</summary>
    public DateTime CSRQ { get; set; }
    /// <summary>朝代信息</summary>
    public string[] CDXX { get; set; }
}
