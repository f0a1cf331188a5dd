/// <summary>
/// 年号的一年。
/// </summary>
public class AllNianHaoGongLiList
{
    /// <summary>年次, 如 "元年"</summary>
    public string NC { get; set; }
    /// <summary>公历年</summary>
    public int GLN { get; set; }
}
