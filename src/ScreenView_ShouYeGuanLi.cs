/*
 * Ties the screen registered as "ShouYeGuanLi" to Window_ShouYeGuanLi. BeginInit stores IsLoadPage
 * in IsLoad, loads the window and shows it only for a true flag. BeginExit resets IsLoad and
 * unloads the window. ScreenViewCodeBinding is empty, so no server replies are routed through this
 * screen.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using BDFramework.Mgr;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 模块名:ScreenView_ShouYeGuanLi
/// 创建时间: 2025-12-07 20:10
/// 描述:-  home page for management  -
/// </summary>
[ScreenView("ShouYeGuanLi")]
public class ScreenView_ShouYeGuanLi : IScreenView
{
    #region private
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }
    #endregion
   
    public void BeginExit()
    {
        this.IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_ShouYeGuanLi);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        this.IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.Window_ShouYeGuanLi, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.Window_ShouYeGuanLi);
        }

        Debug.Log("进入  ShouYeGuanLi");
    }
    public void ScreenViewCodeBinding()
    {


    }

}
