/// <summary>
/// 字符串扩展。
/// </summary>
public static class StringExtension
{
    /// <summary>
    /// This is an extension method, so calling it on a null reference returns true instead of
    /// throwing.
    /// </summary>
    public static bool IsNullOrEmpty(this string value)
    {
        return string.IsNullOrEmpty(value);
    }
}
