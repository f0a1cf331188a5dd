/*
 * Opens and closes the compass window. BeginInit stores its flag in IsLoad, always loads
 * Window_CaiXiLuoPan and shows it on the bottom layer only when the flag is true. BeginExit clears
 * IsLoad and unloads the same window.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面类
/// </summary>
[ScreenView("CaiXiLuoPan", false)]
public class ScreenView_CaiXiLuoPan : IScreenView
{
    /// <summary>
    /// 界面名
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 是否加载UI
    /// </summary>
    public bool IsLoad { get; private set; }

    /// <summary>
    /// 退出函数
    /// </summary>
    public void BeginExit()
    {
        IsLoad = false;

        UIManager.instance.UnLoadWindows((int) WindowsID.Window_CaiXiLuoPan);
    }

    /// <summary>
    /// 进入Page
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;

        //1 加载
        UIManager.instance.LoadWindows((int) WindowsID.Window_CaiXiLuoPan, true);

        //2 显示
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int) WindowsID.Window_CaiXiLuoPan, true, UILayer.Bottom);
        }
    }

    /// <summary>
    /// 由代码自动生成
    /// </summary>
    public void ScreenViewCodeBinding()
    {
    }
}
