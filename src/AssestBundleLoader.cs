/*
 * Checks which asset bundles changed on the server against a locally saved config and downloads
 * only those into persistent storage. OnInit must run first: it fixes the relative path that every
 * later step reuses for both the server URL and the local folder. The local Config.json is read
 * synchronously, then coroutines fetch the server config and then each changed bundle in turn.
 * Progress, interruption state and the finish event go out through the "BDFrameLife" data
 * listener. The server config text is written locally only after the last bundle succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using BDFramework;
using BDFramework.Helper;
using BDFramework.ResourceMgr;
using UnityEngine;
using UnityEngine.Networking;




public class AssestBundleLoader : ClassSingleTon<AssestBundleLoader>
{
    /// <summary>
    /// Relative folder set by OnInit, such as "AssetBundles/m/&lt;platform&gt;/Art/" for "m"; it
    /// stays null until OnInit runs, so the other entry points depend on that call.
    /// </summary>
    [HideInInspector]
    private string path = null;
    //线上服务器的AssestBundle资源下载地址
    private string url = MonoSingleton<ProjectSetting>.instance.assetLoadUrl;

    /// <summary>
    /// 获取所有需要下载的assestbundle
    /// 1.地址固定用于下载assetbandle
    /// </summary>
    /// <param name="_path">资源目录名</param>
    public void OnInit(string _path)
    {
        // The trailing slash matters: file names and "Config.json" are appended directly to this
        // string.
        path = @"AssetBundles/" + _path + @"/" + Utils.GetPlatformPath(Application.platform) + @"/Art/";
        Debug.Log("path:" + path);
        string oldConfigPath = Application.persistentDataPath + @"/" + path + "Config.json";
        Debug.Log("oldConfigPath:" + oldConfigPath);
        //查看本地文件加载到字典
        LoadAssest(oldConfigPath);



    }

    public void LoadAssest(string oldConfigPath)
    {
        //1.会先检查path 文件 如果不存在就先创建如果存在了就继续创建文件夹
        string filedir = HandleString(oldConfigPath);
        // HandleString cuts at the last '/', so this is the folder that holds Config.json.
        if (!Directory.Exists(filedir))
        {

            Debug.Log("filedir:" + filedir);
            Directory.CreateDirectory(filedir);
        }

        if (!File.Exists(oldConfigPath))
        {
            Debug.Log("oldConfigPath:" + oldConfigPath);
            // Close releases the handle so LoadLocalConfig can read the file; the new file is
            // empty, so on a first run the callback gets null.
            File.Create(oldConfigPath).Close();
        }

        //先加载之前下载的config  然后根据config里面的内容进行对比 把不相同的部分进行下载

        LoadLocalConfig(oldConfigPath, GetoldConfig);

    }

    private void GetoldConfig(ManifestConfig obj)
    {
        Dictionary<string, ManifestItem> oldassbundle;
        // A null config, from an empty or missing local file, counts as having nothing, so every
        // server entry becomes a download.
        if (obj != null)
        {
            oldassbundle = obj.GetAllManifestItem();
        }
        else
        {
            oldassbundle = new Dictionary<string, ManifestItem>();
        }

        // The server mirrors the local layout: the same relative path is appended to the base URL.
        IEnumeratorTool.StartCoroutineAB(DownConfig(url + path + "Config.json", (p) =>
        {
            //获得一个新的config
            Dictionary<string, ManifestItem> newassbundle = p?.GetAllManifestItem() ?? new Dictionary<string, ManifestItem>();
            //验证本地的config和之前下载的是否相同返回值是需要更新的assestbundlelist
            List<string> assestlist = CompareConfig(oldassbundle, newassbundle);
            DataListenerService bdf = DataListenerServer.Create("BDFrameLife");
            Queue<string> Queuename = new Queue<string>();
            string localDir = Application.persistentDataPath + @"/" + path;
            for (int i = 0; i < assestlist.Count; i++)
            {
                // Names whose resolved path would fall outside the local bundle folder, for
                // example "../x", are logged and left out of the queue.
                if (!IsInsideFolder(localDir, assestlist[i]))
                {
                    Debug.Log("skip assestbundle:" + assestlist[i]);
                    continue;
                }
                Queuename.Enqueue(assestlist[i]);
            }
            // Nothing to fetch still reports full progress and raises the finish event, so
            // listeners see the same signals either way.
            if (Queuename.Count == 0)
            {
                BDebug.Log("没有可加载的assestbundle");
                //触发事件

                bdf.SetData("SingleLoadAssetBundleProcess", 1f);
                bdf.SetData("LoadAssetBundleProcess", "资源验证完毕...1/1");

                //自定义的管理事件
                bdf.TriggerEvent("OnAssetBundleOever");
            }
            else
            {
                // p cannot be null here, since the queue only fills from entries of the new
                // config; its string form is what gets saved as the local Config.json.
                IEnumeratorTool.StartCoroutineAB(DownloadFile(url + path, path, p.ToString(), Queuename));
            }



        }));

    }



    /// <summary>
    /// Returns Name, not the key, for each new entry whose key is missing from the old config or
    /// whose UIID differs; entries only in the old config are ignored.
    /// </summary>
    private List<string> CompareConfig(Dictionary<string, ManifestItem> oldassbundle, Dictionary<string, ManifestItem> newassbundle)
    {
        List<string> list = new List<string>();
        foreach (var item in newassbundle)
        {
            if (oldassbundle.ContainsKey(item.Key))
            {

                // Example: old {a:1, b:2}, new {a:1, b:3, c:5} yields the names of b and c.
                if (oldassbundle[item.Key].UIID != item.Value.UIID)
                {

                    list.Add(item.Value.Name);

                }


            }
            else
            {
                list.Add(item.Value.Name);
            }
        }

        return list;

    }

    //逐个全部下载
    IEnumerator DownloadFile(string url, string path, string p, Queue<string> Queuename)
    {

        DataListenerService bdf = DataListenerServer.Create("BDFrameLife");
        // Fixed at the start so the progress text counts finished files against the original
        // total.
        int count = Queuename.Count;

        while (Queuename.Count > 0)
        {
            // On lost connection the URL, path, config text and remaining queue are published
            // under "LoadAssetBundleDuanWang" so the download can be resumed.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                bdf.SetData("LoadAssetBundleDuanWang", new DownAssestClass() { jsonname= p, path = path, url = url, Queuename = Queuename  });
                break;
            }

            string name = Queuename.Dequeue();

            UnityWebRequest uwr = UnityWebRequest.Get(url + name);
            // Not awaited; the loop below polls isDone once per frame.
            uwr.SendWebRequest();
            if (uwr.isNetworkError || uwr.isHttpError)
            {
                Debug.Log(uwr.error);
                // A failed name goes to the back of the queue before publishing, so it stays in
                // the list to retry.
                Queuename.Enqueue(name);
                bdf.SetData("LoadAssetBundleDuanWang", new DownAssestClass() { jsonname = p, path = path, url = url, Queuename = Queuename });
                break;
            }
            else
            {
                //获取文件地址
                string des = Application.persistentDataPath + @"/" + path + name;

                Directory.CreateDirectory(HandleString(des));
                // Example: with 5 files, after the first dequeue 4 remain, giving "1/5".
                bdf.SetData("LoadAssetBundleProcess", string.Format("正在加载请稍后...{0}/{1}", count - Queuename.Count, count));

                // Cleared when the connection drops mid-transfer, so the write step is skipped.
                bool IsSud = true;

                while (!uwr.isDone)
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        Queuename.Enqueue(name);
                        IsSud = false;
                        bdf.SetData("LoadAssetBundleDuanWang", new DownAssestClass() { jsonname = p, path = path, url = url, Queuename = Queuename });
                        break;
                    }

                    bdf.SetData("SingleLoadAssetBundleProcess", uwr.downloadProgress);
                    yield return 0;
                }

                if (IsSud && (uwr.isNetworkError || uwr.isHttpError))
                {
                    Debug.Log(uwr.error);
                    Queuename.Enqueue(name);
                    bdf.SetData("LoadAssetBundleDuanWang", new DownAssestClass() { jsonname = p, path = path, url = url, Queuename = Queuename });
                    break;
                }

                // Reached with IsSud false only after the connection dropped; the resume data is
                // already published, so the else branch just stops.
                if (uwr.isDone && IsSud)
                {

                    try
                    {
                        byte[] result = uwr.downloadHandler.data;
                        FileStream fs = File.Create(des);
                        fs.Write(result, 0, result.Length);
                        fs.Flush();
                        fs.Close();
                        fs.Dispose();
                        bdf.SetData("SingleLoadAssetBundleProcess", uwr.downloadProgress);
                        // The config is saved only after the last file, so an interrupted run
                        // keeps the old config and the next compare lists every changed bundle
                        // again.
                        if (Queuename.Count == 0)
                        {
                            string configPath = Application.persistentDataPath + @"/" + path + "/Config.json";
                            //保存config文件

                            File.WriteAllText(configPath, p);
                            //触发事件                    
                            bdf.TriggerEvent("OnAssetBundleOever");
                        }
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log(e.ToString());
                        Queuename.Enqueue(name);
                        bdf.SetData("LoadAssetBundleDuanWang", new DownAssestClass() { jsonname = p, path = path, url = url, Queuename = Queuename });
                        break;
                    }

                }
                else
                {
                    break;
                }
            }


        }
        // Runs after every exit from the loop, including the breaks on failure.
        bdf.SetData("SingleLoadAssetBundleProcess", 1f);
        bdf.SetData("LoadAssetBundleProcess", string.Format("资源加载完毕...{0}/{1}", count, count));

    }



    /// <summary>
    /// Both paths are made absolute first, and the root gets exactly one trailing separator so a
    /// sibling folder such as "Art2" does not count as inside. Any exception, such as illegal path
    /// characters, means false.
    /// </summary>
    private bool IsInsideFolder(string folder, string name)
    {
        try
        {
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(root + name);
            return full.StartsWith(root, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    private string HandleString(string url)
    {
        // A string with no '/' gives -1 and Substring throws. Example: ".../Art/Config.json" gives
        // ".../Art".
        int index = url.LastIndexOf('/');    //返回此对象中最后一个匹配项的从零开始的索引位置
        //去除尾巴
        return url.Substring(0, index);
    }


    //加载本地
    private void LoadLocalConfig(string _path, System.Action<ManifestConfig> action)
    {
        // Calls the callback synchronously, with null when the file is missing or empty.
        string content = "";
        Debug.Log("_path:" + _path);
        if (File.Exists(_path))
        {
            string[] strs = File.ReadAllLines(_path);
            if (strs != null)
            {
                for (int i = 0; i < strs.Length; i++)
                {
                    Debug.Log(strs[i]);
                    // Lines are joined with no separator, so line breaks in the file are dropped.
                    content = content + strs[i];
                }
            }
        }
        Debug.Log(content);
        if (string.IsNullOrEmpty(content))
        {

            action.Invoke(null);
            return;
        }

        action.Invoke(new ManifestConfig(content));
    }

    //解析页面
    public IEnumerator DownConfig(string url, System.Action<ManifestConfig> action)
    {
        Debug.Log("configurl:" + url);
        WWW www = new WWW(url);
        // Resumes when the request has finished, successfully or not.
        yield return www;
        Debug.Log(www.url);
        // A failed request hands on null like an empty config: nothing is downloaded and the
        // finish event still fires.
        if (www.isDone && www.error == null)
        {
            Debug.Log("Config" + www.text);

            // An empty body is treated like a failure and passes null.
            if (!string.IsNullOrEmpty(www.text))
            {
                action.Invoke(new ManifestConfig(www.text));
            }
            else
            {
                action.Invoke(null);
            }
        }
        if (www.error != null)
        {
            Debug.Log("www.error:" + www.error);
            action.Invoke(null);
        }
    }
}
