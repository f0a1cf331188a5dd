/// <summary>
/// 时辰吉凶: the star and luck of an hour.
/// </summary>
public class ShiChenJiXiong
{
    public string xs { get; set; }
    public string jx { get; set; }
}
