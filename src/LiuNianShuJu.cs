using System.Collections.Generic;

/// <summary>
/// 一步大运里的流年 (bz/GetLiuNianDaYun)。
/// </summary>
public class LiuNianShuJu
{
    /// <summary>开始年</summary>
    public int KSLN { get; set; }
    /// <summary>结束年</summary>
    public int JSLN { get; set; }
    /// <summary>流年</summary>
    public List<LiuNianDaYun> SNDY { get; set; }
}
