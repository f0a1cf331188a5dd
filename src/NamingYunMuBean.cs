/// <summary>
/// 起名 韵母
/// </summary>
public class NamingYunMuBean
{
    public string YM { get; set; }
}
