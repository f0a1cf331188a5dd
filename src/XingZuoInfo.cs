/// <summary>
/// 一个星座: 编号、名称、日期范围。
/// </summary>
public class XingZuoInfo
{
    /// <summary>编号 1-12, 白羊为 1</summary>
    public int astroid { get; set; }
    /// <summary>名称</summary>
    public string astroname { get; set; }
    /// <summary>日期范围, 如 "3-21~4-19"</summary>
    public string date { get; set; }
}
