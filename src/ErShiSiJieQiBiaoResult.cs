using System;

/// <summary>
/// 二十四节气表的一行 (jc/GetErShiSiJieQi)。
/// </summary>
public class ErShiSiJieQiBiaoResult
{
    /// <summary>所属年</summary>
    public int SSN { get; set; }
    /// <summary>节气名称</summary>
    public string JQMC { get; set; }
    /// <summary>交节时的四柱</summary>
    public BaZiShuJuModel BZSJ { get; set; }
    /// <summary>交节时的农历日期</summary>
    public NongLiRiQi NLSJ { get; set; }
    /// <summary>交节时间</summary>
    public DateTime JQSJ { get; set; }
    /// <summary>星期, 0 为星期日</summary>
    public int XQ { get; set; }
}
