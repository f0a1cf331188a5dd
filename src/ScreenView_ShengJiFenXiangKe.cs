/*
 * Screen view for the grade purchase window, which also binds the handler for replies to the
 * tg/SpreadGradeRenew request that the window posts. Entering loads the window but shows it only
 * when asked. The bound handler sends a payment reply to a web page, shows a popup or shows a
 * toast, and it clears the pending PayCallBack in the last two cases.
 */
using BDFramework.ScreenView;
using BDFramework.Mgr;
using BDFramework.UI;
using LitJson;
using Scripts.Game;
using UnityEngine;
using ResourceMgr = BDFramework.ResourceMgr;

/// <summary>
/// 屏幕视图
/// </summary>
[ScreenView("ShengJiFenXiangKe", false)]
public class ScreenView_ShengJiFenXiangKe : IScreenView
{
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows((int)WindowsID.Window_ShengJiFenXiangKe);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        // With IsLoadPage false the window is loaded but stays hidden, and IsLoad stays false as
        // well.
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows((int)WindowsID.Window_ShengJiFenXiangKe);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int)WindowsID.Window_ShengJiFenXiangKe, true, UILayer.Bottom);
        }
        Debug.Log("进入  ShengJiFenXiangKe");
    }

    public void ScreenViewCodeBinding()
    {
        NetMessage.BlindCode("tg/SpreadGradeRenew", obj =>
        {
            ApiResult apiResult = (ApiResult) obj;
            // For ReturnCode -1 the reply data is parsed as a PayBean and its url is opened in
            // WebviewPage; PayCallBack stays set for later use.
            if (apiResult.ReturnCode == -1)
            {
                PayBean payBean = JsonMapper.ToObject<PayBean>(apiResult.ReturnData);
                UserData.instance.WebViewTitle = "升级充值";
                UserData.instance.WebViewUrl = payBean.url;
                CommonUtil.NextPage("WebviewPage");
            }
            else if (apiResult.ReturnCode == 2)
            {
                // The popup is not parented to any window. Child 0/1 holds the message text, and
                // both buttons under child 0/2 only destroy the popup.
                Transform transform_Popup = Object.Instantiate(BDFramework.ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "PopupWindow")).transform;
                transform_Popup.GetChild(0).GetChild(1).GetComponent<UnityEngine.UI.Text>().text = apiResult.ReturnMessage;
                transform_Popup.GetChild(0).GetChild(2).GetChild(1).GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    Object.Destroy(transform_Popup.gameObject);
                });
                transform_Popup.GetChild(0).GetChild(2).GetChild(0).GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    Object.Destroy(transform_Popup.gameObject);
                });
                BDFramework.Net.NetMessageProcessing.instance.PayCallBack = null;
            }
            else
            {
                BDFramework.Net.NetMessageProcessing.instance.PayCallBack = null;
                CommonUtil.Toast(apiResult.ReturnMessage);
            }
        }, false);
    }
}
