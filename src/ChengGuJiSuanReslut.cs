/// <summary>
/// 称骨: the reading of a bone weight.
/// </summary>
public class ChengGuJiSuanReslut
{
    public string ZLJS { get; set; }
    public string CGGW { get; set; }
    public string CGGJS { get; set; }
    public string MYJS { get; set; }
}
