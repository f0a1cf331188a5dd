/// <summary>
/// 一个常见问题 (互动问答)。
/// </summary>
public class LC_T_Master_Question
{
    /// <summary>问题 Id</summary>
    public int Id { get; set; }
    /// <summary>标题</summary>
    public string Title { get; set; }
    /// <summary>图标名</summary>
    public string Icon { get; set; }
    /// <summary>已测人数</summary>
    public int Heat { get; set; }
    /// <summary>问题类型 Id</summary>
    public int QTypeId { get; set; }
}
