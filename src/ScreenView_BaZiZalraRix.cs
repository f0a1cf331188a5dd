using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.ResourceMgr;
using BDFramework.UMP;
using BDFramework.Core.Tools;
using BDFramework.HotUpdate;
using LitJson;

/// <summary>
/// Screen for the reverse lookup: it loads window 35 and routes the three "bz/" responses it needs
/// to the open window.
/// </summary>
[ScreenView("BaZiZalraRix")]
public class ScreenView_BaZiZalraRix : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        // Must stay the same id as in BeginInit and in the window's UI attribute, or the window is
        // never unloaded.
        UIManager.instance.UnLoadWindows(35);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;

        UIManager.instance.LoadWindows(35);

        // When IsLoadPage is false the window is loaded but not shown, so IsLoad also stays false.
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(35, true);
        }
    }

    /// <summary>
    /// 绑定代码事件
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        // MeiHuaYiShu binds this one beside this page too; each handles it while it is shown.
        NetMessage.BlindCode("bz/GetShengRiByBaZi", (obj) =>
        {
            if (IsLoad) Window_BaZiZalraRix._thisPage.HandleZalraRixList((ApiResult)obj);
        }, true);

        // BaZiPaiPan binds these two beside this page; each handles them while it is shown.
        NetMessage.BlindCode("bz/GetIsBuyPuTongPan", (obj) =>
        {
            if (IsLoad) Window_BaZiZalraRix._thisPage.HandleGetIsBuyPuTongPan((ApiResult)obj);
        }, true);

        NetMessage.BlindCode("bz/UserGouMaiPuTongPan", (obj) =>
        {
            if (IsLoad) Window_BaZiZalraRix._thisPage.HandleGouMaiPuTongPan((ApiResult)obj);
        }, true);
    }
}
