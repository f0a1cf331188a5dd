/*
 * Screen view registered as SharePage: entering loads the share window and shows it on the bottom
 * UI layer, and exiting unloads it again; IsLoad records which of the two ran last.
 */
using BDFramework.ScreenView;
using BDFramework.Mgr;
using BDFramework.UI;
using Newtonsoft.Json;
using Scripts.Game;
using UnityEngine;

/// <summary>
/// 屏幕视图
/// </summary>
[ScreenView("SharePage", false)]
public class ScreenView_SharePage : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_SharePage);
    }

    /// <summary>
    /// IsLoadPage is not read here, so the window is always shown on entry.
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = true;
        UIManager.instance.LoadWindows((int)WindowsID.Window_SharePage);
        UIManager.instance.ShowWindow((int)WindowsID.Window_SharePage, true, UILayer.Bottom);
        Debug.Log("进入  SharePage");
    }

    public void ScreenViewCodeBinding()
    {
    }
}
