/// <summary>
/// 版本检查 (CheckVersion) 的新版本信息。
/// </summary>
public class CheckUpdataBean
{
    /// <summary>更新说明</summary>
    public CheckUpdataExplain[] Explain { get; set; }
    /// <summary>是否强制更新</summary>
    public bool IsCompel { get; set; }
    /// <summary>下载地址</summary>
    public string Download { get; set; }
}
