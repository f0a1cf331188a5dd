/*
 * Window 81, loaded from "Windows/DaShiShenHePage". Init tints the status and title bars with the
 * saved SkinColor preference, falling back to "e81123", and wires the back button to return to the
 * previous page. Destroy, Close and Update only defer to AWindow.
 */
using BDFramework.UI;
using BDFramework.Parse;
using BDFramework.ScreenView;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[UI(81, "Windows/DaShiShenHePage")]
public class Window_DaShiShenHePage : AWindow
{
    public Window_DaShiShenHePage(string path) : base(path)
    {
    }

    [TransformPath("StatusBar")] public RawImage StatusBar;
    [TransformPath("TitleBar")] public RawImage TitleBar;
    [TransformPath("TitleBar/back")] public UIMessageButton btn_back;
    

    public override void Init()
    {
        base.Init();
        
        //状态条、分割线
        Color color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = TitleBar.color = color;
        //事件
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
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
