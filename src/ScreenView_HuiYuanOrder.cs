/*
 * Registers the "HuiYuanOrder" screen, which loads window 69 on init and unloads it on exit. It
 * routes the "GetVipList" and "BuyVip" responses to the handlers of the static
 * Window_HuiYuanOrder._thisPage. Window_HaoMaCeSuan's dialog opens this screen with
 * CommonUtil.NextPage("HuiYuanOrder").
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[ScreenView("HuiYuanOrder", false)]
public class ScreenView_HuiYuanOrder : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        this.IsLoad = false;
        UIManager.instance.UnLoadWindows(69);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        // The window is always loaded, but it is shown on the bottom layer only when IsLoadPage is
        // true; IsLoad records that flag.
        this.IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(69, true);
        if (IsLoadPage)
        {
	        UIManager.instance.ShowWindow(69, true, UILayer.Bottom);
        }

        UnityEngine.Debug.Log("进入  HuiYuanOrder");
    }

	public void ScreenViewCodeBinding()
    {
        NetMessage.BlindCode("GetVipList", (x) =>
        {
            Window_HuiYuanOrder._thisPage.HandleVipList((ApiResult) x);
        }, false);
        NetMessage.BlindCode("BuyVip", (x) =>
        {
            Window_HuiYuanOrder._thisPage.HandleBuyVip((ApiResult) x);
        }, false);
    }
}
