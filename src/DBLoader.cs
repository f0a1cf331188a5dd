/*
 * Keeps a locally cached calendar data file in step with a copy on the server. LoadDB makes sure
 * the local config file exists and reads it, and GetoldConfig keeps that config's entry for the
 * data file. When a network is reachable, StartDBLoader fetches the server config through
 * DownConfig and compares identifiers; only when they differ does DownDB download the data file
 * and save the new config. The callback given to LoadDB is held in dbaction and run where each
 * branch finishes, and progress is published through dd along the way.
 */
using BDFramework.ResourceMgr;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class DBLoader : MonoSingleton<DBLoader>
{


    /// <summary>
    /// Server base address, read from ProjectSetting in Init; DownConfig and DownDB build their
    /// request paths on it, so Init must have run before StartDBLoader.
    /// </summary>
    private string url = string.Empty;
    private const string dbpath = "hotfix/";
    private Action dbaction;

    /// <summary>
    /// Channel the loader publishes progress to: a fraction under SingleLoadAssetBundleProcess and
    /// status text under LoadAssetBundleProcess.
    /// </summary>
    private DataListenerService dd = DataListenerServer.Create("BDFrameLife");




    public override void Init()
    {
        base.Init();
        url = MonoSingleton<ProjectSetting>.instance.assetLoadUrl;

    }



    /// <summary>
    /// Entry for the data file from the locally saved config; StartDBLoader compares its UIID with
    /// the server's to decide whether to download.
    /// </summary>
    private ManifestItem olditem;

    public void LoadDB(Action action)
    {
        string path_hotfix_dbconfig = Application.persistentDataPath + "/" + dbpath + "dbConfig" + "wnl" + ".json";
        string directory_dbconfig =Path.GetDirectoryName(path_hotfix_dbconfig);
        if(!Directory.Exists(directory_dbconfig))
        {
            Directory.CreateDirectory(directory_dbconfig);
        }
        // An empty file is created here so later reads always find one; LoadLocalConfig treats
        // empty content as no config.
        if (!File.Exists(path_hotfix_dbconfig))
        {
            File.Create(path_hotfix_dbconfig).Close();
        }
        dbaction = action;
        // Only the folder is passed; LoadLocalConfig appends dbConfigwnl.json, giving the same
        // file as path_hotfix_dbconfig.
        this.LoadLocalConfig(Application.persistentDataPath + "/" + dbpath, GetoldConfig);
    }

    void GetoldConfig(ManifestConfig obj)
    {
        if(obj!=null)
        {
          olditem= obj.GetManifestItem("WanNianLiData" +".wnl");
          
        }
        else
        {
            // With no local config, a placeholder entry with an empty UIID is used, so any
            // non-empty server UIID differs and forces a download.
            ManifestItem item = new ManifestItem();
            item.Name = "WanNianLiData" + ".wnl";
            item.UIID = "";
            olditem = item;
        }
        // Offline, the cached file is used as it is and the callback runs at once without
        // contacting the server.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            dbaction?.Invoke();
        }
        else
        {



            StartDBLoader();

        }
    }


    public void LoadLocalConfig(string url, Action<ManifestConfig> action)
    {

        url = url + "dbConfig" + "wnl" + ".json";

        string result = string.Empty;
        if (File.Exists(url))
        {
            string[] info = File.ReadAllLines(url);
            if (info != null)
            {
                // Lines are joined with no separator, so the JSON text loses its line breaks but
                // keeps its content.
                result = string.Join("", info);
            }
        }
        if (string.IsNullOrEmpty(result))
        {
            action.Invoke(null);
            return;
        }
        action.Invoke(new ManifestConfig(result));
}


    public IEnumerator DownConfig(string url, Action<ManifestConfig> action)
    {
        dd.SetData("SingleLoadAssetBundleProcess", 0f, isTrigger: true);
        dd.SetData("LoadAssetBundleProcess", "开始验证数据...0/1", isTrigger: true);


        // Example: with LoadDllExtraPath empty the request is url + hotfix/dbConfigwnl.json; with
        // it set to A, it is url + hotfix/A/dbConfigwnl.json.
        string path_dbconfig = string.IsNullOrEmpty(BDFramework.BDLauncher.LoadDllExtraPath) ? url + "dbConfig" + "wnl" + ".json" : url + BDFramework.BDLauncher.LoadDllExtraPath + "/"+ "dbConfig" + "wnl" + ".json";
        
        BDebug.Log("DownConfigpath:" + path_dbconfig);
        WWW www = new WWW(path_dbconfig);
        yield return www;
        if (www.isDone)
        {
            if (!string.IsNullOrEmpty(www.text))
            {
                action.Invoke(new ManifestConfig(www.text));
            }
            else
            {
                // An empty response yields a null config, and StartDBLoader then keeps the local
                // data and runs the callback.
                action.Invoke(null);
            }
        }
}

