using BDFramework.ScreenView;
using BDFramework.Mgr;
using BDFramework.UI;
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// 绑定手机界面
/// </summary>
[ScreenViewAttribute("BindingPhone",false)]
public class ScreenView_BindingPhone : IScreenView
{
    public string Name { get; private set; }

    /// <summary>
    /// 当前界面是否有加载
    /// </summary>
    public bool IsLoad { get; private set; }

    /// <summary>
    /// Replies are received on the "NetData" channel. Each name bound below must match the request
    /// name used when posting.
    /// </summary>
    protected DataListenerService ddd = DataListenerServer.Create("NetData");

    /// <summary>
    /// 绑定code
    /// </summary>
    /// <param name="optname"></param>
    /// <param name="action"></param>
    /// <param name="IsMany"></param>
    protected void BlindCode(string optname, Action<object> action, bool IsMany = false)
    {
        // The data key is registered before the listener is added to it.
        ddd.AddData(optname);
        ddd.AddListenerMany(optname, action, IsMany);
    }

    //退出场景
    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.BindingPhone);
    }

    //进入场景
    public void BeginInit(bool IsLoadPage = true)
    {
        // The window is always loaded, but it is only shown, and IsLoad only set, when IsLoadPage
        // is true.
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.BindingPhone);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.BindingPhone, true, UILayer.Bottom);
        }
    }

    /// <summary>
    /// 处理界面逻辑
    /// </summary>
    public void ScreenViewCodeBinding()
    {

        // GetVerifyCode, GetSmsCode and Login are bound once, in ScreenView_LoginRegisterPage,
        // which hands their replies to this page while it is open.
        BlindCode("ChangeTelePhone",
       (obj) =>
       {
           Window_BindingPhone._thisPage.HandleChangeTelePhone((ApiResult)obj);
       });
    }
}
