/*
 * Screen for the consultation form page. BeginInit and BeginExit load, show and unload
 * Window_ZiXunTianXiePage the same way as the other order screens, and ScreenViewCodeBinding
 * handles the reply to the "ds/ImmediateWrite" form post.
 */
using BDFramework.Mgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using System.Collections.Generic;
using UnityEngine;
using static Newtonsoft.Json.JsonConvert;

[ScreenView("ZiXunTianXiePage", false)]
public class ScreenView_ZiXunTianXiePage : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }
    public void BeginExit()
    {
        IsLoad = false;
        ManagerBase<UIManager, UIAttribute>.instance.UnLoadWindows((int)WindowsID.Window_ZiXunTianXiePage);
    }
    public void BeginInit(bool IsLoadPage = true)
    {

        IsLoad = IsLoadPage;
        ManagerBase<UIManager, UIAttribute>.instance.LoadWindows((int)WindowsID.Window_ZiXunTianXiePage, true);
        if (IsLoadPage)
        {
            ManagerBase<UIManager, UIAttribute>.instance.ShowWindow((int)WindowsID.Window_ZiXunTianXiePage, true, UILayer.Bottom);
        }
        Debug.Log("进入  ZiXunTianXiePage");

    }
    public void ScreenViewCodeBinding()
    {
        NetMessage.BlindCode("ds/ImmediateWrite", (api) =>
        {
            var ddd = (ApiResult)api;
            // The server message is shown whatever the outcome.
            CommonUtil.Toast(ddd.ReturnMessage);
            if (ddd.ReturnCode == 0)
            {
                // Marks the current room as filled in, which makes the form window's submit button
                // refuse any further submission.
                MasterHelper.NowChatRoom.IsDataIntact = true;
                ManagerBase<ScreenViewManager, ScreenViewAttribute>.instance.MainLayer.BeginToBackToNext(1, () =>
                {
                    // After backing out one page, sends operation (1, 2) with the user id, the
                    // returned data, the value 1 and the plate name "Master" under keys 0, 1, 3
                    // and 4.
                    ConnecteManager.instance.OnOperationRequest(1, 2, new Dictionary<int, object>()
                                {
                                 {0,UserData.instance.UserId},
                                 {1,ddd.ReturnData},
                                 {3,1},
                                 {4,PlateEnumCode.Master.ToString() },
                            });
                });
            }
        },false);
    }
}
