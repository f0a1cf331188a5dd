/*
 * Collects two dates from a calendar picker, the birth date and the last period, and on CeSuan
 * turns them into an age and a month branch for NativeData.ShengNanShengNv. Both picker callbacks
 * write into three strings that are local to Init and shared through closures. BirthDday and
 * MoCiDate hold lunar "y-m-d" text, and YueGanZhi holds the GanZhiMonthString of the last period.
 * CeSuan checks that both labels have left their placeholder and parses the dates with
 * LunarAsDate. When the age fits, it stores the result in UserData and moves to the "NanNvTable"
 * page.
 */
using System.Text;
using BDFramework;
using BDFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;
using BDFramework.Http;
using BDFramework.JsonFx;
using BDFramework.Mgr;
using BDFramework.Net;
using DG.Tweening;
using static BlessTowerHelper;
using System.Linq;
using static NativeData;
/// <summary>
/// 模块名：Window_ShengNanNv
/// 创建时间：2025-12-04 17:08
/// 描述：- predicts a baby's gender from the mother's age and last period -
/// </summary>
[UI((int)WindowsID.Window_ShengNanNv, "Windows/ShengNanNv")]
public class Window_ShengNanNv : AWindow
{

    #region 对象绑定
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("Info/birthday")]
    public UIMessageButton birthday;
    [TransformPath("Info/mociyuejing")]
    public UIMessageButton mociyuejing;
    [TransformPath("CeSuan")]
    public UIMessageButton CeSuan;

    #endregion 对象绑定


    #region public

    #endregion public

    #region override

    public Window_ShengNanNv(string path) : base(path)
    {

    }

    public override void Init()
    {
        base.Init();
        var Skin = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = Skin;
        TitleBar.color = Skin;
        CeSuan.GetComponent<RoundedRawImage>().color = Skin;
        btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        // These locals outlive Init because the click lambdas capture them. They stay empty until
        // a date is picked, so CeSuan relies on the label checks rather than on them.
        string BirthDday = "", MoCiDate = "", YueGanZhi = "";
        birthday.AddClickEvent(() =>
        {
            ChooseGongNongLi chooseGongNongLi = new ChooseGongNongLi();
            // The callback is assigned before Init(Transform) opens the picker on this window.
            chooseGongNongLi.GainDataAction = () =>
            {
                // For a lunar pick ("农历") the numeric nSelectedMonth2 and nSelectedDay2 are
                // stored, while the label shows nSelectedMonth and nSelectedDay.
                if (chooseGongNongLi.SelectedRiLi == "农历")
                {
                    BirthDday = chooseGongNongLi.nSelectedYear + "-" + chooseGongNongLi.nSelectedMonth2 + "-" + chooseGongNongLi.nSelectedDay2;
                    birthday.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                    birthday.GetComponent<Text>().text = chooseGongNongLi.nSelectedYear + "年" + chooseGongNongLi.nSelectedMonth + "月" + chooseGongNongLi.nSelectedDay + chooseGongNongLi.nSelectedHour + "时" + chooseGongNongLi.nSelectedMinute + "分";
                }
                else
                {
                    // A solar pick is parsed as a date and converted, so BirthDday holds a lunar
                    // y-m-d on either path.
                    GongNongLiZhuanHuan gongNongLiZhuanHuan = new GongNongLiZhuanHuan(Convert.ToDateTime(chooseGongNongLi.gSelectedYear + "-" + chooseGongNongLi.gSelectedMonth + "-" + chooseGongNongLi.gSelectedDay));

                    BirthDday = gongNongLiZhuanHuan.ChineseYear + "-" + gongNongLiZhuanHuan.ChineseMonth + "-" + gongNongLiZhuanHuan.ChineseDay;
                    birthday.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                    birthday.GetComponent<Text>().text = chooseGongNongLi.gSelectedYear + "年" + chooseGongNongLi.gSelectedMonth + "月" + chooseGongNongLi.gSelectedDay + "日" + chooseGongNongLi.gSelectedHour + "时" + chooseGongNongLi.gSelectedMinute + "分";

                }

            };
            chooseGongNongLi.Init(Transform);

        });
        mociyuejing.AddClickEvent(() =>
        {

            ChooseGongNongLi chooseGongNongLi = new ChooseGongNongLi();
            chooseGongNongLi.GainDataAction = () =>
            {
                GongNongLiZhuanHuan gongNongLiZhuanHuan;
                if (chooseGongNongLi.SelectedRiLi == "农历")
                {
                    // A lunar pick also goes through GongNongLiZhuanHuan, with isRunYue, to obtain
                    // GanZhiMonthString and the lunar y-m-d from the same object.
                    gongNongLiZhuanHuan = new GongNongLiZhuanHuan(int.Parse(chooseGongNongLi.nSelectedYear), chooseGongNongLi.nSelectedMonth2, chooseGongNongLi.nSelectedDay2, chooseGongNongLi.isRunYue);
                    YueGanZhi = gongNongLiZhuanHuan.GanZhiMonthString;
                    MoCiDate = gongNongLiZhuanHuan.ChineseYear + "-" + gongNongLiZhuanHuan.ChineseMonth + "-" + gongNongLiZhuanHuan.ChineseDay;
                    mociyuejing.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                    mociyuejing.GetComponent<Text>().text = chooseGongNongLi.nSelectedYear + "年" + chooseGongNongLi.nSelectedMonth + "月" + chooseGongNongLi.nSelectedDay + chooseGongNongLi.nSelectedHour + "时" + chooseGongNongLi.nSelectedMinute + "分";

                }
                else
                {
                    gongNongLiZhuanHuan = new GongNongLiZhuanHuan(Convert.ToDateTime(chooseGongNongLi.gSelectedYear + "-" + chooseGongNongLi.gSelectedMonth + "-" + chooseGongNongLi.gSelectedDay));
                    YueGanZhi = gongNongLiZhuanHuan.GanZhiMonthString;
                    MoCiDate = gongNongLiZhuanHuan.ChineseYear + "-" + gongNongLiZhuanHuan.ChineseMonth + "-" + gongNongLiZhuanHuan.ChineseDay;
                    mociyuejing.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                    mociyuejing.GetComponent<Text>().text = chooseGongNongLi.gSelectedYear + "年" + chooseGongNongLi.gSelectedMonth + "月" + chooseGongNongLi.gSelectedDay + "日" + chooseGongNongLi.gSelectedHour + "时" + chooseGongNongLi.gSelectedMinute + "分";

                }
            };
            chooseGongNongLi.Init(Transform);
        });
        CeSuan.AddClickEvent(() =>
        {
            // Validation reads the labels: while one still shows the placeholder "请选择日期", a toast
            // is shown and nothing is computed.
            if (birthday.GetComponent<Text>().text == "请选择日期")
            {
                CommonUtil.Toast("请选择出生日期");
                return;
            }
            if (mociyuejing.GetComponent<Text>().text == "请选择日期")
            {
                CommonUtil.Toast("请选择末次经期");
                return;
            }
            // Both dates are lunar y-m-d, compared and counted as dates (lunar years).
            DateTime BirthDday_ = LunarAsDate(BirthDday);
            DateTime MoCiDate_ = LunarAsDate(MoCiDate);
            // Element 0 of the yy result is used as the year count and one is added, so a count of
            // 29 gives age 30.
            int age = CommonUtil.CalculationDate(BirthDday_, MoCiDate_, CommonUtil.diffResultFormat.yy)[0] + 1;

            // The birth date must be strictly earlier and the age must be within 18 to 45
            // inclusive. Any failed condition shows the same range toast.
            if (BirthDday_ < MoCiDate_ && age >= 18 && age<=45)
            {
                // Index 1 of YueGanZhi is its second character, passed along with the age. A
                // string shorter than two characters would throw.
                var result = NativeData.ShengNanShengNv(age.ToString(), YueGanZhi[1].ToString());

                // The result is stored in UserData.instance.NanNvFlag before NanNvTable is opened.
                UserData.instance.NanNvFlag = result;
                Debug.LogError("年龄  " + age);
                Debug.LogError("地支  " + YueGanZhi[1].ToString());
                Debug.LogError("结果  " + result);
                CommonUtil.NextPage("NanNvTable");
            }
            else
            {
                CommonUtil.Toast("年龄不在18-45范围内");
                return;
            }



        });
    }
    /// <summary>
    /// A lunar "y-m-d" as a date in the same order: a lunar day past the solar month's end (2-30)
    /// is no solar date, so it is held at the month's last day.
    /// </summary>
    static DateTime LunarAsDate(string ymd)
    {
        // Each part after splitting on '-' goes through int.Parse, so a missing or non-numeric
        // part throws. For year 2001, month 2, day 30, DaysInMonth gives 28, so day 28 is used.
        int[] p = Array.ConvertAll(ymd.Split('-'), int.Parse);
        return new DateTime(p[0], p[1], Math.Min(p[2], DateTime.DaysInMonth(p[0], p[1])));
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

    #endregion
}
