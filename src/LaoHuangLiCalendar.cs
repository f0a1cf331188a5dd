using System;
using System.Collections.Generic;

/// <summary>
/// 老黄历的一天 (rl/GetHuangLiInfo)。
/// </summary>
public class LaoHuangLiCalendar
{
    /// <summary>四柱</summary>
    public BaZiShuJuModel BZSJ { get; set; }
    /// <summary>生肖</summary>
    public string SXN { get; set; }
    /// <summary>公历日期</summary>
    public DateTime GLSJ { get; set; }
    /// <summary>农历日期</summary>
    public NongLiRiQi NLSJ { get; set; }
    /// <summary>星期, 0 为星期日</summary>
    public int XQ { get; set; }
    /// <summary>节气或节日</summary>
    public string JQJR { get; set; }
    /// <summary>三九三伏</summary>
    public string SJSF { get; set; }
    /// <summary>七十二物候</summary>
    public string QSEWH { get; set; }
    /// <summary>节气第几天</summary>
    public string JQTS { get; set; }
    /// <summary>置闰法</summary>
    public string ZRF { get; set; }
    /// <summary>拆补法</summary>
    public string CBF { get; set; }
    /// <summary>茅山法</summary>
    public string MSF { get; set; }
    /// <summary>其他解释: 名称 → 内容</summary>
    public Dictionary<string, string> QTJS { get; set; }
}
