/// <summary>
/// 版本更新说明的一条。
/// </summary>
public class CheckUpdataExplain
{
    /// <summary>序号</summary>
    public int Sort { get; set; }
    /// <summary>内容</summary>
    public string Content { get; set; }
}
