/*
 * Runs the screen for window 54. It loads the window, shows it on the bottom layer when asked, and
 * unloads it on exit. While bound, it passes four replies to the open Window_MeiHuaYiShu through
 * that window's static _thisPage.
 */
using BDFramework.ScreenView;
using BDFramework.UI;

/// <summary>
/// 梅花易数: window 54. The purchase actions are LiuYaoPage's too, and the pillars lookup
/// BaZiZalraRix's: this page takes their replies while it is open.
/// </summary>
[ScreenView("MeiHuaYiShu", false)]
public class ScreenView_MeiHuaYiShu : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(54);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(54, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(54, true, UILayer.Bottom);
        }
    }

    public void ScreenViewCodeBinding()
    {
        // Three of the four handlers check IsLoad first, so their replies are dropped once this
        // screen has exited. The qg/GetMeiHuaYiShuData handler does not check it.
        NetMessage.BlindCode("qg/GetIsBuyDivination", (obj) => { if (IsLoad) Window_MeiHuaYiShu._thisPage.HandleIsBuyDivination((ApiResult)obj); }, true);
        NetMessage.BlindCode("qg/UserGouMaiDivination", (obj) => { if (IsLoad) Window_MeiHuaYiShu._thisPage.HandleUserGouMaiDivination((ApiResult)obj); }, true);
        NetMessage.BlindCode("qg/GetMeiHuaYiShuData", (obj) => { Window_MeiHuaYiShu._thisPage.HandleMeiHuaYiShuData((ApiResult)obj); });
        NetMessage.BlindCode("bz/GetShengRiByBaZi", (obj) => { if (IsLoad) Window_MeiHuaYiShu._thisPage.HandleZalraRixList((ApiResult)obj); }, true);
    }
}
