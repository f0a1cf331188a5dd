/// <summary>
/// 供品类型: the kinds of offering on an altar, keyed by these numbers in PleaseGodsRecord.TributeList.
/// The names are also the offerings' prefab and sprite folder names ("Pic" + name).
/// </summary>
public enum TributeTypeEnum
{
    Hua = 1,
    Guo = 2,
    Xiang = 3,
    You = 5,
    Bei = 6,
    PingFeng = 7,
    LaZhu = 8,
    Deng = 9,
    Zhuo = 10,
}
