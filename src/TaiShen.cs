/// <summary>
/// 胎神: where the foetus spirit stays on the day.
/// </summary>
public class TaiShen
{
    public string ts { get; set; }
    public string js { get; set; }
}
