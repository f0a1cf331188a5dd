/*
 * Wraps the TuiGuangPage window as a screen view: BeginInit loads the window and shows it when
 * IsLoadPage is true, and BeginExit clears IsLoad and unloads it. The per-frame hooks and the
 * binding method are empty, so this screen attaches no network listeners.
 */
using BDFramework;
using BDFramework.ResourceMgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[ScreenView("TuiGuangPage",false)]
public class ScreenView_TuiGuangPage : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get;private set; }
    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.WIN_TUIGUANGPAGE);

    }
    public void BeginInit(bool IsLoadPage=true)
    {
        // Setting IsLoad first lets the show check read the stored flag.
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.WIN_TUIGUANGPAGE);
        if (IsLoad)
        {
            UIManager.instance.ShowWindow((int)WindowsID.WIN_TUIGUANGPAGE, true);
        }
    }
    public void FixedUpdate(float delta)
    {
    }
    public void Update(float delta)
    {
    }

    #region 业务入口

    /// <summary>
    /// 这是界面逻辑绑定的代码块
    /// </summary>
    public void ScreenViewCodeBinding()
    {
    }

    #endregion
}
