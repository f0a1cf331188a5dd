/// <summary>
/// 十二神 (建除): the day's officer, its content, explanation and good or bad.
/// </summary>
public class ShiErShen
{
    public string zw { get; set; }
    public string nr { get; set; }
    public string js { get; set; }
    public string xq { get; set; }
}
