/// <summary>
/// 起名 有调谐音
/// </summary>
public class NamingYouDiaoXieYinBean
{
    public string HZ { get; set; }
    public string PY { get; set; }
}
