/*
 * Screen for the consultation order list. BeginInit loads Window_ZiXunOrderList and shows it on
 * the bottom layer only when IsLoadPage is true, BeginExit unloads it, and ScreenViewCodeBinding
 * routes "ds/PayOrders" replies to MasterHelper.ReceiveDsPayOrders.
 */
using BDFramework.Mgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using static Newtonsoft.Json.JsonConvert;

[ScreenView("ZiXunOrderList", false)]
public class ScreenView_ZiXunOrderList : IScreenView
{
    public string Name { get; private set; }
    public bool IsLoad { get; private set; }
    public void BeginExit()
    {
        IsLoad = false;
        ManagerBase<UIManager, UIAttribute>.instance.UnLoadWindows((int)WindowsID.Window_ZiXunOrderList);
    }
    public void BeginInit(bool IsLoadPage = true)
    {

        IsLoad = IsLoadPage;
        ManagerBase<UIManager, UIAttribute>.instance.LoadWindows((int)WindowsID.Window_ZiXunOrderList, true);
        if (IsLoadPage)
        {
            ManagerBase<UIManager, UIAttribute>.instance.ShowWindow((int)WindowsID.Window_ZiXunOrderList, true, UILayer.Bottom);
        }
        Debug.Log("进入  ZiXunOrderList");

    }
    /// <summary>
    /// Reply handling lives in MasterHelper, so this screen holds no order state itself.
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        //命理 获取订单
        NetMessage.BlindCode("ds/PayOrders", MasterHelper.ReceiveDsPayOrders, false);


    }
}
