/*
 * Screen for confirming a consultation order. BeginInit loads Window_ZiXunOrderConfirm and shows
 * it on the bottom layer only when IsLoadPage is true, and BeginExit unloads it.
 * ScreenViewCodeBinding registers the handler for replies to "ds/BuyImmediatePay", which
 * Window_ZiXunOrderConfirm posts when its pay button is pressed. The reply's ReturnCode picks one
 * of three paths: open a payment web page, go straight on to ZiXunTianXiePage, or show the server
 * message.
 */
using BDFramework.Mgr;
using BDFramework.Net;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

[ScreenView("ZiXunOrderConfirm", false)]
public class ScreenView_ZiXunOrderConfirm : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }
    public void BeginExit()
    {
        IsLoad = false;
        ManagerBase<UIManager, UIAttribute>.instance.UnLoadWindows((int)WindowsID.Window_ZiXunOrderConfirm);
    }
    public void BeginInit(bool IsLoadPage = true)
    {

        // IsLoad records whether the window was also shown, not just loaded.
        IsLoad = IsLoadPage;
        ManagerBase<UIManager, UIAttribute>.instance.LoadWindows((int)WindowsID.Window_ZiXunOrderConfirm, true);
        if (IsLoadPage)
        {
            ManagerBase<UIManager, UIAttribute>.instance.ShowWindow((int)WindowsID.Window_ZiXunOrderConfirm, true, UILayer.Bottom);
        }
        Debug.Log("进入  ZiXunOrderConfirm");

    }
    public void ScreenViewCodeBinding()
        {
            NetMessage.BlindCode("ds/BuyImmediatePay", (api) =>
            {
                var ddd = (ApiResult)api;
                // On -1, ReturnData is parsed as a PayBean, and its url is handed to WebviewPage
                // through UserData. The callback set first runs later.
                if (ddd.ReturnCode == -1)
                {
                    ManagerBase<NetMessageProcessing, NETAttribute>.instance.PayCallBack = () =>
                    {
                        // The callback clears itself first, so it fires only once per payment.
                        ManagerBase<NetMessageProcessing, NETAttribute>.instance.PayCallBack = null;
                        // Backs out with a count of 2 here against 1 in the code 0 branch, because
                        // WebviewPage has also been pushed on top.
                        ManagerBase<ScreenViewManager, ScreenViewAttribute>.instance.MainLayer.BeginToBackToNext(2, () =>
                        {
                            CommonUtil.NextPage("ZiXunTianXiePage");
                        });
                    };
                    PayBean datas = LitJson.JsonMapper.ToObject<PayBean>(ddd.ReturnData);
                    UserData.instance.WebViewTitle = "支付";
                    UserData.instance.WebViewUrl = datas.url;
                    CommonUtil.NextPage("WebviewPage");
                }
                else if (ddd.ReturnCode == 0)
                {
                    ManagerBase<ScreenViewManager, ScreenViewAttribute>.instance.MainLayer.BeginToBackToNext(1, () =>
                        {
                            CommonUtil.NextPage("ZiXunTianXiePage");
                        });
                }
                else
                {
                    // Any other code only shows the server's message and stays on this screen.
                    CommonUtil.Toast(ddd.ReturnMessage);
                }
            },false);
        }
}
