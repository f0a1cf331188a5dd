// Stand-in of the Umeng social plug-in (share and third-party sign-in), which never authorises here.
using System.Collections.Generic;
using UnityEngine;

public enum Platform { WEIXIN, WEIXIN_CIRCLE, QQ, QZONE }

/// <summary>
/// No WeChat or QQ app is on this device: removing an authorisation succeeds, authorising and
/// sharing fail with an empty answer.
/// </summary>
public class Social
{
    public delegate void AuthDelegate(Platform platform, int stCode, Dictionary<string, string> message);
    public delegate void ShareDelegate(Platform platform, int stCode, string errorMsg);

    /// <summary>The status code of a failed request.</summary>
    const int Failed = 0;

    public static void DeleteAuthorization(Platform platform, AuthDelegate callback)
    {
        callback(platform, 200, new Dictionary<string, string>());
    }

    public static void Authorize(Platform platform, AuthDelegate callback)
    {
        callback(platform, Failed, new Dictionary<string, string>());
    }

    public static void OpenShareWithImagePath(Platform[] platforms, string text, string imagePath, string title, string targetUrl, ShareDelegate callback)
    {
        Debug.Log("分享 " + string.Join(",", platforms) + ": " + title + " " + targetUrl + " " + imagePath);
        if (callback != null)
        {
            callback(platforms[0], Failed, "未安装分享应用");
        }
    }

    public static void DirectShare(Platform platform, string text, string imagePath, string title, string targetUrl, ShareDelegate callback)
    {
        OpenShareWithImagePath(new[] { platform }, text, imagePath, title, targetUrl, callback);
    }
}
