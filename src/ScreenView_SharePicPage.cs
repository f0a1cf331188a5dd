/*
 * Screen view registered as SharePicPage: entering loads the poster window and shows it on the
 * bottom UI layer, and exiting unloads it; IsLoad records which of the two ran last.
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
[ScreenView("SharePicPage", false)]
public class ScreenView_SharePicPage : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_SharePicPage);
    }

    /// <summary>
    /// IsLoadPage is not read here, so the window is always shown on entry.
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = true;
        UIManager.instance.LoadWindows((int)WindowsID.Window_SharePicPage);
        UIManager.instance.ShowWindow((int)WindowsID.Window_SharePicPage, true, UILayer.Bottom);
        Debug.Log("进入  SharePicPage");
    }

    public void ScreenViewCodeBinding()
    {
    }
}
