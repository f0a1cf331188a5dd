/// <summary>
/// 起名 无调谐音
/// </summary>
public class NamingWuDiaoXieYinBean
{
    public string HZ { get; set; }
    public string PY { get; set; }
}
