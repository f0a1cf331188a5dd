using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.ResourceMgr;
using BDFramework.UMP;
using BDFramework.Core.Tools;
using BDFramework.HotUpdate;

/// <summary>
/// Screen for the saved-chart list: it loads its window and sends the list, pin, unpin and delete
/// responses to that window.
/// </summary>
[ScreenView("BaZiListPage")]
public class ScreenView_BaZiListPage : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        // Clears IsLoad before unloading the window, the same id that BeginInit loads.
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_BaZiListPage);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;

        UIManager.instance.LoadWindows((int)WindowsID.Window_BaZiListPage);

        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.Window_BaZiListPage, true);
        }
    }

    /// <summary>
    /// 绑定代码事件
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        // Each handler reaches the list window through its static _thisPage, so responses are only
        // handled correctly while that window is initialised and current.
        NetMessage.BlindCode("bz/GetUserAddBaZi", (obj) =>
        {
            Window_BaZiListPage._thisPage.HandleUserAddBaZI((ApiResult)obj);
        });
        NetMessage.BlindCode("bz/StickieUserAddBaZi", (obj) =>
        {
            Window_BaZiListPage._thisPage.HandleZhiDingBaZI((ApiResult)obj);
        });
        NetMessage.BlindCode("bz/CancelStickieUserAddBaZi", (obj) =>
        {
            Window_BaZiListPage._thisPage.HandleQuXiaoZhiDingBaZi((ApiResult)obj);
        });
        NetMessage.BlindCode("bz/DeleteUserAddBaZi", (obj) =>
        {
            Window_BaZiListPage._thisPage.HandleShanChuBaZiJiLu((ApiResult)obj);
        });
    }
}
