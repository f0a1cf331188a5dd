// DataListener逻辑处理
using BDFramework.ScreenView;
using UnityEngine;
using BDFramework.Mgr;
using BDFramework.UI;
using BDFramework;

/// <summary>
/// Tagged with the screen view name QiFuShopPage. Its window is loaded, shown and unloaded by
/// WindowsID.Window_QiFuShopPage.
/// </summary>
[ScreenView("QiFuShopPage")]
public class ScreenView_QiFuShopPage: IScreenView
{
    public string Name{ get; private set; }
    public bool IsLoad { get; private set; }

    //数据监听服务
    protected DataListenerService ddd = DataListenerServer.Create("NetData");

    public void BeginExit()
    {
        IsLoad = false;
		// Unloads the same window id that BeginInit loads.
		BDFramework.Mgr.ManagerBase<UIManager,UIAttribute>.instance.UnLoadWindows((int)WindowsID.Window_QiFuShopPage);
	}

    /// <summary>
    /// Passing false still loads the window but leaves it hidden, and IsLoad is set to false.
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {       
        IsLoad = IsLoadPage;
		//1.加载页面
		BDFramework.Mgr.ManagerBase<UIManager,UIAttribute>.instance.LoadWindows((int)WindowsID.Window_QiFuShopPage, true);
        //2 页面show
        if (IsLoadPage == true)
        {
            BDFramework.Mgr.ManagerBase<UIManager,UIAttribute>.instance.ShowWindow((int)WindowsID.Window_QiFuShopPage, true, UILayer.Bottom);
        }
        Debug.Log("进入  QiFuShopPage");
    }


    /// <summary>
    /// Binds no network routes. The qft/GetShoppingMall and qft/ExchangeShop replies are bound in
    /// ScreenView_QiFuTaiMainPage.
    /// </summary>
    public void ScreenViewCodeBinding()
    {

    }
}
