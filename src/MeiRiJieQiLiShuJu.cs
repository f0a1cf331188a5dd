/// <summary>
/// 每日详情: 节气历部分。
/// </summary>
public class MeiRiJieQiLiShuJu
{
    /// <summary>节气历日期</summary>
    public JieQiLiRiQi JQLSJ { get; set; }
    /// <summary>生肖</summary>
    public string SX { get; set; }
    /// <summary>月建</summary>
    public string YJ { get; set; }
    /// <summary>干支纪年</summary>
    public BaZiShuJuModel GZJN { get; set; }
    /// <summary>上个正授</summary>
    public string SGZS { get; set; }
    /// <summary>是否置闰</summary>
    public bool SFZR { get; set; }
    /// <summary>上下正授间隔天数</summary>
    public int JGTS { get; set; }
    /// <summary>下个正授</summary>
    public string XGZS { get; set; }
    /// <summary>置闰法</summary>
    public string ZRF { get; set; }
    /// <summary>超神接气</summary>
    public string CSJQ { get; set; }
    /// <summary>拆补法</summary>
    public string CBF { get; set; }
    /// <summary>茅山法</summary>
    public string MSF { get; set; }
}
