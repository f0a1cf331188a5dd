/*
 * Ties the PaiHangBang screen to its window in UIManager. BeginInit stores IsLoadPage in IsLoad,
 * loads the window and shows it only when that flag is true. BeginExit resets IsLoad and unloads
 * the window. No reply handlers are bound here.
 */
using BDFramework;
using BDFramework.ResourceMgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using DG.Tweening;
using Framework;
using UnityEngine;
using UnityEngine.UI;

[ScreenView("PaiHangBang")]
public class ScreenView_PaiHangBang : IScreenView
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
        UIManager.instance.UnLoadWindows((int)WindowsID.PaiHangBang);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.PaiHangBang);
        // Passing false preloads the window without showing it.
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.PaiHangBang);
        }
        Debug.Log("进入  PaiHangBang");
    }


    public void ScreenViewCodeBinding()
    {

    }
}
