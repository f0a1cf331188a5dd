using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
/// 界面类
/// </summary>
[ScreenView("ChengGuDetail", false)]
public class ScreenView_ChengGuDetail : IScreenView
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
        // Cleared before unloading so the page is no longer reported as loaded.
        IsLoad = false;

        UIManager.instance.UnLoadWindows((int) WindowsID.Window_ChengGuDetail);
    }

    /// <summary>
    /// 进入Page
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        // The window is always loaded; it is shown on the bottom layer only when IsLoadPage is
        // true.
        IsLoad = IsLoadPage;

        //1 加载
        UIManager.instance.LoadWindows((int) WindowsID.Window_ChengGuDetail, true);

        //2 显示
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int) WindowsID.Window_ChengGuDetail, true, UILayer.Bottom);
        }
    }

    /// <summary>
    /// 由代码自动生成
    /// </summary>
    public void ScreenViewCodeBinding()
    {
    }
}