private IEnumerator DownDB(string path_db,string p,Action action)
    {
        dd.SetData("SingleLoadAssetBundleProcess", 0.5f, isTrigger: true);
        dd.SetData("LoadAssetBundleProcess", "正在加载日历最新数据...0/1", isTrigger: true);


        // The local target follows the server layout: persistentDataPath/hotfix/WanNianLiData.wnl,
        // or persistentDataPath/hotfix/A/WanNianLiData.wnl when the extra path is A.
        path_db = string.IsNullOrEmpty(BDFramework.BDLauncher.LoadDllExtraPath) ? path_db + "WanNianLiData" + ".wnl" : path_db + BDFramework.BDLauncher.LoadDllExtraPath + "/"+ "WanNianLiData" + ".wnl";

        string directory_local = Path.GetDirectoryName(path_db);
        if(!Directory.Exists(directory_local))
        {
            Directory.CreateDirectory(directory_local);
        }

        WWW www = new WWW(string.IsNullOrEmpty(BDFramework.BDLauncher.LoadDllExtraPath) ? url + "hotfix/WanNianLiData" + ".wnl" :  url + dbpath + BDFramework.BDLauncher.LoadDllExtraPath + "/" + "WanNianLiData" + ".wnl");
        yield return www;
        if(www.isDone && string.IsNullOrEmpty(www.error))
        {
            // The old file is removed and the new bytes written before the config is saved, so the
            // stored UIID changes only after the data file has been replaced.
            if (File.Exists(path_db))
            {
                File.Delete(path_db);
            }
            Byte[] bytes = www.bytes;
            FileStream file_stream = File.Create(path_db);
            file_stream.Write(bytes, 0, bytes.Length);
            file_stream.Flush();
            file_stream.Close();
            file_stream.Dispose();
            // Saving the server config text as the local config makes the next run see matching
            // UIIDs and skip the download.
            File.WriteAllText(Application.persistentDataPath + "/" + dbpath + "/dbConfig" + "wnl" + ".json", p);
            action?.Invoke();

            dd.SetData("SingleLoadAssetBundleProcess", 1f, isTrigger: true);
            dd.SetData("LoadAssetBundleProcess", "数据加载完毕...1/1", isTrigger: true);
        }
        // On a request error the callback still runs, so startup goes on with whatever data is on
        // disk; the local config is left unchanged, so the next online run tries again.
        if(www.error!=null)
        {
            Debug.Log(www.error);
            action?.Invoke();
        }
    }


    public void StartDBLoader()
    {
        Action<ManifestConfig> action = delegate (ManifestConfig p)
        {
            if (p == null)
            {
                dbaction?.Invoke();
                return;
            }
            ManifestItem item = p.GetManifestItem("WanNianLiData" + ".wnl");
            // Equal UIIDs mean the cached file is current: the callback runs and progress is set
            // to complete without any download.
            if (olditem.UIID == item.UIID)
            {
                dbaction();


                dd.SetData("SingleLoadAssetBundleProcess", 1f, isTrigger: true);
                dd.SetData("LoadAssetBundleProcess", "数据加载完毕...1/1", isTrigger: true);


                return;
            }
            // p.ToString() is the text DownDB stores as the local config once the new data file is
            // written.
            base.StartCoroutine(this.DownDB(Application.persistentDataPath + "/" + dbpath , p.ToString(),dbaction));
        };
        base.StartCoroutine(this.DownConfig(url + dbpath, action));
    }

}
