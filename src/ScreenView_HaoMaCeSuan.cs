/*
 * Screen view that loads window 44 on init, shows it on the bottom layer only when a page load is
 * requested, unloads it on exit, and sends replies to the purchase message to Window_HaoMaCeSuan's
 * static instance.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
/// 号码测算
/// </summary>
[ScreenView("HaoMaCeSuan", false)]
public class ScreenView_HaoMaCeSuan : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    /// <summary>
    /// 退出
    /// </summary>
    public void BeginExit()
    {
        this.IsLoad = false;
        UIManager.instance.UnLoadWindows(44);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        this.IsLoad = IsLoadPage;
        //加载窗口
        UIManager.instance.LoadWindows(44, true);
        //显示窗口
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(44, true, UILayer.Bottom);
        }
    }

    /// <summary>
    /// 页面加载后的绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        NetMessage.BlindCode("jc/UserBuyHaoMaCeSuan", (obj) =>
        {
            // This depends on Window_HaoMaCeSuan._thisPage being set before the reply arrives.
            Window_HaoMaCeSuan._thisPage.HandleBuyHaoMaCeSuan((ApiResult)obj);
        }, false);
    }
}
