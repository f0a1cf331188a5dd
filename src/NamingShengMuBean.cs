/// <summary>
/// 起名 声母
/// </summary>
public class NamingShengMuBean
{
    public string SM { get; set; }
}
