/*
 * Registers the YongJinTixian screen: BeginInit loads the UI_YONGJINTIXIAN_PAGE window and shows
 * it only when IsLoadPage is true, and BeginExit unloads it. Instead of NetMessage.BlindCode it
 * binds through its own BlindCode helper on the NetData listener service, routing
 * tg/CommissionTake replies to Window_YongJinTixian.
 */
using System;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
/// 佣金提现
/// </summary>
[ScreenView("YongJinTixian")]
public class ScreenView_YongJinTixian : IScreenView
{
    /// <summary>
    /// 页面内的数据自动绑定
    /// </summary>
    protected DataListenerService ddd = DataListenerServer.Create("NetData");
    public string Name { get; private set;}
    public bool IsLoad { get; private set;}
    /// <summary>
    /// Adds optname as a data entry on ddd, then attaches action through AddListenerMany, passing
    /// IsMany through unchanged; the only call here leaves IsMany false.
    /// </summary>
    protected void BlindCode(string optname,Action<object> action,bool IsMany=false)
    {
        ddd.AddData(optname);
        ddd.AddListenerMany(optname, action, IsMany);
    }
    public void BeginExit()
    {
        IsLoad = false;
        //关闭 卸载 ui 事件  , 如果有跳到其他二级界面在二级界面做  
        UIManager.instance.UnLoadWindows(WindowsID.UI_YONGJINTIXIAN_PAGE);
        
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        //预先加载ui
        UIManager.instance.LoadWindows(WindowsID.UI_YONGJINTIXIAN_PAGE);
        //如果要打开 ui 
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(WindowsID.UI_YONGJINTIXIAN_PAGE);
        }

        Debug.Log("进入  YongJinTixian");
    }

    /// <summary>
    /// 代码绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        //代码绑定, 如果 用ui组件绑定,这段可以移除
        BlindCode("tg/CommissionTake", (obj) =>
        {
            Window_YongJinTixian._thisPage.HandleCommissionTake((ApiResult)obj);
        });
       
    }
}
