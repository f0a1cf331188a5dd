using System;
using System.Collections.Generic;

/// <summary>
/// 节气历年文件 (JieQiLiData/{y}.wnl) 中的一个节气月。
/// </summary>
public class JieQiLiInitData
{
    /// <summary>开始日期</summary>
    public DateTime KSSJ { get; set; }
    /// <summary>结束日期</summary>
    public DateTime JSSJ { get; set; }
    /// <summary>本月每天</summary>
    public List<JieQiLiInitRiShuJu> BYRLSJ { get; set; }
}
