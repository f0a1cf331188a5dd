/*
 * Ties the YueBuKeTiMingXi window to the screen lifecycle: BeginInit loads it, shows it only when
 * IsLoadPage is true, and records that flag in IsLoad, while BeginExit unloads it and clears the
 * flag.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
///模板ScreenView
/// </summary>		
[ScreenView("YueBuKeTiMingXi", false)]
public class ScreenView_YueBuKeTiMingXi: IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int) WindowsID.YueBuKeTiMingXi);
    }


    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;

        // Loading always happens; only showing depends on IsLoadPage.
        UIManager.instance.LoadWindows((int) WindowsID.YueBuKeTiMingXi);
        if (IsLoadPage)
            UIManager.instance.ShowWindow((int) WindowsID.YueBuKeTiMingXi);

        Debug.Log("进入  YueBuKeTiMingXi");
    }


    /// <summary>
    /// 绑定控制器方法
    /// </summary>
    public void ScreenViewCodeBinding()
    {
    }
}
