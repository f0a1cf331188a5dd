/*
 * Part of the main page window that drives the paged calendar scroll view: it builds one month
 * page of day cells from a server reply, fetches and shows the detail panels for a chosen day,
 * handles the VIP purchase dialog, and moves the view to today's page. A page reply goes to
 * HandleJieQiLi, which clones a cell per day. A click on a cell, or the automatic pick of today or
 * of a term-start day, calls GetMeiRiInfoData, which posts a request keyed by date. Its reply is
 * laid out by HandleMeiRiInfoData. The methods share the fields year, month, nlliPage,
 * SHANG_CI_QING_QIU and mScrollViewRiLi, and page indices are computed here from a year and month.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BDFramework;
using BDFramework.UI;
using DG.Tweening;
using LitJson;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using ResourceMgr = BDFramework.ResourceMgr;

public partial class Window_MainPage : AWindow
{
    #region 公历
    //处理节气历数据
    public void HandleJieQiLi(KeyValuePair<Transform, ApiResult> keyValuePair)
    {
        var item = keyValuePair.Key;
        var data = keyValuePair.Value;
        // ReturnCode 0 builds the page. 1 opens the login page. 3 first resets the view to today's
        // solar-term page and then shows the VIP dialog with purchase type 2. Any other code only
        // toasts the server message.
        switch (data.ReturnCode)
        {
            case 0:
                // The next step trims the day list to whole weeks with Count - Count % 7. For
                // example, 38 entries become 35, which is five rows of seven, and the trailing
                // partial row is dropped. Later indexing of JieQiLiData[0] needs at least seven
                // entries to survive the trim.
                var shuJuBean = JsonMapper.ToObject<JieQiLiShuJuBean>(data.ReturnData);
                //星期
                var JieQiLiData = shuJuBean.Data.Take(shuJuBean.Data.Count - shuJuBean.Data.Count%7).ToList();
                item.Find("year").GetComponent<Text>().text = shuJuBean.ThisY.ToString();
                item.Find("month").GetComponent<Text>().text = shuJuBean.ThisM.ToString();
                // Header columns 0 and 6 get skinColor, matching the day cells whose XQ is 0 or 6
                // below.
                item.Find("Week/0").GetComponent<Text>().color = skinColor;
                item.Find("Week/6").GetComponent<Text>().color = skinColor;

                //天数
                var days = item.Find("Days");
                // The font sizes are set on the hidden "day" template before it is cloned, so
                // every cell cloned from it inherits them.
                item.Find("day/zhu").GetComponent<Text>().fontSize = 40;
                item.Find("day/ci").GetComponent<Text>().fontSize = 30;
                // Old cells from the previous use of this pooled page are removed. Destroy takes
                // effect at the end of the frame, so childCount and the indices stay stable while
                // this loop runs.
                for (int i = 0; i < days.childCount; i++)
                {
                    GameObject.Destroy(days.GetChild(i).gameObject);
                }
                // The year and month lists hold the first cell's date, the page's own date and the
                // last cell's date. For a January page that starts in late December, years is
                // "2023,2024,2024" and months is "12,1,2", so holidays in the spill-over days are
                // covered too.
                var years = string.Join(",",
                    new[] {JieQiLiData[0].GLRQ.Year, shuJuBean.ThisY, JieQiLiData[JieQiLiData.Count - 1].GLRQ.Year});
                var months = string.Join(",",
                    new[] {JieQiLiData[0].GLRQ.Month, shuJuBean.ThisM, JieQiLiData[JieQiLiData.Count - 1].GLRQ.Month});
                var jiaris = DbData.GetGuoJiaFaDingJIaRi(years, months);

                for (int i = 0; i < JieQiLiData.Count; i++)
                {
                    // Each cell is a clone of the template "day", activated and parented with
                    // worldPositionStays false so it keeps its local layout values.
                    var childItem = GameObject.Instantiate(item.Find("day"));
                    childItem.gameObject.SetActive(true);
                    childItem.SetParent(days, false);
                    var gzText = childItem.Find("zhu").GetComponent<Text>();
                    var jqText = childItem.Find("ci").GetComponent<Text>();
                    // Find returns null when no holiday entry matches the cell's year, month and
                    // day, and then the "xiu" badge stays hidden.
                    var jiari = jiaris.Find(F => F.JRN == JieQiLiData[i].GLRQ.Year
                                                && F.JRY == JieQiLiData[i].GLRQ.Month
                                                && F.JRR == JieQiLiData[i].GLRQ.Day);
                    if (jiari != null)
                    {
                        childItem.Find("xiu").gameObject.SetActive(true);
                        // JRZT 1 selects the "ban" sprites and any other value selects the "xiu"
                        // sprites. SFBY picks the "_this" variant for normally coloured cells and
                        // "_no" for the cells greyed out below.
                        if (jiari.JRZT == 1)
                        {
                            if (JieQiLiData[i].SFBY)
                            {
                                childItem.Find("xiu").GetComponent<Image>().sprite =
                                    ResourceMgr.BResources.LoadSprite("PicCommon", "wnl_ban_this");
                            }
                            else
                            {
                                childItem.Find("xiu").GetComponent<Image>().sprite =
                                    ResourceMgr.BResources.LoadSprite("PicCommon", "wnl_ban_no");
                            }
                        }
                        else
                        {
                            if (JieQiLiData[i].SFBY)
                            {
                                childItem.Find("xiu").GetComponent<Image>().sprite =
                                    ResourceMgr.BResources.LoadSprite("PicCommon", "wnl_xiu_this");
                            }
                            else
                            {
                                childItem.Find("xiu").GetComponent<Image>().sprite =
                                    ResourceMgr.BResources.LoadSprite("PicCommon", "wnl_xiu_no");
                            }
                        }
                    }
                    // The main text is the day's RGZ. The sub text shows the JQMC term name when
                    // it is non-empty, otherwise the day number.
                    gzText.text = JieQiLiData[i].GZJN.RGZ;
                    if (JieQiLiData[i].SFBY)
                    {
                        // Weekday 0 or 6 gets skinColor, like the header columns.
                        if (JieQiLiData[i].XQ == 0 || JieQiLiData[i].XQ == 6)
                        {
                            gzText.color = skinColor;
                        }

                        if (JieQiLiData[i].JQMC == null || JieQiLiData[i].JQMC.Length == 0)
                        {
                            jqText.text = JieQiLiData[i].GLRQ.Day.ToString();
                        }
                        else
                        {
                            jqText.text = JieQiLiData[i].JQMC;
                            jqText.color = skinColor;
                        }
                    }
                    else
                    {
                        // Cells with SFBY false are drawn in grey "bcbcbc", and a term name in
                        // them stays grey instead of taking skinColor.
                        gzText.color = CommonUtil.HexToColor("bcbcbc");
                        jqText.color = CommonUtil.HexToColor("bcbcbc");
                        if (JieQiLiData[i].JQMC == null || JieQiLiData[i].JQMC.Length == 0)
                        {
                            jqText.text = JieQiLiData[i].GLRQ.Day.ToString();
                        }
                        else
                        {
                            jqText.text = JieQiLiData[i].JQMC;
                        }
                    }

                    // Today's cell gets an orange background and white text, and its details are
                    // requested while the page is being built. GetMeiRiInfoData drops the request
                    // if today was the last date asked for.
                    if (JieQiLiData[i].GLRQ.Year == DateTime.Now.Year)
                    {
                        if (JieQiLiData[i].GLRQ.Month == DateTime.Now.Month)
                        {
                            if (JieQiLiData[i].GLRQ.Day == DateTime.Now.Day)
                            {
                                childItem.GetComponent<Image>().color = CommonUtil.HexToColor("ffbc00");
                                gzText.color = CommonUtil.HexToColor("ffffff");
                                jqText.color = CommonUtil.HexToColor("ffffff");
                                GetMeiRiInfoData(JieQiLiData[i].GLRQ.Year, JieQiLiData[i].GLRQ.Month,
                                    JieQiLiData[i].GLRQ.Day);

                            }
                        }
                    }
                    // The index is passed as the click argument o and cast back, because a lambda
                    // in a for loop would capture the single shared i and see its final value. The
                    // handler requests that day's details, then walks all shown pages. On this
                    // page it puts the "biankuang" border on the clicked cell and clears the
                    // others, and on every other shown page it clears all borders.
                    childItem.GetComponent<UIMessageButton>().AddClickEvent((o) =>
                    {
                        var finalItemIndex = (int) o;
                        GetMeiRiInfoData(JieQiLiData[finalItemIndex].GLRQ.Year, JieQiLiData[finalItemIndex].GLRQ.Month,
                            JieQiLiData[finalItemIndex].GLRQ.Day);
                        // This gives this page's position among the shown items. It is compared
                        // with p to tell this page apart from the neighbouring pages.
                        var listViewIndex = mScrollViewRiLi.GetIndexInShownItemList(item.GetComponent<LoopListViewItem2>());
                        for (int p = 0; p < mScrollViewRiLi.ShownItemCount; p++)
                        {
                            var pageItem = mScrollViewRiLi.GetShownItemByIndex(p);
                            if (p == listViewIndex)
                            {
                                for (int m = 0; m < days.childCount; m++)
                                {
                                    if (finalItemIndex == m)
                                    {
                                        //判断是不是今天
                                        if (JieQiLiData[m].GLRQ.Year == DateTime.Now.Year)
                                        {
                                            if (JieQiLiData[m].GLRQ.Month == DateTime.Now.Month)
                                            {
                                                if (JieQiLiData[m].GLRQ.Day == DateTime.Now.Day)
                                                {
                                                    // The continue skips only the clicked cell when it
                                                    // is today, so it keeps its orange highlight with no
                                                    // border. The other cells are still cleared.
                                                    continue;
                                                }
                                            }
                                        }

                                        days.GetChild(m).GetComponent<Image>().sprite =
                                            ResourceMgr.BResources.LoadSprite("PicCommon", "biankuang");
                                    }
                                    else
                                    {
                                        days.GetChild(m).GetComponent<Image>().sprite = null;
                                    }
                                }
                            }
                            else
                            {
                                var wnl_days = pageItem.transform.Find("Days");
                                for (int m = 0; m < wnl_days.childCount; m++)
                                {
                                    wnl_days.GetChild(m).GetComponent<Image>().sprite = null;
                                }
                            }
                        }
                    }, i);
                    // In the first row, a cell whose sub text is a name in jieqiList stores its
                    // date in the hidden glyear, glmonth and glday texts. If several match, the
                    // last one wins. If none match, those texts keep whatever they held before.
                    if (i < 7 && jieqiList.Contains(jqText.text))
                    {

                        item.Find("glyear").GetComponent<Text>().text = JieQiLiData[i].GLRQ.Year.ToString();
                        item.Find("glmonth").GetComponent<Text>().text = JieQiLiData[i].GLRQ.Month.ToString();
                        item.Find("glday").GetComponent<Text>().text = JieQiLiData[i].GLRQ.Day.ToString();
                    }
                }

                //根据返回的数据，判断定位到哪天的数据，服务器上月份是从1开始的
                if (shuJuBean.ThisY == int.Parse(text_ChooseYear.text) &&
                    shuJuBean.ThisM == diZhiList.ToList().IndexOf(text_ChooseMonth.text) + 1)
                {
                    // The delayed step runs only when the reply's page is the selected one. The
                    // month label is turned back into a number with diZhiList index + 1, so
                    // diZhiList[0] is month 1. The 0.1 s DORotate tween is used for its completion
                    // callback, which runs the layout step later.
                    Transform.DORotate(new Vector3(0, 0, 0), 0.1f).OnComplete(() =>
                    {
                        // The height is the row count times 100 plus 60. For example, 35 cells
                        // give 5 * 100 + 60 = 560, with the width fixed at 720.
                        mScrollViewRiLi.GetComponent<RectTransform>().sizeDelta =
                            new Vector2(720, days.childCount / 7 * 100 + 60);
                        //设置每日数据
                        var gzYear = int.Parse(item.transform.Find("glyear").GetComponent<Text>().text);
                        var gzMonth = int.Parse(item.transform.Find("glmonth").GetComponent<Text>().text);
                        var gzDay = int.Parse(item.transform.Find("glday").GetComponent<Text>().text);
                        // The stored term-start date is read back from the hidden texts with
                        // int.Parse and becomes the default day whose details are shown.
                        GetMeiRiInfoData(gzYear, gzMonth, gzDay);
                        for (int i = 0; i < days.childCount; i++)
                        {
                            // GetChild(1) is taken to be the cell's "ci" text, its second child.
                            // Only a term-start cell in the first row gets the border, and every
                            // other cell is cleared.
                            if (i<7&&jieqiList.Contains(days.GetChild(i).GetChild(1).GetComponent<Text>().text))
                            {
                                days.GetChild(i).GetComponent<Image>().sprite =
                                    ResourceMgr.BResources.LoadSprite("PicCommon", "biankuang");
                            }
                            else
                            {
                                days.GetChild(i).GetComponent<Image>().sprite = null;
                            }
                        }
                    });
                }

                break;
            case 1:
                CommonUtil.NextPage("LoginRegisterPage");
                break;
            case 3:
                JieQiLiToToday();
                ShowVipDialog(Transform, data.ReturnMessage, 2);
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }


    //公历当前日期其他详情信息
    private void GetMeiRiInfoData(int year, int month, int day)
    {
        // The request key is "year-month-day", for example "2024-3-5". A repeated call for the
        // same date, such as a second click on the shown day, posts nothing. The key is stored
        // even when nothing is sent.
        var message = $"{year}-{month}-{day}";
        if (SHANG_CI_QING_QIU != message)
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("rl/GetRiLiInfoByRiQi",
                $"year={year}&month={month}&day={day}");
        }

        SHANG_CI_QING_QIU = message;
    }

    //处理公历当前日期其他详情信息
    public void HandleMeiRiInfoData(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                var riqiXiangqing = JsonMapper.ToObject<MeiRiInfoModel>(data.ReturnData);
                // The CDXX lines are joined with CRLF. The layout is rebuilt at once so the scroll
                // content size reflects the new text in this frame.
                Wnl_ChaoDai.transform.Find("Text").GetComponent<Text>().text = string.Join("\r\n", riqiXiangqing.CDXX);
                LayoutRebuilder.ForceRebuildLayoutImmediate(ScrollViewContent.GetComponent<RectTransform>());
                var Wnl_Gongli = Wnl_GongLi_Info.transform;
                Wnl_Gongli.Find("date")
                    .GetComponent<Text>().text = string.Format("公历{0}月{1}日", riqiXiangqing.GLSJ.GLRQ.Month,
                    riqiXiangqing.GLSJ.GLRQ.Day);
                Wnl_Gongli.Find("year").GetComponent<Text>().text = $"{riqiXiangqing.GLSJ.GLRQ.Year}年";
                // When DQJQ.SLTS is 0 or less, the name and day count of SGJQ are shown instead.
                // For example, SLTS 0 shows SGJQ's name and SGJQ's SLTS, followed by QSEWH.
                Wnl_Gongli.Find("xiangxi").GetComponent<Text>().text = string.Format("{0}第{1}天     {2}",
                    riqiXiangqing.GLSJ.DQJQ.SLTS <= 0 ? riqiXiangqing.GLSJ.SGJQ.JQMC : riqiXiangqing.GLSJ.DQJQ.JQMC,
                    riqiXiangqing.GLSJ.DQJQ.SLTS <= 0 ? riqiXiangqing.GLSJ.SGJQ.SLTS : riqiXiangqing.GLSJ.DQJQ.SLTS,
                    riqiXiangqing.GLSJ.QSEWH);
                Wnl_Gongli.Find("xingzuo").GetComponent<Text>().text = riqiXiangqing.GLSJ.XZ;
                Wnl_Gongli.Find("jieqi1").GetComponent<Text>().text = "实历" + riqiXiangqing.GLSJ.DQJQ.JQMC;
                // The :00 format pads the month and day to two digits, so March 5 is shown as
                // "03月05日".
                Wnl_Gongli.Find("jieqi1/Text").GetComponent<Text>().text =
                    $"{riqiXiangqing.GLSJ.DQJQ.SLJJ.Year}年{riqiXiangqing.GLSJ.DQJQ.SLJJ.Month:00}月{riqiXiangqing.GLSJ.DQJQ.SLJJ.Day:00}日";
                Wnl_Gongli.Find("jieqi2").GetComponent<Text>().text = "实历" + riqiXiangqing.GLSJ.XGJQ.JQMC;
                Wnl_Gongli.Find("jieqi2/Text").GetComponent<Text>().text =
                    $"{riqiXiangqing.GLSJ.XGJQ.SLJJ.Year}年{riqiXiangqing.GLSJ.XGJQ.SLJJ.Month:00}月{riqiXiangqing.GLSJ.XGJQ.SLJJ.Day:00}日";
                Wnl_Gongli.Find("jieqi3").GetComponent<Text>().text = "公历" + riqiXiangqing.GLSJ.DQJQ.JQMC;
                Wnl_Gongli.Find("jieqi3/Text").GetComponent<Text>().text =
                    $"{riqiXiangqing.GLSJ.DQJQ.JJSJ.Year}年{riqiXiangqing.GLSJ.DQJQ.JJSJ.Month:00}月{riqiXiangqing.GLSJ.DQJQ.JJSJ.Day:00}日 {riqiXiangqing.GLSJ.DQJQ.JJSJ.Hour:00}时{riqiXiangqing.GLSJ.DQJQ.JJSJ.Minute:00}分{riqiXiangqing.GLSJ.DQJQ.JJSJ.Second:00}秒";
                Wnl_Gongli.Find("jieqi4").GetComponent<Text>().text = "公历" + riqiXiangqing.GLSJ.XGJQ.JQMC;
                Wnl_Gongli.Find("jieqi4/Text").GetComponent<Text>().text =
                    $"{riqiXiangqing.GLSJ.XGJQ.JJSJ.Year}年{riqiXiangqing.GLSJ.XGJQ.JJSJ.Month:00}月{riqiXiangqing.GLSJ.XGJQ.JJSJ.Day:00}日 {riqiXiangqing.GLSJ.XGJQ.JJSJ.Hour:00}时{riqiXiangqing.GLSJ.XGJQ.JJSJ.Minute:00}分{riqiXiangqing.GLSJ.XGJQ.JJSJ.Second:00}秒";
                // The displayed Gregorian date is kept in GongLiYear, GongLiMonth and GongLiDay.
                GongLiYear = riqiXiangqing.GLSJ.GLRQ.Year;
                GongLiMonth = riqiXiangqing.GLSJ.GLRQ.Month;
                GongLiDay = riqiXiangqing.GLSJ.GLRQ.Day;
                // A null NLSJ hides the whole lunar panel. Otherwise "闰" is put before the month
                // when RYZT is true.
                if (riqiXiangqing.NLSJ != null)
                {
                    Wnl_NongLi_Info.gameObject.SetActive(true);
                    var Wnl_Nongli = Wnl_NongLi_Info.transform;
                    Wnl_Nongli.Find("date").GetComponent<Text>().text = "农历" +
                                                                        (riqiXiangqing.NLSJ.NLRQ.RYZT ? "闰" : string.Empty) +
                                                                        riqiXiangqing.NLSJ.NLRQ.NLY + "月" +
                                                                        riqiXiangqing.NLSJ.NLRQ.NLR;
                    Wnl_Nongli.Find("year").GetComponent<Text>().text = riqiXiangqing.NLSJ.NLRQ.NLN + "年";
                    Wnl_Nongli.Find("xiangxi").GetComponent<Text>().text = $"{riqiXiangqing.NLSJ.DXY}     {riqiXiangqing.NLSJ.YTS}天";
                    Wnl_Nongli.Find("bazi").GetComponent<Text>().text = riqiXiangqing.NLSJ.GZJN.NGZ + "年 " +
                                                                        riqiXiangqing.NLSJ.GZJN.YGZ + "月  " +
                                                                        riqiXiangqing.NLSJ.GZJN.RGZ + "日";
                    // The yi and ji texts are cut to 25 characters plus "...". A 30-character
                    // string shows its first 25 characters and the ellipsis, and a string of up to
                    // 25 is shown whole.
                    Wnl_Nongli.Find("yi").GetComponent<Text>().text = riqiXiangqing.NLSJ.JRY.Length > 25 ? riqiXiangqing.NLSJ.JRY.Substring(0, 25) + "..." : riqiXiangqing.NLSJ.JRY;
                    Wnl_Nongli.Find("ji").GetComponent<Text>().text = riqiXiangqing.NLSJ.JRJ.Length > 25 ? riqiXiangqing.NLSJ.JRJ.Substring(0, 25) + "..." : riqiXiangqing.NLSJ.JRJ;
                    Wnl_Nongli.Find("sanjiusanfu").GetComponent<Text>().text = riqiXiangqing.NLSJ.SJSF;
                }
                else
                {
                    Wnl_NongLi_Info.gameObject.SetActive(false);
                }

                // A null JQLSJ hides the solar-term panel, in the same way as the lunar panel
                // above.
                if (riqiXiangqing.JQLSJ != null)
                {
                    Wnl_JieQiLi_Info.gameObject.SetActive(true);
                    var Wnl_Jieqili = Wnl_JieQiLi_Info.transform;
                    Wnl_Jieqili.Find("date").GetComponent<Text>().text = "节气历" + riqiXiangqing.JQLSJ.JQLSJ.JQY + "月" +
                                                                         riqiXiangqing.JQLSJ.JQLSJ.JQR + "日";
                    Wnl_Jieqili.Find("year").GetComponent<Text>().text = riqiXiangqing.JQLSJ.JQLSJ.JQN + "年";
                    Wnl_Jieqili.Find("xiangxi").GetComponent<Text>().text =
                        riqiXiangqing.JQLSJ.SX + "     " + riqiXiangqing.JQLSJ.YJ;
                    Wnl_Jieqili.Find("bazi").GetComponent<Text>().text = riqiXiangqing.JQLSJ.GZJN.NGZ + "年  " +
                                                                         riqiXiangqing.JQLSJ.GZJN.YGZ + "月  " +
                                                                         riqiXiangqing.JQLSJ.GZJN.RGZ + "日";
                    Wnl_Jieqili.Find("zhengshouS/Text").GetComponent<Text>().text = riqiXiangqing.JQLSJ.SGZS;
                    // SFZR picks the text "有置闰" or "无置闰", and JGTS is appended as the day
                    // interval.
                    Wnl_Jieqili.Find("shifouzhirun/Text").GetComponent<Text>().text =
                        (riqiXiangqing.JQLSJ.SFZR ? "有置闰" : "无置闰") +
                        $"（上下正授间隔{riqiXiangqing.JQLSJ.JGTS}天）";
                    Wnl_Jieqili.Find("zhengshouX/Text").GetComponent<Text>().text = riqiXiangqing.JQLSJ.XGZS;
                    Wnl_Jieqili.Find("zhirenfa").GetComponent<Text>().text = "置闰法：" + riqiXiangqing.JQLSJ.ZRF + "（" +
                                                                             riqiXiangqing.JQLSJ.CSJQ + "）";
                    Wnl_Jieqili.Find("chaibufa").GetComponent<Text>().text = "拆补法：" + riqiXiangqing.JQLSJ.CBF;
                    Wnl_Jieqili.Find("maoshanfa").GetComponent<Text>().text = "茅山法：" + riqiXiangqing.JQLSJ.MSF;
                }
                else
                {
                    Wnl_JieQiLi_Info.gameObject.SetActive(false);
                }

                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    //会员提示
    public void ShowVipDialog(Transform transform, string message,int type)
    {
        // A dialog is built only when none exists, so a call while one is open does nothing, not
        // even a message update. After Destroy, Unity's overloaded == reports vipDialog as null,
        // and the next call builds a new dialog.
        if (vipDialog == null)
        {
            vipDialog = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "VipDialog"));
            vipDialog.transform.SetParent(transform,false);
            vipDialog.transform.Find("BG/Content").GetComponent<Text>().text = message;
            vipDialog.transform.Find("BG/Function/YuanBao").GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                // The YuanBao button buys with the given type and closes the dialog. The HuiYuan
                // button below navigates away without closing it. A click on the dialog background
                // closes it.
                UserGouMaiRiLi(type);
                GameObject.Destroy(vipDialog);
            });
            
            vipDialog.transform.Find("BG/Function/HuiYuan").GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                CommonUtil.NextPage("HuiYuanOrder");
            });
            
            vipDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                GameObject.Destroy(vipDialog);
            });
        }
    }


    public void UserGouMaiRiLi(int type)
    {
        // sbType is 1 on Android and 2 on every other platform. zfType is always sent as 0.
        var sbType = Application.platform == RuntimePlatform.Android ? 1 : 2;
        MonoSingleton<HttpHelper>.instance.RequestPost("rl/UserGouMaiRiLi", $"uid={UserData.instance.UserId}&rlType={type}&zfType={0}&sbType={sbType}");
    }

    public void HandleUserGouMaiRiLi(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                CommonUtil.Toast(data.ReturnMessage);
                //金币数量
                UserData.instance.Yuanbao = int.Parse(data.ReturnData);
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }


    void GongLiToToday()
    {
        text_ChooseYear.text = DateTime.Now.Year.ToString();
        text_ChooseMonth.text = DateTime.Now.Month.ToString();
        toItemType = false;
        // The Gregorian page index is (4712 + year) * 12 + month - 1. March 2024 gives 6736 * 12 +
        // 2 = 80834, which OnGongLiGetItemByIndex turns back into 2024 and 3.
        mScrollViewRiLi.MovePanelToItemIndex((4712 + DateTime.Now.Year) * 12 + DateTime.Now.Month - 1);
    }

    #endregion


    #region 农历

    private void NongLiToToday()
    {
        var newDT = System.DateTime.Now;
        // This finds the lunar month record whose KSSJ to JSSJ range covers today, then that
        // month's day record whose Gregorian date is today.
        var dangqianyue = nlInitList.MyWhere(W => W.KSSJ.Date <= newDT.Date && W.JSSJ >= newDT.Date).FirstOrDefault();
        var dangqianriqi = dangqianyue.BYRLSJ.Find(F => F.GLRQ.Year == newDT.Year
                                                         && F.GLRQ.Month == newDT.Month && F.GLRQ.Day == newDT.Day);
        year = int.Parse(dangqianriqi.NLRQ.NLN);
        // The month number is the position of the month name in YUE_NAME, plus 1.
        month = YUE_NAME.IndexOf(dangqianriqi.NLRQ.NLY)+1;
        IsRun = dangqianriqi.NLRQ.RYZT;
        var n_year = year.ToString();//获取年份
        var n_name = "";
        // The year label is built one character at a time: "-" becomes "前", and each digit is
        // replaced by NIAN_NAME at that digit. For example, -206 becomes "前" followed by
        // NIAN_NAME[2], NIAN_NAME[0] and NIAN_NAME[6].
        for (int i = 0; i < n_year.Length; i++)
        {
            var n_number = n_year[i];
            if (n_number.ToString() == "-")
            {
                n_name += "前";
            }
            else
            {
                n_name += NIAN_NAME[int.Parse($"{n_number}")];
            }
        }
        text_ChooseYear.text = n_name;
        text_ChooseMonth.text = (IsRun ? "闰" : "") + dangqianriqi.NLRQ.NLY;
        // The lunar page index comes from NongLiPage with the leap flag, and the view jumps to it
        // with offset 0.
        this.nlliPage = NongLiPage(year, month, IsRun);
        this.toItemType = false;
        this.mScrollViewRiLi.MovePanelToItemIndex(nlliPage, 0);
    }


    #endregion


    #region 节气历

    private void JieQiLiToToday()
    {
        var newDT = System.DateTime.Now;
        var dangqianyue = jqlInitList.MyWhere(W => W.KSSJ.Date <= newDT.Date && W.JSSJ >= newDT.Date).FirstOrDefault();
        var dangqianriqi = dangqianyue.BYRLSJ.Find(F => F.GLRQ.Year == newDT.Year
            && F.GLRQ.Month == newDT.Month && F.GLRQ.Day == newDT.Day);
        year = int.Parse(dangqianriqi.JQLSJ.JQN);
        month = int.Parse(dangqianriqi.JQLSJ.JQY);

        // The solar-term page index is year * 12 + month - 1, with no 4712 offset. For example,
        // year 2024 and month 3 give 24290. The month label diZhiList[month - 1] is the inverse of
        // the IndexOf + 1 used in HandleJieQiLi.
        this.nlliPage = year * 12 + month - 1;
        this.text_ChooseYear.text = year.ToString();
        this.text_ChooseMonth.text = this.diZhiList[month - 1];
        Debug.LogError("当前节气年******" + year + "******当前节气月" + month);
        this.toItemType = false;
        this.mScrollViewRiLi.MovePanelToItemIndex(nlliPage, 0);
    }

    #endregion

    private LoopListViewItem2 OnGongLiGetItemByIndex(LoopListView2 listView, int pageIndex)
    {
        // Returning null makes the list view get no item for this index. That happens while IsInit
        // is set or when pageIndex is outside 0 to mPageCount - 1.
        if (IsInit)
        {
            return null;
        }

        if (pageIndex < 0 || pageIndex >= mPageCount)
        {
            return null;
        }

        var item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        // This inverts the Gregorian page index. For example, 80834 / 12 = 6736, so the year is
        // 6736 - 4712 = 2024, and 80834 % 12 + 1 = 3 is the month. These shared year and month
        // fields are overwritten on every call.
        this.year = (pageIndex / 12) - 4712;
        this.month = pageIndex % 12 + 1;
        // The pooled item is filled for day 1 of the page's month.
        GetGongLi(this.year, this.month, 1, item);
        Debug.LogError("准备加载" + year + " --- " + this.month + " --- " + pageIndex);
        return item;
    }
}
