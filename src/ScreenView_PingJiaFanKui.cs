/*
 * Drives the PingJiaFanKui window and handles the reply to the comment that the window posts to
 * ds/MasterComment. Loading, showing and unloading match the other screens. The bound handler
 * shows the server message in every case. Only when ReturnCode is 0 does it mark the current chat
 * room as commented and go back a page.
 */
using BDFramework;
using BDFramework.ResourceMgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using DG.Tweening;
using Framework;
using UnityEngine;
using UnityEngine.UI;

[ScreenView("PingJiaFanKui")]
public class ScreenView_PingJiaFanKui : IScreenView
{
    /// <summary>
    /// Unity Inspector面板上的名称
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 标识是否加载
    /// </summary>
    public bool IsLoad { get; private set; }


    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.PingJiaFanKui);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.PingJiaFanKui);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.PingJiaFanKui);
        }
    }


    public void ScreenViewCodeBinding()
    {

        NetMessage.BlindCode("ds/MasterComment", api =>
        {
            /**
             * 用户评价接口 ds/MasterComment
            "UId"
            "OrderNumber"
            "Comment"
            "ScoreAttitude"
            "ScoreReply"
            "ScoreQuality"
            * 
            * **/
            var model = ((ApiResult)api);
            CommonUtil.Toast(model.ReturnMessage);
            // On any nonzero code the user stays on the rating page.
            if (model.ReturnCode == 0)
            {
                MasterHelper.NowChatRoom.IsComment = true;
                CommonUtil.BackPage();
            }
        });
    }
}
