/// <summary>
/// 合婚: 命宫一项。
/// </summary>
public class HeHunMingGong
{
    /// <summary>分数</summary>
    public int FS { get; set; }
    /// <summary>命宫坐宅</summary>
    public HeHunMingGongZuoZhai MGZZ { get; set; }
}
