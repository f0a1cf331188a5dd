/// <summary>
/// 八字反推生日: 用户填写的条件。
/// </summary>
public class BaZiZalraRixInputData
{
    /// <summary>姓名</summary>
    public string XM { get; set; }
    /// <summary>性别: 1 男, 2 女</summary>
    public int XB { get; set; }
    /// <summary>八字</summary>
    public BaZiShuJuModel MLBZ { get; set; }
}
