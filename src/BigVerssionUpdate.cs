/*
 * Downloads a new app package over HTTP and drives a progress bar until the package is ready to
 * install. The constructor takes a UI transform and a download URL, then finds the child Text and
 * Slider. It starts the download only on a local-area connection and subscribes Update to
 * BDLauncher.OnUpdate for per-frame ticks. The HttpDownLoad finish callback sets httpThreadFinish.
 * Once progress reaches 1 with that flag set, ShowProgress hides the panel and, depending on the
 * SDK version reported by ThirdParty, either installs at once or first shows a permission prompt.
 * Install paths join localPath with the static savefilename set in Init.
 */
using System;
using System.Collections;
using System.IO;
using BDFramework.ResourceMgr;
using BDFramework;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using ResourceMgr = BDFramework.ResourceMgr;

public class BigVerssionUpdate
{
    bool isDone;
    HttpDownLoad httpdownloadapp;
    public string wwwurl = string.Empty;
    /// <summary>
    /// Default name only. Init overwrites it with "TTT" plus Application.version plus ".apk", and
    /// RequestQX reads the same static name when installing.
    /// </summary>
    public static string savefilename = "TTT.apk";
    bool httpThreadFinish;
    Transform transform;
    string MoblieType;
    Slider slider;
    Text text;

    public BigVerssionUpdate(Transform trans,string url)
    {
        transform = trans;
        wwwurl = url;
        Init();
    }
    public static string localPath
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return Application.persistentDataPath;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return Application.persistentDataPath;
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                return "file://" + Application.dataPath + "/StreamingAssets/";
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                return Application.dataPath + "/StreamingAssets";
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// The transform needs a Text and a Slider somewhere under it, and the first match of each is
    /// used. The download starts before the Update subscription, so the first tick already sees
    /// httpdownloadapp.
    /// </summary>
    void Init()
    {
        text = transform.GetComponentInChildren<Text>();
        slider = transform.GetComponentInChildren<Slider>();
        slider.value = 0;
        text.text = "0%";
        savefilename = "TTT" + Application.version + ".apk";
        BeignDownload();
        BDLauncher.OnUpdate += Update;
    }
    /// <summary>
    /// Only a local-area connection starts the download. On mobile data or with no network nothing
    /// happens, and ShowProgress stays idle because httpdownloadapp is still null.
    /// </summary>
    public void BeignDownload()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            DownloadApp();
        }
    }
    /// <summary>
    /// Passed to HttpDownLoad.DownLoad as its finish callback. ShowProgress needs this flag as well
    /// as progress 1 before it treats the download as complete.
    /// </summary>
    void http1DownLoadState()
    {
        httpThreadFinish = true;
    }

    /// <summary>
    /// 删除资源
    /// </summary>
    private void OnDestroy()
    {
        if (httpdownloadapp != null)
        {
            httpdownloadapp.Close();
        }
        httpdownloadapp = null;
    }
    /// <summary>
    /// Called every frame through BDLauncher.OnUpdate, and refreshes the progress display first.
    /// </summary>
    void Update()
    {
        ShowProgress();
        if (isDone)
        {
            if (httpdownloadapp.isDone)
            {
                isDone = false;
            }
        }
    }
    /// <summary>
    /// 显示进度
    /// </summary>
    void ShowProgress()
    {
        if (httpdownloadapp != null)
        {
            slider.value = httpdownloadapp.progress;
            if (!httpThreadFinish)
            {
                text.text = ((int)(httpdownloadapp.progress * 100) % 100) + "%";
            }
            else
            {
                text.text = "100%";
            }
            // httpThreadFinish is cleared in both branches, so this completion block runs a single
            // time per download.
            if (httpdownloadapp.progress == 1 && httpThreadFinish)
            {
                text.text = "100%";
                slider.value = 1;
                transform.gameObject.SetActive(false);
                if (MonoSingleton<ThirdParty>.instance.SDKVersion <= 24)
                {
                    httpThreadFinish = false;
                    RequestQX();
                    return;
                }
                PermissionTip();
            }
        }
    }
    /// <summary>
    /// 下载完成提示弹框
    /// </summary>
    private void PermissionTip()
    {
        httpThreadFinish = false;
        GameObject obj = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("Tips", "ImportantTip"));
        obj.transform.SetParent(transform.parent,false);
        obj.SetActive(true);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.GetComponentInChildren<Text>().text = "您的手机安装此次更新,需要您的授权,\n确认后,在弹出的列表页找到【" + Application.productName + "】,点开后授权安装。";
        //按钮的回调事件
        obj.transform.GetComponentInChildren<UIMessageButton>().onClick.AddListener(delegate
        {
            RequestQX();
        });
    }
    /// <summary>
    /// At SDK version 24 or below, installs without asking. Otherwise it installs only when
    /// Requestpermission returns "1", and else starts NextRequse, which only waits two seconds.
    /// </summary>
    void RequestQX()
    {
        if (MonoSingleton<ThirdParty>.instance.SDKVersion <= 24)
        {
            InstallApk(localPath + "/" + BigVerssionUpdate.savefilename);
            return;
        }
        if (MonoSingleton<ThirdParty>.instance.Requestpermission() == "1")
        {
            InstallApk(localPath + "/" + BigVerssionUpdate.savefilename);
            return;
        }
        IEnumeratorTool.StartCoroutineAB(NextRequse());
    }
    public IEnumerator NextRequse()
    {
        yield return new WaitForSeconds(2f);
    }
    //安卓安装
    void InstallApk(string path)
    {
        MonoSingleton<ThirdParty>.instance.InstallApk(path);
    }
    /// <summary>
    /// 删除文件夹
    /// </summary>
    /// <param name="srcPath"></param>
    public static void DelectDir(string srcPath)
    {
        try
        {
            DirectoryInfo dir = new DirectoryInfo(srcPath);
            Debug.Log(srcPath);
            foreach (FileSystemInfo i in dir.GetFileSystemInfos())
            {
                if (i is DirectoryInfo)             //判断是否文件夹
                {
                    DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                    subdir.Delete(true);          //删除子目录和文件
                }
                else
                {
                    File.Delete(i.FullName);      //删除指定文件
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }
    #region 下载APP
    /// <summary>
    /// Creates localPath if it is missing, then starts a new HttpDownLoad for wwwurl into localPath
    /// under savefilename, replacing any earlier downloader reference.
    /// </summary>
    public void DownloadApp()
    {
        Debug.Log("开始下载");
        //清除之前下載的 防止bug
        if (Directory.Exists(localPath + savefilename))
        {
            Directory.Delete(localPath + savefilename,true);
        }
        if (!Directory.Exists(localPath))
        {
            Directory.CreateDirectory(localPath);
        }
        httpdownloadapp = new HttpDownLoad();
        httpdownloadapp.DownLoad(wwwurl, localPath, savefilename, http1DownLoadState);
    }
    /// <summary>
    /// Same platform mapping as localPath, except that the editor path ends with a slash.
    /// </summary>
    public string GetSavePath()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            return "file://" + Application.dataPath + "/StreamingAssets/";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return Application.dataPath + "/StreamingAssets/";
        }
        return string.Empty;
    }
    #endregion
}
