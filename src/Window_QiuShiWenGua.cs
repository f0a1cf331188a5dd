using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 求事问卦: the user writes what the divination is about (UserData.ZhanBuType, the casting pages'
/// title) and goes on to the method the main page chose (UserData.WsqgType).
/// </summary>
[UI(51, "Windows/QiuShiWenGua")]
public class Window_QiuShiWenGua : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    //占卜事项
    [TransformPath("ShiXiang")]
    public InputField input_ShiXiang;
    //开始起卦
    [TransformPath("QiGua")]
    public UIMessageButton btn_QiGua;

    /// <summary>The page of each WsqgType: 0 六爻, 1 梅花, 2 六壬, 3 奇门.</summary>
    private string[] pages = { "LiuYaoPage", "MeiHuaYiShu", "LiuRenPage", "QiMenDunJia" };

    public Window_QiuShiWenGua(string path) : base(path)
    {
    }

    public override void Init()
    {
        base.Init();
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        btn_QiGua.AddClickEvent(() =>
        {
            if (input_ShiXiang.text.Trim() == "")
            {
                CommonUtil.Toast("请输入占卜事项");
                return;
            }
            UserData.instance.ZhanBuType = input_ShiXiang.text.Trim();
            CommonUtil.NextPage(pages[UserData.instance.WsqgType]);
        });
    }
}
