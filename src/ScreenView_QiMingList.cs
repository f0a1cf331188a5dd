/*
 * Registers two network handlers for the Qiming list screen and loads the classify window when the
 * screen starts, unloading it when the screen exits. Handlers pass each ApiResult to the list
 * page's static instance, and a -1 buy result opens a payment web page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using BDFramework.UI;
using BDFramework.Mgr;
using BDFramework.ScreenView;
using LitJson;


[ScreenView("QiMingList")]
public class ScreenView_QiMingList : IScreenView
{
    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; private set; }

    public bool IsLoad { get; private set; }

    /// <summary>
    /// 关闭窗口
    /// </summary>
    public void BeginExit()
    {
        IsLoad = false;
        //卸载所有消息窗口
        UIManager.instance.UnLoadWindows(WindowsID.Window_QiMingClassify);
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        // IsLoad records whether this start also showed the window.
        IsLoad = IsLoadPage;
        //打开,此时的消息窗口的数组是全部的
        UIManager.instance.LoadWindows(WindowsID.Window_QiMingClassify);
        //如果是第一个界面，则加载，否在只打开数据不加载
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(WindowsID.Window_QiMingClassify,true, UILayer.Bottom);
        }
        Debug.Log("进入  QiMingList");
    }
    /// <summary>
    /// 界面绑定相应函数
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        // The reply goes to Window_QiMingList._thisPage, so that page must exist before the reply
        // arrives.
        NetMessage.BlindCode("qm/GetQiMing", (obj)=> {
            var data=(ApiResult)obj;
            Window_QiMingList._thisPage.QmGetQiMing(data);
        },false);

        
        NetMessage.BlindCode("qm/BuyQiMing", (obj) => {
            var data = (ApiResult)obj;
            switch (data.ReturnCode)
            {
                // A successful purchase reuses the GetQiMing display path.
                case 0:
                    Window_QiMingList._thisPage.QmGetQiMing(data);
                    break;
                case -1:
                    // ReturnData holds PayBean JSON, and the title and URL are stored before
                    // NextPage runs.
                    var payBean = JsonMapper.ToObject<PayBean>(data.ReturnData);
                    UserData.instance.WebViewTitle = "支付";
                    UserData.instance.WebViewUrl = payBean.url;
                    CommonUtil.NextPage("WebviewPage");
                    break;
                // Any other code shows ReturnMessage as a toast.
                default:
                    CommonUtil.Toast(data.ReturnMessage);
                    break;
            }
        }, false);

    }
}
