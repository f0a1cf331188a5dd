/// <summary>
/// 一条意见反馈。
/// </summary>
public class UserFanKuiBean
{
    /// <summary>归属地</summary>
    public string GSD { get; set; }
    /// <summary>反馈时间</summary>
    public string FKSJ { get; set; }
    /// <summary>反馈内容</summary>
    public string FKNR { get; set; }
    /// <summary>回复内容</summary>
    public string HFNR { get; set; }
    /// <summary>回复时间</summary>
    public string HFSJ { get; set; }
}
