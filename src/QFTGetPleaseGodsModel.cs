using System.Collections.Generic;

/// <summary>
/// 用户的请神记录和买的灯 (qft/GetPleaseGods)。
/// </summary>
public class QFTGetPleaseGodsModel
{
    /// <summary>请神记录</summary>
    public List<PleaseGodsRecord> BlessTower_Pleases { get; set; }
    /// <summary>买的灯</summary>
    public List<BlessTowerLampBuyRecord> blessTowerLampBuys { get; set; }
}
