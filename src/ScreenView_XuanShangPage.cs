/*
 * Registers the XuanShangPage screen, which loads the UI_XUANSHANGPAGE_PAGE window on BeginInit,
 * showing it only when IsLoadPage is true, and unloads it on BeginExit. Its binding casts each
 * xs/GetTieZiList reply to ApiResult and sends it to the open Window_XuanShangPage.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
/// 悬赏点击一级页面
/// </summary>
[ScreenView("XuanShangPage")]
public class ScreenView_XuanShangPage : IScreenView
{
    public string Name { get; private set;}
    public bool IsLoad { get; private set;}
    public void BeginExit()
    {
        IsLoad = false;
        //关闭 卸载 ui 事件  , 如果有跳到其他二级界面在二级界面做  
        UIManager.instance.UnLoadWindows(WindowsID.UI_XUANSHANGPAGE_PAGE);
        
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        //预先加载ui
        UIManager.instance.LoadWindows(WindowsID.UI_XUANSHANGPAGE_PAGE);
        //如果要打开 ui 
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(WindowsID.UI_XUANSHANGPAGE_PAGE);
        }

        Debug.Log("进入  XuanShangPage");
    }

    /// <summary>
    /// 代码绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        //代码绑定, 如果 用ui组件绑定,这段可以移除
        NetMessage.BlindCode("xs/GetTieZiList",(obj) =>
        {
            // The window is reached through its static _thisPage, which Window_XuanShangPage.Init
            // sets before it posts this request.
            Window_XuanShangPage._thisPage.HandleTieZiList((ApiResult)obj);
        });
        
    }
}
