/// <summary>
/// 支付: 在网页里打开的支付地址。
/// </summary>
public class PayBean
{
    /// <summary>支付地址</summary>
    public string url { get; set; }
}
