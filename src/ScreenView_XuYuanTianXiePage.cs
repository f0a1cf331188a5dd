/*
 * Registers the XuYuanTianXiePage screen: BeginInit loads the UI_XUYUANTIANXIEPAGE_PAGE window and
 * BeginExit clears IsLoad and unloads it. ScreenViewCodeBinding passes the qft/Pray operation with
 * BlessTowerHelper.ReceivePray to NetMessage.BlindCode. Window_XuYuanTianXiePage posts that
 * operation from its confirm button.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
/// 祈愿添写内容
/// </summary>
[ScreenView("XuYuanTianXiePage")]
public class ScreenView_XuYuanTianXiePage : IScreenView
{
    /// <summary>
    /// 页面内的数据自动绑定
    /// </summary>
    protected DataListenerService ddd = DataListenerServer.Create("NetData");
    public string Name { get; private set;}
    public bool IsLoad { get; private set;}
    public void BeginExit()
    {
        IsLoad = false;
        //关闭 卸载 ui 事件  , 如果有跳到其他二级界面在二级界面做  
        UIManager.instance.UnLoadWindows(WindowsID.UI_XUYUANTIANXIEPAGE_PAGE);
        
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        // With IsLoadPage false the window is loaded but stays hidden, and IsLoad is false.
        IsLoad = IsLoadPage;
        //预先加载ui
        UIManager.instance.LoadWindows(WindowsID.UI_XUYUANTIANXIEPAGE_PAGE);
        //如果要打开 ui 
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(WindowsID.UI_XUYUANTIANXIEPAGE_PAGE);
        }

        Debug.Log("进入  XuYuanTianXiePage");
    }

    /// <summary>
    /// 代码绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        //代码绑定, 如果 用ui组件绑定,这段可以移除
        NetMessage.BlindCode("qft/Pray", BlessTowerHelper.ReceivePray);
    }
}
