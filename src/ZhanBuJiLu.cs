/*
 * Registers page 57 and its window. BeginInit loads the window and optionally shows it on the
 * bottom layer, and BeginExit unloads it. The window only tints its status and title bars with the
 * saved skin color and wires the back button to return to the previous page.
 */
using UnityEngine;
using UnityEngine.UI;
using static CommonUtil;
using BDFramework;
using BDFramework.Configure;
using BDFramework.UI;
using BDFramework.ScreenView;

[ScreenView("ZhanBuJiLu", false)]
public class ScreenView_ZhanBuJiLu : IScreenView
{
    //名称
    public string Name
    {
        get;
        private set;
    }
    //是否加载
    public bool IsLoad
    {
        get;
        private set;
    }
    //起始制定
    public void BeginExit()
    {
        IsLoad = false;
        UIManager.instance.UnLoadWindows(57);
    }
    //起始制定
    public void BeginInit(bool IsLoadPage = true)
    {
        // With IsLoadPage false the window is loaded but not shown.
        IsLoad = IsLoadPage;
        //UI管理器加载UI
        UIManager.instance.LoadWindows(57, true);
        //是否加载
        if (IsLoadPage)
            UIManager.instance.ShowWindow(57, true, UILayer.Bottom);
    }

    //防止屏蔽代码的方法
    public void ScreenViewCodeBinding()
    {
    }
}

/// <summary>
/// Id 57 here must stay equal to the id used by the screen view above.
/// </summary>
[UI(57, "Windows/ZhanBuJiLu")]
public class Window_ZhanBuJiLu : AWindow
{
	//0----------------绑定的工具---------------
	[TransformPath("StatusBar")]
	public RawImage StatusBar;
	[TransformPath("TitleBar")]
	public RawImage TitleBar;

	[TransformPath("TitleBar/back")]
	public UIMessageButton btn_back;
	

	//1--------------------构造方法-----------------------
	public Window_ZhanBuJiLu(string path) : base(path)
    {
    }

    //2---------------------具体方法-------------------------

    //初始化方法
    public override void Init()
    {
        base.Init();
		// The fixed hex value applies only when no SkinColor has been saved.
		StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
		TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
		btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
	}

    //销毁方法
    public override void Destroy()
    {
        base.Destroy();
    }

    //关闭方法
    public override void Close()
    {
        base.Close();
    }

    //每帧调用
    public override void Update()
    {
        base.Update();
    }
}
