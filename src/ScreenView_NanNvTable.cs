/*
 * Registers the NanNvTable screen and drives its window through UIManager. BeginInit stores the
 * load flag, loads the window and shows it only when asked to. BeginExit clears the flag and
 * unloads the window. ScreenViewCodeBinding binds nothing.
 */
using BDFramework;
using BDFramework.ResourceMgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using DG.Tweening;
using Framework;
using UnityEngine;
using UnityEngine.UI;

[ScreenView("NanNvTable")]
public class ScreenView_NanNvTable : IScreenView
{
    /// <summary>
    /// Unity Inspector面板上的名称
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 标识是否加载
    /// </summary>
    public bool IsLoad { get; private set; }


    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.NanNvTable);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.NanNvTable);
        // When IsLoadPage is false, the window is loaded but stays hidden.
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.NanNvTable);
        }
        Debug.Log("进入  NanNvTable");
    }


    public void ScreenViewCodeBinding()
    {

    }
}
