/*
 * Ties the YuanBaoMingXi window to the screen lifecycle: BeginInit loads it, shows it only when
 * IsLoadPage is true, and records that flag in IsLoad, while BeginExit unloads it and clears
 * IsLoad. ScreenViewCodeBinding hooks the GetIntegralDetailed reply on the NetData listener
 * service and hands it, cast to ApiResult, to the window's static _thisPage.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
///模板ScreenView
/// </summary>		
[ScreenView("YuanBaoMingXi", false)]
public class ScreenView_YuanBaoMingXi: IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    protected DataListenerService ddd = DataListenerServer.Create("NetData");

    protected void BlindCode(string optname, System.Action<object> action, bool IsMany = false)
    {
        ddd.AddData(optname);
        ddd.AddListenerMany(optname, action, IsMany);
    }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int) WindowsID.YuanBaoMingXi);
    }


    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;

        UIManager.instance.LoadWindows((int) WindowsID.YuanBaoMingXi);
        if (IsLoadPage)
            UIManager.instance.ShowWindow((int) WindowsID.YuanBaoMingXi);

        Debug.Log("进入  YuanBaoMingXi");
    }


    /// <summary>
    /// 绑定控制器方法
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        //绑定网络回调方法
        BlindCode("GetIntegralDetailed",(obj) =>
        {
            // This relies on the window's Init having set _thisPage before the reply arrives.
            Window_YuanBaoMingXi._thisPage.HandleYuanBaoDetailed((ApiResult) obj);
        });
    }
}
