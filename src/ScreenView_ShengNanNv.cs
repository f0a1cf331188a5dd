/*
 * Ties the screen registered as "ShengNanNv" to Window_ShengNanNv. BeginInit copies IsLoadPage
 * into IsLoad, loads the window every time and shows it only when the flag is true. BeginExit sets
 * IsLoad false and unloads the window. ScreenViewCodeBinding binds nothing, so the window does all
 * its own work.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using BDFramework.Mgr;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 模块名:ScreenView_ShengNanNv
/// 创建时间: 2025-12-04 17:08
/// 描述:-  predicts a baby's gender from the mother's age and last period  -
/// </summary>
[ScreenView("ShengNanNv")]
public class ScreenView_ShengNanNv : IScreenView
{
    #region private
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }
    #endregion

    public void BeginExit()
    {
        this.IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_ShengNanNv);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        this.IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.Window_ShengNanNv, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.Window_ShengNanNv);
        }

        Debug.Log("进入  ShengNanNv");
    }
    public void ScreenViewCodeBinding()
    {


    }

}
