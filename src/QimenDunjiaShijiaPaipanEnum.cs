/// <summary>
/// 时家排盘方法 (QMDJWebResult.PaiPan: 1 转盘, others 飞盘).
/// </summary>
public enum QimenDunjiaShijiaPaipanEnum
{
    壬分早尾法 = 1,
}
