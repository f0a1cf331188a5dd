/*
 * Screen view for window 36 that loads the window on entry, shows it only when IsLoadPage is true,
 * and unloads it on exit. It binds the "bz/GetBaZiPaiPan" and "bz/GetLiuNianDaYun" replies. Each
 * reply is cast to ApiResult and passed unparsed to a handler on the window's static _thisPage, so
 * that window instance must exist before either reply comes in.
 */
using BDFramework.Mgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

[ScreenView("XianTianMingPan", false)]
public class ScreenView_XianTianMingPan : IScreenView
{
    /// <summary>
    /// 先天命盘
    /// </summary>
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;

        //卸载window
        UIManager.instance.UnLoadWindows(36);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;

        //加载window
        UIManager.instance.LoadWindows(36, true);
        if (IsLoadPage) //是否直接显示页面
        {
            //显示
            UIManager.instance.ShowWindow(36);
        }

        Debug.Log("进入  XianTianMingPan");
    }

    /// <summary>
    /// 协议绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        //获取八字排盘信息
        NetMessage.BlindCode("bz/GetBaZiPaiPan",(obj =>
        {
            Window_XianTianMingPan._thisPage.HandleBaZiPaiPan((ApiResult) obj);
        }),false);
        //获取流年大运
        NetMessage.BlindCode("bz/GetLiuNianDaYun",(obj)=>
        {
            Window_XianTianMingPan._thisPage.HandleLiuNianShuJu((ApiResult)obj);
        },false);
    }
}
