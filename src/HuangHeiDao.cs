/// <summary>
/// 黄黑道: the day's star and its explanation.
/// </summary>
public class HuangHeiDao
{
    public string xs { get; set; }
    public string js { get; set; }
}
