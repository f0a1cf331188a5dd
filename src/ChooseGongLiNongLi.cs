using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Western/lunar date picker of the calendar tab and the BaZi, plum-blossom and almanac pages:
/// ChooseGongNongLi's wheels over a chosen year range, with a title for each calendar, the dynasty
/// lookup button (as in ChooseNongLiJieQiLi) and the lunar year as a number. When the user confirms
/// a date on the other calendar than the one the caller wants (BiaoZhunType), the fields of the
/// wanted calendar are converted from it before GainDataAction runs.
/// </summary>
public class ChooseGongLiNongLi : ChooseGongNongLi
{
    public string gTitle, nTitle;
    /// <summary>The calendar the caller wants the result in: "公历" or "农历".</summary>
    public string BiaoZhunType = "";
    public Action GetChaoDaiAction;
    /// <summary>The chosen lunar year as a number, set when the user confirms.</summary>
    public int nSelectedYear2;
    /// <summary>The branch of each hour of the day: index 0 is 子, 1 and 2 are 丑, ... 23 is 子.</summary>
    public string[] SHI_JIAN_SHI_CHEN = { "子", "丑", "丑", "寅", "寅", "卯", "卯", "辰", "辰", "巳", "巳", "午", "午", "未", "未", "申", "申", "酉", "酉", "戌", "戌", "亥", "亥", "子" };

    public new void Init(Transform transform)
    {
        var gainData = GainDataAction;
        GainDataAction = () =>
        {
            try
            {
                if (SelectedRiLi == "农历")
                {
                    nSelectedYear2 = int.Parse(nSelectedYear);
                }
                if (BiaoZhunType == "农历" && SelectedRiLi == "公历")
                {
                    ToNongLi();
                }
                else if (BiaoZhunType == "公历" && SelectedRiLi == "农历")
                {
                    ToGongLi();
                }
            }
            catch (ChineseCalendarException e)
            {
                CommonUtil.Toast(e.Message);
                return;
            }
            gainData();
        };
        base.Init(transform);
        gongNongLi.transform.Find("GongLiData/Title").GetComponent<Text>().text = gTitle;
        gongNongLi.transform.Find("NongLiData/Title").GetComponent<Text>().text = nTitle;
        // The dynasty lookup is offered only where the caller gives one.
        if (GetChaoDaiAction != null)
        {
            gongNongLi.transform.Find("Type/find").GetComponent<UIMessageButton>().AddClickEvent(GetChaoDaiAction);
        }
    }

    /// <summary>
    /// The lunar fields of the Western date chosen.
    /// </summary>
    void ToNongLi()
    {
        int year = int.Parse(gSelectedYear), month = int.Parse(gSelectedMonth);
        if (year < 1)
        {
            throw new ChineseCalendarException("公元前的日期没有农历");
        }
        GongNongLiZhuanHuan nongLi = new GongNongLiZhuanHuan(new DateTime(year, month, int.Parse(gSelectedDay)));
        nSelectedYear2 = nongLi.ChineseYear;
        nSelectedYear = nongLi.ChineseYear.ToString();
        nSelectedMonth2 = nongLi.ChineseMonth;
        isRunYue = nongLi.IsChineseLeapMonth;
        nSelectedMonth = (isRunYue ? "闰" : "") + YUE_NAME[nongLi.ChineseMonth - 1];
        nSelectedDay2 = nongLi.ChineseDay;
    }

    /// <summary>
    /// The Western fields of the lunar date chosen.
    /// </summary>
    void ToGongLi()
    {
        DateTime date = new GongNongLiZhuanHuan(nSelectedYear2, nSelectedMonth2, nSelectedDay2, isRunYue).Date;
        gSelectedYear = date.Year.ToString();
        gSelectedMonth = date.Month.ToString();
        gSelectedDay = date.Day.ToString();
    }
}
