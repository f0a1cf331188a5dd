/// <summary>
/// 命宫。
/// </summary>
public class MingGongShuJu
{
    /// <summary>干支</summary>
    public string MGGZ { get; set; }
    /// <summary>纳音</summary>
    public string MGNY { get; set; }
}
