/// <summary>
/// 某一天的详情 (rl/GetRiLiInfoByRiQi)。
/// </summary>
public class MeiRiInfoModel
{
    /// <summary>朝代信息, 一行一条</summary>
    public string[] CDXX { get; set; }
    /// <summary>公历</summary>
    public MeiRiGongLiShuJu GLSJ { get; set; }
    /// <summary>农历, 没有时为 null</summary>
    public MeiRiNongLiShuJu NLSJ { get; set; }
    /// <summary>节气历, 没有时为 null</summary>
    public MeiRiJieQiLiShuJu JQLSJ { get; set; }
}
