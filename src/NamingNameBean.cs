/// <summary>
/// 起名 字: a character of the naming dictionary.
/// </summary>
public class NamingNameBean
{
    /// <summary>
    /// Each member is a plain auto-property with no checks. An unset string here stays null and an
    /// unset int stays 0, so code that reads BH, SD, XB, WZ or ZY cannot tell a real 0 from a
    /// missing value.
    /// </summary>
    public string HZ { get; set; }
    public int BH { get; set; }
    public string WX { get; set; }
    public int SD { get; set; }
    public int XB { get; set; }
    public string PYDYD { get; set; }
    public string PYBDYD { get; set; }
    public string SM { get; set; }
    public string YM { get; set; }
    public string JS { get; set; }
    public string JD { get; set; }
    public string MR { get; set; }
    public int WZ { get; set; }
    public int ZY { get; set; }
    public string BZH { get; set; }
    public string BZHQ { get; set; }
    public string BZHH { get; set; }
    public string FG { get; set; }
    public string QW { get; set; }
    public string WEN { get; set; }
}
