/*
 * Drives the calendar pickers on the main page and turns each confirmed choice into an item index
 * for the looping scroll list, then moves the list there. Three calendar modes are told apart only
 * by the text of WanNianLi_Title, which InitNongLiScrollView and InitJieQiLiScrollView set while
 * they rebuild the list. Index formulas differ by mode: solar uses (4712 + year) * 12 + month - 1,
 * lunar goes through NongLiPage to leave room for leap months, and solar-term uses year * 12 +
 * month - 1. The shared fields year, month, IsRun, nlliPage and toItemType carry the chosen state
 * across pickers, and toItemType is cleared before each move. A separate handler fills the web
 * view title and address and opens the web view page, and GetGongLi posts a request for one month
 * of solar data.
 */
using BDFramework;
using BDFramework.UI;
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ResourceMgr = BDFramework.ResourceMgr;

public partial class Window_MainPage : AWindow
{

    #region 方法

    /// <summary>
    /// Dispatches on the message's string form, which names the pressed button; a string matching
    /// no case does nothing.
    /// </summary>
    void DataChooseClick(object _Message)
    {
        switch (_Message.ToString())
        {
            case "btn_ChooseYear":
                // Choosing a year needs a login: while the stored IsLogin flag is 0 it opens the
                // login page and returns without building a picker.
                if (PlayerPrefs.GetInt("IsLogin", 0) == 0) { CommonUtil.NextPage("LoginRegisterPage"); return; }
                else
                {
                    // Modes are matched by exact title text; if the title equals none of the three
                    // strings, no picker opens.
                    if (WanNianLi_Title.text == "公历日历")
                    {
                        ChooseGongLiNongLi doc = new ChooseGongLiNongLi();
                        // Both calendars share one chooser: solar years start at -4712 and span
                        // 4712 + 9999 years, lunar years start at -104 and span 104 + 9999,
                        // matching the two range titles.
                        doc.gStartYear = -4712;
                        doc.gYearCount = 4712 + 9999;
                        doc.nStartYear = -104;
                        doc.nYearCount = 104 + 9999;
                        doc.gTitle = "公元前4712年—公元9998年";
                        doc.nTitle = "公元前104年—公元9998年";
                        doc.BiaoZhunType = "公历";
                        doc.GainDataAction = () =>
                        {
                            text_ChooseYear.text = doc.gSelectedYear;
                            text_ChooseMonth.text = doc.gSelectedMonth;
                            toItemType = false;
                            // Example: year 2024, month 3 gives (4712 + 2024) * 12 + 3 - 1 =
                            // 80834, so year -4712 month 1 lands on item 0.
                            mScrollViewRiLi.MovePanelToItemIndex((4712 + int.Parse(doc.gSelectedYear)) * 12 + int.Parse(doc.gSelectedMonth) - 1, 0);
                        };
                        // Hands the chooser, its chosen calendar, this window's transform and skin
                        // colour to static fields of Window_BaZiPaiPan before GetAllChaoDai runs;
                        // RiLiType is 1 here, 2 for lunar and 3 for solar-term.
                        doc.GetChaoDaiAction = () =>
                        {
                            Window_BaZiPaiPan.chooseRiLi = doc.gongNongLi;
                            Window_BaZiPaiPan.ThisTransform = this.Transform;
                            Window_BaZiPaiPan.skinColor = skinColor;
                            Window_BaZiPaiPan.RiLiType = 1;
                            Window_BaZiPaiPan.chooseType = doc;
                            Window_BaZiPaiPan.GetAllChaoDai();
                        };
                        // Init runs only after both actions are assigned, so the chooser has them
                        // in place when it is shown.
                        doc.Init(Transform);
                    }
                    if (WanNianLi_Title.text == "农历日历")
                    {
                        ChooseGongLiNongLi doc = new ChooseGongLiNongLi();
                        doc.gStartYear = -4712;
                        doc.gYearCount = 4712 + 9999;
                        doc.nStartYear = -104;
                        doc.nYearCount = 104 + 9999;
                        doc.gTitle = "公元前4712年—公元9998年";
                        doc.nTitle = "公元前104年—公元9998年";
                        doc.BiaoZhunType = "农历";

                        doc.GainDataAction = () =>
                        {
                            // The numeric nSelectedYear2 and nSelectedMonth2 feed the index, while
                            // the month label uses the text form nSelectedMonth.
                            this.year = doc.nSelectedYear2;
                            this.month = doc.nSelectedMonth2;
                            IsRun = doc.isRunYue;

                            nlliPage = NongLiPage(this.year, this.month, IsRun);
                            string newStr = this.year.ToString();
                            string yearAll = "";
                            // Writes the year digit by digit as characters from NIAN_NAME, with a
                            // minus sign becoming 前; for example -104 becomes 前 followed by the
                            // characters at indexes 1, 0 and 4.
                            for (int i = 0; i < newStr.Length; i++)
                            {
                                if (newStr[i].ToString() == "-")
                                {
                                    yearAll += "前";
                                }
                                else
                                {
                                    yearAll += NIAN_NAME[int.Parse(newStr[i].ToString())];
                                }
                            }
                            text_ChooseYear.text = yearAll;
                            text_ChooseMonth.text = doc.nSelectedMonth;
                            toItemType = false;
                            mScrollViewRiLi.MovePanelToItemIndex(nlliPage, 0);
                        };
                        doc.GetChaoDaiAction = () =>
                        {
                            Window_BaZiPaiPan.chooseRiLi = doc.gongNongLi;
                            Window_BaZiPaiPan.ThisTransform = this.Transform;
                            Window_BaZiPaiPan.skinColor = skinColor;
                            Window_BaZiPaiPan.RiLiType = 2;
                            Window_BaZiPaiPan.chooseType = doc;
                            Window_BaZiPaiPan.GetAllChaoDai();
                        };
                        doc.Init(Transform);
                    }
                    if (WanNianLi_Title.text == "节气日历")
                    {
                        ChooseNongLiJieQiLi doc = new ChooseNongLiJieQiLi();
                        doc.BiaoZhunType = "节气历";
                        doc.GainDataAction = () =>
                        {
                            text_ChooseYear.text = doc.jSelectedYear;
                            // jSelectedMonth is 1-based, so month 1 shows diZhiList[0].
                            text_ChooseMonth.text = diZhiList[int.Parse(doc.jSelectedMonth) - 1];
                            toItemType = false;
                            // Solar-term pages have no offset: year 2024, month 1 is item 2024 *
                            // 12 + 0 = 24288.
                            mScrollViewRiLi.MovePanelToItemIndex(int.Parse(doc.jSelectedYear) * 12 + int.Parse(doc.jSelectedMonth) - 1, 0);
                        };
                        doc.GetChaoDaiAction = () =>
                        {
                            Window_BaZiPaiPan.chooseRiLi = doc.nongJieQiLi;
                            Window_BaZiPaiPan.ThisTransform = this.Transform;
                            Window_BaZiPaiPan.skinColor = skinColor;
                            Window_BaZiPaiPan.RiLiType = 3;
                            Window_BaZiPaiPan.chooseType = doc;
                            Window_BaZiPaiPan.GetAllChaoDai();
                        };
                        doc.Init(Transform);
                    }
                }
                break;
            // Each mode instantiates the ChooseMonth prefab under this window; Cancel only
            // destroys it, GainData destroys it and then applies the choice.
            case "btn_ChooseMonth":
                if (WanNianLi_Title.text == "公历日历")
                {
                    // choose holds the 1-based month and stays 0 if the current month text matches
                    // no button.
                    int choose = 0;
                    var docs = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "ChooseMonth"));
                    docs.transform.SetParent(Transform, false);
                    docs.transform.Find("Operation/GainData").GetComponent<Text>().color = skinColor;
                    var yuefen = docs.transform.Find("Title").GetComponent<RawImage>();
                    yuefen.color = skinColor;
                    yuefen.transform.Find("NianFen").GetComponent<Text>().text = "公历" + text_ChooseYear.text + "年";
                    // Forces an immediate layout rebuild so the title text resized above is laid
                    // out before the popup is seen.
                    LayoutRebuilder.ForceRebuildLayoutImmediate(docs.GetComponent<RectTransform>());
                    var monthTF = docs.transform.Find("Month");
                    for (int i = 0; i < 12; i++)
                    {
                        // In solar mode the month label must parse as an integer; the matching
                        // button gets the bgyuefen highlight sprite.
                        if ((i + 1) == int.Parse(text_ChooseMonth.text))
                        {
                            choose = int.Parse(text_ChooseMonth.text);
                            monthTF.GetChild(i).GetComponent<Image>().sprite = ResourceMgr.BResources.Load<Sprite>("PicCommon", "bgyuefen");
                        }
                        // The index i is passed as the click argument X instead of being read
                        // inside the closure, so each button reports its own position.
                        monthTF.GetChild(i).GetComponent<UIMessageButton>().AddClickEvent((X) =>
                        {
                            int numm = (int)X;
                            choose = numm + 1;
                            // Clearing every other child's sprite keeps exactly one month
                            // highlighted.
                            for (int j = 0; j < monthTF.childCount; j++)
                            {
                                if (j == numm)
                                {
                                    monthTF.GetChild(j).GetComponent<Image>().sprite = ResourceMgr.BResources.Load<Sprite>("PicCommon", "bgyuefen");
                                }
                                else
                                {
                                    monthTF.GetChild(j).GetComponent<Image>().sprite = null;
                                }
                            }
                        }, i);
                    }
                    docs.transform.Find("Operation/Cancel").GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        GameObject.Destroy(docs);
                    });
                    docs.transform.Find("Operation/GainData").GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        GameObject.Destroy(docs);
                        text_ChooseMonth.text = choose.ToString();
                        toItemType = false;
                        // Same formula as the solar year picker, with the year parsed from the
                        // label at confirm time.
                        mScrollViewRiLi.MovePanelToItemIndex((4712 + int.Parse(text_ChooseYear.text)) * 12 + choose - 1, 0);
                    });
                }
                if (WanNianLi_Title.text == "农历日历")
                {
                    int choose = 0;
                    // Lunar months vary between 12 and 13 per year, so the prefab's buttons are
                    // replaced by clones of its first child.
                    var dsc = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "ChooseMonth"));
                    dsc.transform.SetParent(Transform, false);
                    dsc.transform.Find("Operation/GainData").GetComponent<Text>().color = skinColor;
                    var bjTF = dsc.transform.Find("Title").GetComponent<RawImage>();
                    bjTF.color = skinColor;
                    bjTF.transform.Find("NianFen").GetComponent<Text>().text = "农历" + text_ChooseYear.text + "年";
                    var monthTF = dsc.transform.Find("Month");
                    // The template is copied before the children are removed; Unity's Destroy
                    // takes effect later, so childCount stays steady during the loop.
                    var oneMonth = GameObject.Instantiate(monthTF.GetChild(0));
                    for (int i = 0; i < monthTF.childCount; i++)
                    {
                        GameObject.Destroy(monthTF.GetChild(i).gameObject);
                    }

                    string nian = text_ChooseYear.text;
                    string str = "";
                    // Reverses the character form of the year: each character's position in
                    // NIAN_NAME is one digit, joined and parsed to the numeric year.
                    for (int j = 0; j < nian.Length; j++)
                    {
                        str += NIAN_NAME.IndexOf(nian[j]).ToString();
                    }
                    // A value above 0 is read as the number of the leap month in that year; 0 or
                    // below gives 12 months.
                    int IsRunYue = DbData.GetIsRunYue(int.Parse(str));

                    // Index 0 is a placeholder so month n sits at yueList[n].
                    List<string> yueList = new List<string>() { "#", "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
                    int YueNum = 0;
                    if (IsRunYue > 0) { YueNum = 13; } else { YueNum = 12; }
                    for (int i = 1; i <= YueNum; i++)
                    {
                        var item = GameObject.Instantiate(oneMonth);
                        item.SetParent(monthTF, false);
                        var yuename = item.Find("Text").GetComponent<Text>();
                        // Example with leap month 4: buttons 1 to 4 show 正 to 四 named 1 to 4,
                        // button 5 shows 闰四月 named 4, buttons 6 to 13 show 五 to 腊 named 5 to 12;
                        // item.name is thus the month number, shared by a leap month and the month
                        // before it.
                        if (IsRunYue > 0 && IsRunYue == i - 1)
                        {
                            yuename.text = "闰" + yueList[IsRunYue] + "月";
                            item.name = (i - 1).ToString();
                        }
                        else if (IsRunYue > 0 && IsRunYue < i - 1)
                        {
                            yuename.text = yueList[i - 1] + "月";
                            item.name = (i - 1).ToString();
                        }
                        else
                        {
                            yuename.text = yueList[i] + "月";
                            item.name = (i).ToString();
                        }
                        // Preselects by comparing the shown name with the month label plus 月, and
                        // sets IsRun from whether that name holds 闰.
                        if (yuename.text == text_ChooseMonth.text + "月")
                        {
                            if (yuename.text.Contains("闰")) { IsRun = true; } else { IsRun = false; }
                            choose = int.Parse(item.name);
                            item.GetComponent<Image>().sprite = ResourceMgr.BResources.Load<Sprite>("PicCommon", "bgyuefen");
                        }
                        // item and yuename are declared inside the loop, so each closure keeps its
                        // own button; a click sets IsRun and choose and moves the single
                        // highlight.
                        item.GetComponent<UIMessageButton>().AddClickEvent(() =>
                        {
                            if (yuename.text.Contains("闰")) { IsRun = true; } else { IsRun = false; }
                            choose = int.Parse(item.name);
                            for (int j = 0; j < monthTF.childCount; j++)
                            {
                                monthTF.GetChild(j).GetComponent<Image>().sprite = null;
                            }
                            item.GetComponent<Image>().sprite = ResourceMgr.BResources.Load<Sprite>("PicCommon", "bgyuefen");
                        });
                    }
                    // Only the clones stay under Month; the template copy is destroyed once all
                    // items are made.
                    GameObject.Destroy(oneMonth.gameObject);
                    dsc.transform.Find("Operation/Cancel").GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        GameObject.Destroy(dsc);
                    });
                    dsc.transform.Find("Operation/GainData").GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        GameObject.Destroy(dsc);
                        // The year is read again from the label when confirming, then stored in
                        // year and month so later pickers start from it.
                        nian = text_ChooseYear.text;
                        str = "";
                        for (int j = 0; j < nian.Length; j++)
                        {
                            str += NIAN_NAME.IndexOf(nian[j]).ToString();
                        }
                        int nn = int.Parse(str);
                        year = nn;
                        month = choose;
                        nlliPage = NongLiPage(nn, month, IsRun);

                        // The label gets no 月 suffix, which is what the comparison above expects
                        // when the picker is opened again.
                        if (IsRun) { text_ChooseMonth.text = "闰" + yueList[choose]; } else { text_ChooseMonth.text = yueList[choose]; }
                        toItemType = false;
                        mScrollViewRiLi.MovePanelToItemIndex(nlliPage, 0);
                    });
                    // A 0.05 second rotation to zero serves as a short delay, so the layout
                    // rebuild runs after the removed and added month buttons have settled.
                    Transform.DORotate(new Vector3(0, 0, 0), 0.05f).OnComplete(() =>
                    {
                        //最后调用            
                        LayoutRebuilder.ForceRebuildLayoutImmediate(dsc.GetComponent<RectTransform>());
                    });
                }
                // Solar-term months reuse the prefab's own buttons and relabel them from
                // diZhiList, so the prefab needs at least diZhiList.Length children.
                if (WanNianLi_Title.text == "节气日历")
                {
                    int choose = 0;
                    var docs = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "ChooseMonth"));
                    docs.transform.SetParent(Transform, false);
                    docs.transform.Find("Operation/GainData").GetComponent<Text>().color = skinColor;
                    var bjTF = docs.transform.Find("Title").GetComponent<RawImage>();
                    bjTF.color = skinColor;
                    bjTF.transform.Find("NianFen").GetComponent<Text>().text = "节气历" + text_ChooseYear.text + "年";
                    LayoutRebuilder.ForceRebuildLayoutImmediate(docs.GetComponent<RectTransform>());
                    var monthTF = docs.transform.Find("Month");
                    for (int i = 0; i < diZhiList.Length; i++)
                    {

                        monthTF.GetChild(i).Find("Text").GetComponent<Text>().text = diZhiList[i] + "月";
                        // The current label is looked up in diZhiList; with no match IndexOf gives
                        // -1, no button is preselected and choose stays 0.
                        if (i == diZhiList.ToList().IndexOf(text_ChooseMonth.text))
                        {
                            choose = i + 1;
                            monthTF.GetChild(i).GetComponent<Image>().sprite = ResourceMgr.BResources.Load<Sprite>("PicCommon", "bgyuefen");
                        }
                        monthTF.GetChild(i).GetComponent<UIMessageButton>().AddClickEvent((X) =>
                        {
                            int numm = (int)X;
                            choose = numm + 1;
                            for (int j = 0; j < monthTF.childCount; j++)
                            {
                                if (j == numm)
                                {
                                    monthTF.GetChild(j).GetComponent<Image>().sprite = ResourceMgr.BResources.Load<Sprite>("PicCommon", "bgyuefen");
                                }
                                else
                                {
                                    monthTF.GetChild(j).GetComponent<Image>().sprite = null;
                                }
                            }
                        }, i);
                    }
                    docs.transform.Find("Operation/Cancel").GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        GameObject.Destroy(docs);
                    });
                    docs.transform.Find("Operation/GainData").GetComponent<UIMessageButton>().AddClickEvent(() =>
                    {
                        GameObject.Destroy(docs);
                        // choose is 1-based here, so choose - 1 picks the diZhiList name.
                        text_ChooseMonth.text = diZhiList[choose - 1];
                        toItemType = false;
                        mScrollViewRiLi.MovePanelToItemIndex(int.Parse(text_ChooseYear.text) * 12 + choose - 1, 0);
                    });
                }
                break;
            case "btn_ChooseHoliday":
                // Holidays come back keyed from 1, so the button at child position i stands for
                // time[i + 1].
                Dictionary<int, DateTime> time = DbData.GetJieJiaRiRiQi(int.Parse(text_ChooseYear.text));
                // dt stays the default DateTime until a button is clicked; confirming without a
                // click moves to (4712 + 1) * 12 + 1 - 1 = 56556.
                DateTime dt = new DateTime();
                var docj = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "ChooseHoliday"));
                docj.transform.SetParent(Transform, false);
                docj.transform.Find("Title").GetComponent<RawImage>().color = skinColor;
                docj.transform.Find("Operation/GainData").GetComponent<Text>().color = skinColor;
                var jiejiari = docj.transform.Find("Month");
                // One click handler is attached per holiday entry, so the prefab's Month node
                // needs at least time.Count children.
                for (int i = 0; i < time.Count; i++)
                {
                    jiejiari.GetChild(i).GetComponent<UIMessageButton>().AddClickEvent((X) =>
                    {
                        int numm = (int)X;
                        dt = time[numm + 1];
                        for (int j = 0; j < jiejiari.childCount; j++)
                        {
                            if (j == numm)
                            {
                                jiejiari.GetChild(j).GetComponent<Image>().sprite = ResourceMgr.BResources.Load<Sprite>("PicCommon", "bgyuefen");
                            }
                            else
                            {
                                jiejiari.GetChild(j).GetComponent<Image>().sprite = null;
                            }
                        }
                    }, i);
                }
                docj.transform.Find("Operation/Cancel").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    GameObject.Destroy(docj);
                });
                docj.transform.Find("Operation/GainData").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    GameObject.Destroy(docj);
                    text_ChooseMonth.text = dt.Month.ToString();
                    toItemType = false;
                    // Uses the solar index formula; both init methods here hide the holiday
                    // button, so it is reachable only outside the lunar and solar-term modes.
                    mScrollViewRiLi.MovePanelToItemIndex((4712 + dt.Year) * 12 + dt.Month - 1, 0);
                });
                break;
            // Jumps to today with the helper matching the current title; no match does nothing.
            case "btn_ChooseToday":
                if (WanNianLi_Title.text == "公历日历")
                {
                    GongLiToToday();
                }
                if (WanNianLi_Title.text == "农历日历")
                {
                    NongLiToToday();
                }
                if (WanNianLi_Title.text == "节气日历")
                {
                    JieQiLiToToday();
                }
                break;
        }
    }

    /// <summary>
    /// Parses the lunar JSON into nlInitList and swaps the first child of ScrollViewContent for a
    /// fresh active clone of ScrollViewRiLi, placed first and kept in mScrollViewRiLi for the
    /// pickers.
    /// </summary>
    void InitNongLiScrollView(string riliStr)
    {
        nlInitList = JsonMapper.ToObject<List<NongLiInitData>>(riliStr);
        GameObject.Destroy(ScrollViewContent.transform.GetChild(0).gameObject);
        btn_ChooseHoliday.gameObject.SetActive(false);
        WanNianLi_Title.text = "农历日历";
        var OneSV = GameObject.Instantiate(ScrollViewRiLi);
        mScrollViewRiLi = OneSV;
        OneSV.gameObject.SetActive(true);
        OneSV.transform.SetParent(ScrollViewContent.transform, false);
        OneSV.transform.SetAsFirstSibling();
        SuperScrollView.LoopListViewInitParam param = SuperScrollView.LoopListViewInitParam.CopyDefaultInitParam();
        param.mSnapVecThreshold = 99999;
        // The snap and end-drag callbacks are set before InitListView so they are present from the
        // first item onward.
        OneSV.mOnSnapNearestChanged = OnSnapTargetNongLiChanged;
        OneSV.mOnEndDragAction = OnEndDrag;
        mPageCount = 12 * 10413;
        // InitListView runs between IsInit true and false, so code checking IsInit can tell items
        // built during setup.
        IsInit = true;
        OneSV.InitListView(mPageCount, OnNongLiGetItemByIndex, param);
        toItemType = false;
        IsInit = false;
        DateTime newDT = DateTime.Now;
        // Picks the block whose KSSJ to JSSJ span covers today, then the entry whose GLRQ date
        // equals today; the JSON must hold such a block, since FirstOrDefault otherwise yields
        // null and the next member access throws.
        var data = nlInitList.MyWhere(W => W.KSSJ.Date <= newDT.Date && W.JSSJ >= newDT.Date).FirstOrDefault().BYRLSJ.Find(F => F.GLRQ.Year == newDT.Year && F.GLRQ.Month == newDT.Month && F.GLRQ.Day == newDT.Day);
        year = int.Parse(data.NLRQ.NLN);
        // YUE_NAME position plus 1 gives the 1-based lunar month.
        month = YUE_NAME.IndexOf(data.NLRQ.NLY) + 1;
        string newStr = year.ToString();
        string yearAll = "";
        for (int i = 0; i < newStr.Length; i++)
        {
            if (newStr[i].ToString() == "-")
            {
                yearAll += "前";
            }
            else
            {
                yearAll += NIAN_NAME[int.Parse(newStr[i].ToString())];
            }
        }
        text_ChooseYear.text = yearAll;
        // RYZT marks a leap month, shown with a 闰 prefix and kept in IsRun for the page
        // calculation.
        if (data.NLRQ.RYZT)
        {
            text_ChooseMonth.text = "闰" + data.NLRQ.NLY;
        }
        else
        {
            text_ChooseMonth.text = data.NLRQ.NLY;
        }
        UserData.instance.NongLiData = data;
        IsRun = data.NLRQ.RYZT;
        Debug.LogError("当前农历年******" + year + "******当前农历月" + month + "******汉字月 ******" + data.NLRQ.NLY);
        // The page is worked out only after the list exists, then the list jumps there with offset
        // 0.
        nlliPage = NongLiPage(year, month, IsRun);
        OneSV.MovePanelToItemIndex(nlliPage, 0);
        // Orders the detail panels so the lunar panel sits at index 2, just after the dynasty
        // panel; the solar-term init swaps the lunar and solar-term positions.
        Wnl_ChaoDai.transform.SetSiblingIndex(1);
        GongLiDetail.transform.SetSiblingIndex(3);
        NongLiDetail.transform.SetSiblingIndex(2);
        JieQiLiDetail.transform.SetSiblingIndex(4);
    }

    void InitJieQiLiScrollView(string riliStr)
    {
        // Mirrors the lunar setup for the solar-term JSON, but reads today's entry before building
        // the list.
        jqlInitList = JsonMapper.ToObject<List<JieQiLiInitData>>(riliStr);
        GameObject.Destroy(ScrollViewContent.transform.GetChild(0).gameObject);
        btn_ChooseHoliday.gameObject.SetActive(false);
        WanNianLi_Title.text = "节气日历";
        var OneSV = GameObject.Instantiate(ScrollViewRiLi);
        mScrollViewRiLi = OneSV;
        OneSV.gameObject.SetActive(true);
        OneSV.transform.SetParent(ScrollViewContent.transform, false);
        OneSV.transform.SetAsFirstSibling();
        SuperScrollView.LoopListViewInitParam param = SuperScrollView.LoopListViewInitParam.CopyDefaultInitParam();
        param.mSnapVecThreshold = 99999;
        OneSV.mOnSnapNearestChanged = OnSnapTargetJieQiLiChanged;
        OneSV.mOnEndDragAction = OnEndDrag;

        DateTime newDT = DateTime.Now;
        var data = jqlInitList.MyWhere(W => W.KSSJ.Date <= newDT.Date && W.JSSJ >= newDT.Date).FirstOrDefault().BYRLSJ.Find(F => F.GLRQ.Year == newDT.Year && F.GLRQ.Month == newDT.Month && F.GLRQ.Day == newDT.Day);
        // JQN and JQY are numeric strings; the month label is the diZhiList name at month - 1.
        year = int.Parse(data.JQLSJ.JQN);
        month = int.Parse(data.JQLSJ.JQY);
        text_ChooseYear.text = year.ToString();
        text_ChooseMonth.text = diZhiList[month - 1];

        UserData.instance.JieQiLiData = data;
        Debug.LogError("当前节气年******" + year + "******当前节气月" + month + "******当前节气日" + int.Parse(data.JQLSJ.JQR));
        IsInit = true;
        // Solar-term pages have no leap slots, so the count is simply 12 per year.
        mPageCount = 12 * 9999;
        OneSV.InitListView(mPageCount, OnJieQiLiGetItemByIndex, param);
        toItemType = false;
        IsInit = false;
        // The solar-term page goes into nlliPage as well, the same field the lunar mode uses.
        nlliPage = year * 12 + month - 1;
        OneSV.MovePanelToItemIndex(nlliPage, 0);
        Wnl_ChaoDai.transform.SetSiblingIndex(1);
        GongLiDetail.transform.SetSiblingIndex(3);
        NongLiDetail.transform.SetSiblingIndex(4);
        JieQiLiDetail.transform.SetSiblingIndex(2);
    }

    /// <summary>
    /// Fills the shared web view title and address for message 1, 2 or 3, then opens WebviewPage;
    /// any other value opens it with whatever was stored before.
    /// </summary>
    void QiTaClick(object _Message)
    {
        switch ((int)_Message)
        {
            case 1:
                UserData.instance.WebViewTitle = ("热点头条");
                UserData.instance.WebViewUrl = "https://www.myzaker.com";
                break;
            case 2:
                UserData.instance.WebViewTitle = ("百度新闻");
                UserData.instance.WebViewUrl = "https://wap.baidu.com";
                break;
            case 3:
                UserData.instance.WebViewTitle = ("历史的今天");
                // The page name is today's month and day as four digits, so each day opens a
                // different file.
                UserData.instance.WebViewUrl = "http://files.history.example/files/StaticFiles/Lssdjt/" + DateTime.Today.ToString("MMdd") + ".html";
                Debug.LogError("Url ---  " + UserData.instance.WebViewUrl);
                break;
        }
        CommonUtil.NextPage("WebviewPage");
    }

    /// <summary>
    /// Page of lunar month (y, m, leap) in the lunar list: 12 pages a year and one for each leap
    /// month before it, so every month, leap or not, has a page of its own.
    /// </summary>
    int NongLiPage(int y, int m, bool run)
    {
        int runYue = DbData.GetIsRunYue(y);
        // Example with C standing for GetRunNianCount(y - 1) and leap month 2 in year y: month 2
        // gives y * 12 + C + 1, leap 2 gives y * 12 + C + 2, and month 3 gives y * 12 + C + 3, so
        // no two months share a page.
        return y * 12 + DbData.GetRunNianCount(y - 1) + m - 1 + (run || (runYue > 0 && m > runYue) ? 1 : 0);
    }

    /// <summary>
    /// 获取公历日历
    /// </summary>
    void GetGongLi(int year, int month, int day, SuperScrollView.LoopListViewItem2 item)
    {
        // Sends the stored UserId with year and month in a form-encoded POST, passing the list
        // item's transform along with the request.
        MonoSingleton<HttpHelper>.instance.RequestPost("rl/GetGongRiLiData", string.Format("uid={0}&year={1}&month={2}", PlayerPrefs.GetInt("UserId"), year, month), item.transform);
    }
    #endregion
}
