/*
 * Registers the "BaZiHeHun" screen. It loads window 38, which is the id in Window_BaZiHeHun's UI
 * attribute, and shows that window when IsLoadPage is true. It also routes the two
 * purchase-related responses to that window's handlers.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.ResourceMgr;
using BDFramework.UMP;
using BDFramework.Core.Tools;
using BDFramework.HotUpdate;

[ScreenView("BaZiHeHun")]
public class ScreenView_BaZiHeHun : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(38);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;

        UIManager.instance.LoadWindows(38);

        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(38, true);
        }
    }

    /// <summary>
    /// 绑定代码事件
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        // These callbacks read Window_BaZiHeHun._thisPage when a response arrives, so that
        // window's Init must have run first. Unlike the BaZiZalraRix bindings, they do not check
        // IsLoad.
        NetMessage.BlindCode("bz/GetIsBuyBaZiHeHun", (obj) =>
        {
            Window_BaZiHeHun._thisPage.HandleGetIsBuyBaZiHeHun((ApiResult)obj);
        });

        NetMessage.BlindCode("bz/UserBuyBaZiHeHun", (obj) =>
        {
            Window_BaZiHeHun._thisPage.HandleUserBuyBaZiHeHun((ApiResult)obj);
        });
    }
}
