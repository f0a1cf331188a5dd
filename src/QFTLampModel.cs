/// <summary>
/// 供灯的结果 (qft/TributeLamp): 换下的旧灯和新灯。
/// </summary>
public class QFTLampModel
{
    /// <summary>换下的灯代码, 0 为无</summary>
    public int OldLampCode { get; set; }
    /// <summary>旧灯原来的请神记录 Id, 0 为无</summary>
    public int OldPleaseGodId { get; set; }
    /// <summary>新供的灯</summary>
    public BlessTowerLampBuyRecord LampBuyRecord { get; set; }
}
