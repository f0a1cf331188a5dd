/// <summary>
/// 时辰内容: the almanac of an hour.
/// </summary>
public class ShiChenNeiRong
{
    /// <summary>
    /// Every field is a plain string with public get and set and no initial value. A field that is
    /// never set stays null, so any code that reads one must allow for null.
    /// </summary>
    public string sj { get; set; }
    public string sx { get; set; }
    public string jx { get; set; }
    public string qg { get; set; }
    public string ys { get; set; }
    public string js { get; set; }
    public string yt { get; set; }
    public string em { get; set; }
    public string er { get; set; }
    public string mr { get; set; }
    public string rc { get; set; }
    public string xj { get; set; }
    public string pt { get; set; }
    public string yl { get; set; }
    public string fm { get; set; }
    public string hy { get; set; }
    public string qf { get; set; }
    public string qz { get; set; }
}
