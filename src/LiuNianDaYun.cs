using System;

/// <summary>
/// 一年流年。
/// </summary>
public class LiuNianDaYun
{
    /// <summary>流年时间</summary>
    public DateTime LNSJ { get; set; }
    /// <summary>干支</summary>
    public string LNGZ { get; set; }
    /// <summary>年龄</summary>
    public int LNNL { get; set; }
    /// <summary>十神</summary>
    public string LNSS { get; set; }
    /// <summary>地势</summary>
    public string LNDS { get; set; }
}
