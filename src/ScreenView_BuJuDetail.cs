/*
 * Pairs a screen view with the window it opens. BeginInit loads the window and shows it on the
 * bottom layer only when asked, and BeginExit unloads it. The window's Init tints the status and
 * title bars with the saved skin color and wires the back button. It then fills its texts from two
 * NativeData lookups keyed by UserData's FengShuiType and BuJuType, and hides icon3 when the first
 * problem text is empty.
 */
using System.Collections.Generic;
using System.Linq;
using BDFramework.ScreenView;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面类
/// </summary>
[ScreenView("BuJuDetail", false)]
public class ScreenView_BuJuDetail : IScreenView
{
    /// <summary>
    /// 界面名
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 是否加载UI
    /// </summary>
    public bool IsLoad { get; private set; }

    /// <summary>
    /// 退出函数
    /// </summary>
    public void BeginExit()
    {
        IsLoad = false;

        UIManager.instance.UnLoadWindows((int) WindowsID.Window_BuJuDetail);
    }

    /// <summary>
    /// 进入Page
    /// </summary>
    public void BeginInit(bool IsLoadPage = true)
    {
        // IsLoad mirrors the flag, so a page initialised with false is still loaded but reports
        // IsLoad as false and is never shown.
        IsLoad = IsLoadPage;

        //1 加载
        UIManager.instance.LoadWindows((int) WindowsID.Window_BuJuDetail, true);

        //2 显示
        if (IsLoadPage)
        {
            UIManager.instance.ShowWindow((int) WindowsID.Window_BuJuDetail, true, UILayer.Bottom);
        }
    }

    /// <summary>
    /// 由代码自动生成
    /// </summary>
    public void ScreenViewCodeBinding()
    {
    }
}

[UI((int)WindowsID.Window_BuJuDetail, "Windows/BuJuDetail")]
public class Window_BuJuDetail: AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("ScrollView/Viewport/Content/icon1/Text1")]
    public Text Text1;
    [TransformPath("ScrollView/Viewport/Content/FenXi")]
    public Text FenXi;

    [TransformPath("ScrollView/Viewport/Content/icon2/Text2")]
    public Text Text2;
    [TransformPath("ScrollView/Viewport/Content/DingWei")]
    public Text DingWei;

    [TransformPath("ScrollView/Viewport/Content/icon3")]
    public RawImage icon3;
    [TransformPath("ScrollView/Viewport/Content/WenTi")]
    public Text WenTi;

    public Window_BuJuDetail(string path) : base(path)
    {
    }
    public override void Init()
    {
        base.Init();

        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });

        // The lookup string is split on '*': part 0 fills Text1 and part 1 fills FenXi, so it must
        // contain at least one '*' or indexing temp[1] is out of range.
        string[] temp = NativeData.getBzfs_js(UserData.instance.FengShuiType, UserData.instance.BuJuType).Split('*');

        Dictionary<string, string> Dw_Wt = NativeData.getBzfs_Dw_Wt(UserData.instance.BuJuType);

        Text1.text = temp[0];
        FenXi.text = temp[1];

        Text2.text = UserData.instance.BuJuType + "风水定位";
        // Only the dictionary's first entry is used, its key as the location text and its value as
        // the problem text; First() throws if the dictionary is empty.
        DingWei.text = Dw_Wt.Keys.First();
        WenTi.text = Dw_Wt.Values.First();

        if (string.IsNullOrEmpty(Dw_Wt.Values.First()))
        {
            icon3.gameObject.SetActive(false);
        }
    }


    public override void Destroy()
    {
        base.Destroy();
    }

    public override void Close()
    {
        base.Close();
    }

    public override void Update()
    {
        base.Update();
    }
}
