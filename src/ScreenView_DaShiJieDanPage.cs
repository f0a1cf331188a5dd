/*
 * Registers the screen that loads window 14, shows it on the bottom layer only when asked, and
 * unloads it on exit. ScreenViewCodeBinding ties two server calls to it. The order-list reply and
 * the order-taking reply are both passed to the window's static _thisPage. So the window must have
 * set that reference before either reply arrives.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using ILRuntime.Runtime.Generated;
using LC.ProtoBuf.ds;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ScreenView("DaShiJieDanPage", false)]
public class ScreenView_DaShiJieDanPage:IScreenView
{
    public string Name { get;private set; }

    public bool IsLoad { get;private set; }

    public void BeginExit()
    {
        IsLoad = false;
        //卸载页面
        UIManager.instance.UnLoadWindows(14);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        // IsLoad records whether the page was shown. The window is still loaded when IsLoadPage is
        // false.
        IsLoad = IsLoadPage;
        //加载页面
        UIManager.instance.LoadWindows(14, true);
        if (IsLoadPage)
        {
            //显示页面，参数为层级
            UIManager.instance.ShowWindow(14, true, UILayer.Bottom);
        }
    }

    public void ScreenViewCodeBinding()
    {
        // Requests the first page of orders with Zt=0 for the current user's MasterId, read when
        // the page opens.
        NetMessage.ExpectedLoad("ds/GetMasterOrders", () => string.Format("MId={0}&PageIndex=1&Zt=0", UserData.instance.MasterId));
        NetMessage.BlindCode("ds/GetMasterOrders", obj =>
        {
            ApiResult rs = (ApiResult)obj;
            // The reply's ReturnCode is stored as the page's AllPage value before the rows are
            // handed over.
            Window_DaShiJieDanPage._thisPage.AllPage = rs.ReturnCode;
            // ReturnData is JSON text, deserialized into a list of order records for the window.
            Window_DaShiJieDanPage._thisPage.GetMasterOrders(JsonMapper.ToObject<List<LC_T_Master_Order>>(rs.ReturnData));
        }, false);
        NetMessage.BlindCode("ds/MasterEditOrderTaking", obj =>
        {
            // The server's message is shown as a toast before the window refreshes its own state.
            CommonUtil.Toast(((ApiResult)obj).ReturnMessage);
            Window_DaShiJieDanPage._thisPage.MasterEditOrderTaking();
        }, false);
    }
}
