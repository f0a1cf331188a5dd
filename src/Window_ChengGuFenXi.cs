/*
 * Collects a gender and a birth time, posts them to jc/GetIsBuyChengGu and passes the reply to
 * Window_ChengGuDetail. ChuShengRiQiClick fills the date fields from a ChooseGongNongLi picker,
 * converting a lunar pick to a Gregorian date. KaiShiCeSuanClick reads the gender toggles and
 * starts the request through BeginNavToLoadApi. A ReturnCode 0 reply is stored with
 * NetMessage.AddDataManager for the detail window. Code 1 opens a VipDialog whose buy button posts
 * jc/UserBuyChengGu. That purchase reply returns through the screen view's binding into
 * HandleUserBuyChengGu via _thisPage.
 */
using System;
using System.Collections.Generic;
using Assets.Extends.UI;
using BDFramework;
using BDFramework.Core.Tools;
using BDFramework.ResourceMgr;
using BDFramework.ScreenView;
using BDFramework.UI;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

[UI((int)WindowsID.ChengGuFenXi, "Windows/ChengGuFenXi")]
public class Window_ChengGuFenXi : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage   StatusBar;
    [TransformPath("TitleBar")]
    public RawImage   TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    
    [TransformPath("Info/gender")] 
    public ToggleGroup toggle_XingBie;
    
    [TransformPath("Info/brithday")] 
    public UIMessageButton text_ChuShengRiQi;
    
    [TransformPath("CeSuan")] 
    public UIMessageButton btn_KaiShiCeSuan;


    /// <summary>
    /// 1 man, 2 woman; man until a toggle says otherwise, as the naming form defaults it, since the
    /// verdict table has no row for 0.
    /// </summary>
    private int XING_BIE { get; set; } = 1;
    
    /// <summary>
    /// Year, month, day, hour and minute of the chosen time, Gregorian after any pick; all stay 0
    /// until the picker callback runs, and 0 is what gets posted then.
    /// </summary>
    private int CHU_SHENG_NIAN { get; set; }
    
    private int CHU_SHENG_YUE { get; set; }
    
    private int CHU_SHENG_RI { get; set; }
    
    private int CHU_SHENG_SHI { get; set; }
    
    private int CHU_SHENG_FEN { get; set; }
    
    /// <summary>
    /// Posted as srlx: 1 after a Gregorian pick, 2 after a lunar pick, 0 before any pick.
    /// </summary>
    private int SHENG_RI_LEI_XING { get; set; }
    
    /// <summary>
    /// Posted as isrun; only a lunar pick can set it true.
    /// </summary>
    private bool SHI_FOU_RUN_YUE { get; set; }

    /// <summary>
    /// Set in Init so the jc/UserBuyChengGu binding in ScreenView_ChengGuFenXi can reach this
    /// window; a later Init replaces it.
    /// </summary>
    public static Window_ChengGuFenXi _thisPage;

    public Window_ChengGuFenXi(string path) : base(path)
    {
    }

    public override void Init()
    {
        _thisPage = this;
        base.Init();
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        text_ChuShengRiQi.AddClickEvent(ChuShengRiQiClick, null);
        btn_KaiShiCeSuan.AddClickEvent(KaiShiCeSuanClick, null);
    }

    /// <summary>
    /// 出生时间选择点击
    /// </summary>
    /// <param name="_Message"></param>
    private void ChuShengRiQiClick(object _Message)
    {
        ChooseGongNongLi chooseGongNongLi = new ChooseGongNongLi();
        chooseGongNongLi.GainDataAction = () =>
        {
            if (chooseGongNongLi.SelectedRiLi == "农历")    //选择了农历
            {
                //转农历为公历
                GongNongLiZhuanHuan gongNongLiZhuanHuan = new GongNongLiZhuanHuan(
                    int.Parse(chooseGongNongLi.nSelectedYear), chooseGongNongLi.nSelectedMonth2,
                    chooseGongNongLi.nSelectedDay2, chooseGongNongLi.isRunYue);
                // The posted date is the converted Gregorian one, while the label below shows the
                // lunar selection as picked. The conversion uses nSelectedMonth2 and
                // nSelectedDay2, while the label uses nSelectedMonth and nSelectedDay.
                DateTime gongliDate = gongNongLiZhuanHuan.Date;
                
                CHU_SHENG_NIAN = gongliDate.Year;
                CHU_SHENG_YUE = gongliDate.Month;
                CHU_SHENG_RI = gongliDate.Day;
                // Drops the last character of nSelectedHour before parsing, so a three-character
                // value keeps its first two; a one-character value leaves an empty string and
                // int.Parse throws.
                CHU_SHENG_SHI = int.Parse(chooseGongNongLi.nSelectedHour.Substring(0,chooseGongNongLi.nSelectedHour.Length-1));
                CHU_SHENG_FEN = int.Parse(chooseGongNongLi.nSelectedMinute);
                SHENG_RI_LEI_XING = 2;
                SHI_FOU_RUN_YUE = chooseGongNongLi.isRunYue;

                text_ChuShengRiQi.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                text_ChuShengRiQi.GetComponent<Text>().text =
                    chooseGongNongLi.nSelectedYear+"年"+chooseGongNongLi.nSelectedMonth+"月"+
                    chooseGongNongLi.nSelectedDay+chooseGongNongLi.nSelectedHour+"时"+chooseGongNongLi.nSelectedMinute+"分";
            }
            else
            {
                // Each Gregorian field goes through int.Parse, so a non-numeric selection throws
                // inside the callback.
                CHU_SHENG_NIAN = int.Parse(chooseGongNongLi.gSelectedYear);
                CHU_SHENG_YUE = int.Parse(chooseGongNongLi.gSelectedMonth);
                CHU_SHENG_RI = int.Parse(chooseGongNongLi.gSelectedDay);
                CHU_SHENG_SHI = int.Parse(chooseGongNongLi.gSelectedHour);
                CHU_SHENG_FEN = int.Parse(chooseGongNongLi.gSelectedMinute);
                SHENG_RI_LEI_XING = 1;
                SHI_FOU_RUN_YUE = false;
                text_ChuShengRiQi.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                text_ChuShengRiQi.GetComponent<Text>().text =
                    chooseGongNongLi.gSelectedYear+"年"+chooseGongNongLi.gSelectedMonth+"月"+
                    chooseGongNongLi.gSelectedDay+"日"+chooseGongNongLi.gSelectedHour+"时"+chooseGongNongLi.gSelectedMinute+"分";
            }
            
        };
        // The callback is assigned before Init is called here, and it reads the picker's fields
        // only when it runs.
        chooseGongNongLi.Init(this.Transform);
    }
    
    /// <summary>
    /// 开始测算
    /// </summary>
    /// <param name="_Message"></param>
    private void KaiShiCeSuanClick(object _Message)
    {
        // The gender stays as it was when no toggle is active, and it is man if none was ever
        // chosen.
        foreach (Toggle toggle in toggle_XingBie.GetComponent<ToggleGroup>().ActiveToggles())
        {
            // Only the first toggle that is on counts, because of the break below; a name other
            // than man or woman leaves XING_BIE unchanged.
            if (toggle.isOn)
            {
                switch (toggle.name)
                {
                    case "man":
                        XING_BIE = 1;
                        break;
                    case "woman":
                        XING_BIE = 2;
                        break;
                }
                break;
            }
        }

        //请求接口
        ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("ChengGuDetail", () =>
        {
            // Example with Uid 7 and a Gregorian pick of 1990-05-12 08:30:
            // Uid=7&year=1990&month=5&day=12&hour=8&minute=30&second=0&srlx=1&isrun=False. The
            // values are joined with & without encoding, and string.Format writes the bool as
            // False or True.
            List<string> data = new List<string>
            {
                string.Format("Uid={0}", UserData.instance.UserId),
                string.Format("year={0}", CHU_SHENG_NIAN),
                string.Format("month={0}", CHU_SHENG_YUE),
                string.Format("day={0}", CHU_SHENG_RI),
                string.Format("hour={0}", CHU_SHENG_SHI),
                string.Format("minute={0}", CHU_SHENG_FEN),
                string.Format("second={0}", 0),
                string.Format("srlx={0}", SHENG_RI_LEI_XING),
                string.Format("isrun={0}", SHI_FOU_RUN_YUE)
            };
            MonoSingleton<HttpHelper>.instance.RequestPost("jc/GetIsBuyChengGu", string.Join("&", data), null);
        }, (result) =>
        {
            ApiResult data = (ApiResult)result;
            // Returns 0 only for ReturnCode 0; code 1 and every other code return 1 to
            // BeginNavToLoadApi.
            switch (data.ReturnCode)
            {
                case 0:
                    ChengGuWebResult data1 = JsonMapper.ToObject<ChengGuWebResult>(data.ReturnData);
                    // Both values are set from this form, overwriting any parsed ones; the detail
                    // window passes XB to GetChengGuDuanYu and keeps GLSJ.
                    data1.XB = XING_BIE;
                    data1.GLSJ = new DateTimeEntity()
                    {
                        Year = CHU_SHENG_NIAN, Month = CHU_SHENG_YUE, Day = CHU_SHENG_RI, Hour = CHU_SHENG_SHI,
                        Minute = CHU_SHENG_FEN, Second = 0
                    };
                    NetMessage.AddDataManager("jc/GetIsBuyChengGu",data1);
                    return 0;
                case 1:
                    GameObject vipDialog = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon" , "VipDialog"));
                    // Parented with worldPositionStays false, so the dialog keeps the prefab's
                    // local layout under this window.
                    vipDialog.transform.SetParent(this.Transform,false);
                    vipDialog.transform.Find("BG/Content").GetComponent<Text>().text = data.ReturnMessage;
                    vipDialog.transform.Find("BG/Function/YuanBao").GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        // Buying posts the purchase and closes the dialog. The member-order button
                        // navigates away without destroying it, and a click on the dialog root
                        // only closes it.
                        this.UserBuyChengGu();
                        GameObject.Destroy(vipDialog);
                    });
                    vipDialog.transform.Find("BG/Function/HuiYuan").GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        // 会员下单入口
                        CommonUtil.NextPage("HuiYuanOrder");
                    });
                    vipDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        GameObject.Destroy(vipDialog);
                    });
                    return 1;
                default:
                    CommonUtil.Toast(data.ReturnMessage);
                    return 1;
            }
        });
         
          
          
    }
    
    
    /// <summary>
    /// 购买成固
    /// </summary>
    private void UserBuyChengGu()
    {
        // sbType is 1 on Android and 2 on every other platform, and zfType is always 0; the reply
        // arrives later through the jc/UserBuyChengGu binding.
        int sbType = Application.platform == RuntimePlatform.Android ? 1 : 2;
        MonoSingleton<HttpHelper>.instance.RequestPost("jc/UserBuyChengGu", string.Format("Uid={0}&zfType={1}&sbType={2}",
            UserData.instance.UserId,
            0, sbType), null);
    }


    public void HandleUserBuyChengGu(ApiResult data)
    { 
        switch (data.ReturnCode)
        { 
            case 0:
                CommonUtil.Toast(data.ReturnMessage);
                // On success ReturnData must be an integer string or int.Parse throws; the message
                // is toasted in both branches.
                UserData.instance.Yuanbao = int.Parse(data.ReturnData);
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    /// <summary>
    /// Destroy, Close and Update only forward to the base class.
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
