/// <summary>
/// 宜忌: the suits and avoids of one month branch and day pillar.
/// </summary>
public class YiJiAllData
{
    public string YDZ { get; set; }
    public string RGZ { get; set; }
    public string[] YS { get; set; }
    public string[] JS { get; set; }
}
