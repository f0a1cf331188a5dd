/// <summary>
/// 性别: as the requests and replies number it (1 男, 2 女).
/// </summary>
public enum XingBieEnum
{
    男 = 1,
}
