/*
 * Runs the lamp-lighting screen. BeginInit loads the window and shows it with an opening tween
 * only when IsLoadPage is true. BeginExit clears IsLoad and unloads the window.
 * ScreenViewCodeBinding sends the replies to the three lamp requests to BlessTowerHelper's
 * handlers.
 */
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
/// ScreenView_DianDengPage
/// 点灯页面: 灯的时长和价格 (BlessTowerHelper.GetLampPrice 加载), 买灯, 供灯
/// </summary>
[ScreenView("DianDengPage", false)]
public class ScreenView_DianDengPage : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int) WindowsID.Window_DianDengPage);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        // IsLoad follows the argument, so a screen started with IsLoadPage false counts as not
        // loaded even though its window was loaded.
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int) WindowsID.Window_DianDengPage);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int) WindowsID.Window_DianDengPage, isOpenTween:true);
        }
        Debug.Log("进入  DianDengPage");
    }

    /// <summary>
    /// 代码绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        NetMessage.BlindCode("qft/BuyLamp", BlessTowerHelper.ReceiveBuyLamp);
        NetMessage.BlindCode("qft/GetLamps", BlessTowerHelper.ReceiveGetLamps);
        NetMessage.BlindCode("qft/TributeLamp", BlessTowerHelper.ReceiveTributeLamp);
    }
}
