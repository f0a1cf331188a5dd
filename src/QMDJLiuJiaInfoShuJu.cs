/// <summary>
/// 六甲旬首: 旬首、遁干和本旬十个时干支。
/// </summary>
public class QMDJLiuJiaInfoShuJu
{
    /// <summary>旬首</summary>
    public string JS { get; set; }
    /// <summary>旬首遁干</summary>
    public string JSCG { get; set; }
    /// <summary>本旬时干支</summary>
    public string[] SGGZ { get; set; }
}
