/// <summary>
/// 求签: a lot of the temple lots (NativeData.QiuQianList).
/// </summary>
public class QiuQian
{
}
