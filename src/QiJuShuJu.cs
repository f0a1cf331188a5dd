/// <summary>
/// 奇门遁甲起局: 阴阳遁和局数。
/// </summary>
public class QiJuShuJu
{
    /// <summary>阴阳类型: "阴" 或 "阳"</summary>
    public string YYLX { get; set; }
    /// <summary>局数</summary>
    public int JS { get; set; }
}
