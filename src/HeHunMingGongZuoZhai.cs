/// <summary>
/// 合婚: 男女双方的命宫和东西四命。
/// </summary>
public class HeHunMingGongZuoZhai
{
    /// <summary>男方命宫</summary>
    public string NMG { get; set; }
    /// <summary>男方是否东四命</summary>
    public bool NDXSM { get; set; }
    /// <summary>男方最佳坐向</summary>
    public string NGWCZ { get; set; }
    /// <summary>女方命宫</summary>
    public string VMG { get; set; }
    /// <summary>女方是否东四命</summary>
    public bool VDXSM { get; set; }
    /// <summary>女方最佳坐向</summary>
    public string VGWCZ { get; set; }
}
