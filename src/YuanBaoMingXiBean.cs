/// <summary>
/// 元宝明细的一条。
/// </summary>
public class YuanBaoMingXiBean
{
    /// <summary>说明</summary>
    public string Remarks { get; set; }
    /// <summary>时间</summary>
    public string CreateTime { get; set; }
    /// <summary>是否收入</summary>
    public bool IsAdd { get; set; }
    /// <summary>元宝数</summary>
    public int Integral { get; set; }
}
