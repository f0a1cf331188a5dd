/// <summary>
/// 号码测算的结果。
/// </summary>
public class HaMaCeSuanResult
{
    /// <summary>测算的号码</summary>
    public string CSHM { get; set; }
    /// <summary>结果序号</summary>
    public int CSJG { get; set; }
}
