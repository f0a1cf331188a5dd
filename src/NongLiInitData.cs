using System;
using System.Collections.Generic;

/// <summary>
/// 农历年文件 (NongLiData/{y}.wnl) 中的一个农历月。
/// </summary>
public class NongLiInitData
{
    /// <summary>开始日期</summary>
    public DateTime KSSJ { get; set; }
    /// <summary>结束日期</summary>
    public DateTime JSSJ { get; set; }
    /// <summary>本月每天</summary>
    public List<NongLiInitRiShuJu> BYRLSJ { get; set; }
}
