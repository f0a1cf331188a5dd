/*
 * Window 72 is a menu. Init tints the status bar, the title bar and the top-up button's icon with
 * the saved skin color, falling back to hex e81123. It then wires the back, top-up, detail and
 * explanation buttons to page navigation. The explanation button first sets WebViewTitle and
 * WebViewUrl on UserData and only then opens "WebviewPage", so those values are in place when that
 * page is entered.
 */
using BDFramework.Mgr;
using BDFramework.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[UI(72, "Windows/WoDeYuanBao")]
public class Window_WoDeYuanBao : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("FunctionCentent/ChongZhi")]
    public UIMessageButton btn_ChongZhi;
    
    [TransformPath("FunctionCentent/MingXi")]
    public UIMessageButton btn_MingXi;
    
    [TransformPath("FunctionCentent/ShuoMing")]
    public UIMessageButton btn_ShuoMing;
    
    public Window_WoDeYuanBao(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();

        var _color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
        StatusBar.color = _color;
        TitleBar.color = _color;
        // Only the top-up button's "Image" child is tinted; the other buttons keep their own
        // colors.
        btn_ChongZhi.transform.Find("Image").GetComponent<RoundedRawImage>().color = _color;
        

        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        btn_ChongZhi.AddClickEvent((() =>
        {
            CommonUtil.NextPage("YuanBaoChongZhi");
        }));
        btn_MingXi.AddClickEvent((() =>
        {
            CommonUtil.NextPage("YuanBaoMingXi");
        }));
        btn_ShuoMing.AddClickEvent((() =>{
            // Both values are written before NextPage so the web view page finds them set on
            // entry.
            UserData.instance.WebViewTitle = "元宝说明";
            UserData.instance.WebViewUrl = "https://files.acme.example/Template/AppWeb/Help/jifen_shuoming/jifenInfo.html";
            CommonUtil.NextPage("WebviewPage");
        }));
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
