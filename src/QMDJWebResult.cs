using System;

/// <summary>
/// 奇门遁甲排盘 (qg/GetQiMenDunJiaData), 再加上界面填的条件。
/// </summary>
public class QMDJWebResult
{
    /// <summary>起卦公历</summary>
    public DateTime QGGL { get; set; }
    /// <summary>真太阳时</summary>
    public DateTime ZTYS { get; set; }
    /// <summary>起卦农历</summary>
    public NongLiRiQi QGNL { get; set; }
    /// <summary>上个节气</summary>
    public JieQiShuJu SSJQ { get; set; }
    /// <summary>下个节气</summary>
    public JieQiShuJu XGJQ { get; set; }
    /// <summary>四柱</summary>
    public BaZiShuJuModel MLBZ { get; set; }
    /// <summary>空亡</summary>
    public SiZhuXinXi KWSJ { get; set; }
    /// <summary>起局</summary>
    public QiJuShuJu QJSJ { get; set; }
    /// <summary>占卜事项</summary>
    public string ZBSX { get; set; }
    /// <summary>姓名</summary>
    public string XingMing { get; set; }
    /// <summary>性别: 1 男, 2 女</summary>
    public int XingBie { get; set; }
    /// <summary>排盘日期</summary>
    public DateTimeEntity RiQi { get; set; }
    /// <summary>奇门类型</summary>
    public int LeiXing { get; set; }
    /// <summary>起局方法: 1 置闰, 2 拆补, 3 茅山</summary>
    public int QiJu { get; set; }
    /// <summary>排盘方法: 1 转盘, 2 飞盘</summary>
    public int PaiPan { get; set; }
}
