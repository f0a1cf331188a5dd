/*
 * Registers the LaoHuangLiPage screen. It loads UI window 4, shows it on the bottom layer when
 * asked and unloads it on exit. The rl/GetHuangLiInfo response is routed to the window through its
 * static _thisPage.
 */
using System.Collections.Generic;
using BDFramework.ScreenView;
using LitJson;
using UnityEngine;

[ScreenView("LaoHuangLiPage", false)]
public class ScreenView_LaoHuangLiPage : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; } = false;

    /// <summary>
    /// 退出
    /// </summary>
    public void BeginExit()
    {
        IsLoad = false;
        BDFramework.Mgr.ManagerBase<BDFramework.UI.UIManager, BDFramework.UI.UIAttribute>.instance.UnLoadWindows(4);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        //打开UI
        BDFramework.Mgr.ManagerBase<BDFramework.UI.UIManager, BDFramework.UI.UIAttribute>.instance.LoadWindows(4, true);
        if (IsLoadPage)
        {
            //打开UI
            BDFramework.Mgr.ManagerBase<BDFramework.UI.UIManager, BDFramework.UI.UIAttribute>.instance.ShowWindow(4, true,
                BDFramework.UI.UILayer.Bottom);
        }
        Debug.Log("进入  LaoHuangLiPage");
    }

    /// <summary>
    /// 界面协议绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        // The response object is cast directly to a Transform and ApiResult pair, so anything
        // raising this code must pass that exact type or the cast throws InvalidCastException.
        NetMessage.BlindCode("rl/GetHuangLiInfo", (obj) =>
        {
            Window_LaoHuangLiPage._thisPage.HandleLaoHuangLi((KeyValuePair<Transform, ApiResult>)obj);
        }, false);
    }
}
