using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;

/// <summary>
/// 祈愿历史记录
/// </summary>
[ScreenView("XuYuanChaKanPage")]
public class ScreenView_XuYuanChaKanPage : IScreenView
{
    /// <summary>
    /// 页面内的数据自动绑定
    /// </summary>
    protected DataListenerService ddd = DataListenerServer.Create("NetData");
    public string Name { get; private set;}
    public bool IsLoad { get; private set;}
    public void BeginExit()
    {
        IsLoad = false;
        //关闭 卸载 ui 事件  , 如果有跳到其他二级界面在二级界面做  
        UIManager.instance.UnLoadWindows(WindowsID.UI_XUYUANCHAKANPAGE_PAGE);
        
    }

    public void BeginInit(bool IsLoadPage = true)
    {
        IsLoad = IsLoadPage;
        //预先加载ui
        UIManager.instance.LoadWindows(WindowsID.UI_XUYUANCHAKANPAGE_PAGE);
        //如果要打开 ui 
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(WindowsID.UI_XUYUANCHAKANPAGE_PAGE);
        }

        Debug.Log("进入  XuYuanChaKanPage");
    }

    /// <summary>
    /// 代码绑定
    /// </summary>
    public void ScreenViewCodeBinding()
    {
        // The prayer records are requested for the deity chosen in BlessTowerHelper.PleaseGodId when
        // the page opens; returning true marks the load as successful.
        NetMessage.ExpectedLoad("qft/GetPrayRecords", () => string.Format("PleaseGodId={0}", BlessTowerHelper.PleaseGodId),(api) =>
        {
            ApiResult data = (ApiResult) api;
            if (data.ReturnCode == 0)
            {
                QFTPrayRecord record = LitJson.JsonMapper.ToObject<QFTPrayRecord>(data.ReturnData);
                // The deity's earlier record is replaced, as the window reads the first one matching
                // the deity id.
                BlessTowerHelper.qFTPrayRecords.RemoveAll(n => n.PleaseGodId == record.PleaseGodId);
                BlessTowerHelper.qFTPrayRecords.Add(record);
                return true;
            }
            return false;
        });
    }
}
