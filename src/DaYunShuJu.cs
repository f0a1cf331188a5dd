using System;

/// <summary>
/// 一步大运。
/// </summary>
public class DaYunShuJu
{
    /// <summary>开始</summary>
    public DateTime KSQY { get; set; }
    /// <summary>结束</summary>
    public DateTime JSQY { get; set; }
    /// <summary>干支</summary>
    public string SNGZ { get; set; }
    /// <summary>十神</summary>
    public string SNSS { get; set; }
    /// <summary>地势</summary>
    public string SNDS { get; set; }
}
