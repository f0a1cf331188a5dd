/*
 * Collects a place and a birth date for each of the NanFang and NvFang sides, then requests the
 * combined result once the user is allowed to. The four label buttons open pickers; each pick
 * writes the private properties and replaces the label text. The start button checks the labels
 * and posts "bz/GetIsBuyBaZiHeHun". ScreenView_BaZiHeHun routes that response to
 * HandleGetIsBuyBaZiHeHun through the static _thisPage. Code 0 navigates to "HeHunResult" and
 * sends the stored values. Code 1 offers a purchase, whose response returns through
 * HandleUserBuyBaZiHeHun.
 */
using SuperScrollView;

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using BDFramework.Mgr;
using BDFramework.ResourceMgr;
using BDFramework.UI;
using BDFramework.ScreenView;

/// <summary>
/// 界面
/// </summary>
[UI(38, "Windows/BaZiHeHun")]
public class Window_BaZiHeHun : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    /// <summary>
    /// The four label buttons also act as displays. Their Text starts as the string
    /// KaiShiCeSuanClick compares against, and a picker callback replaces it.
    /// </summary>
    [TransformPath("NanFang/place")]
    public UIMessageButton NanFang_place;

    [TransformPath("NanFang/brithday")]
    public UIMessageButton NanFang_brithday;

    [TransformPath("NvFang/place")]
    public UIMessageButton NvFang_place;

    [TransformPath("NvFang/brithday")]
    public UIMessageButton NvFang_brithday;

    [TransformPath("CeSuan")]
    private UIMessageButton btn_KaiShiCeSuan;

    /// <summary>
    /// Set in Init. ScreenView_BaZiHeHun's response callbacks reach this window only through this
    /// field, so it always refers to the most recently initialized instance.
    /// </summary>
    public static Window_BaZiHeHun _thisPage;

    /// <summary>
    /// 男方生日类型
    /// </summary>
    private int NAN_SHENG_RI_LEI_XING { get; set; }

    /// <summary>
    /// 男方出生日期
    /// </summary>
    private DateTimeEntity NAN_CHU_SHENG_RI_QI { get; set; }

    /// <summary>
    /// 男方是否闰月
    /// </summary>
    private bool NAN_SHI_FOU_RUN_YUE { get; set; }

    /// <summary>
    /// 男方坐标经度
    /// </summary>
    private double NAN_ZUO_BIAO_JING_DU { get; set; }

    /// <summary>
    /// 女方生日类型
    /// </summary>
    private int NV_SHENG_RI_LEI_XING { get; set; }

    /// <summary>
    /// 女方出生日期
    /// </summary>
    private DateTimeEntity NV_CHU_SHENG_RI_QI { get; set; }

    /// <summary>
    /// 女方是否闰月
    /// </summary>
    private bool NV_SHI_FOU_RUN_YUE { get; set; }

    /// <summary>
    /// 女方坐标经度
    /// </summary>
    private double NV_ZUO_BIAO_JING_DU { get; set; }

    public Window_BaZiHeHun(string path) : base(path)
    {

    }

    /// <summary>
    /// 初始化控件的操作
    /// </summary>
    public override void Init()
    {
        _thisPage = this;
        base.Init();

        // The skin color is read from the PlayerPrefs key "SkinColor" and falls back to "e81123"
        // when unset. It tints both bars and the start button's RoundedRawImage.
        var SkinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

        StatusBar.color = SkinColor;
        TitleBar.color = SkinColor;
        btn_KaiShiCeSuan.GetComponent<RoundedRawImage>().color = SkinColor;

        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });
        btn_KaiShiCeSuan.AddClickEvent(KaiShiCeSuanClick);

        NanFang_place.AddClickEvent(() =>
        {
            // Each click builds a new picker, so a later choice overwrites the earlier NanFang
            // place values.
            var ChoosePlace = new ChoosePlace();
            ChoosePlace.Init(this.Transform);
            ChoosePlace.GainDataAction = () =>
            {
                // Both branches yield the negation of the parsed longitude: 116.4 becomes -116.4,
                // and -73.9 becomes 73.9. double.Parse throws if chooseLng is not numeric text.
                this.NAN_ZUO_BIAO_JING_DU = double.Parse(ChoosePlace.chooseLng) < 0 ? Math.Abs(double.Parse(ChoosePlace.chooseLng)) : -double.Parse(ChoosePlace.chooseLng);
                this.NanFang_place.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                // The label shows the country, province, city and county parts joined without
                // separators.
                this.NanFang_place.GetComponent<Text>().text = ChoosePlace.chooseCountry + ChoosePlace.chooseProvince + ChoosePlace.chooseCity + ChoosePlace.chooseCounties;
            };
        });
        NanFang_brithday.AddClickEvent(() =>
        {
            var ChooseGongNongLi = new ChooseGongNongLi();
            ChooseGongNongLi.GainDataAction = () =>
            {
                // Lunar branch: the type is set to 2 and the leap-month flag is stored. The year,
                // month and day kept are those of GongNongLiZhuanHuan's Date, not the raw lunar
                // picker values.
                if (ChooseGongNongLi.SelectedRiLi == "农历")
                {
                    this.NAN_SHENG_RI_LEI_XING = 2;
                    this.NAN_SHI_FOU_RUN_YUE = ChooseGongNongLi.isRunYue;
                    var nDate = new GongNongLiZhuanHuan(int.Parse(ChooseGongNongLi.nSelectedYear), ChooseGongNongLi.nSelectedMonth2, ChooseGongNongLi.nSelectedDay2, ChooseGongNongLi.isRunYue).Date;

                    // Hour drops the final character of nSelectedHour before parsing, and an empty
                    // string makes Substring throw. Second is taken from the clock when the pick
                    // is made, so it varies between 0 and 59 across picks.
                    this.NAN_CHU_SHENG_RI_QI = new DateTimeEntity()
                    {
                        Year = nDate.Year,
                        Month = nDate.Month,
                        Day = nDate.Day,
                        Hour = int.Parse(ChooseGongNongLi.nSelectedHour.Substring(0, ChooseGongNongLi.nSelectedHour.Length - 1)),
                        Minute = int.Parse(ChooseGongNongLi.nSelectedMinute),
                        Second = DateTime.Now.Second
                    };

                    // Both branches recolor the label to "323232" and show the stored entity's
                    // DTSTR_CN.
                    this.NanFang_brithday.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                    this.NanFang_brithday.GetComponent<Text>().text = NAN_CHU_SHENG_RI_QI.DTSTR_CN;
                }
                else
                {
                    // Solar branch: the type is set to 1 and NAN_SHI_FOU_RUN_YUE is left alone. It
                    // keeps the value from any earlier lunar pick, or false if there was none.
                    this.NAN_SHENG_RI_LEI_XING = 1;

                    // Every picker string goes through int.Parse, which throws on text that is not
                    // an integer.
                    this.NAN_CHU_SHENG_RI_QI = new DateTimeEntity()
                    {
                        Year = int.Parse(ChooseGongNongLi.gSelectedYear),
                        Month = int.Parse(ChooseGongNongLi.gSelectedMonth),
                        Day = int.Parse(ChooseGongNongLi.gSelectedDay),
                        Hour = int.Parse(ChooseGongNongLi.gSelectedHour),
                        Minute = int.Parse(ChooseGongNongLi.gSelectedMinute),
                        Second = DateTime.Now.Second
                    };

                    this.NanFang_brithday.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                    this.NanFang_brithday.GetComponent<Text>().text = NAN_CHU_SHENG_RI_QI.DTSTR_CN;
                }
            };
            ChooseGongNongLi.Init(this.Transform);
        });

        // Same flow as the NanFang place handler, but it writes NV_ZUO_BIAO_JING_DU and the
        // NvFang_place label.
        NvFang_place.AddClickEvent(() =>
        {
            var ChoosePlace = new ChoosePlace();
            ChoosePlace.Init(this.Transform);
            ChoosePlace.GainDataAction = () =>
            {
                this.NV_ZUO_BIAO_JING_DU = double.Parse(ChoosePlace.chooseLng) < 0 ? Math.Abs(double.Parse(ChoosePlace.chooseLng)) : -double.Parse(ChoosePlace.chooseLng);
                this.NvFang_place.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                this.NvFang_place.GetComponent<Text>().text = ChoosePlace.chooseCountry + ChoosePlace.chooseProvince + ChoosePlace.chooseCity + ChoosePlace.chooseCounties;
            };
        });
        // Same flow as the NanFang date handler, but it writes the NV_ properties and the
        // NvFang_brithday label.
        NvFang_brithday.AddClickEvent(() =>
        {
            var ChooseGongNongLi = new ChooseGongNongLi();
            ChooseGongNongLi.GainDataAction = () =>
            {
                if (ChooseGongNongLi.SelectedRiLi == "农历")
                {
                    this.NV_SHENG_RI_LEI_XING = 2;
                    this.NV_SHI_FOU_RUN_YUE = ChooseGongNongLi.isRunYue;
                    var nDate = new GongNongLiZhuanHuan(int.Parse(ChooseGongNongLi.nSelectedYear), ChooseGongNongLi.nSelectedMonth2, ChooseGongNongLi.nSelectedDay2, ChooseGongNongLi.isRunYue).Date;

                    this.NV_CHU_SHENG_RI_QI = new DateTimeEntity()
                    {
                        Year = nDate.Year,
                        Month = nDate.Month,
                        Day = nDate.Day,
                        Hour = int.Parse(ChooseGongNongLi.nSelectedHour.Substring(0, ChooseGongNongLi.nSelectedHour.Length - 1)),
                        Minute = int.Parse(ChooseGongNongLi.nSelectedMinute),
                        Second = DateTime.Now.Second
                    };

                    this.NvFang_brithday.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                    this.NvFang_brithday.GetComponent<Text>().text = NV_CHU_SHENG_RI_QI.DTSTR_CN;
                }
                else
                {
                    this.NV_SHENG_RI_LEI_XING = 1;

                    this.NV_CHU_SHENG_RI_QI = new DateTimeEntity()
                    {
                        Year = int.Parse(ChooseGongNongLi.gSelectedYear),
                        Month = int.Parse(ChooseGongNongLi.gSelectedMonth),
                        Day = int.Parse(ChooseGongNongLi.gSelectedDay),
                        Hour = int.Parse(ChooseGongNongLi.gSelectedHour),
                        Minute = int.Parse(ChooseGongNongLi.gSelectedMinute),
                        Second = DateTime.Now.Second
                    };

                    this.NvFang_brithday.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                    this.NvFang_brithday.GetComponent<Text>().text = NV_CHU_SHENG_RI_QI.DTSTR_CN;
                }
            };
            ChooseGongNongLi.Init(this.Transform);
        });
    }

    /// <summary>
    /// Checks the four labels in order: NanFang place, NanFang date, NvFang place, NvFang date. The
    /// first one still showing its initial text triggers a toast and stops the method. Only the
    /// label text is checked, not the stored properties.
    /// </summary>
    private void KaiShiCeSuanClick(object _Message)
    {
        if (this.NanFang_place.GetComponent<Text>().text == "请选择地址")
        {
            CommonUtil.Toast("请选择男方地址");
            return;
        }
        if (this.NanFang_brithday.GetComponent<Text>().text == "请选择日期")
        {
            CommonUtil.Toast("请选择男方日期");
            return;
        }
        if (this.NvFang_place.GetComponent<Text>().text == "请选择地址")
        {
            CommonUtil.Toast("请选择女方地址");
            return;
        }
        if (this.NvFang_brithday.GetComponent<Text>().text == "请选择日期")
        {
            CommonUtil.Toast("请选择女方日期");
            return;
        }

        // This call only asks whether the user may use the feature. The actual result request is
        // sent from HandleGetIsBuyBaZiHeHun.
        HttpHelper.instance.RequestPost("bz/GetIsBuyBaZiHeHun", string.Format("Uid={0}", UserData.instance.UserId));
    }

    public void HandleGetIsBuyBaZiHeHun(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                // The first delegate posts the result request. The second stores the response in
                // NetMessage under the same path and returns 0.
                ScreenViewManager.instance.MainLayer.BeginNavToLoadApi("HeHunResult", () =>
                {
                    // The values are read when the delegate runs, not when the button is pressed.
                    // string.Format uses the current culture, and booleans print as "True" or
                    // "False". For example, the request starts "nsrlx=1&nisrun=False&Nn=1990&Ny=3"
                    // and continues through the eighteen pairs.
                    var DataList = new List<string>() {
                        string.Format("nsrlx={0}" , NAN_SHENG_RI_LEI_XING),
                        string.Format("nisrun={0}" , NAN_SHI_FOU_RUN_YUE),
                        string.Format("Nn={0}" , NAN_CHU_SHENG_RI_QI.Year),
                        string.Format("Ny={0}" , NAN_CHU_SHENG_RI_QI.Month),
                        string.Format("Nr={0}" , NAN_CHU_SHENG_RI_QI.Day),
                        string.Format("Ns={0}" , NAN_CHU_SHENG_RI_QI.Hour),
                        string.Format("Nf={0}" , NAN_CHU_SHENG_RI_QI.Minute),
                        string.Format("Nm={0}" , NAN_CHU_SHENG_RI_QI.Second),
                        string.Format("Njd={0}" , NAN_ZUO_BIAO_JING_DU),
                        string.Format("vsrlx={0}" , NV_SHENG_RI_LEI_XING),
                        string.Format("visrun={0}" , NV_SHI_FOU_RUN_YUE),
                        string.Format("Vn={0}" , NV_CHU_SHENG_RI_QI.Year),
                        string.Format("Vy={0}" , NV_CHU_SHENG_RI_QI.Month),
                        string.Format("Vr={0}" , NV_CHU_SHENG_RI_QI.Day),
                        string.Format("Vs={0}" , NV_CHU_SHENG_RI_QI.Hour),
                        string.Format("Vf={0}" , NV_CHU_SHENG_RI_QI.Minute),
                        string.Format("Vm={0}" , NV_CHU_SHENG_RI_QI.Second),
                        string.Format("Vjd={0}" , NV_ZUO_BIAO_JING_DU),
                    };

                    HttpHelper.instance.RequestPost("bz/GetBaZiHeHun", string.Join("&", DataList));
                }, (result) =>
                {
                    NetMessage.AddDataManager("bz/GetBaZiHeHun", result);
                    return 0;
                }
                );
                break;

            case 1:

                // The VipDialog prefab is parented to this window without keeping its world
                // position, and its Content text shows the server message.
                var vipDialog = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "VipDialog"));
                vipDialog.transform.SetParent(this.Transform, false);
                vipDialog.transform.Find("BG/Content").GetComponent<Text>().text = data.ReturnMessage;

                vipDialog.transform.Find("BG/Function/YuanBao").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    // Buying closes the dialog. Nothing here repeats the check, so after the
                    // purchase response the user must press the start button again.
                    UserBuyBaZiHeHun();
                    UnityEngine.Object.Destroy(vipDialog);
                });
                vipDialog.transform.Find("BG/Function/HuiYuan").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    // Opening the "HuiYuanOrder" page leaves the dialog in place.
                    CommonUtil.NextPage("HuiYuanOrder");
                });
                vipDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    // Tapping the dialog's root button closes it without buying.
                    UnityEngine.Object.Destroy(vipDialog);
                });

                break;

            default:

                // Any code other than 0 or 1 only shows the server message.
                CommonUtil.Toast(data.ReturnMessage);

                break;
        }
    }

    /// <summary>
    /// 购买合婚
    /// </summary>
    private void UserBuyBaZiHeHun()
    {
        // sbType is 1 on Android and 2 on any other platform. zfType is always sent as 0.
        int sbType = Application.platform == RuntimePlatform.Android ? 1 : 2;
        HttpHelper.instance.RequestPost("bz/UserBuyBaZiHeHun", string.Format("uid={0}&zfType={1}&sbType={2}", UserData.instance.UserId, 0, sbType));
    }

    public void HandleUserBuyBaZiHeHun(ApiResult data)
    {
        int code = data.ReturnCode;

        if (code == 0)
        {
            CommonUtil.Toast(data.ReturnMessage);
            // On success, ReturnData must be integer text; int.Parse throws otherwise. Both
            // branches show the server message.
            UserData.instance.Yuanbao = int.Parse(data.ReturnData);
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public override void Destroy()
    {
        // Adds nothing beyond AWindow's teardown.
        base.Destroy();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 更新。用于界面内的ui的逻辑
    /// </summary>
    public override void Update()
    {
        // There is no per-frame logic beyond AWindow's.
        base.Update();
    }
}
