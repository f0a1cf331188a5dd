/// <summary>
/// 问题类型。
/// </summary>
public class LC_T_Master_QuestionType
{
    /// <summary>类型 Id</summary>
    public int Id { get; set; }
    /// <summary>名称</summary>
    public string Name { get; set; }
    /// <summary>图标名</summary>
    public string Icon { get; set; }
    /// <summary>介绍</summary>
    public string Intro { get; set; }
    /// <summary>大类 Id</summary>
    public int QBigId { get; set; }
}
