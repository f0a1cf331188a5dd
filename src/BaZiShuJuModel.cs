/// <summary>
/// 八字四柱, 每柱两个字的干支, 如 "甲辰"。
/// </summary>
public class BaZiShuJuModel
{
    /// <summary>
    /// 年柱
    /// </summary>
    public string NGZ { get; set; }

    /// <summary>
    /// 月柱
    /// </summary>
    public string YGZ { get; set; }

    /// <summary>
    /// 日柱
    /// </summary>
    public string RGZ { get; set; }

    /// <summary>
    /// 时柱
    /// </summary>
    public string SGZ { get; set; }
}
