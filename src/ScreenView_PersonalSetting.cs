/*
 * Drives the PersonalSetting window and routes three kinds of server reply to it. BeginInit and
 * BeginExit load, show and unload the window the same way the other screens do.
 * ScreenViewCodeBinding uses BlindCode to register a data key and a listener on the shared NetData
 * listener service for each reply name. Each listener casts the incoming object to ApiResult and
 * passes it to the page held in Window_PersonalSetting._thisPage, so that window must have run
 * Init before a reply arrives.
 */
using BDFramework;
using BDFramework.EventSystem;
using BDFramework.ResourceMgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using DG.Tweening;
using Framework;
using System;
using UnityEngine;
using UnityEngine.UI;
using ByteBuffer = BDFramework.PPConvert.ByteBuffer;

[ScreenView("PersonalSetting")]
public class ScreenView_PersonalSetting : IScreenView
{
    /// <summary>
    /// Unity Inspector面板上的名称
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 标识是否加载
    /// </summary>
    public bool IsLoad { get; private set; }

    /// <summary>
    /// 事件监听服务
    /// </summary>
    protected DataListenerService ddd = DataListenerServer.Create("NetData");

    /// <summary>
    /// Registers optname as a data key first and then attaches the action to it. IsMany goes to
    /// AddListenerMany unchanged.
    /// </summary>
    protected void BlindCode(string optname, Action<object> action, bool IsMany = false)
    {
        ddd.AddData(optname);
        ddd.AddListenerMany(optname, action, IsMany);
    }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.PersonalSetting);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.PersonalSetting);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.PersonalSetting);
        }
        Debug.Log("进入  PersonalSetting");
    }


    public void ScreenViewCodeBinding()
    {
        BlindCode("ReviseNickname",
            (object obj) =>
            {
                Window_PersonalSetting._thisPage.HandleReviseNickname((ApiResult)obj);
            }
        );
        BlindCode("RelieveBindQQWx",
            (object obj) =>
            {
                Window_PersonalSetting._thisPage.HandleRelieveBindQQWx((ApiResult)obj);
            }
        );
        BlindCode("ReviseHeadIcon",
            (object obj) =>
            {
                Window_PersonalSetting._thisPage.HandleReviseHeadIcon((ApiResult)obj);
            }
        );
    }
}
