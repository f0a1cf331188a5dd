/// <summary>
/// 吉神方位: directions and compass angles of the 喜神, 财神, 贵神 and 福神.
/// </summary>
public class JiShenFangWei
{
    public string xsfw { get; set; }
    public int xsjd { get; set; }
    public string csfw { get; set; }
    public int csjd { get; set; }
    public string gsfw { get; set; }
    public int gsjd { get; set; }
    public string gsfw2 { get; set; }
    public int gsjd2 { get; set; }
    public string fsfw { get; set; }
    public int fsjd { get; set; }
}
