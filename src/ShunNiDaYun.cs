using System.Collections.Generic;

/// <summary>
/// 大运: 顺逆、起运和各步大运。
/// </summary>
public class ShunNiDaYun
{
    /// <summary>1 顺排, 其他逆排</summary>
    public int DYSN { get; set; }
    /// <summary>起运时差: 天、时、分、秒</summary>
    public DateTimeEntity QYSC { get; set; }
    /// <summary>起运时间</summary>
    public string QYSJ { get; set; }
    /// <summary>交运时间</summary>
    public DateTimeEntity JYSJ { get; set; }
    /// <summary>各步大运</summary>
    public List<DaYunShuJu> SNDY { get; set; }
}
