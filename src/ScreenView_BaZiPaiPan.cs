using System;
using BDFramework.ScreenView;
using BDFramework.UI;
using LitJson;

/// <summary>
/// The second attribute argument is false; its meaning is defined by the framework.
/// </summary>
[ScreenView("BaZiPaiPan", false)]
public class ScreenView_BaZiPaiPan : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }

    #region 生命周期

    /// <summary>
    /// 退出
    /// </summary>
    public void BeginExit()
    {
        this.IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_BaZiPaiPan);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void BeginInit(bool IsLoadPage=true)
    {
        this.IsLoad = IsLoadPage;
        
        // The window is always loaded even when it is not shown, so _thisPage exists before the
        // bound replies below are handled.
        UIManager.instance.LoadWindows((int)WindowsID.Window_BaZiPaiPan, true);

        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.Window_BaZiPaiPan, true, UILayer.Bottom);
        }
    }

    #endregion

    #region 绑定网络回调
    
    /// <summary>
    /// 代码绑定部分 Action 会依次执行
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        
        // These handlers go through the static _thisPage, so they need Window_BaZiPaiPan to be
        // loaded before a reply arrives. BaZiZalraRix binds the same two actions beside them: each
        // page handles the replies while it is the one shown.
        NetMessage.BlindCode("bz/GetIsBuyPuTongPan", (data =>
        {
            if (IsLoad) Window_BaZiPaiPan._thisPage.HandleGetIsBuyPuTongPan((ApiResult)data);
        }),true);
        
        NetMessage.BlindCode("bz/UserGouMaiPuTongPan", (data =>
        {
            if (IsLoad) Window_BaZiPaiPan._thisPage.HandleGouMaiPuTongPan((ApiResult)data);
        }),true);
    }

    #endregion
}
