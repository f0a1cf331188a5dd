/*
 * Screen view for window 59: init loads it and shows it on the bottom layer only when IsLoadPage
 * is true, exit unloads it, and the binding step forwards two network replies to the window.
 */
using BDFramework.ScreenView;
using BDFramework.UI;

[ScreenView("ZeRiChaXun", false)]
public class ScreenView_ZeRiChaXun : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(59);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(59, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(59, true, UILayer.Bottom);
        }
    }

    public void ScreenViewCodeBinding()
    {
        // Both handlers cast the reply to ApiResult and need Window_ZeRiChaXun._thisPage to be
        // set.
        NetMessage.BlindCode("jc/GetIsBuyZeRiChaXun",(obj) => {
            Window_ZeRiChaXun._thisPage.HandleGetIsBuyZeRuChaXun((ApiResult)obj);
        });
        NetMessage.BlindCode("jc/UserBuyZeRiChaXun",(obj) => {
            Window_ZeRiChaXun._thisPage.HandleBuyZeRiChaXun((ApiResult)obj);
        });
    }
}
