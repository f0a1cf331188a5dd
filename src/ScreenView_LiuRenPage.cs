/*
 * Registers a screen view named "LiuRenPage" that loads window 58 and can show it on the bottom UI
 * layer, and defines that window. The window tints its status and title bars from the stored skin
 * colour and titles itself with the user's current divination type. Its three tab buttons slide an
 * indicator line and a function panel sideways together. Exiting the view unloads window 58 again.
 */
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.Asset;
using BDFramework.Mgr;
using DG.Tweening;
using BDFramework.Mgr;
/// <summary>
/// 脚本由 --工具自动生成-- 请不要手动修改
/// </summary>
[global::BDFramework.ScreenView.ScreenView("LiuRenPage",false)]
public class ScreenView_LiuRenPage : BDFramework.ScreenView.IScreenView
{

    /// <summary>
    /// 名字获取
    /// </summary>
    public string Name
    {
        get;
        private set;
    }
    /// <summary>
    /// 是否有效
    /// </summary>
    public bool IsLoad
    {
        get;
        private set;
    }
    /// <summary>
    /// 开始退出
    /// </summary>
    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(58);
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        // IsLoadPage both records whether the page is live and decides whether the window is
        // shown. The window is loaded either way, so it can exist while hidden.
        IsLoad = IsLoadPage;
        UIManager.instance.LoadWindows(58, true);
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow(58, true, UILayer.Bottom);
        }
    }

    public void ScreenViewCodeBinding()
    {
    }
}
[global::BDFramework.UI.UI(58,"Windows/LiuRenPage")]
public class Window_LiuRenPage : AWindow 
{
    public Window_LiuRenPage(string path) : base(path) {}
    [global::BDFramework.UI.TransformPath("StatusBar")]
    public RawImage StatusBar;
    [global::BDFramework.UI.TransformPath("TitleBar")]
    public RawImage TitleBar;
    [global::BDFramework.UI.TransformPath("TitleBar/title")]
    public Text text_title;
    [global::BDFramework.UI.TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [global::BDFramework.UI.TransformPath("ShiJianQiKe")]
    public UIMessageButton ShiJianQiKe;
    [global::BDFramework.UI.TransformPath("GanZhiQiKe")]
    public UIMessageButton GanZhiQiKe;
    [global::BDFramework.UI.TransformPath("LiuRen720")]
    public UIMessageButton LiuRen720;
    [global::BDFramework.UI.TransformPath("Line")]
    public Transform Line;
    [global::BDFramework.UI.TransformPath("Founction")]
    public Transform Founction;
    /// <summary>
    /// UI初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        // The hex colour comes from the "SkinColor" preference, falling back to "e81123" when none
        // is saved. Both bars read it the same way, so they always match.
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

        //-------Button-------
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        text_title.text = "您现在占卜的是：" + UserData.instance.ZhanBuType;
        ShiJianQiKe.AddClickEvent(() =>
        {
            // Each tab moves the line and the panel in opposite directions over 0.3 s. This tab
            // puts the line at -220 and the panel at 720; the middle tab centres both at 0; the
            // last tab puts them at 220 and -720.
            Line.DOLocalMoveX(-220,0.3f);
            Founction.DOLocalMoveX(720,0.3f);
        });
        GanZhiQiKe.AddClickEvent(() =>
        {
            Line.DOLocalMoveX(0, 0.3f);
            Founction.DOLocalMoveX(0, 0.3f);
        });
        LiuRen720.AddClickEvent(() => {

            Line.DOLocalMoveX(220, 0.3f);
            Founction.DOLocalMoveX(-720, 0.3f);
        });
    }

    /// <summary>
    /// UI销毁
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
    }
    //面板UI的时间<逻辑关闭后触发>
    public override void Close()
    {
        base.Close();
    }

    public override void Update()
    {
        base.Update();
    }
}
