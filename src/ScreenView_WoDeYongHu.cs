/*
 * Screen view for window 71 that loads the window on entry, shows it only when IsLoadPage is true,
 * and unloads it on exit. It also routes each "GetMyMambers" reply to the window through the
 * window's static _thisPage, so that window must have run Init before a reply arrives.
 */
using BDFramework.Mgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

[ScreenView("WoDeYongHu", false)]
public class ScreenView_WoDeYongHu : IScreenView
{
    /// <summary>
    /// 我的用户页面
    /// </summary>
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;

        //卸载window
        UIManager.instance.UnLoadWindows(71);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;

        //加载window
        UIManager.instance.LoadWindows(71, true);
        if (IsLoadPage) //是否直接显示页面
        {
            //显示
            UIManager.instance.ShowWindow(71);
        }
        
        Debug.Log("进入  WoDeYongHu");
    }

    /// <summary>
    /// 协议绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        //获取我的用户
        NetMessage.BlindCode("GetMyMambers",(obj) =>
        {
            ApiResult apiResult=(ApiResult)obj;
            // ReturnCode is passed as the page total, and ReturnData is parsed as a JSON array of
            // member rows.
            Window_WoDeYongHu._thisPage.LoadData(apiResult.ReturnCode,JsonMapper.ToObject<List<LC_V_UserMambers>>(apiResult.ReturnData));
        },false);
    }
}
