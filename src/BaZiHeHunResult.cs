/// <summary>
/// 八字合婚结果 (bz/GetBaZiHeHun)。
/// </summary>
public class BaZiHeHunResult
{
    /// <summary>男方八字</summary>
    public BaZiShuJuModel NBZ { get; set; }
    /// <summary>女方八字</summary>
    public BaZiShuJuModel VBZ { get; set; }
    /// <summary>男方生肖</summary>
    public string NSX { get; set; }
    /// <summary>女方生肖</summary>
    public string VSX { get; set; }
    /// <summary>男方命宫</summary>
    public string NMG { get; set; }
    /// <summary>女方命宫</summary>
    public string VMG { get; set; }
    /// <summary>男方投胎</summary>
    public string NTT { get; set; }
    /// <summary>女方投胎</summary>
    public string VTT { get; set; }
    /// <summary>命宫</summary>
    public HeHunMingGong MGSJ { get; set; }
    /// <summary>年支同气分数</summary>
    public int NZTQFS { get; set; }
    /// <summary>月令合分数</summary>
    public int YLHFS { get; set; }
    /// <summary>日干相合分数</summary>
    public int RGXHFS { get; set; }
    /// <summary>天干五合分数</summary>
    public int TGWHFS { get; set; }
    /// <summary>子女同步分数</summary>
    public int ZNTBFS { get; set; }
    /// <summary>总分</summary>
    public int ZFS { get; set; }
}
