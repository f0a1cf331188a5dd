/*
 * Ties the YuanBaoChongZhi window to the screen lifecycle and routes its network replies.
 * BeginInit always loads the window but shows it only when IsLoadPage is true, and BeginExit
 * unloads it. ScreenViewCodeBinding registers GetYuanBaoList and BuyYuanBao on the NetData
 * listener service. Each reply is forwarded as an ApiResult to the window's static _thisPage,
 * which the window's Init must already have set.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
///模板ScreenView
/// </summary>		
[ScreenView("YuanBaoChongZhi", false)]
public class ScreenView_YuanBaoChongZhi : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int) WindowsID.YuanBaoChongZhi);
    }


    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;

        UIManager.instance.LoadWindows((int) WindowsID.YuanBaoChongZhi);
        if (IsLoadPage)
            UIManager.instance.ShowWindow((int) WindowsID.YuanBaoChongZhi);

        Debug.Log("进入  YuanBaoChongZhi");
    }

    //绑定操作方法
    protected DataListenerService ddd = DataListenerServer.Create("NetData");
    /// <summary>
    /// The operation name is registered before its listener is added, and IsMany is passed through
    /// unchanged.
    /// </summary>
    protected void BlindCode(string optname, System.Action<object> action, bool IsMany = false)
    {
        ddd.AddData(optname);
        ddd.AddListenerMany(optname, action, IsMany);
    }
    /// <summary>
    /// 绑定控制器方法
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        //绑定网络回调方法
        BlindCode("GetYuanBaoList",(obj) =>
        {
            Window_YuanBaoChongZhi._thisPage.HandleYuanBaoList((ApiResult) obj);
        });
        BlindCode("BuyYuanBao",(obj) =>
        {
            Window_YuanBaoChongZhi._thisPage.HandleBuyYuanBao((ApiResult) obj);
        });
    }
}
