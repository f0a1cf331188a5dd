/*
 * Wraps the web view window as a screen view. It loads the window, shows it only when asked,
 * unloads it on exit and logs on entry, in the same pattern as the other screen views. Each
 * instance creates a DataListenerService on the "NetData" channel, but ScreenViewCodeBinding
 * registers nothing on it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using BDFramework.UI;
using BDFramework;
using System.Net.NetworkInformation;
using BDFramework.Resource;
using BDFramework.ScreenView;
using Assets.ScreenViews.Network;

[ScreenView("WebviewPage",false)]
    public class ScreenView_WebviewPage:IScreenView
    {
        public string Name { get; private set; }
        public bool IsLoad { get; private set; }

        public void BeginExit()
        {
            IsLoad = false;
            UIManager.instance.UnLoadWindows((int)WindowsID.WIN_WEBVIEWPAGE);

        }
        public void BeginInit(bool IsLoadPage=true)
        {
            // A page preloaded with IsLoadPage false reports IsLoad as false even though its
            // window is loaded.
            IsLoad = IsLoadPage;
            UIManager.instance.LoadWindows((int)WindowsID.WIN_WEBVIEWPAGE);
            if (IsLoadPage)
            {
                UIManager.instance.ShowWindow((int)WindowsID.WIN_WEBVIEWPAGE, true);
            }

            Debug.Log("进入  WebviewPage");
        }
        #region 业务入口

        public void ScreenViewCodeBinding()
        {
        }

        #endregion



        #region 绑定代码
        protected DataListenerService ddd = DataListenerServer.Create("NetData");
        #endregion

    }
