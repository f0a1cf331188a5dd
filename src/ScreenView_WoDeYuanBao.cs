/*
 * Screen view for window 72 that loads the window on entry, shows it only when IsLoadPage is true,
 * and unloads it on exit. IsLoad records whether the page was shown on entry and is cleared on
 * exit. It binds no network replies, and each instance creates a data listener service for
 * "NetData" through its field initializer.
 */
using BDFramework.Mgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.Rendering;

[ScreenView("WoDeYuanBao", false)]
public class ScreenView_WoDeYuanBao : IScreenView
{
    /// <summary>
    /// 我的元宝
    /// </summary>
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;

        //卸载window
        UIManager.instance.UnLoadWindows(72);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;

        //加载window
        UIManager.instance.LoadWindows(72, true);
        if (IsLoadPage) //是否直接显示页面
        {
            //显示
            UIManager.instance.ShowWindow(72);
        }

        Debug.Log("进入  WoDeYuanBao");
    }

    /// <summary>
    /// 协议绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        
    }

    #region 数据监听

    /// <summary>
    /// 当前页面上下文
    /// </summary>
    protected DataListenerService ddd =
        DataListenerServer.Create("NetData");

    #endregion
}
