/// <summary>
/// 奇门遁甲类型 (QMDJWebResult.LeiXing).
/// </summary>
public enum QimenDunjiaFormEnum
{
    自动排盘 = 1,
}
