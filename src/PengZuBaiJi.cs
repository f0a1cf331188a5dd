/// <summary>
/// 彭祖百忌
/// </summary>
public class PengZuBaiJi
{
    public string bj { get; set; }
    public string js { get; set; }
}
