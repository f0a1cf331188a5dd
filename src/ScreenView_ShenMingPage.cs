/*
 * Ties the screen registered as "ShenMingPage" to the window Window_ShenMingPage. BeginInit copies
 * IsLoadPage into IsLoad, always loads the window and shows it only when that flag is true.
 * BeginExit clears IsLoad and unloads the window. ScreenViewCodeBinding registers no network
 * handlers for this screen.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using BDFramework.Mgr;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 模块名:ScreenView_ShenMingPage
/// 创建时间: 2025-11-30 12:12
/// 描述:-  page displaying introduction of a deity  -
/// </summary>
[ScreenView("ShenMingPage")]
public class ScreenView_ShenMingPage : IScreenView
{
    #region private
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }
    #endregion
   
    public void BeginExit()
    {
        this.IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_ShenMingPage);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        this.IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.Window_ShenMingPage, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.Window_ShenMingPage);
        }

        Debug.Log("进入  ShenMingPage");
    }
    public void ScreenViewCodeBinding()
    {


    }
	protected DataListenerService ddd = DataListenerServer.Create("NetData");
}
