/// <summary>
/// 一条愿望。
/// </summary>
public class BlessTower_PrayRecord
{
    /// <summary>愿望 Id</summary>
    public int Id { get; set; }
    /// <summary>请神记录 Id</summary>
    public int PleaseGodId { get; set; }
    /// <summary>愿望</summary>
    public string Desire { get; set; }
    /// <summary>缘主</summary>
    public string EdgeMaster { get; set; }
    /// <summary>许愿日期</summary>
    public string PrayDate { get; set; }
}
