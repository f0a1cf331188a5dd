/*
 * Registers the KeFuChatPage screen. It loads UI window 20, which is the id Window_KeFuChatPage
 * declares, and binds two server codes to that window. BeginInit and BeginExit set and clear
 * IsLoad as a pair. ScreenViewCodeBinding forwards each response through the static
 * Window_KeFuChatPage._thisPage, so that window's Init must have run before a bound response
 * arrives.
 */
using LitJson;
using BDFramework.ScreenView;
using UnityEngine;

[ScreenView("KeFuChatPage", false)]
public class ScreenView_KeFuChatPage : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; } = false;

    /// <summary>
    /// 退出
    /// </summary>
    public void BeginExit()
    {
        IsLoad = false;
        BDFramework.Mgr.ManagerBase<BDFramework.UI.UIManager, BDFramework.UI.UIAttribute>.instance.UnLoadWindows(20);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        //打开UI
        BDFramework.Mgr.ManagerBase<BDFramework.UI.UIManager, BDFramework.UI.UIAttribute>.instance.LoadWindows(20, true);
        // Window 20 is loaded on every call, but ShowWindow puts it on the bottom layer only when
        // IsLoadPage is true.
        if (IsLoadPage)
        {
            //打开UI
            BDFramework.Mgr.ManagerBase<BDFramework.UI.UIManager, BDFramework.UI.UIAttribute>.instance.ShowWindow(20, true,
                BDFramework.UI.UILayer.Bottom);
        }
        Debug.Log("进入  KeFuChatPage");
    }

    /// <summary>
    /// 界面协议绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        // The code names are built as GetMessage plus a suffix. GetMessage0 goes to the window's
        // GetMessage and GetMessage1 to GetTongZhi. Both parse ReturnData as a ChatRoomMessageKey.
        NetMessage.BlindCode(string.Format("GetMessage{0}", 0), (obj) =>
        {
            OperationResponse operationResponse = (OperationResponse)obj;
            Window_KeFuChatPage._thisPage.GetMessage(JsonMapper.ToObject<ChatRoomMessageKey>(operationResponse.ReturnData));
        }, false);
        NetMessage.BlindCode(string.Format("GetMessage{0}", 1), (obj) =>
        {
            OperationResponse operationResponse = (OperationResponse)obj;
            Window_KeFuChatPage._thisPage.GetTongZhi(JsonMapper.ToObject<ChatRoomMessageKey>(operationResponse.ReturnData));
        }, false);
    }
}
