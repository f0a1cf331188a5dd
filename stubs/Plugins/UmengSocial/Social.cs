// Stand-in of the Umeng social plug-in (share and third-party sign-in), which never authorises here.
using System.Collections.Generic;

public enum Platform { WEIXIN, WEIXIN_CIRCLE, QQ }

public class Social
{
    public delegate void AuthDelegate(Platform platform, int stCode, Dictionary<string, string> message);
}
