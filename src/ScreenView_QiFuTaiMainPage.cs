/*
 * Ties the QiFuTaiMainPage screen to its window and to the qft network routes. BeginInit loads
 * Window_QiFuTaiMainPage and shows it on the bottom UI layer unless it is called with false.
 * BeginExit clears IsLoad and unloads the same window. ScreenViewCodeBinding maps six qft route
 * names to handlers, five of them static methods on BlessTowerHelper.
 */
using BDFramework.ScreenView;
using UnityEngine;
using BDFramework.Mgr;
using BDFramework.UI;
using BDFramework;

[ScreenView("QiFuTaiMainPage")]
public class ScreenView_QiFuTaiMainPage: IScreenView
{
    public string Name{ get; private set; }
    public bool IsLoad { get; private set; }


    public void BeginExit()
    {
        IsLoad = false;
		BDFramework.Mgr.ManagerBase<UIManager,UIAttribute>.instance.UnLoadWindows((int)WindowsID.Window_QiFuTaiMainPage);
	}

    public void BeginInit(bool IsLoadPage = true)
    {       
        // IsLoad is set before loading, and the show step below reads it.
        IsLoad = IsLoadPage;
		//1.加载页面
		BDFramework.Mgr.ManagerBase<UIManager,UIAttribute>.instance.LoadWindows((int)WindowsID.Window_QiFuTaiMainPage, true);
        //2 页面show
        if (IsLoad == true)
        {
            BDFramework.Mgr.ManagerBase<UIManager,UIAttribute>.instance.ShowWindow((int)WindowsID.Window_QiFuTaiMainPage, true, UILayer.Bottom);
        }
        Debug.Log("进入  QiFuTaiMainPage");
    }


    public void ScreenViewCodeBinding()
    {
        // Each BlindCode call pairs a route string with the handler for that reply.
        NetMessage.BlindCode("qft/PleaseGod", BlessTowerHelper.ReceivePleaseGod);
        NetMessage.BlindCode("qft/GetShoppingMall", BlessTowerHelper.ReceiveGetShoppingMall);
        NetMessage.BlindCode("qft/UpTribute", BlessTowerHelper.ReceiveUpTribute);
        NetMessage.BlindCode("qft/ExchangeShop", BlessTowerHelper.ReceiveExchangeShop);
        NetMessage.BlindCode("qft/Kowtow", BlessTowerHelper.KowtowRecord);
        // The lambda reads Window_QiFuTaiMainPage._thisPage when the message arrives, not at
        // binding time, so it uses whatever instance that field holds at that moment.
        NetMessage.BlindCode("qft/FarewellGod", (obj)=> {Window_QiFuTaiMainPage._thisPage.QftFarewellGod(obj);});
    }
}
