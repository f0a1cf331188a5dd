/// <summary>
/// 起名 声调搭配
/// </summary>
public class NamingShengDiaoBean
{
    public int DSZ { get; set; }
    public int XSSD { get; set; }
    public int MSD1 { get; set; }
    public int MSD2 { get; set; }
}
