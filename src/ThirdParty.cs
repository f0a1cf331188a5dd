/*
 * Bridges the game to Android Java helpers and to a share SDK. Init, inherited from the singleton
 * base, builds the Java helper objects once and caches the current activity. The permission
 * queries, the APK install and SDKVersion all go through that cached helper, so Init must run
 * before them. The battery and device checks create their own Java objects on each call. Image
 * sharing picks a folder per platform, captures the screen in a coroutine, and opens the share
 * panel only once the new file exists.
 */
using UnityEngine;

public class ThirdParty : MonoSingleton<ThirdParty>
{

    #region Android原生调用
    AndroidJavaObject androidObject;
    AndroidJavaObject activity;
    AndroidJavaObject androidObject_Clipboard;
    public int SDKVersion;
    public override void Init()
    {
        base.Init();
        // base.Init runs first so singleton setup completes before the Java objects exist; JarInit
        // caches the objects that every later Android call uses.
        JarInit();
    }
    void JarInit()
    {
        androidObject_Clipboard = new AndroidJavaObject("com.example.renrerel.ClipboardTools");
        androidObject = new AndroidJavaObject("com.example.renrerel.UpdateVersion");
        activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        // The helper's Init receives the cached activity, and its int result becomes SDKVersion.
        SDKVersion = androidObject.Call<int>("Init", activity);
    }

    //获取语音权限
    public string GetYYPermission()
    {
        // Each permission query returns the Java side's string unchanged; callers compare it
        // against values such as "0" and "1".
        string YYPermission = androidObject.Call<string>("Getyuyin");
        return YYPermission;
    }


    //获取存储权限
    public string GetStoragePermission()
    {
        string StoragePermission = androidObject.Call<string>("GetStorage");
        return StoragePermission;
    }


    //获取定位权限
    public string GetlocationPermission()
    {
        // TryGetLocalLoaction treats "1" from this call as permission to start the location
        // service.
        string GetlocationPermission = androidObject.Call<string>("GetLocation");
        return GetlocationPermission;
    }


    //判断未知来源安装
    public string Requestpermission()
    {
        string Permissons = androidObject.Call<string>("Permissons_UnknownSources");
        return Permissons;
    }

    public void InstallApk(string path)
    {
        androidObject.Call("InstallAPK", path);
    }

    //获取手机信息
    public string GetBatteryInfo()
    {
        // Unlike the permission calls, this builds a fresh helper and looks up the current
        // activity on every call, then invokes a static Java method.
        AndroidJavaObject andridhaha = new AndroidJavaObject("com.example.renrerel.Batteryctivity");
        var javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
        return andridhaha.CallStatic<string>("MonitorBatteryState", activity);


    }
    public void OnBatteryDataBack(string data)
    {
        // 1|25875|0
        string[] propertys = data.Split('|');
        // Expects three '|'-separated fields: current level, total capacity and charging state. An
        // int divided by a float gives a float ratio, so "50|100|1" yields 0.5. Fewer than three
        // fields throw IndexOutOfRangeException, and non-numeric fields throw FormatException.
        int NowBetteryValue = int.Parse(propertys[0]);
        float TotalBetteryValue = float.Parse(propertys[1]);
        string charging_state = propertys[2];
        float FinalPower = NowBetteryValue / TotalBetteryValue;
    }

    #endregion


    #region 检测设备、应用或者服务


    public int CheckDingDing()
    {

        AndroidJavaObject aj = new AndroidJavaObject("com.Rendabex.licaidoudizhu.CommonUtil");
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        int result = aj.Call<int>("CheckDingDing", activity);
        Debug.LogError("是否安装--" + result);
        return result;
    }
    #endregion


    #region 友盟分享
    public void UmengShareImage()
    {

        // 设想中会调用系统的截屏方法

        string saveCapturePath = "";

        // 对平台环境进行判断，移动端的情况下是保存在应用程序的布置的沙盒文件夹中的，PC端还是保存在Asset相关文件夹中
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            saveCapturePath = Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            saveCapturePath = Application.dataPath;
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            saveCapturePath = Application.dataPath;
            // In the editor, dataPath ends in /Assets; removing it gives the project folder.
            saveCapturePath = saveCapturePath.Replace("/Assets", "");
        }

        // Platforms not matched above leave the path empty, which gives "/screencapture.png".
        saveCapturePath += "/screencapture.png";


        // The parameterless overload always shares to the two WEIXIN platforms.
        StartCoroutine(CaptureThenShare(new Platform[2] { Platform.WEIXIN, Platform.WEIXIN_CIRCLE }, saveCapturePath));

    }
    public void UmengShareImage(Platform[] platforms)
    {   
        // 设想中会调用系统的截屏方法

        string saveCapturePath = "";

        // 对平台环境进行判断，移动端的情况下是保存在应用程序的布置的沙盒文件夹中的，PC端还是保存在Asset相关文件夹中
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            saveCapturePath = Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            saveCapturePath = Application.dataPath;
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            saveCapturePath = Application.dataPath;
            saveCapturePath = saveCapturePath.Replace("/Assets", "");
        }

        saveCapturePath += "/screencapture.png";


        StartCoroutine(CaptureThenShare(platforms, saveCapturePath));

    }

    // Takes the screenshot and shares it once the new file has been written.
    private System.Collections.IEnumerator CaptureThenShare(Platform[] platforms, string saveCapturePath)
    {
        // The old file is deleted first so the wait loop below cannot be satisfied by a previous
        // capture.
        if (System.IO.File.Exists(saveCapturePath)) System.IO.File.Delete(saveCapturePath);
        // Only a bare file name is passed here. The loop below polls once per frame until a file
        // appears at saveCapturePath, and it keeps waiting for as long as none does.
        ScreenCapture.CaptureScreenshot("screencapture.png");
        yield return new WaitForEndOfFrame();
        while (!System.IO.File.Exists(saveCapturePath)) yield return null;
        // Empty strings and a null callback are passed for the text, title, URL and result
        // handler.
        Social.OpenShareWithImagePath(platforms, "", saveCapturePath, "", "", null);
    }

    public void UmengShareText(UmengData data)
    {
        // Only the first entry of part is used, and the other slots are ignored. A null data
        // argument throws NullReferenceException.
        Social.DirectShare(data.part[0], data.text, data.Imagepath, data.title, data.targeturl, data.callback);
    }

    public void PicShareFunction(string RoomID,string RoomInfo) {
        Debug.Log("调用微信分享");
        // The room ID and room info are joined into one text message, and the title repeats the
        // room ID.
        Social.DirectShare(Platform.WEIXIN, "  桌号:" + RoomID + "长乐天天踢 " + RoomInfo + "http://www.welvivel.com/", "", "桌号:" + RoomID, "", null);
       
     
    }


    #endregion
}
public class UmengData
{
    /// <summary>
    /// Seven slots are allocated, but UmengShareText reads only index 0; unset slots hold
    /// Platform's default value.
    /// </summary>
    public Platform[] part = new Platform[7];
    public string text;
    public string Imagepath;
    public string title;
    public string targeturl;
    public Social.ShareDelegate callback;
}
