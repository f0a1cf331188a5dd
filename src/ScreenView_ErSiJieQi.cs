using UnityEngine;
using BDFramework.UI;
using BDFramework.Mgr;
using BDFramework.ScreenView;

[ScreenView("ErSiJieQi", false)]
public class ScreenView_ErSiJieQi : IScreenView
{
    /// <summary>
    /// ScreenView name.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// The is load.
    /// </summary>
    public bool IsLoad { get; private set; }

    /// <summary>
    /// Begins the exit.
    /// </summary>
    public void BeginExit()
    {
		// IsLoad is cleared before the windows are unloaded so that nothing checking it sees the
		// view as loaded while window 64 goes away.
		this.IsLoad = false;
		UIManager.instance.UnLoadWindows (64);
    }

    /// <summary>
    /// Begins the init.
    /// </summary>
    public void BeginInit(bool IsLoadPage=true)
    {
		this.IsLoad = IsLoadPage;
		// Window 64 is loaded even when IsLoadPage is false, so its handlers and _thisPage exist
		// before a reply arrives; it is only shown when asked.
		UIManager.instance.LoadWindows(64,true);
        if (IsLoadPage)
		    UIManager.instance.ShowWindow(64,true,UILayer.Bottom);
    }

    /// <summary>
    /// Screens the view code binding.
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        NetMessage.BlindCode ("jc/GetErShiSiJieQi", obj => {
            // The handler goes through the static _thisPage, so window 64 must have run Init
            // before this response comes in.
            Window_ErSiJieQi._thisPage.HandleErShiSiJieQiList((ApiResult)obj);
        }, false);

        NetMessage.BlindCode ("jc/UserBuyErShiSiJieQiBiao", obj => {
            Window_ErSiJieQi._thisPage.HandleBuyErShiSiJieQiBiao((ApiResult)obj);
        }, false);
    }
}
