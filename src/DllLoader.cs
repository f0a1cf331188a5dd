using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using BDFramework.ResourceMgr;
using System;

/// <summary>
/// Keeps a locally cached hot-fix DLL in step with a copy on the server, with no progress
/// reporting. LoadDll prepares and reads the local config, and GetoldConfig keeps its entry for the
/// DLL. When a network is reachable, StartDllLoader fetches the server config through DownConfig
/// and starts DownDll only when the UIIDs differ. Every config and DLL name includes
/// BDLauncher.LoadDllExtraPath, so each value of it has its own pair of files. The callback given
/// to LoadDll is held in dllaction and run at the end of each branch.
/// </summary>
public class DllLoader : MonoSingleton<DllLoader>
{
    /// <summary>
    /// Server base address, set from ProjectSetting in Init; both downloads build their paths on
    /// it.
    /// </summary>
    private string url = string.Empty;
    private const string dllpath = "hotfix/";

    private Action dllaction;

    public override void Init()
    {
        base.Init();
        url = MonoSingleton<ProjectSetting>.instance.assetLoadUrl;

    }



    /// <summary>
    /// Entry for the DLL from the locally saved config, compared by UIID with the server entry in
    /// StartDllLoader.
    /// </summary>
    private ManifestItem olditem ;
    public void LoadDll(Action action)
    {
        // Example: with LoadDllExtraPath set to A, the local config is
        // persistentDataPath/hotfix/dllConfigA.json; with it empty, the file is dllConfig.json.
        string path_hotfix_dllconfig = Application.persistentDataPath + "/" + dllpath + "dllConfig" + BDFramework.BDLauncher.LoadDllExtraPath + ".json";
        string directory_dllconfig = Path.GetDirectoryName(path_hotfix_dllconfig);
        if (!Directory.Exists(directory_dllconfig))
        {
            Directory.CreateDirectory(directory_dllconfig);
        }
        if (!File.Exists(path_hotfix_dllconfig))
        {
            File.Create(path_hotfix_dllconfig).Close();
        }
        dllaction = action;
        this.LoadLocalConfig(Application.persistentDataPath + "/" + dllpath, GetoldConfig);
    }

