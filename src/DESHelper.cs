/// <summary>
/// DES 加密: values sent inside a request (the third-party avatar) are encrypted as the request
/// itself, DES with the key "CHANGEME", as lower-case hex; nothing becomes "".
/// </summary>
public static class DESHelper
{
    public static string EncryptString(string str)
    {
        return string.IsNullOrEmpty(str) ? "" : MonoSingleton<HttpHelper>.instance.Encode(str, "CHANGEME");
    }
}
