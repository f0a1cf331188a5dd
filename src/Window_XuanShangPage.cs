/*
 * Shows the XuanShangPage first-level window, tinted with the saved skin color, with a back button
 * and a FaTieTiWen button that opens that page. Init publishes the instance through the static
 * _thisPage and requests the post list. ScreenView_XuanShangPage passes the xs/GetTieZiList reply
 * back to HandleTieZiList.
 */
using System;
using BDFramework.UI;
using LitJson;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

/// <summary>
/// 悬赏一级界面
/// </summary>
[UI((int) WindowsID.UI_XUANSHANGPAGE_PAGE, @"Windows/XuanShangPage")]
public class Window_XuanShangPage : AWindow
{
    #region  控件属性
    [TransformPath("StatusBar")]   public RawImage StatusBar;
    [TransformPath("TitleBar")]   public RawImage TitleBar;
    [TransformPath("TitleBar/back")]   public UIMessageButton btn_back;
    [TransformPath("FaTieTiWen")]   public UIMessageButton btn_FaTieTiWen;
    #endregion

    /// <summary>
    /// Sent in the Key field of the request; neither this nor pageIndex is changed in this class,
    /// so the request always asks for Page=0 with Key=10.
    /// </summary>
    private int pageCount = 10;
    private int pageIndex = 0;

    public static Window_XuanShangPage _thisPage;

    public  Window_XuanShangPage(string path) : base(path)
    {
        //xml 路径
    }

    public override void Init()
    {
        // Set before GetTieZiList posts, so the reply handler in ScreenView_XuanShangPage can
        // reach this window.
        _thisPage = this;
        base.Init();
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        btn_FaTieTiWen.AddClickEvent(() =>
        {
            CommonUtil.NextPage("FaTieTiWen");
        });
        GetTieZiList();
    }

    /// <summary>
    /// 获取帖子列表
    /// </summary>
    private void GetTieZiList()
    {
        HttpHelper.instance.RequestPost("xs/GetTieZiList", string.Format("UId={0}&Type={1}&Page={2}&Key={3}"
            , UserData.instance.UserId, 0, pageIndex, pageCount));
    }

    /// <summary>
    /// 处理帖子列表
    /// </summary>
    /// <param name="data"></param>
    public void HandleTieZiList(ApiResult data)
    {
        // Code 0 is accepted with no further work here; any other code shows ReturnMessage as a
        // toast.
        switch (data.ReturnCode)
        {
            case 0:
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    
    /// <summary>
    /// 在这里修改基类数据
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
    }
    
    /// <summary>
    /// 隐藏窗口时
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// UI 显示时,的刷新函数
    /// </summary>
    public override void Update()
    {
        base.Update();
    }
    
}
