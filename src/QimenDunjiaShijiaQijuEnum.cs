/// <summary>
/// 时家起局方法, sent as DJLX (QMDJWebResult.QiJu: 1 置闰, 2 拆补, 3 茅山).
/// </summary>
public enum QimenDunjiaShijiaQijuEnum
{
    时家拆补法 = 2,
}
