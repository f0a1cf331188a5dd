/*
 * Shows a popup date-and-time picker with a Western (公历) tab and a lunar (农历) tab, each made of
 * looping scroll wheels whose item callbacks fold any index into a fixed range and whose snap
 * callbacks copy the snapped label into the g- or n-prefixed selection fields. Init builds the
 * popup from a prefab, wires the close, tab, reset and confirm buttons, sets up the wheels and
 * scrolls the Western ones to the current time. Switching tabs converts the current selection
 * through GongNongLiZhuanHuan so the other tab opens on the same day. The lunar month and day
 * wheels are rebuilt in a chain: when the lunar year settles, the month wheel is recreated with 12
 * or 13 months from that year's leap month, and when a month settles, the day wheel is recreated
 * with that month's length from DbData. Confirming formats both selections as strings, destroys
 * the popup and calls GainDataAction.
 */
using System;
using System.Linq;
using UnityEngine;
using SuperScrollView;
using UnityEngine.UI;
using ResourceMgr = BDFramework.ResourceMgr;

/// <summary>
/// The g- fields belong to the Western wheels and the n- fields to the lunar ones; every selection
/// is kept as the label text its wheel shows, so it stays null until that wheel first snaps.
/// </summary>
public class ChooseGongNongLi
{
    public LoopListView2 gLoopListViewYear;
    public LoopListView2 gLoopListViewMonth;
    public LoopListView2 gLoopListViewDay;
    public LoopListView2 gLoopListViewHour;
    public LoopListView2 gLoopListViewMinute;
    /// <summary>
    /// Set by the Western snap callbacks from the snapped item's text, e.g. "2024", "3", "31"; the
    /// day may exceed the month's length until the confirm button clamps it.
    /// </summary>
    public string gSelectedYear;
    public string gSelectedMonth;
    public string gSelectedDay;
    public string gSelectedHour;
    public string gSelectedMinute;
    /// <summary>
    /// Built only on confirm, e.g. 2024, 3, 5, 9, 7 gives "2024年3月5日 9:7"; hour and minute are not
    /// zero-padded.
    /// </summary>
    public string gSelectedData;

    public LoopListView2 nLoopListViewYear;
    public LoopListView2 nLoopListViewMonth;
    public LoopListView2 nLoopListViewDay;
    public LoopListView2 nLoopListViewHour;
    public LoopListView2 nLoopListViewMinute;
    public string nSelectedYear;
    public string nSelectedMonth;
    /// <summary>
    /// Month number 1 to 12 decoded from the snapped month label; whether it is the leap copy is
    /// held apart in isRunYue.
    /// </summary>
    public int nSelectedMonth2;
    public string nSelectedDay;
    /// <summary>
    /// One-based position of the snapped day label in RI_NAME_ARRAY, so "初三" gives 2 + 1 = 3.
    /// </summary>
    public int nSelectedDay2;
    public string nSelectedHour;
    public string nSelectedMinute;
    /// <summary>
    /// Built only on confirm from the lunar labels, e.g. "2023年闰二月初三 13未 5分".
    /// </summary>
    public string nSelectedData;
    
    /// <summary>
    /// Holds "公历" or "农历" for the open tab; the reset button branches on it.
    /// </summary>
    public string SelectedRiLi = "公历";
    /// <summary>
    /// Lunar form of the Western selection, made each time the lunar tab is opened; the reset
    /// button and the rebuilt month and day wheels all position themselves from it, so it must
    /// exist before the lunar year wheel settles.
    /// </summary>
    GongNongLiZhuanHuan glzh;
    /// <summary>
    /// Western form of the lunar selection, made when switching back to the Western tab.
    /// </summary>
    GongNongLiZhuanHuan nlzh;

    public GameObject gongNongLi;
    /// <summary>
    /// Each year wheel repeats its count of years from its start: 1901 + 149 covers 1901 to 2049,
    /// and 1900 + 149 covers 1900 to 2048. Changing a count changes the wrap period of that wheel.
    /// </summary>
    public int gStartYear = 1901, gYearCount = 149, nStartYear = 1900, nYearCount = 149;
    private Color skinColor;
    /// <summary>
    /// Length of the selected lunar month, read by the lunar day callback; it stays 30 until a
    /// lunar month wheel first settles.
    /// </summary>
    private int YUE_DA_XIAO = 30;
    /// <summary>
    /// Twelve month characters indexed 0 to 11; the month label callback indexes into it directly.
    /// </summary>
    protected string YUE_NAME = "正二三四五六七八九十冬腊";
    /// <summary>
    /// Day names for days 1 to 31 at index day - 1; the lunar day wheel only cycles through the
    /// first YUE_DA_XIAO of them.
    /// </summary>
    private string[] RI_NAME_ARRAY = new string[] { "初一", "初二", "初三", "初四", "初五", "初六", "初七", "初八", "初九", "初十", "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十", "廿一", "廿二", "廿三", "廿四", "廿五", "廿六", "廿七", "廿八", "廿九", "三十", "卅一" };

