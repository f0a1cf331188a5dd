/// <summary>
/// 节气历日期: 年、月、日, 都是数字字符串。
/// </summary>
public class JieQiLiRiQi
{
    /// <summary>节气历年</summary>
    public string JQN { get; set; }
    /// <summary>节气历月, 1 为寅月</summary>
    public string JQY { get; set; }
    /// <summary>节气历日</summary>
    public string JQR { get; set; }
}
