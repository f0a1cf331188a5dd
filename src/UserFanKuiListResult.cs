using System.Collections.Generic;

/// <summary>
/// 意见反馈的一页。
/// </summary>
public class UserFanKuiListResult
{
    /// <summary>反馈</summary>
    public List<UserFanKuiBean> FKSJ { get; set; }
    /// <summary>总页数</summary>
    public int ZYS { get; set; }
}
