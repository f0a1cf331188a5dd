/*
 * Runs the sundial screen. BeginInit loads the window by its WindowsID, shows it on the bottom
 * layer only when IsLoadPage is true, and logs the entry. BeginExit clears IsLoad and unloads the
 * window. No network replies are bound.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
/// 日晷: the screen of Window_RiGuiPage, opened from the home page's 日晷 tile.
/// </summary>
[ScreenView("RiGuiPage", false)]
public class ScreenView_RiGuiPage : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_RiGuiPage);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.Window_RiGuiPage, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.Window_RiGuiPage, true, UILayer.Bottom);
        }
        Debug.Log("进入  RiGuiPage");
    }

    public void ScreenViewCodeBinding()
    {
    }
}
