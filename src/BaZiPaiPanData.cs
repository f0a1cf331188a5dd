using System;
using System.Collections.Generic;

/// <summary>
/// 八字排盘结果 (bz/GetBaZiPaiPan)。
/// </summary>
public class BaZiPaiPanData
{
    /// <summary>姓名</summary>
    public string XM { get; set; }
    /// <summary>性别</summary>
    public string XB { get; set; }
    /// <summary>星座</summary>
    public string XZ { get; set; }
    /// <summary>生肖</summary>
    public string SX { get; set; }
    /// <summary>公历时间</summary>
    public DateTime GLSJ { get; set; }
    /// <summary>真太阳时</summary>
    public DateTime ZTYS { get; set; }
    /// <summary>农历时间</summary>
    public NongLiRiQi NLSJ { get; set; }
    /// <summary>命理八字</summary>
    public BaZiShuJuModel MLBZ { get; set; }
    /// <summary>上个节气</summary>
    public JieQiShuJu SSJQ { get; set; }
    /// <summary>下个节气</summary>
    public JieQiShuJu XGJQ { get; set; }
    /// <summary>大运</summary>
    public ShunNiDaYun SNDY { get; set; }
    /// <summary>十神</summary>
    public SiZhuXinXi SSSJ { get; set; }
    /// <summary>藏干</summary>
    public SiZhuLieBiao CGSJ { get; set; }
    /// <summary>支神</summary>
    public SiZhuLieBiao ZSSJ { get; set; }
    /// <summary>纳音</summary>
    public SiZhuXinXi NYSJ { get; set; }
    /// <summary>地势</summary>
    public SiZhuXinXi DSSJ { get; set; }
    /// <summary>空亡</summary>
    public SiZhuXinXi KWSJ { get; set; }
    /// <summary>胎元</summary>
    public TaiYuanShuJu TYSJ { get; set; }
    /// <summary>命宫</summary>
    public MingGongShuJu MGSJ { get; set; }
    /// <summary>流年</summary>
    public List<LiuNianDaYun> LNDY { get; set; }
}
