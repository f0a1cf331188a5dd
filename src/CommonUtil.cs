/*
 * Static helpers for the app. They cover phone-number checks, conversion between files, base64
 * strings and textures, hex colours, page navigation, a fading toast, and clipboard and MAC access
 * through Android Java plugins. They also load and cache avatars, read and write files, wrap
 * characters in rich-text colour tags and compute date differences. ShowHead links the file
 * helpers: it shows a cached avatar from LoadTexture at once, then downloads a fresh one and
 * stores it with SaveTexture. SaveTexture2 writes bytes and reads them back through ImgToBase64.
 * Android-only features return an empty or fixed value on other platforms.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using BDFramework;
using DG.Tweening;
using BDFramework.UI;
using BDFramework.ResourceMgr;
using System.Globalization;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG;
using Color = UnityEngine.Color;
using BDFramework.ScreenView;

public class CommonUtil
{
    /// <summary>
    /// 验证11位手机号
    /// </summary>
    /// <param name="phoneNum">手机号</param>
    /// <returns></returns>
    public static bool IsTelephone(string phoneNum)
    {
        // Accepts exactly 11 digits: a leading 1, then one of 3–9, then nine more digits. Spaces,
        // a country prefix or other lengths fail. A null argument makes IsMatch throw.
        Regex reg = new Regex(@"^1[3456789]\d{9}$");
        return reg.IsMatch(phoneNum) ? true : false;
    }
    /// <summary>
    /// 传入文件路径获取base64
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string ImgToBase64(string path)
    {
        // An empty string is returned when the file can't be opened or read, because the catch
        // only logs the error.
        string strbaser64 = "";
        try
        {
            byte[] arraybyte;
            using (FileStream filestream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                arraybyte = new byte[filestream.Length];
                // A single Read call may return fewer bytes than asked; the stream is closed when
                // this block ends.
                filestream.Read(arraybyte, 0, (int)filestream.Length);
            }
            string imgBase64 = Convert.ToBase64String(arraybyte);

            Debug.Log("获取当前图片base64为---" + imgBase64);
            strbaser64 = imgBase64;
        }
        catch (Exception e)
        {
            Debug.Log("ImgToBase64String 转换失败:" + e.Message);
        }
        return strbaser64;
    }
    /// <summary>
    /// Base64转图片
    /// </summary>
    /// <param name="base64"></param>
    /// <returns></returns>
    public static Texture2D Base64ToImg(string base64)
    {
        Debug.Log(base64);
        // Surrounding double quotes are trimmed first, so a quoted string copied from JSON still
        // decodes. Other invalid input makes FromBase64String throw.
        byte[] buffer = Convert.FromBase64String(base64.Trim(new char[] { '"' }));
        Debug.Log(buffer.Length);
        // The 100×100 size is only a starting point; LoadImage resizes the texture to the decoded
        // image.
        Texture2D tex = new Texture2D(100, 100);
        tex.LoadImage(buffer);
        Resources.UnloadUnusedAssets();
        return tex;
    }
    /// <summary>
    /// 十六进制转Color
    /// </summary>
    /// <param name="hex"></param>
    /// <returns></returns>
    public static Color HexToColor(string hex)
    {
        // Expects six hex digits with no prefix, read as RR, GG, BB; fewer than six characters
        // makes Substring throw. For example, "FF8000" gives (255, 128, 0) with alpha fixed at
        // 255, converted to a 0–1 Color.
        byte br = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte bg = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte bb = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

        return new Color32(br, bg, bb, 255);
    }

    /// <summary>
    ///     下一页
    /// </summary>
    /// <param name="pageName">页面名称</param>
    public static void NextPage(string pageName)
    {
        // The newest page is put at the front of PageList, so the list runs from most recent to
        // oldest.
        MonoSingleton<ProjectSetting>.instance.PageList.Insert(0, pageName);

        ScreenViewManager.instance.MainLayer.BeginNavTo(pageName);
    }

    /// <summary>
    ///     上一页
    /// </summary>
    public static bool BackPage()
    {
        // Goes back one step and returns what the navigation layer reports.
        return ScreenViewManager.instance.MainLayer.BeginToBack(1);
    }

    /// <summary>
    ///     提示信息
    /// </summary>
    /// <param name="content">提示内容</param>
    public static void Toast(string content)
    {

        // Needs an object at UIRoot/Top/toast that has an Image and a child named "Text".
        var toast = GameObject.Find("UIRoot/Top/toast").GetComponent<Image>();
        var _text = toast.transform.Find("Text").GetComponent<Text>();

        toast.gameObject.SetActive(true);
        _text.text = content;
        // The image fades toward alpha 1.5 over 1 s and then toward 0.5 over 1 s, and the toast is
        // hidden about 2 s after the call.
        toast.DOFade(1.5f, 1f).OnComplete(() =>
        {
            toast.DOFade(0.5f, 1f).OnComplete(() =>
            {
                toast.gameObject.SetActive(false);
            });
        });
        // The text is rebuilt before the toast, so the toast's layout uses the new text size.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_text.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(toast.GetComponent<RectTransform>());

    }
    /// <summary>
    /// 复制到剪贴板
    /// </summary>
    public static void Clipboard(string content)
    {
        // The text is copied through a Java helper that is given the current Unity activity. On
        // other platforms nothing is copied and no toast is shown.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaObject _ClipboardTools = new AndroidJavaObject("com.example.licai.ClipboardTools");

            AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

            _ClipboardTools.CallStatic("copyTextToClipboard", currentActivity, content);

            Toast("复制成功");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
    }

    /// <summary>
    /// 获取剪贴板
    /// </summary>
    public static string GetTextFromClipboard()
    {
        // An empty string is returned on any platform other than Android.
        string value = "";
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaObject _ClipboardTools = new AndroidJavaObject("com.example.licai.ClipboardTools");

            AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

            value = _ClipboardTools.Call<string>("getTextFromClipboard", currentActivity);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }

        return value;
    }

    //获取物理地址
    public static string GetMacValue()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The value is cached in PlayerPrefs under "MAC", so the Java helper is only called
            // while nothing is stored.
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("MAC", "")))
            {
                AndroidJavaObject macTools = new AndroidJavaObject("com.example.licai.GetMacValue");
                AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

                PlayerPrefs.SetString("MAC", macTools.CallStatic<string>("getMAC"));
            }
            return PlayerPrefs.GetString("MAC", "");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }

        // Platforms other than Android get this fixed string.
        return "abcdefghijklmnopqrstuvwxyz";
    }

    //计算当前机型的高度
    public static float ScreenHeight()
    {
        // 每个设备对应的canvas的比值
        float whRatio = Screen.width / 720.0f;
        // Scales the screen as if it were 720 units wide. For example, 1080×1920 gives a ratio of
        // 1.5 and a height of 1280.
        float screenHeight = Screen.height / whRatio;
        Debug.Log("屏幕：宽-->" + Screen.width + " 高-->" + Screen.height + " 比值-->" + whRatio + " 比值高-->" + screenHeight);

        return screenHeight;
    }

    //加载头像
    public static void ShowHead(string url, string flag_name, RoundedRawImage image_head)
    {
        // Only URLs containing "http" are downloaded; any other value is used as a texture name
        // under "PicHead".
        if (!string.IsNullOrEmpty(url) && url.Contains("http"))
        {
            // The last character of flag_name names a subfolder, which spreads cached files over
            // folders. An empty flag_name makes Substring throw.
            string strr = flag_name.Substring(flag_name.Length - 1, 1);
            if (!Directory.Exists(Application.persistentDataPath + "/" + strr))
            {
                //不存在此目录
                Directory.CreateDirectory(Application.persistentDataPath + "/" + strr);
            }

            string personHeadPath = Application.persistentDataPath + "/" + strr + "/" + flag_name + ".png";

            if (File.Exists(personHeadPath))
            {
                // The cached image is shown at once, and the download below replaces it and
                // overwrites the cache.
                image_head.texture = LoadTexture(personHeadPath);

                HttpHelper.instance.GetPIC(url, (Texture2D) =>
                {
                    image_head.texture = Texture2D;
                    // The downloaded texture is saved as JPG bytes to personHeadPath.
                    SaveTexture(Texture2D.EncodeToJPG(), personHeadPath);
                });
            }
            else
            {
                HttpHelper.instance.GetPIC(url, (Texture2D) =>
                {
                    image_head.texture = Texture2D;
                    SaveTexture(Texture2D.EncodeToJPG(), personHeadPath);
                });
            }
        }
        else
            image_head.texture = BResources.Load<Texture2D>("PicHead", url);
    }
    /// <summary>  
    /// 把2进制流保存为图片  
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="savePath"></param>
    public static void SaveTexture(byte[] bytes, string savePath)
    {
        // FileMode.Create replaces any existing file at savePath.
        FileStream fs = new FileStream(savePath, FileMode.Create);
        fs.Write(bytes, 0, bytes.Length);
        fs.Flush();
        fs.Close();
    }
    /// <summary>  
    /// 把2进制流保存为图片  
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="savePath"></param>
    public static string SaveTexture2(byte[] bytes, string savePath)
    {
        FileStream fs = new FileStream(savePath, FileMode.Create);
        fs.Write(bytes, 0, bytes.Length);
        fs.Flush();
        fs.Close();

        // The saved file is read back, so the result is "" when reading fails.
        return ImgToBase64(savePath);
    }
    /// <summary>
    /// 从路径上读取本地图片
    /// </summary>
    /// <param name="path"></param>
    public static Texture2D LoadTexture(string path)
    {
        string _path = path;

        Debug.LogError("本地路径 =  " + _path);

        FileStream fs = new FileStream(_path, FileMode.Open);
        byte[] _byte = new byte[fs.Length];
        fs.Read(_byte, 0, _byte.Length);
        fs.Close();

        Debug.LogError("文件流 =  " + _byte.Length);

        // The 1×1 RGBA32 texture without mipmaps is resized by LoadImage to the image's size.
        Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
        texture.LoadImage(_byte);
        texture.Apply();
        return texture;
    }

    //存储
    public static void SaveFiles(string content, string savePath)
    {
        // Overwrites any existing file with content.
        StreamWriter sw = new StreamWriter(new FileStream(savePath, FileMode.Create));
        sw.Write(content);
        sw.Close();
        sw.Dispose();
    }

    //读取
    public static string ReadFiles(string path)
    {
        FileInfo fi = new FileInfo(path);
        // OpenText reads the file as UTF-8 and returns the whole text.
        StreamReader sr = fi.OpenText();
        string ss = sr.ReadToEnd();
        sr.Close();
        sr.Dispose();

        return ss;
    }

    /// <summary>
    /// 用于对八字颜色的归类
    /// </summary>
    /// <returns></returns>
    public static string BaZiYanSeSheZhiStr(string BZ)
    {
        List<string> list = new List<string>();
        foreach (var _z in BZ.ToCharArray())
        {
            // Each character becomes its own entry, so one-character tokens reach the switch
            // below.
            list.Add(_z.ToString());

        }
        return BaZiYanSeSheZhiArr(list.ToArray());
    }

    public static string BaZiYanSeSheZhiArr(string[] BZ)
    {
        List<string> list = new List<string>();
        foreach (var _z in BZ)
        {
            // Each known character is wrapped in a Unity rich-text colour tag, and characters with
            // no case are dropped. For example, "甲子" gives
            // "<color=#2cbf0e>甲</color><color=#40bbc9>子</color>".
            switch (_z.ToString())
            {
                case "甲":
                    list.Add("<color=#2cbf0e>甲</color>");

                    break;
                case "乙":
                    list.Add("<color=#2cbf0e>乙</color>");

                    break;
                case "丙":
                    list.Add("<color=#ef0808>丙</color>");

                    break;
                case "丁":
                    list.Add("<color=#ef0808>丁</color>");

                    break;
                case "戊":
                    list.Add("<color=#c58b54>戊</color>");

                    break;
                case "己":
                    list.Add("<color=#c58b54>己</color>");

                    break;
                case "庚":
                    list.Add("<color=#f5c234>庚</color>");

                    break;
                case "辛":
                    list.Add("<color=#f5c234>辛</color>");

                    break;
                case "壬":
                    list.Add("<color=#40bbc9>壬</color>");

                    break;
                case "癸":
                    list.Add("<color=#40bbc9>癸</color>");
                    break;
                case "子":
                    list.Add("<color=#40bbc9>子</color>");
                    break;
                case "丑":
                    list.Add("<color=#c58b54>丑</color>");
                    break;
                case "寅":
                    list.Add("<color=#2cbf0e>寅</color>");
                    break;
                case "卯":
                    list.Add("<color=#2cbf0e>卯</color>");
                    break;
                case "辰":
                    list.Add("<color=#c58b54>辰</color>");
                    break;
                case "巳":
                    list.Add("<color=#ef0808>巳</color>");
                    break;
                case "午":
                    list.Add("<color=#ef0808>午</color>");
                    break;
                case "未":
                    list.Add("<color=#c58b54>未</color>");
                    break;
                case "申":
                    list.Add("<color=#f5c234>申</color>");
                    break;
                case "酉":
                    list.Add("<color=#f5c234>酉</color>");
                    break;
                case "戌":
                    list.Add("<color=#c58b54>戌</color>");
                    break;
                case "亥":
                    list.Add("<color=#40bbc9>亥</color>");
                    break;
            }
        }
        return string.Join("", list);
    }
    /// <summary>
    /// 输出差的类型
    /// </summary>
    public enum diffResultFormat
    {
        //年月
        yymm,
        //年
        yy,
        //月
        mm,
        //天
        dd
    }
    /// <summary>
    /// 计算相隔的日期
    /// </summary>
    /// <param name="d1">开始日期</param>
    /// <param name="d2">结束日期</param>
    /// <param name="drf">返回差的类型</param>
    /// <returns></returns>
    public static int[] CalculationDate(DateTime d1, DateTime d2, diffResultFormat drf)
    {
        DateTime tempDateStart;
        DateTime tempDateEnd;
        // The later date always becomes the start, so argument order doesn't matter and results
        // are never negative.
        if (d1 > d2)
        {
            tempDateStart = d1;
            tempDateEnd = d2;
        }
        else
        {
            tempDateStart = d2;
            tempDateEnd = d1;
        }

        int y, m;
        int tempY = tempDateStart.Year;
        int tempM = tempDateStart.Month;

        // When the later date's month is smaller, a year is borrowed. For example, start 2023-01
        // and end 2020-03 give tempY 2022 and tempM 13, so y = 2 and m = 10. Day of month is
        // ignored here.
        if (tempDateStart.Month < tempDateEnd.Month)
        {
            tempY--;
            tempM += 12;
        }
        y = tempY - tempDateEnd.Year;
        m = tempM - tempDateEnd.Month;

        if (drf == diffResultFormat.dd)
        {
            // Whole days between the two dates, computed from the full timestamps.
            return new int[1] { (tempDateStart - tempDateEnd).Days };//返回 int
        }
        else if (drf == diffResultFormat.mm)
        {
            // Total months, y × 12 + m: 34 in the example above.
            return new int[1] { m + (y * 12) };
        }
        else if (drf == diffResultFormat.yy)
        {
            return new int[1] { y };
        }
        else
        {
            return new int[2] { y, m };
        }
    }
}
