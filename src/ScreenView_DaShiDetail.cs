/*
 * Manages the DaShiDetail window's lifetime and registers handlers for three server replies.
 * BeginInit loads the window, and shows it on the bottom layer only when IsLoadPage is true.
 * BeginExit clears IsLoad and unloads the window. ScreenViewCodeBinding maps each request path to
 * a callback that casts the reply to ApiResult. Depending on the path and return code, the
 * callback toasts the message, passes a number to the detail page, opens a payment web view, or
 * fills the current chat-room order and moves to the order confirmation page.
 */
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.ScreenView;
using BDFramework.Mgr;
using LitJson;
using DG.Tweening;

[ScreenView("DaShiDetail", false)]
public class ScreenView_DaShiDetail : IScreenView
{
    #region IScreenView 部分
    /// <summary>
    /// 当前screen名称
    /// </summary>
    /// <value>The name.</value>
    public string Name { get; private set; }

    /// <summary>
    /// 是否已经加载
    /// </summary>
    /// <value><c>true</c> if this instance is load; otherwise, <c>false</c>.</value>
    public bool IsLoad { get; private set; }

    /// <summary>
    /// 结束当前ScreenView 自己管理自己
    /// </summary>
    public void BeginExit()
    {
        IsLoad = false;
        //卸载当前
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_DaShiDetail);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        //加载
        UIManager.instance.LoadWindows((int)WindowsID.Window_DaShiDetail, true);
		// The window is loaded in both cases; IsLoadPage only decides whether it is shown and
		// whether IsLoad reports true.
		if(IsLoadPage)
		{
	        //显示
	        UIManager.instance.ShowWindow((int)WindowsID.Window_DaShiDetail, true, UILayer.Bottom);
		}
    }
    #endregion
    #region 绑定类型文件部分
    /// <summary>
    /// 代码绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        NetMessage.BlindCode("ds/FollowMaster", api =>
        {
            ApiResult result = (ApiResult)api;
            CommonUtil.Toast(result.ReturnMessage);
            // int.Parse throws if ReturnData does not hold an integer, and then DsFollowMaster is
            // not reached.
            Window_DaShiDetail._thisPage.DsFollowMaster(int.Parse(result.ReturnData));
        }, false);
        NetMessage.BlindCode("ds/Reward", api =>
        {
            ApiResult result = (ApiResult)api;
            // A ReturnCode of -1 reads ReturnData as a PayBean and opens its url in the web view
            // page; any other code only shows the message.
            if (result.ReturnCode == -1)
            {
                PayBean payBean = JsonMapper.ToObject<PayBean>(result.ReturnData);
                UserData.instance.WebViewTitle = "支付";
                UserData.instance.WebViewUrl = payBean.url;
                CommonUtil.NextPage("WebviewPage");
            }
            else
            {
                CommonUtil.Toast(result.ReturnMessage);
            }
        }, false);
        NetMessage.BlindCode("ds/BuyImmediate", api =>
        {
            ApiResult result = (ApiResult)api;
            // Only ReturnCode 0 continues; any other code is dropped without a toast.
            if (result.ReturnCode == 0)
            {
                MasterOrder re = JsonMapper.ToObject<MasterOrder>(result.ReturnData);
                // MasterUserName from the reply becomes MasterName, and IsDataIntact always starts
                // false on this copy.
                MasterHelper.NowChatRoom = new LC_T_Master_Order
                {
                    CreateTime = re.CreateTime,
                    Qaddress = re.Qaddress,
                    Qbirthdate = re.Qbirthdate,
                    Qname = re.Qname,
                    Qrandom = re.Qrandom,
                    Qsex = re.Qsex,
                    IsDataIntact = false,
                    MasterIcon = re.MasterIcon,
                    MasterName = re.MasterUserName,
                    OrderNumber = re.OrderNumber,
                    OrderType = re.OrderType,
                    Price = re.Price,
                    QTypeName = re.QTypeName,
                    Question = re.Question,
                    Score = re.Score,
                    MasterUserId = re.MasterUserId
                };
                CommonUtil.NextPage("ZiXunOrderConfirm");
            }

        }, false);

    }
    #endregion
}
