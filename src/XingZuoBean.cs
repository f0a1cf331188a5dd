/// <summary>
/// 十二星座表。
/// </summary>
public class XingZuoBean
{
    /// <summary>十二个星座</summary>
    public XingZuoInfo[] result { get; set; }
}
