using System.Collections.Generic;

/// <summary>
/// 一个年号 (jc/GetNianHaoByChaoDai)。
/// </summary>
public class AllNianHaoShuJuModel
{
    /// <summary>年号</summary>
    public string NH { get; set; }
    /// <summary>朝代</summary>
    public string CD { get; set; }
    /// <summary>称号</summary>
    public string CH { get; set; }
    /// <summary>皇帝</summary>
    public string HD { get; set; }
    /// <summary>各年</summary>
    public List<AllNianHaoGongLiList> NC { get; set; }
}
