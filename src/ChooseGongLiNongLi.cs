using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Western/lunar date picker of the BaZi, plum-blossom and almanac pages: ChooseGongNongLi's
/// wheels over a chosen year range, with a title for each calendar, the dynasty lookup button
/// (as in ChooseNongLiJieQiLi) and the lunar year as a number.
/// </summary>
public class ChooseGongLiNongLi : ChooseGongNongLi
{
    public string gTitle, nTitle;
    /// <summary>The calendar the caller wants the result in.</summary>
    public string BiaoZhunType = "";
    public Action GetChaoDaiAction;
    /// <summary>The chosen lunar year as a number, set when the user confirms a lunar date.</summary>
    public int nSelectedYear2;
    /// <summary>The branch of each hour of the day: index 0 is 子, 1 and 2 are 丑, ... 23 is 子.</summary>
    public string[] SHI_JIAN_SHI_CHEN = { "子", "丑", "丑", "寅", "寅", "卯", "卯", "辰", "辰", "巳", "巳", "午", "午", "未", "未", "申", "申", "酉", "酉", "戌", "戌", "亥", "亥", "子" };

    public new void Init(Transform transform)
    {
        var gainData = GainDataAction;
        GainDataAction = () =>
        {
            if (SelectedRiLi == "农历")
            {
                nSelectedYear2 = int.Parse(nSelectedYear);
            }
            gainData();
        };
        base.Init(transform);
        gongNongLi.transform.Find("GongLiData/Title").GetComponent<Text>().text = gTitle;
        gongNongLi.transform.Find("NongLiData/Title").GetComponent<Text>().text = nTitle;
        gongNongLi.transform.Find("Type/find").GetComponent<UIMessageButton>().AddClickEvent(GetChaoDaiAction);
    }
}
