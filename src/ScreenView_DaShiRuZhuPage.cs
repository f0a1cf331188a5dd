/*
 * Screen-level controller for window 80. BeginInit records IsLoadPage, loads the window and shows
 * it on the bottom layer only when that flag is true. BeginExit unloads the window.
 * ScreenViewCodeBinding registers the reply handler for the "ds/MasterApply" request that the
 * window posts.
 */
using System;
using BDFramework.UI;
using BDFramework.ScreenView;
using UnityEngine;
using Object = UnityEngine.Object;

[ScreenView("DaShiRuZhuPage", false)]
public class ScreenView_DaShiRuZhuPage : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    /// <summary>
    /// 退出游戏画面
    /// </summary>
    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(80);
    }

    /// <summary>
    /// 界初始化数据
    /// </summary>
    /// <param name="IsLoadPage">是否需要加载界面</param>
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        //初始化ui
        UIManager.instance.LoadWindows(80 , true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(80, true, UILayer.Bottom);
        }
    }
    
    public void ScreenViewCodeBinding()
    {
        NetMessage.BlindCode("ds/MasterApply", _Message =>
        {
            ApiResult result = (ApiResult) _Message;
            CommonUtil.Toast(result.ReturnMessage);
            // A zero ReturnCode marks success: the user's IsMaster flag becomes 1 and the page
            // goes back. Any other code only shows the server's message.
            if (result.ReturnCode == 0)
            {
                UserData.instance.IsMaster = 1;
                CommonUtil.BackPage();
            }
        }, false);
    }
}