    /// <summary>
    /// Invoked with no null check after the popup is destroyed, so it must be assigned before the
    /// confirm button is pressed; the selection strings are already filled when it runs.
    /// </summary>
    public Action GainDataAction;

    /// <summary>
    /// Leap month number of the selected lunar year from DbData; only values above 0 add a
    /// thirteenth item to the month wheel.
    /// </summary>
    int runYue;
    /// <summary>
    /// True when the last snapped lunar month label carries "闰"; it picks which DbData length query
    /// sets the day count.
    /// </summary>
    public bool isRunYue;


    /// <summary>
    /// Must run before any other member is used, since it creates the popup and assigns every wheel
    /// that the callbacks and ShowToday touch.
    /// </summary>
    public void Init(Transform transform)
    {
        // The popup is a fresh prefab instance under the given parent; every later Find is
        // relative to it.
        gongNongLi = GameObject.Instantiate(BDFramework.ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "ChooseGongNongLi"));
        gongNongLi.transform.SetParent(transform, false);


        // The saved skin colour, hex "e81123" by default, tints the title, the selected tab and
        // the confirm text, and later marks the snapped item in each wheel.
        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        gongNongLi.transform.Find("Title").GetComponent<RawImage>().color = skinColor;
        gongNongLi.transform.Find("Type/gongli").GetComponent<RawImage>().color = skinColor;
        gongNongLi.transform.Find("Operation/GainData").GetComponent<Text>().color = skinColor;

        RawImage gongli = gongNongLi.transform.Find("Type/gongli").GetComponent<RawImage>();
        RawImage nongli = gongNongLi.transform.Find("Type/nongli").GetComponent<RawImage>();
        // The picker opens on the Western tab; the lunar wheels run only once their tab is chosen.
        gongNongLi.transform.Find("NongLiData").gameObject.SetActive(false);
        SelectedRiLi = "公历";

