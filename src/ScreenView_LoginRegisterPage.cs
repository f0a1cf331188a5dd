using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.Asset;
using BDFramework.Mgr;
using System;
using BDFramework.Mgr;
/// <summary>
/// 脚本由 --工具自动生成-- 请不要手动修改
/// </summary>
[global::BDFramework.ScreenView.ScreenView("LoginRegisterPage",false)]
public class ScreenView_LoginRegisterPage : BDFramework.ScreenView.IScreenView
{
    /// <summary>
    /// BlindCode registers each reply name on the "NetData" listener before attaching its handler.
    /// </summary>
    protected DataListenerService ddd = DataListenerServer.Create("NetData");
    /// <summary>
    /// 名字获取
    /// </summary>
    public string Name
    {
        get;
        private set;
    }
    /// <summary>
    /// 是否有效
    /// </summary>
    public bool IsLoad
    {
        get;
        private set;
    }
    protected void BlindCode(string optname,Action<object> action,bool IsMany = false)
    {
        ddd.AddData(optname);
        ddd.AddListenerMany(optname,action,IsMany);
    }
    /// <summary>
    /// 开始退出
    /// </summary>
    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(2);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(2, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(2, true, UILayer.Bottom);
        }
        Debug.Log("进入  RegisterPage");
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        // The login actions are bound here only, for this page and phone binding: each reply goes
        // to the one of the two that is open (its _thisPage is cleared when it closes). The "Login"
        // reply is handled by HandleZhuChe.
        BlindCode("GetVerifyCode", (obj) => { if (Window_BindingPhone._thisPage != null) Window_BindingPhone._thisPage.HandleVerifyCode((ApiResult)obj); else Window_LoginRegisterPage._thisPage?.HandleVerifyCode((ApiResult)obj); }, false);
        BlindCode("GetSmsCode", (obj) => { if (Window_BindingPhone._thisPage != null) Window_BindingPhone._thisPage.HandleSmsCode((ApiResult)obj); else Window_LoginRegisterPage._thisPage?.HandleSmsCode((ApiResult)obj); }, false);
        BlindCode("Login", (obj) => { if (Window_BindingPhone._thisPage != null) Window_BindingPhone._thisPage.HandleZhuChe((ApiResult)obj); else Window_LoginRegisterPage._thisPage?.HandleZhuChe((ApiResult)obj); }, false);
    }
}
