/*
 * Screen flow entry for the GongDengPage window. BeginInit loads the window and shows it with an
 * opening tween only when asked, and BeginExit clears IsLoad and unloads that window again.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using LitJson;

/// <summary>
/// ScreenView_GongDengPage
/// [flow视图]
/// 功能：逻辑
/// </summary>
[ScreenView("GongDengPage",false)]
public class ScreenView_GongDengPage : IScreenView
{
    /// <summary>
    /// 数据监听
    /// </summary>
	protected DataListenerService ddd = DataListenerServer.Create("NetData");
    
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int) WindowsID.Window_GongDengPage);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        // IsLoad mirrors the argument, so a call with false loads the window without showing it
        // and leaves IsLoad false.
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int) WindowsID.Window_GongDengPage);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int) WindowsID.Window_GongDengPage,isOpenTween:true);
        }
        Debug.Log("进入  GongDengPage");
    }
    
    /// <summary>
    /// 代码绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
    }
}
