/*
 * Form window 80 for an application whose accepted reply sets UserData.IsMaster. It collects a
 * real name, zodiac sign, messaging ID, city, payment-account name and number, three skills and
 * two descriptions, checks them in order and posts them to "ds/MasterApply". Init tints the bars
 * and wires the buttons. The zodiac label rebuilds an in-window picker dialog on each tap, and a
 * ChoosePlace popup fills the city label. The reply is read not here but by the binding that
 * ScreenView_DaShiRuZhuPage registers for the same route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BDFramework.UI;
using BDFramework.Parse;
using BDFramework.ScreenView;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[UI(80, "Windows/DaShiRuZhuPage")]
public class Window_DaShiRuZhuPage : AWindow
{
    public Window_DaShiRuZhuPage(string path) : base(path)
    {
    }

    [TransformPath("StatusBar")] public RawImage StatusBar;
    [TransformPath("TitleBar")] public RawImage TitleBar;
    [TransformPath("TitleBar/back")] public UIMessageButton btn_back;
    [TransformPath("ScrollView/Viewport/Content/name")] public InputField input_name;
    [TransformPath("ScrollView/Viewport/Content/shengxiao")] public Text text_shengxiao;
    [TransformPath("ScrollView/Viewport/Content/wx")] public InputField input_wx;
    [TransformPath("ScrollView/Viewport/Content/city")] public Text text_city;
    [TransformPath("ScrollView/Viewport/Content/aliname")] public InputField input_aliname;
    [TransformPath("ScrollView/Viewport/Content/alinum")] public InputField input_alinum;
    [TransformPath("ScrollView/Viewport/Content/jineng")] public GridLayoutGroup grid_jineng;
    [TransformPath("ScrollView/Viewport/Content/techang")] public InputField input_techang;
    [TransformPath("ScrollView/Viewport/Content/xiangxi")] public InputField input_xiangxi;
    [TransformPath("ScrollView/Viewport/Content/tongyi")] public Toggle toggle_tongyi;
    [TransformPath("ScrollView/Viewport/Content/tiaokuan")] public Text text_tiaokuan;
    [TransformPath("Commit")] public UIMessageButton btn_Commit;
    
    [TransformPath("ShengXiaoDialog")] public RawImage ShengXiaoDialog;
    [TransformPath("ShengXiaoDialog/Title")] public RawImage ShengXiaoTitle;
    [TransformPath("ShengXiaoDialog/ShengXiao")] public RawImage ShengXiaoContent;
    /// <summary>
    /// Template toggle that ClickShengXiao clones once per sign. It sits outside ShengXiaoContent,
    /// so the clearing loop never destroys it.
    /// </summary>
    [TransformPath("ShengXiaoDialog/SXItem")]public Toggle ShengXiaoItem;
    [TransformPath("ShengXiaoDialog/Operation/Cancel")] public UIMessageButton ShengXiaoCancel;
    [TransformPath("ShengXiaoDialog/Operation/Sure")] public UIMessageButton ShengXiaoSure;
    
    public override void Init()
    {
        base.Init();
        //状态条、分割线
        Color color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        // The colour read just above comes from the SkinColor preference, or "e81123" when none is
        // saved. It is shared by both bars, the dialog title, the Sure label and the commit
        // button.
        StatusBar.color = TitleBar.color  = ShengXiaoTitle.color = ShengXiaoSure.GetComponent<Text>().color =
            btn_Commit.GetComponent<RawImage>().color = color;
        //事件
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        // The zodiac and city labels are not buttons themselves. A UIMessageButton on each opens
        // its picker.
        text_shengxiao.GetComponent<UIMessageButton>().AddClickEvent(ClickShengXiao, null);
        text_city.GetComponent<UIMessageButton>().AddClickEvent(ClickCity, null);
        btn_Commit.AddClickEvent(ClickCommit, null);
    }

    private void ClickShengXiao(object _Message)
    {
        ShengXiaoDialog.gameObject.SetActive(true);
        string[] shengXiaoList = {"鼠","牛","虎","兔","龙","蛇","马","羊","猴","鸡","狗","猪" };
        // Object.Destroy is deferred to the end of the frame, so childCount stays fixed during
        // this loop. Each old toggle is removed, and only the twelve new ones remain for the Sure
        // handler.
        for (int i = 0; i < ShengXiaoContent.transform.childCount; i++)
        {
            UnityEngine.Object.Destroy(ShengXiaoContent.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < shengXiaoList.Length; i++)
        {
            Toggle t = UnityEngine.Object.Instantiate(ShengXiaoItem);
            t.gameObject.SetActive(true);
            t.transform.SetParent(ShengXiaoContent.transform, false);
            t.transform.Find("Label").GetComponent<Text>().text = shengXiaoList[i];
        }
        
        // Handlers are cleared before adding, so reopening the dialog does not stack one more
        // close or select action per open.
        ShengXiaoCancel.RemoveClickEvents();
        ShengXiaoCancel.AddClickEvent(() =>
        {
            ShengXiaoDialog.gameObject.SetActive(false);
        });
        
        ShengXiaoSure.RemoveClickEvents();
        ShengXiaoSure.AddClickEvent(() =>
        {
            // Child i was cloned for shengXiaoList[i], so its index maps a toggle back to its
            // sign. If several toggles are on, the last one in order wins. If none is on, the
            // label keeps its text.
            for (int i = 0; i < ShengXiaoContent.transform.childCount; i++)
            {
                if (ShengXiaoContent.transform.GetChild(i).GetComponent<Toggle>().isOn)
                {
                    text_shengxiao.text = shengXiaoList[i];
                }
            }
            ShengXiaoDialog.gameObject.SetActive(false);
        });
    }

    private void ClickCity(object _Message)
    {
        ChoosePlace chooseArea = new ChoosePlace();
        chooseArea.Init(Transform);
        // A new ChoosePlace is built under this window on every tap. When it invokes
        // GainDataAction, the label becomes country, province, city and county joined with no
        // separator; parts A, B, C and D give "ABCD".
        chooseArea.GainDataAction = () =>
        {
            text_city.text = chooseArea.chooseCountry + chooseArea.chooseProvince + chooseArea.chooseCity +
                             chooseArea.chooseCounties;
        };
    }

    /// <summary>
    /// Checks follow the form's order and stop at the first failure with a toast naming that field.
    /// Nothing is posted unless every check passes.
    /// </summary>
    private void ClickCommit(object _Message)
    {
        if(string.IsNullOrEmpty(input_name.text))
        {
            CommonUtil.Toast("请输入真实姓名"); return;
        }
        // The zodiac and city labels count as unset while their text still equals the prompt
        // string.
        if(text_shengxiao.text == "请选择生肖")
        {
            CommonUtil.Toast("请选择生肖"); return;
        }
        if (string.IsNullOrEmpty(input_wx.text))
        {
            CommonUtil.Toast("请输入微信号"); return;
        }
        if(text_city.text == "请选择所在城市")
        {
            CommonUtil.Toast("请选择所在城市"); return;
        }
        if (string.IsNullOrEmpty(input_aliname.text))
        {
            CommonUtil.Toast("请输入支付宝姓名"); return;
        }
        if (string.IsNullOrEmpty(input_alinum.text))
        {
            CommonUtil.Toast("请输入支付宝账号"); return;
        }
        // Each skill cell is a Toggle whose second child holds its label. The names of the cells
        // that are on are gathered in grid order.
        List<string> jinenglist = new List<string>();
        for (int i = 0; i < grid_jineng.transform.childCount; i++)
        {
            if (grid_jineng.transform.GetChild(i).GetComponent<Toggle>().isOn)
            {
                jinenglist.Add(grid_jineng.transform.GetChild(i).GetChild(1).GetComponent<Text>().text);
            }
        }
        // Exactly three are required, so two or four selections both fail. The three names are
        // later sent comma-joined, for example "A,B,C".
        if (jinenglist.Count != 3)
        {
            CommonUtil.Toast("请选择三个擅长技能"); return;
        }
        if (string.IsNullOrEmpty(input_techang.text))
        {
            CommonUtil.Toast("请输入特长介绍"); return;
        }
        if (string.IsNullOrEmpty(input_xiangxi.text))
        {
            CommonUtil.Toast("请输入详细介绍"); return;
        }
        // The limit counts string Length in UTF-16 code units: 200 passes and 201 fails.
        if (input_xiangxi.text.Length > 200)
        {
            CommonUtil.Toast("最多输入200个字"); return;
        }
        // Each value is percent-encoded before it is joined into the form body, so an '&' or '='
        // stays inside its own field. The reply is handled by the "ds/MasterApply" binding in
        // ScreenView_DaShiRuZhuPage.
        MonoSingleton<HttpHelper>.instance.RequestPost("ds/MasterApply", string.Format("UId={0}&Mz={1}&Sx={2}&Wx={3}&City={4}&ZfbMz={5}&Zfb={6}&Skill={7}&Tc={8}&Xxjs={9}",
            UserData.instance.UserId, Uri.EscapeDataString(input_name.text), Uri.EscapeDataString(text_shengxiao.text), Uri.EscapeDataString(input_wx.text), Uri.EscapeDataString(text_city.text), Uri.EscapeDataString(input_aliname.text), Uri.EscapeDataString(input_alinum.text),
            Uri.EscapeDataString(string.Join(",",jinenglist)), Uri.EscapeDataString(input_techang.text), Uri.EscapeDataString(input_xiangxi.text)), null);
    }

    /// <summary>
    /// Destroy, Close and Update add nothing beyond AWindow's behaviour.
    /// </summary>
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
