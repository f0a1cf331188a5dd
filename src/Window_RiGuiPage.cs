/*
 * Window that lists seven sundial topics, each opening its own web page in WebviewPage, with a
 * pointer turned to the current time of day. Init tints the bars with the saved skin colour, binds
 * the back button and the seven topic buttons, and then starts a DOTween rotation of the pointer.
 */
using System;
using BDFramework;
using BDFramework.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[UI((int)WindowsID.Window_RiGuiPage, "Windows/RiGuiPage")]
public class Window_RiGuiPage : AWindow
{
    #region TransformPath

    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    
    [TransformPath("ScrollView/Viewport/Content/ZhiZhen")]
    public Transform ZhiZhen;
    
    [TransformPath("ScrollView/Viewport/Content/rigui1")]
    public UIMessageButton rigui1;
    
    [TransformPath("ScrollView/Viewport/Content/rigui2")]
    public UIMessageButton rigui2;
    
    [TransformPath("ScrollView/Viewport/Content/rigui3")]
    public UIMessageButton rigui3;
    
    [TransformPath("ScrollView/Viewport/Content/rigui4")]
    public UIMessageButton rigui4;
    
    [TransformPath("ScrollView/Viewport/Content/rigui5")]
    public UIMessageButton rigui5;
    
    [TransformPath("ScrollView/Viewport/Content/rigui6")]
    public UIMessageButton rigui6;
    
    [TransformPath("ScrollView/Viewport/Content/rigui7")]
    public UIMessageButton rigui7;
    #endregion

    public Window_RiGuiPage(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();
        // SkinColor is read from PlayerPrefs as a hex string; a default is used when nothing has
        // been saved.
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        
        // Each button passes its index, 1 to 7, as the click message, and ClickRiGuiQuestion casts
        // it back to int to pick the page.
        rigui1.AddClickEvent(ClickRiGuiQuestion,1);
        rigui2.AddClickEvent(ClickRiGuiQuestion,2);
        rigui3.AddClickEvent(ClickRiGuiQuestion,3);
        rigui4.AddClickEvent(ClickRiGuiQuestion,4);
        rigui5.AddClickEvent(ClickRiGuiQuestion,5);
        rigui6.AddClickEvent(ClickRiGuiQuestion,6);
        rigui7.AddClickEvent(ClickRiGuiQuestion,7);
        
        // Minutes since midnight times 0.25 degrees gives one full turn per day. The cast
        // truncates, and the sign flips the turn to clockwise on screen. At 14:30: 870 × 0.25 =
        // 217.5, truncated to 217, giving -217 degrees.
        int time = (int)((DateTime.Now.Hour * 60 + DateTime.Now.Minute) * 0.25) * -1;
        // The duration is 0.2 s per hour, so 14:30 animates over 2.8 s and any time before 1:00
        // has zero duration. FastBeyond360 lets the turn pass a full circle instead of taking the
        // shortest path.
        float dt=0.2f *DateTime.Now.Hour;
        ZhiZhen.transform.DOLocalRotate(new Vector3(0, 0, time), dt, RotateMode.FastBeyond360);
    }

    private void ClickRiGuiQuestion(object _Message)
    {
        // A message outside 1 to 7 matches no case and leaves the earlier WebViewUrl in place, yet
        // the title is still set and the page still opens.
        switch ((int)_Message)
        {
            case 1:
                UserData.instance.WebViewUrl = "https://content.example/rigui/rigui01.html";
                break;
            case 2:
                UserData.instance.WebViewUrl = "https://content.example/rigui/rigui02.html";
                break;
            case 3:
                UserData.instance.WebViewUrl = "https://content.example/rigui/rigui03.html";
                break;
            case 4:
                UserData.instance.WebViewUrl = "https://content.example/rigui/rigui04.html";
                break;
            case 5:
                UserData.instance.WebViewUrl = "https://content.example/rigui/rigui05.html";
                break;
            case 6:
                UserData.instance.WebViewUrl = "https://content.example/rigui/rigui06.html";
                break;
            case 7:
                UserData.instance.WebViewUrl = "https://content.example/rigui/rigui07.html";
                break;
        }
        UserData.instance.WebViewTitle = "日晷";

        CommonUtil.NextPage("WebviewPage");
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
