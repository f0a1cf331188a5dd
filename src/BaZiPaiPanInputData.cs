/// <summary>
/// 八字排盘: 用户填写的条件。
/// </summary>
public class BaZiPaiPanInputData
{
    /// <summary>姓名</summary>
    public string XM { get; set; }
    /// <summary>性别: 1 男, 2 女</summary>
    public int XB { get; set; }
    /// <summary>出生时间</summary>
    public DateTimeEntity CSRQ { get; set; }
    /// <summary>日期类型: 1 公历, 2 农历</summary>
    public int SRLX { get; set; }
    /// <summary>是否闰月</summary>
    public bool IsRun { get; set; }
    /// <summary>经度, 东经为负</summary>
    public double JD { get; set; }
    /// <summary>纬度</summary>
    public double WD { get; set; }
    /// <summary>是否保存记录</summary>
    public bool IsXBZ { get; set; }
}
