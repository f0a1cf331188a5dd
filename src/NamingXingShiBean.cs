/// <summary>
/// 起名 姓氏: a surname with its strokes, element, tones, initial and final.
/// </summary>
public class NamingXingShiBean
{
    public int ID { get; set; }
    public int BH { get; set; }
    public string XS { get; set; }
    public string WX { get; set; }
    public int YD { get; set; }
    public string PYDYD { get; set; }
    public string PYBDYD { get; set; }
    public string SM { get; set; }
    public string YM { get; set; }
    public string JS { get; set; }
}
