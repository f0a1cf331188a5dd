/// <summary>
/// 起名 备选单: a name on the shortlist.
/// </summary>
public class NamingBeiXuanDanBean
{
    /// <summary>
    /// No member checks or derives its value, so a shortlist entry is only as complete as whatever
    /// fills it: an unset string stays null and an unset int stays 0.
    /// </summary>
    public int ID { get; set; }
    public string XS { get; set; }
    public string MZ { get; set; }
    public string SR { get; set; }
    public int BH { get; set; }
    public int XB { get; set; }
    public string PY { get; set; }
    public string YYJS { get; set; }
    public string BHJS { get; set; }
    public string JS { get; set; }
    public string JD { get; set; }
    public string MR { get; set; }
}
