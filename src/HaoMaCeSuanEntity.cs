/// <summary>
/// 号码测算: the reading of a number of the 81 numbers.
/// </summary>
public class HaoMaCeSuanEntity
{
    public string SJ { get; set; }
    public string JX { get; set; }
    public string XG { get; set; }
    public string JS { get; set; }
}
