/// <summary>
/// 二十八宿: the day's lunar mansion and its explanation.
/// </summary>
public class ErBaXiu
{
    public string xx { get; set; }
    public string js { get; set; }
}
