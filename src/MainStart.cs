using System.Reflection;
using BDFramework;
using UnityEngine;
using AppDomain = ILRuntime.Runtime.Enviorment.AppDomain;

/// <summary>
/// 启动: the main scene's start. The hot-update DLL, the art and the calendar database are brought
/// up to date from the asset server, the ILRuntime host registers its adaptors and delegates, and
/// the hot-update code is launched; it opens the default screen.
/// </summary>
public class MainStart : MonoBehaviour
{
    void Start()
    {
        MonoSingleton<DllLoader>.instance.LoadDll(() =>
        {
            AppDomain appdomain = new AppDomain();
            AdapterRegister.RegisterCrossBindingAdaptor(appdomain);
            ILRuntimeDelegateHelper.Register(appdomain);
            DataListenerServer.Create("BDFrameLife").AddListenerMany("OnAssetBundleOever", (o) =>
            {
                MonoSingleton<DBLoader>.instance.LoadDB(() =>
                {
                    BDLauncher.Launch(Assembly.GetExecutingAssembly());
                });
            }, false);
            AssestBundleLoader.instance.OnInit("wnl");
        });
    }
}
