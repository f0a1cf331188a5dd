using System;

/// <summary>
/// 买下的一盏灯。
/// </summary>
public class BlessTowerLampBuyRecord
{
    /// <summary>灯代码</summary>
    public int LampCode { get; set; }
    /// <summary>供在哪条请神记录, 0 为未供</summary>
    public int PleaseGodId { get; set; }
    /// <summary>位置: 0 未供, 1 左, 2 右</summary>
    public int LampLeftOrRight { get; set; }
    /// <summary>到期时间</summary>
    public DateTime ExpireTime { get; set; }
}
