/// <summary>
/// 一个节气: 名称和交节时间; 每日详情里还有实历交节日和已过天数。
/// </summary>
public class JieQiShuJu
{
    /// <summary>节气名称</summary>
    public string JQMC { get; set; }
    /// <summary>交节时间</summary>
    public DateTimeEntity JJSJ { get; set; }
    /// <summary>实历交节日</summary>
    public DateTimeEntity SLJJ { get; set; }
    /// <summary>实历第几天</summary>
    public int SLTS { get; set; }
}
