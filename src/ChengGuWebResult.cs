/// <summary>
/// 称骨算命: 服务器给的四柱和农历日, 再加上性别和公历出生时间。
/// </summary>
public class ChengGuWebResult
{
    /// <summary>四柱</summary>
    public BaZiShuJuModel BZSJ { get; set; }
    /// <summary>农历日期</summary>
    public NongLiRiQi NLSJ { get; set; }
    /// <summary>性别: 1 男, 2 女</summary>
    public int XB { get; set; }
    /// <summary>公历出生时间</summary>
    public DateTimeEntity GLSJ { get; set; }
}
