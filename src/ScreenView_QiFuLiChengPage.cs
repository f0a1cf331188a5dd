/*
 * Drives the QiFuLiChengPage window and registers the load of its tribute record list. BeginInit
 * and BeginExit load, show and unload the window the same way the other screens do.
 * ScreenViewCodeBinding gives NetMessage.ExpectedLoad three things: the endpoint, a query builder
 * and a handler that fills BlessTowerHelper.TributeRecords.
 */
using BDFramework;
using BDFramework.EventSystem;
using BDFramework.ResourceMgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using DG.Tweening;
using Framework;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ByteBuffer = BDFramework.PPConvert.ByteBuffer;

[ScreenView("QiFuLiChengPage")]
public class ScreenView_QiFuLiChengPage : IScreenView
{
    /// <summary>
    /// Unity Inspector面板上的名称
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 标识是否加载
    /// </summary>
    public bool IsLoad { get; private set; }

    protected DataListenerService ddd = DataListenerServer.Create("NetData");

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.QiFuLiChengPage);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.QiFuLiChengPage);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.QiFuLiChengPage);
        }
        Debug.Log("进入  QiFuLiChengPage");
    }


    public void ScreenViewCodeBinding()
    {
        NetMessage.ExpectedLoad("qft/GetTributeRecord",  //请愿记录
         () => "UId=" + UserData.instance.UserId +
         "&PleaseGodId=" + BlessTowerHelper.PleaseGodId,
         (objs) => {
             var _data = ((ApiResult)objs);
             if (_data.ReturnCode == 0)
             {
                 // A null result from JsonMapper becomes an empty list. The handler returns true
                 // only for ReturnCode 0.
                 BlessTowerHelper.TributeRecords = JsonMapper.ToObject<List<PleaseGodsRecord>>(_data.ReturnData) ?? new List<PleaseGodsRecord>();
                 return true;
              }
             return false;
         });
    }
}
