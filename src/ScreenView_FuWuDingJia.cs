/*
 * Registers the service-pricing screen with the screen manager and routes its network replies to
 * the open pricing window. BeginInit loads the window and shows it on the bottom layer only when
 * asked, and BeginExit unloads it and clears IsLoad. ScreenViewCodeBinding attaches handlers for
 * the add, edit and delete price replies. Each handler toasts the server message and, only on
 * return code 0, passes the result to the page through the static Window_FuWuDingJia._thisPage, so
 * that reference must be set whenever such a reply arrives.
 */
using BDFramework.UI;
using UnityEngine;
using BDFramework.ScreenView;
using BDFramework.Mgr;
using LitJson;
using Newtonsoft.Json;

[ScreenView("FuWuDingJia", false)]
public class ScreenView_FuWuDingJia : IScreenView
{
    public string Name { get; private set; }

    /// <summary>
    /// 是否已经加载
    /// </summary>
    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_FuWuDingJia);
    }

    /// <summary>
    /// With IsLoadPage false the window is still loaded but stays hidden, and IsLoad stays false.
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.Window_FuWuDingJia, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.Window_FuWuDingJia, true, UILayer.Bottom);
        }
    }
    public void ScreenViewCodeBinding()
    {
        // The price list request carries the current master's id, read when the page opens.
        NetMessage.ExpectedLoad("ds/MasterSetPriceList", () => "MId=" + UserData.instance.MasterId, null);
        NetMessage.BlindCode("ds/MasterAddPrice", api =>
        {
            ApiResult r = (ApiResult)api;
            CommonUtil.Toast(r.ReturnMessage);
            if (r.ReturnCode == 0)
            {
                Window_FuWuDingJia._thisPage.MasterAddPrice();
            }
        }, false);

        NetMessage.BlindCode("ds/MasterEditPrice", api =>
        {
            ApiResult r = (ApiResult)api;
            CommonUtil.Toast(r.ReturnMessage);
            if (r.ReturnCode == 0)
            {
                // ReturnData is a JSON object whose ZxPrice and HdPrice must be integer text; for
                // {"ZxPrice":50,"HdPrice":80} the page gets MasterEditPrice(50, 80), while a
                // decimal value would make int.Parse throw.
                JsonData data = JsonMapper.ToObject(r.ReturnData);
                Window_FuWuDingJia._thisPage.MasterEditPrice(int.Parse(data["ZxPrice"].ToString()), int.Parse(data["HdPrice"].ToString()));
            }
        }, false);

        NetMessage.BlindCode("ds/MasterDeletePrice", api =>
        {
            ApiResult r = (ApiResult)api;
            CommonUtil.Toast(r.ReturnMessage);
            if (r.ReturnCode == 0)
            {
                // Here ReturnData is plain integer text, so "12" becomes MasterDeletePrice(12).
                Window_FuWuDingJia._thisPage.MasterDeletePrice(int.Parse(r.ReturnData));
            }
        }, false);
    }
}
