using System.Collections.Generic;

/// <summary>
/// 一尊神下的愿望: 未实现和已实现 (qft/GetPrayRecords)。
/// </summary>
public class QFTPrayRecord
{
    /// <summary>请神记录 Id</summary>
    public int PleaseGodId { get; set; }
    /// <summary>未实现</summary>
    public List<BlessTower_PrayRecord> NowPray { get; set; }
    /// <summary>已实现</summary>
    public List<BlessTower_PrayRecord> AchievePray { get; set; }
}