        // Tapping the background destroys the popup without calling GainDataAction.
        gongNongLi.transform.Find("BG").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            GameObject.Destroy(gongNongLi);
        });

        // Selecting the Western tab swaps the tab colours and panels, then carries the lunar
        // selection over.
        gongli.GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            gongli.color = skinColor;
            gongli.transform.Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("ffffff");
            nongli.color = CommonUtil.HexToColor("e6e6e6");
            nongli.transform.Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("333333");
            gongNongLi.transform.Find("GongLiData").gameObject.SetActive(true);
            gongNongLi.transform.Find("NongLiData").gameObject.SetActive(false);

            SelectedRiLi = "公历";

            // Turns the current lunar selection back into a Western date, so the Western wheels
            // open on the same day; before the lunar tab was ever opened there is none.
            if (nSelectedYear == null)
            {
                return;
            }
            // Uses the numeric month and day decoded by the lunar snap callbacks plus the leap
            // flag, not the label strings.
            nlzh = new GongNongLiZhuanHuan(int.Parse(nSelectedYear), nSelectedMonth2, nSelectedDay2, isRunYue);
            Debug.LogError("公历年  " + nlzh.Date.Year + "  公历月  " + nlzh.Date.Month + " 公历日  " + nlzh.Date.Day);

            ShowToday(nlzh.Date);
            ShowToday(nlzh.Date);
        });

        // Selecting the lunar tab swaps colours and panels, converts the Western selection to
        // glzh, then aims the lunar year, hour and minute wheels; the month and day wheels are
        // placed later, by the snap-finished chain the year wheel starts.
        nongli.GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            gongli.color = CommonUtil.HexToColor("e6e6e6");
            gongli.transform.Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("333333");
            nongli.color = skinColor;
            nongli.transform.Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("ffffff");
            gongNongLi.transform.Find("GongLiData").gameObject.SetActive(false);
            gongNongLi.transform.Find("NongLiData").gameObject.SetActive(true);

            SelectedRiLi = "农历";


            // The day wheel always offers 31 days; a day the month lacks, such as 2-30, is taken as
            // the month's last day.
            int year = int.Parse(gSelectedYear), month = int.Parse(gSelectedMonth);
            var date = new DateTime(year, month, Math.Min(int.Parse(gSelectedDay), DateTime.DaysInMonth(year, month)));
            // Kept in the field, since the month and day wheels, rebuilt after the year settles,
            // read their start positions from it.
            glzh = new GongNongLiZhuanHuan(date);
            Debug.LogError("农历年  " + glzh.ChineseYear + "  农历月  " + glzh.ChineseMonth + " 农历日  " + glzh.ChineseDay);

            // As in ShowToday, the index is one below the item holding the value: lunar year 2023
            // sits at item 2023 - 1900 = 123, and 122 is passed.
            nLoopListViewYear.MovePanelToItemIndex(glzh.ChineseYear - nStartYear - 1, 0);
            nLoopListViewYear.MovePanelToItemIndex(glzh.ChineseYear - nStartYear - 1, 0);
            // The lunar hour and minute come from the current clock, not from the Western wheels;
            // at hour 0 the index is -1, which the hour callback wraps to the item showing 23.
            nLoopListViewHour.MovePanelToItemIndex(DateTime.Now.Hour - 1, 0);
            nLoopListViewHour.MovePanelToItemIndex(DateTime.Now.Hour - 1, 0);
            nLoopListViewMinute.MovePanelToItemIndex(DateTime.Now.Minute - 1, 0);
            nLoopListViewMinute.MovePanelToItemIndex(DateTime.Now.Minute - 1, 0);
        });

        // Resets the open tab: the Western wheels go to the current time, the lunar ones to glzh.
        gongNongLi.transform.Find("Operation/ReturnData").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            if (SelectedRiLi == "公历")
            {
                ShowToday(DateTime.Now);
                ShowToday(DateTime.Now);
            }
            else
            {
                // Returns to glzh, the date converted when the lunar tab was last opened, not to
                // today's lunar date.
                nLoopListViewYear.MovePanelToItemIndex(glzh.ChineseYear - nStartYear - 1, 0);
                nLoopListViewYear.MovePanelToItemIndex(glzh.ChineseYear - nStartYear - 1, 0);
                nLoopListViewHour.MovePanelToItemIndex(DateTime.Now.Hour - 1, 0);
                nLoopListViewHour.MovePanelToItemIndex(DateTime.Now.Hour - 1, 0);
                nLoopListViewMinute.MovePanelToItemIndex(DateTime.Now.Minute - 1, 0);
                nLoopListViewMinute.MovePanelToItemIndex(DateTime.Now.Minute - 1, 0);
            }
        });

        // Confirm: builds both selection strings from whatever each tab last snapped, so the tab
        // that was never opened contributes nulls.
        gongNongLi.transform.Find("Operation/GainData").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            // The day wheel offers 31 days in every month: a day the month lacks is its last day
            // (DateTime knows the years from 1 on; the calendar tab's years before them keep theirs).
            if (int.Parse(gSelectedYear) >= 1)
            {
                gSelectedDay = Math.Min(int.Parse(gSelectedDay), DateTime.DaysInMonth(int.Parse(gSelectedYear), int.Parse(gSelectedMonth))).ToString();
            }
            // The lunar labels already carry their units for day and hour, so only 年, 月 and 分 are
            // added.
            nSelectedData = nSelectedYear + "年" + nSelectedMonth + "月" + nSelectedDay + " " + nSelectedHour + " " + nSelectedMinute + "分";
            gSelectedData = gSelectedYear + "年" + gSelectedMonth + "月" + gSelectedDay + "日 " + gSelectedHour + ":" + gSelectedMinute;
            GameObject.Destroy(gongNongLi);
            // Runs after Destroy, which in Unity takes effect at the end of the frame, so the
            // handler still sees the selection fields filled above.
            GainDataAction();
        }); 

        #region 公历初始化
        gLoopListViewYear = gongNongLi.transform.Find("GongLiData/ScrollViewYear").GetComponent<LoopListView2>();
        gLoopListViewMonth = gongNongLi.transform.Find("GongLiData/ScrollViewMonth").GetComponent<LoopListView2>();
        gLoopListViewDay = gongNongLi.transform.Find("GongLiData/ScrollViewDay").GetComponent<LoopListView2>();
        gLoopListViewHour = gongNongLi.transform.Find("GongLiData/ScrollViewHour").GetComponent<LoopListView2>();
        gLoopListViewMinute = gongNongLi.transform.Find("GongLiData/ScrollViewMinute").GetComponent<LoopListView2>();

        // With a count of -1 the lists accept any index, negative ones included, so each item
        // callback folds the index into its own range.
        gLoopListViewYear.InitListView(-1, gOnGetItemByIndexForYear);
        gLoopListViewMonth.InitListView(-1, gOnGetItemByIndexForMonth);
        gLoopListViewDay.InitListView(-1, gOnGetItemByIndexForDay);
        gLoopListViewHour.InitListView(-1, gOnGetItemByIndexForHour);
        gLoopListViewMinute.InitListView(-1, gOnGetItemByIndexForMinute);

        // Snapping only records the label and recolours the wheel; nothing else is recomputed from
        // the Western selection until a tab switch or confirm.
        gLoopListViewYear.mOnSnapNearestChanged = gOnYearSnapTargetChanged;
        gLoopListViewMonth.mOnSnapNearestChanged = gOnMonthSnapTargetChanged;
        gLoopListViewDay.mOnSnapNearestChanged = gOnDaySnapTargetChanged;
        gLoopListViewHour.mOnSnapNearestChanged = gOnHourSnapTargetChanged;
        gLoopListViewMinute.mOnSnapNearestChanged = gOnMinuteSnapTargetChanged;
        #endregion

        #region 农历初始化
        // Only year, hour and minute are set up here; the month and day wheels are created later
        // by the year and month snap-finished callbacks.
        nLoopListViewYear = gongNongLi.transform.Find("NongLiData/ScrollViewYear").GetComponent<LoopListView2>();
        nLoopListViewYear.InitListView(-1, nOnGetItemByIndexForYear);
        nLoopListViewHour = gongNongLi.transform.Find("NongLiData/ScrollViewHour").GetComponent<LoopListView2>();
        nLoopListViewHour.InitListView(-1, nOnGetItemByIndexForHour);
        nLoopListViewMinute = gongNongLi.transform.Find("NongLiData/ScrollViewMinute").GetComponent<LoopListView2>();
        nLoopListViewMinute.InitListView(-1, nOnGetItemByIndexForMinute);

        nLoopListViewYear.mOnSnapNearestChanged = nOnYearSnapTargetChanged;
        nLoopListViewHour.mOnSnapNearestChanged = nOnHourSnapTargetChanged;
        nLoopListViewMinute.mOnSnapNearestChanged = nOnMinuteSnapTargetChanged;

        // Starts the chain that rebuilds the month wheel, whose finished-snap callback in turn
        // rebuilds the day wheel.
        nLoopListViewYear.mOnSnapItemFinished = nOnYearSnapItemFinished;
        #endregion

        // Opens the Western wheels on the current date and time.
        ShowToday(DateTime.Now);
    }

    /// <summary>
    /// Scrolls the Western wheels so the item for each part of the given time sits one row below
    /// the panel's starting index. For 2024-03-05 09:07 the year goes to 2024 - 1901 - 1 = 122
    /// (item 123 shows 2024), the month to 1, the day to 3, the hour to 8 and the minute to 6.
    /// </summary>
    public void ShowToday(DateTime dataTime)
    {
        gLoopListViewYear.MovePanelToItemIndex(dataTime.Year - gStartYear - 1, 0);
        // Month and day items start at 1, so month M sits at index M - 1 and one more is taken
        // off; January gives -1, which wraps to the item showing 12.
        gLoopListViewMonth.MovePanelToItemIndex(dataTime.Month - 2, 0);
        gLoopListViewDay.MovePanelToItemIndex(dataTime.Day - 2, 0);
        // Hour and minute items start at 0, so one is taken off the value itself; minute 0 gives
        // -1, which wraps to 59.
        gLoopListViewHour.MovePanelToItemIndex(dataTime.Hour - 1, 0);
        gLoopListViewMinute.MovePanelToItemIndex(dataTime.Minute - 1, 0);
    }

    #region 公历数据
    /// <summary>
    /// Any index maps to a year from gStartYear to gStartYear + gYearCount - 1: index 0 gives 1901
    /// and index 149 wraps back to 1901.
    /// </summary>
    LoopListViewItem2 gOnGetItemByIndexForYear(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        // The wheel holds gYearCount years from gStartYear (1901 to 2049 by default), repeating.
        int firstIndexValue = gStartYear;
        int viewItemTotalCount = gYearCount;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % viewItemTotalCount;
        }
        else
        {
            // Wraps negatives so the cycle continues below zero: index -1 gives 149 + 0 - 1 = 148
            // (year 2049), and index -149 gives 149 - 148 - 1 = 0 (year 1901).
            itemDataIndex = viewItemTotalCount + (index + 1) % viewItemTotalCount - 1;
        }
        itemDataIndex = itemDataIndex + firstIndexValue;
        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();
        return item;
    }

    /// <summary>
    /// Same folding over 12 items, offset to show 1 to 12.
    /// </summary>
    LoopListViewItem2 gOnGetItemByIndexForMonth(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        int firstIndexValue = 1;
        int viewItemTotalCount = 12;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % viewItemTotalCount;
        }
        else
        {
            itemDataIndex = viewItemTotalCount + (index + 1) % viewItemTotalCount - 1;
        }
        itemDataIndex = itemDataIndex + firstIndexValue;
        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();
        return item;
    }

    /// <summary>
    /// Shows 1 to 31 in every month; the choice of day is only checked against the real month
    /// length on tab switch and confirm.
    /// </summary>
    LoopListViewItem2 gOnGetItemByIndexForDay(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        int firstIndexValue = 1;
        int viewItemTotalCount = 31;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % viewItemTotalCount;
        }
        else
        {
            itemDataIndex = viewItemTotalCount + (index + 1) % viewItemTotalCount - 1;
        }
        itemDataIndex = itemDataIndex + firstIndexValue;
        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();
        return item;
    }

    /// <summary>
    /// Shows hours 0 to 23; index -1 wraps to 23.
    /// </summary>
    LoopListViewItem2 gOnGetItemByIndexForHour(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        int firstIndexValue = 0;
        int viewItemTotalCount = 24;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % viewItemTotalCount;
        }
        else
        {
            itemDataIndex = viewItemTotalCount + (index + 1) % viewItemTotalCount - 1;
        }
        itemDataIndex = itemDataIndex + firstIndexValue;
        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();
        return item;
    }

    /// <summary>
    /// Shows minutes 0 to 59; index -1 wraps to 59.
    /// </summary>
    LoopListViewItem2 gOnGetItemByIndexForMinute(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        int firstIndexValue = 0;
        int viewItemTotalCount = 60;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % viewItemTotalCount;
        }
        else
        {
            itemDataIndex = viewItemTotalCount + (index + 1) % viewItemTotalCount - 1;
        }
        itemDataIndex = itemDataIndex + firstIndexValue;
        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();
        return item;
    }

    /// <summary>
    /// Each Western snap handler stores the nearest item's text as the selection and highlights it;
    /// the four that follow work the same way for their own field.
    /// </summary>
    void gOnYearSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        // Items not in the shown list give a negative index and are ignored, leaving the previous
        // selection.
        if (index < 0)
        {
            return;
        }
        gSelectedYear = item.transform.Find("TextName").GetComponent<Text>().text;
        // Passes the index within the shown items, which is what the highlight loop compares
        // against.
        OnListViewSnapTargetChanged(listView, index);
    }

    void gOnMonthSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        gSelectedMonth = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }

    void gOnDaySnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        gSelectedDay = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }

    void gOnHourSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        gSelectedHour = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }

    void gOnMinuteSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        gSelectedMinute = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }
    #endregion
    #region 农历数据
    /// <summary>
    /// Any index maps to a lunar year from nStartYear to nStartYear + nYearCount - 1, folded as in
    /// the Western year callback.
    /// </summary>
    LoopListViewItem2 nOnGetItemByIndexForYear(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        // The lunar year wheel holds nYearCount years from nStartYear (1900 to 2048 by default), one lower than the Western wheel.
        int firstIndexValue = nStartYear;
        int viewItemTotalCount = nYearCount;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % viewItemTotalCount;
        }
        else
        {
            itemDataIndex = viewItemTotalCount + (index + 1) % viewItemTotalCount - 1;
        }
        itemDataIndex = itemDataIndex + firstIndexValue;
        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();
        return item;
    }

    /// <summary>
    /// Builds month labels for the selected lunar year, with a leap month inserted right after the
    /// month it repeats when runYue is above 0.
    /// </summary>
    LoopListViewItem2 nOnGetItemByIndexForMonth(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        // A year with a leap month has a 13-item cycle, otherwise 12.
        int viewItemTotalCount = (runYue > 0 ? 13 : 12);
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % viewItemTotalCount;
        }
        else
        {
            itemDataIndex = viewItemTotalCount + (index + 1) % viewItemTotalCount - 1;
        }
        // The leap item is the one whose position equals runYue.
        bool runMonth = (runYue > 0) && (runYue == itemDataIndex);
        itemDataIndex = Math.Abs(itemDataIndex);
        // Items at or after the leap slot read one character earlier. With runYue = 4: items 0 to
        // 3 show 正 to 四, item 4 shows "闰四", item 5 shows 五 and item 12 shows 腊.
        item.transform.Find("TextName").GetComponent<Text>().text = (runMonth ? "闰" : string.Empty) + YUE_NAME[(runYue > 0 && runYue <= itemDataIndex) ? itemDataIndex - 1 : itemDataIndex];
        return item;
    }

    /// <summary>
    /// Shows the day names for the selected month; the cycle length is read from YUE_DA_XIAO when
    /// the wheel is rebuilt.
    /// </summary>
    LoopListViewItem2 nOnGetItemByIndexForDay(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        // With 29, index 29 wraps to 0 ("初一"), so "三十" never appears in a short month.
        int viewItemTotalCount = YUE_DA_XIAO;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % viewItemTotalCount;
        }
        else
        {
            itemDataIndex = viewItemTotalCount + (index + 1) % viewItemTotalCount - 1;
        }
        itemDataIndex = Math.Abs(itemDataIndex);
        // The folded index is always below YUE_DA_XIAO, and that stays within the 31 names as long
        // as DbData never reports a longer month.
        item.transform.Find("TextName").GetComponent<Text>().text = RI_NAME_ARRAY[itemDataIndex];
        return item;
    }

    /// <summary>
    /// Labels each hour with its number followed by one of twelve two-hour branch characters.
    /// </summary>
    LoopListViewItem2 nOnGetItemByIndexForHour(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        int firstIndexValue = 0;
        int viewItemTotalCount = 24;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % viewItemTotalCount;
        }
        else
        {
            itemDataIndex = viewItemTotalCount + (index + 1) % viewItemTotalCount - 1;
        }
        itemDataIndex = itemDataIndex + firstIndexValue;
        string dizhi = "";

        // 23 and 0 share the first branch; from hour 1 each following pair of hours takes the next
        // branch, so 1 and 2 share one, 3 and 4 the next, on to 21 and 22.
        switch (itemDataIndex)
        {
            case 0:
            case 23:
                dizhi = "子";
                break;
            case 1:
            case 2:
                dizhi = "丑";
                break;
            case 3:
            case 4:
                dizhi = "寅";
                break;
            case 5:
            case 6:
                dizhi = "卯";
                break;
            case 7:
            case 8:
                dizhi = "辰";
                break;
            case 9:
            case 10:
                dizhi = "巳";
                break;
            case 11:
            case 12:
                dizhi = "午";
                break;
            case 13:
            case 14:
                dizhi = "未";
                break;
            case 15:
            case 16:
                dizhi = "申";
                break;
            case 17:
            case 18:
                dizhi = "酉";
                break;
            case 19:
            case 20:
                dizhi = "戌";
                break;
            case 21:
            case 22:
                dizhi = "亥";
                break;
        }

        // e.g. hour 13 shows "13未"; nSelectedHour keeps this whole label.
        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex + dizhi;
        return item;
    }

    LoopListViewItem2 nOnGetItemByIndexForMinute(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        int firstIndexValue = 0;
        int viewItemTotalCount = 60;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % viewItemTotalCount;
        }
        else
        {
            itemDataIndex = viewItemTotalCount + (index + 1) % viewItemTotalCount - 1;
        }
        itemDataIndex = itemDataIndex + firstIndexValue;
        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();
        return item;
    }

    /// <summary>
    /// Stores the year label only; the month wheel is rebuilt once the year snap has finished, in
    /// nOnYearSnapItemFinished.
    /// </summary>
    void nOnYearSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        nSelectedYear = item.transform.Find("TextName").GetComponent<Text>().text;

        OnListViewSnapTargetChanged(listView, index);

    }

    /// <summary>
    /// Decodes the snapped month label into a month number and a leap flag before keeping the label
    /// itself.
    /// </summary>
    void nOnMonthSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }

        string tmpMonth = item.transform.Find("TextName").GetComponent<Text>().text;
        // Every label the month callback can produce, with or without 闰, has a case here, so both
        // fields are set on each snap.
        switch (tmpMonth)
        {
            case "闰正":
                isRunYue = true;
                nSelectedMonth2 = 1;
                break;
            case "正":
                isRunYue = false;
                nSelectedMonth2 = 1;
                break;
            case "闰二":
                isRunYue = true;
                nSelectedMonth2 = 2;
                break;
            case "二":
                isRunYue = false;
                nSelectedMonth2 = 2;
                break;
            case "闰三":
                isRunYue = true;
                nSelectedMonth2 = 3;
                break;
            case "三":
                isRunYue = false;
                nSelectedMonth2 = 3;
                break;
            case "闰四":
                isRunYue = true;
                nSelectedMonth2 = 4;
                break;
            case "四":
                isRunYue = false;
                nSelectedMonth2 = 4;
                break;
            case "闰五":
                isRunYue = true;
                nSelectedMonth2 = 5;
                break;
            case "五":
                isRunYue = false;
                nSelectedMonth2 = 5;
                break;
            case "闰六":
                isRunYue = true;
                nSelectedMonth2 = 6;
                break;
            case "六":
                isRunYue = false;
                nSelectedMonth2 = 6;
                break;
            case "闰七":
                isRunYue = true;
                nSelectedMonth2 = 7;
                break;
            case "七":
                isRunYue = false;
                nSelectedMonth2 = 7;
                break;
            case "闰八":
                isRunYue = true;
                nSelectedMonth2 = 8;
                break;
            case "八":
                isRunYue = false;
                nSelectedMonth2 = 8;
                break;
            case "闰九":
                isRunYue = true;
                nSelectedMonth2 = 9;
                break;
            case "九":
                isRunYue = false;
                nSelectedMonth2 = 9;
                break;
            case "闰十":
                isRunYue = true;
                nSelectedMonth2 = 10;
                break;
            case "十":
                isRunYue = false;
                nSelectedMonth2 = 10;
                break;
            case "闰冬":
                isRunYue = true;
                nSelectedMonth2 = 11;
                break;
            case "冬":
                isRunYue = false;
                nSelectedMonth2 = 11;
                break;
            case "闰腊":
                isRunYue = true;
                nSelectedMonth2 = 12;
                break;
            case "腊":
                isRunYue = false;
                nSelectedMonth2 = 12;
                break;
        }

        // The label, e.g. "闰四", goes into nSelectedData unchanged.
        nSelectedMonth = tmpMonth;
   
        OnListViewSnapTargetChanged(listView, index);
    }

    void nOnDaySnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        nSelectedDay = item.transform.Find("TextName").GetComponent<Text>().text;
        // IndexOf returns -1 for a text not in the array, which would give 0.
        nSelectedDay2 = RI_NAME_ARRAY.ToList().IndexOf(nSelectedDay) + 1;
        OnListViewSnapTargetChanged(listView, index);
    }

    void nOnHourSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        nSelectedHour = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }

    void nOnMinuteSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        nSelectedMinute = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }

    /// <summary>
    /// Runs when the lunar year wheel comes to rest: it looks up that year's leap month, rebuilds
    /// the month wheel with the matching cycle and aims it at glzh's month.
    /// </summary>
    void nOnYearSnapItemFinished(LoopListView2 listView, LoopListViewItem2 item)
    {
        // The year is read from nSelectedYear, set by the snap-nearest callback that fires before
        // snapping finishes.
        runYue = DbData.GetIsRunYue(int.Parse(nSelectedYear));
        Debug.Log(nSelectedYear + " 闰月为  " + runYue);
        // The previous clone is destroyed before a new one is made, so only one live month wheel
        // exists under NongLiData.
        if (nLoopListViewMonth != null)
        {
            GameObject.Destroy(nLoopListViewMonth.gameObject);
        }
        // The clone is named with a "(Clone)" suffix, so this path keeps finding the original
        // template rather than an earlier clone.
        nLoopListViewMonth = GameObject.Instantiate(gongNongLi.transform.Find("NongLiData/ScrollViewMonth").GetComponent<LoopListView2>());
        nLoopListViewMonth.gameObject.SetActive(true);
        nLoopListViewMonth.transform.SetParent(gongNongLi.transform.Find("NongLiData"), false);
        nLoopListViewMonth.InitListView(-1, nOnGetItemByIndexForMonth);
        nLoopListViewMonth.mOnSnapNearestChanged = nOnMonthSnapTargetChanged;
        nLoopListViewMonth.mOnSnapItemFinished = OnMonthSnapItemFinished;

        // A leap month before glzh's month pushes that month one item later. With runYue = 4 and
        // month 6, 六 sits at item 6, so 6 + 1 - 2 = 5 is passed.
        if (runYue > 0 && runYue < glzh.ChineseMonth)
        {
            nLoopListViewMonth.MovePanelToItemIndex(glzh.ChineseMonth + 1 - 2, 0);
            nLoopListViewMonth.MovePanelToItemIndex(glzh.ChineseMonth + 1 - 2, 0);
        }
        else if (runYue == glzh.ChineseMonth && glzh.IsChineseLeapMonth)
        {
            // When glzh is itself in the leap month, its item sits right after the regular one at
            // index runYue, so the same +1 applies.
            nLoopListViewMonth.MovePanelToItemIndex(glzh.ChineseMonth + 1 - 2, 0);
            nLoopListViewMonth.MovePanelToItemIndex(glzh.ChineseMonth + 1 - 2, 0);
        }
        else
        {
            // No leap month before it: month M sits at item M - 1, and M - 2 is passed.
            nLoopListViewMonth.MovePanelToItemIndex(glzh.ChineseMonth - 2, 0);
            nLoopListViewMonth.MovePanelToItemIndex(glzh.ChineseMonth - 2, 0);
        }
    }

    /// <summary>
    /// Runs when the month wheel comes to rest: it sets the day count for the chosen month,
    /// rebuilds the day wheel and aims it at glzh's day.
    /// </summary>
    void OnMonthSnapItemFinished(LoopListView2 listView, LoopListViewItem2 item)
    {
        // The month's number and leap flag were decoded from its label when it snapped; the leap
        // month has its own length, separate from the regular month with the same number.
        if (isRunYue)
        {
            // The leap month's length is looked up from the year alone, since a year has at most
            // one leap month.
            YUE_DA_XIAO = DbData.GetRunYueDays(int.Parse(nSelectedYear));
        }
        else
        {
            YUE_DA_XIAO = DbData.GetYueDays(int.Parse(nSelectedYear), nSelectedMonth2);
        }
       
        // The old day wheel is replaced rather than refreshed, so its item count follows the new
        // YUE_DA_XIAO.
        if (nLoopListViewDay != null)
        {
            GameObject.Destroy(nLoopListViewDay.gameObject);
        }
        // Cloned from the template in NongLiData, found by its unchanged name, as with the month
        // wheel.
        nLoopListViewDay = GameObject.Instantiate(gongNongLi.transform.Find("NongLiData/ScrollViewDay").GetComponent<LoopListView2>());
        nLoopListViewDay.gameObject.SetActive(true);
        nLoopListViewDay.transform.SetParent(gongNongLi.transform.Find("NongLiData"), false);
        nLoopListViewDay.InitListView(-1, nOnGetItemByIndexForDay);
        nLoopListViewDay.mOnSnapNearestChanged = nOnDaySnapTargetChanged;
        // Day D sits at item D - 1, so D - 2 is passed; glzh's day is used even when a different
        // month has been chosen.
        nLoopListViewDay.MovePanelToItemIndex(glzh.ChineseDay - 2, 0);
        nLoopListViewDay.MovePanelToItemIndex(glzh.ChineseDay - 2, 0);
    }

    /// <summary>
    /// Recolours the visible items of a wheel so the snapped one shows in the skin colour and the
    /// rest in black.
    /// </summary>
    void OnListViewSnapTargetChanged(LoopListView2 listView, int targetIndex)
    {
        int count = listView.ShownItemCount;
        for (int i = 0; i < count; ++i)
        {
            LoopListViewItem2 item = listView.GetShownItemByIndex(i);
            Text text = item.transform.Find("TextName").GetComponent<Text>();
            // targetIndex is a position in the shown item list, as returned by
            // GetIndexInShownItemList in the snap handlers.
            if (i == targetIndex)
            {
                text.color = skinColor;
            }
            else
            {
                text.color = Color.black;
            }
        }
    }
    #endregion
}
