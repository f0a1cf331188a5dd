using UnityEngine;
using UnityEngine.UI;
using BDFramework;
using BDFramework.Configure;
using BDFramework.UI;
using BDFramework.ScreenView;

/// <summary>
/// Screen and window are tied by id 19, which BeginInit and BeginExit must use alike.
/// </summary>
[ScreenView("ZiXunChatPage", false)]
public class ScreenView_ZiXunChatPage : IScreenView
{
    //名称
    public string Name
    {
        get;
        private set;
    }
    //是否加载
    public bool IsLoad
    {
        get;
        private set;
    }
    //起始制定
    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(19);
    }
    //起始制定
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        //UI管理器加载UI
        UIManager.instance.LoadWindows(19, true);
        //是否加载
        if (IsLoadPage)
            UIManager.instance.ShowWindow(19, true, UILayer.Bottom);
    }

    //防止屏蔽代码的方法
    public void ScreenViewCodeBinding()
    {
        // A page of a consultation room: the room opened from an order, or an older page of it.
        NetMessage.BlindCode(string.Format("GetMessage{0}", 2), MasterHelper.ReceiveChatRoom, false);
        // The server message is always shown; only ReturnCode 0 goes on to update the open chat
        // page through its static instance.
        NetMessage.BlindCode("ds/MasterStatement", (object api) =>
        {
            var a = (ApiResult)api;
            CommonUtil.Toast(a.ReturnMessage);
            if(a.ReturnCode == 0)
            {
                Window_ZiXunChatPage._thisPage.MasterStatement();
            }
        }, false);
    }
}
