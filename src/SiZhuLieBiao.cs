/// <summary>
/// 四柱各几项: 年、月、日、时。
/// </summary>
public class SiZhuLieBiao
{
    /// <summary>年</summary>
    public string[] N { get; set; }
    /// <summary>月</summary>
    public string[] Y { get; set; }
    /// <summary>日</summary>
    public string[] R { get; set; }
    /// <summary>时</summary>
    public string[] S { get; set; }
}
