/*
 * Screen-level controller for window 81. BeginInit records IsLoadPage, loads the window and shows
 * it on the bottom layer only when that flag is true. BeginExit clears IsLoad and unloads the
 * window. It binds no network replies.
 */
using System;
using BDFramework.UI;
using BDFramework.ScreenView;
using UnityEngine;
using Object = UnityEngine.Object;

[ScreenView("DaShiShenHePage", false)]
public class ScreenView_DaShiShenHePage : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    /// <summary>
    /// 退出游戏画面
    /// </summary>
    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(81);
    }

    /// <summary>
    /// 界初始化数据
    /// </summary>
    /// <param name="IsLoadPage">是否需要加载界面</param>
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        //初始化ui
        UIManager.instance.LoadWindows(81 , true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(81, true, UILayer.Bottom);
        }
    }
    
    public void ScreenViewCodeBinding()
    {
        
    }
}
