/// <summary>
/// 星座今日运势 (jc/GetShiErXingZuoData), 各项是 0-5 的数字字符串。
/// </summary>
public class XingZuoYunShi
{
    /// <summary>综合运势</summary>
    public string ZHYS { get; set; }
    /// <summary>爱情运势</summary>
    public string AQYS { get; set; }
    /// <summary>事业运势</summary>
    public string SYYS { get; set; }
    /// <summary>财富运势</summary>
    public string CFYS { get; set; }
    /// <summary>健康运势</summary>
    public string JKYS { get; set; }
}