    void GetoldConfig(ManifestConfig obj)
    {
        if(obj!=null)
        {
          olditem= obj.GetManifestItem(@"hotfix"  + BDFramework.BDLauncher.LoadDllExtraPath + ".dll");
          
        }
        else
        {
            // With no local config, a placeholder with an empty UIID makes any non-empty server
            // UIID count as new.
            ManifestItem item = new ManifestItem();
            item.Name = @"hotfix" + BDFramework.BDLauncher.LoadDllExtraPath + ".dll";
            item.UIID = "";
            olditem = item;
        }
        // Only with a reachable network is the server checked; otherwise the existing DLL is used
        // and the callback runs right away.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {



            StartDllLoader();

        }
        else
        {
            dllaction?.Invoke();
        }
    }



    public void LoadLocalConfig(string url, Action<ManifestConfig> action)
    { 
        url = url +  "dllConfig" + BDFramework.BDLauncher.LoadDllExtraPath + ".json";

        string result = "";
        Debug.Log("localdllConfigpath:"+url);
        if (File.Exists(url))
        {
            string[] info = File.ReadAllLines(url);
            if (info != null)
            {

                for (int i = 0; i < info.Length; i++)
                {
                    Debug.Log(info[i]);
                    // Lines are concatenated without separators, so empty or missing files give an
                    // empty result and a null config.
                    result += info[i];
                }
                
            }
        }
        Debug.Log(result);
        if (string.IsNullOrEmpty(result))
        {
            action(null);
            return;
        }
        action.Invoke(new ManifestConfig(result));
}

    public IEnumerator DownConfig(string url, Action<ManifestConfig> action)
    {
        // Example: with the extra path A the config is fetched from url +
        // hotfix/A/dllConfigA.json; with it empty, from url + hotfix/dllConfig.json.
        string path_dllconfig = BDFramework.BDLauncher.LoadDllExtraPath == "" ? url + "dllConfig" + BDFramework.BDLauncher.LoadDllExtraPath +".json"
            : url + BDFramework.BDLauncher.LoadDllExtraPath + "/" + "dllConfig" + BDFramework.BDLauncher.LoadDllExtraPath + ".json";

        Debug.Log("DownConfigpath:" + path_dllconfig);
        WWW www = new WWW(path_dllconfig);
        yield return www;
        if (www.isDone)
        {
            if (!string.IsNullOrEmpty(www.text))
            {
                action.Invoke(new ManifestConfig(www.text));
            }
            else
            {
                // An empty response becomes a null config, which makes StartDllLoader keep the
                // local DLL.
                action.Invoke(null);
            }
        }


    }
    private IEnumerator DownDll(string path_dll, string p, Action action)
    {
        // The local DLL path mirrors the server layout, for example
        // persistentDataPath/hotfix/A/hotfixA.dll for extra path A, or
        // persistentDataPath/hotfix/hotfix.dll when it is empty.
        path_dll = BDFramework.BDLauncher.LoadDllExtraPath == "" ? path_dll + "hotfix"  + BDFramework.BDLauncher.LoadDllExtraPath + ".dll" 
            : path_dll + BDFramework.BDLauncher.LoadDllExtraPath + "/" + "hotfix" + BDFramework.BDLauncher.LoadDllExtraPath + ".dll";

            string directory_local = Path.GetDirectoryName(path_dll);
        if (!Directory.Exists(directory_local))
        {
            Directory.CreateDirectory(directory_local);
        }

        WWW www = new WWW(BDFramework.BDLauncher.LoadDllExtraPath =="" ? url + "hotfix/hotfix"+ ".dll" : url + dllpath + BDFramework.BDLauncher.LoadDllExtraPath + "/"+ "hotfix" + BDFramework.BDLauncher.LoadDllExtraPath + ".dll");
        if (!www.isDone)
        {

            yield return www;
        }
        // The file is replaced only for a finished request with no error and a non-empty body, so
        // a failed or empty download leaves the old DLL in place.
        if (www.isDone && string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0)
        {
            if (File.Exists(path_dll))
            {
                File.Delete(path_dll);
            }
            Byte[] bytes = www.bytes;
            FileStream file_stream = File.Create(path_dll);
            file_stream.Write(bytes, 0, bytes.Length);
            file_stream.Flush();
            file_stream.Close();
            file_stream.Dispose();
            Debug.Log("dll下载完成");
            // The new config is saved only after the DLL is written, so the stored UIID always
            // matches a DLL on disk and a failed run is retried next time.
            File.WriteAllText(Application.persistentDataPath + "/" + dllpath + "/dllConfig" + BDFramework.BDLauncher.LoadDllExtraPath + ".json"
                , p);
        }
        // The callback runs whether or not the download succeeded, so loading continues with
        // whatever DLL is present.
        action?.Invoke();

        if (www.error != null)
        {
            Debug.Log(www.error);
        }
    }


    public void StartDllLoader()
    {
        Action<ManifestConfig> action = delegate (ManifestConfig p)
        {
            if (p == null)
            {
                dllaction?.Invoke();
                return;
            }
            ManifestItem item = p.GetManifestItem( @"hotfix" + BDFramework.BDLauncher.LoadDllExtraPath + ".dll");
            // Matching UIIDs mean the cached DLL is current, so no download is made.
            if (olditem.UIID == item.UIID)
            {
                Debug.Log("不用加载dll");
                dllaction.Invoke();
                return;
            }
            // p.ToString() is passed on as the text DownDll writes to the local config after a
            // successful download.
            base.StartCoroutine(this.DownDll(Application.persistentDataPath + "/" + dllpath , p.ToString(),dllaction));
        };
        base.StartCoroutine(this.DownConfig(url + dllpath, action));
    }

}
