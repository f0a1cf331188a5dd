/// <summary>
/// 每日宜忌: comma lists of what the day suits (ys) and avoids (js).
/// </summary>
public class YiJiContent
{
    public string ys { get; set; }
    public string js { get; set; }
}
