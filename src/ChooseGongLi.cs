/*
 * Builds a pop-up date-and-time picker from the "ChooseGongLi" prefab, with five looping scroll
 * lists for year, month, day, hour and minute. Init instantiates the prefab under a parent, tints
 * it with the stored skin color and wires its buttons. It then hooks each list to two callbacks:
 * an item callback that turns any index into a wrapped value, and a snap callback that stores the
 * snapped item's text in the matching selected field. ShowToday scrolls all five lists relative to
 * the current local time. Callers set startYear, YearCount, title and the two actions before Init
 * and read the selected strings inside GainDataAction.
 */
using BDFramework;
using System;
using UnityEngine;
using SuperScrollView;
using ETModel;
using DG.Tweening;
using UnityEngine.UI;
using ResourceMgr = BDFramework.ResourceMgr;
public class ChooseGongLi
{

        #region 月 日选择
        public LoopListView2 mLoopListViewYear;
        public LoopListView2 mLoopListViewMonth;
        public LoopListView2 mLoopListViewDay;
    public LoopListView2 mLoopListViewHour;
    public LoopListView2 mLoopListViewMinute;
        /// <summary>
        /// Each selected value holds the displayed text of the last snapped item in its list, or
        /// the typed year; it stays null until one of those happens.
        /// </summary>
        public string selectedYear = null;
        public string selectedMonth = null;
        public string selectedDay = null;
    public string selectedHour = null;
    public string selectedMinute = null;
    /// <summary>
    /// Read from PlayerPrefs in Init and reused by the snap highlight, so highlights match the
    /// title and buttons.
    /// </summary>
    UnityEngine.Color skinColor;
    public string SelectedRiLi = "公历";
    /// <summary>
    /// Invoked when the confirm text is clicked, after the picker is destroyed; it is read at click
    /// time, so it may be assigned after Init but must not be null by then.
    /// </summary>
    public System.Action GainDataAction;
    /// <summary>
    /// Handed to the find button inside Init, so only the delegate assigned before Init is the one
    /// that button calls.
    /// </summary>
    public System.Action GetChaoDaiAction;
    /// <summary>
    /// startYear is the value shown at item index 0 and YearCount the number of years before the
    /// list wraps; YearCount must be non-zero because the year callback takes index % YearCount.
    /// </summary>
    public int startYear;
    public int YearCount;
    public string title;
    #endregion

    #region 方法

    #region 公共方法


    public GameObject choiceTime;
    public void Init(Transform transform)
    {
        // Calling Init again destroys the previous picker first, so this object owns at most one
        // instance.
        if (choiceTime != null)
        {
            GameObject.Destroy(choiceTime);
        }
        choiceTime = GameObject.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "ChooseGongLi"));
        choiceTime.transform.SetParent(transform,false);
        // The given hex string is the fallback when no SkinColor key has been saved.
        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        choiceTime.transform.Find("Title").GetComponent<RawImage>().color = skinColor;
        choiceTime.transform.Find("Type/input/Sure").GetComponent<RawImage>().color = skinColor;
        choiceTime.transform.Find("Type/gongli").GetComponent<RawImage>().color = skinColor;
        choiceTime.transform.Find("Type/find").GetComponent<RawImage>().color = skinColor;
        choiceTime.transform.Find("Operation/GainData").GetComponent<Text>().color = skinColor;
        choiceTime.transform.Find("Title/Text").GetComponent<Text>().text = title;
        // Clicking the background closes the picker without invoking either action.
        choiceTime.transform.Find("BG").GetComponent<UIMessageButton>().AddClickEvent(() => {
            GameObject.Destroy(choiceTime);
        });
        choiceTime.transform.Find("Type/input/Sure").GetComponent<UIMessageButton>().AddClickEvent(() => {
            // An empty box only shows a toast; otherwise the typed text replaces selectedYear and
            // the year list scrolls to it.
            string year = choiceTime.transform.Find("Type/input").GetComponent<InputField>().text;
            if (string.IsNullOrEmpty(year))
            {
                CommonUtil.Toast("请输入年份");
                return;
            }
            else
            {
                selectedYear = year;
            }
            // Index year - startYear - 1 puts year - 1 at the panel top: with startYear 1900 and a
            // YearCount above 123, year 2024 gives index 123, whose item reads 123 + 1900 = 2023.
            mLoopListViewYear.MovePanelToItemIndex(int.Parse(year) - startYear - 1, 0);

            mLoopListViewYear.MovePanelToItemIndex(int.Parse(year) - startYear - 1, 0);
        });
        choiceTime.transform.Find("Type/find").GetComponent<UIMessageButton>().AddClickEvent(GetChaoDaiAction);
        choiceTime.transform.Find("Operation/ReturnData").GetComponent<UIMessageButton>().AddClickEvent(() => {
            ShowToday();
            ShowToday();
        });
        choiceTime.transform.Find("Operation/GainData").GetComponent<UIMessageButton>().AddClickEvent(() => {
            // The selected fields stay on this object, so GainDataAction can still read them after
            // the view is gone.
            GameObject.Destroy(choiceTime);
            GainDataAction();
        });
        // These lookups run after the button lambdas are registered, which works because the
        // lambdas read the list fields only when clicked.
        mLoopListViewYear = choiceTime.transform.Find("TimeData/ScrollViewYear").GetComponent<LoopListView2>();
        mLoopListViewMonth = choiceTime.transform.Find("TimeData/ScrollViewMonth").GetComponent<LoopListView2>();
        mLoopListViewDay = choiceTime.transform.Find("TimeData/ScrollViewDay").GetComponent<LoopListView2>();
        mLoopListViewHour = choiceTime.transform.Find("TimeData/ScrollViewHour").GetComponent<LoopListView2>();
        mLoopListViewMinute = choiceTime.transform.Find("TimeData/ScrollViewMinute").GetComponent<LoopListView2>();
        // Each list is created with a count of -1 and relies on its callback to map every index,
        // negative ones included, into its value range.
        mLoopListViewYear.InitListView(-1, OnGetItemByIndexForYear);
        mLoopListViewMonth.InitListView(-1, OnGetItemByIndexForMonth);
        mLoopListViewDay.InitListView(-1, OnGetItemByIndexForDay);
        mLoopListViewHour.InitListView(-1, OnGetItemByIndexForHour);
        mLoopListViewMinute.InitListView(-1, OnGetItemByIndexForMinute);
        mLoopListViewYear.mOnSnapNearestChanged = OnYearSnapTargetChanged;
        mLoopListViewMonth.mOnSnapNearestChanged = OnMonthSnapTargetChanged;
        mLoopListViewDay.mOnSnapNearestChanged = OnDaySnapTargetChanged;
        mLoopListViewHour.mOnSnapNearestChanged = OnHourSnapTargetChanged;
        mLoopListViewMinute.mOnSnapNearestChanged = OnMinuteSnapTargetChanged;
        // Must run after InitListView, since it scrolls the lists set up above.
        ShowToday();
    }



    public void ShowToday()

    {
        // Uses the device's local time, not UTC.
        System.DateTime dateTimeNow = System.DateTime.Now;
        int year = dateTimeNow.Year;

        int month = dateTimeNow.Month;
        int day = dateTimeNow.Day;
        int hour = dateTimeNow.Hour;
        int minute = dateTimeNow.Minute;

        mLoopListViewYear.MovePanelToItemIndex(year-startYear-1, 0);
        // Each list moves to a fixed offset below today's value: month 5 gives index 3, which
        // reads 3 % 12 + 1 = 4; day 20 gives index 18, which reads 19.
        mLoopListViewMonth.MovePanelToItemIndex(month - 2, 0);
        mLoopListViewDay.MovePanelToItemIndex(day - 2, 0);
        // Hours and minutes start at 0, so hour 9 gives index 8, which reads 8.
        mLoopListViewHour.MovePanelToItemIndex(hour-1, 0);
        mLoopListViewMinute.MovePanelToItemIndex(minute-1, 0);
    }
    #endregion
    #region 年月日选择
    #region 加载循环滚动列表
    //显示年列表
    LoopListViewItem2 OnGetItemByIndexForYear(LoopListView2 listView, int index)
    {

        // Items come from the "Item" template, and the text is rewritten on every call whatever
        // the init flag says.
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        int startYearNum = startYear;
        int count = YearCount;
        int itemDataIndex = 0;
        // Non-negative indices wrap with a plain modulo, so index 130 with YearCount 100 shows
        // startYear + 30.
        if (index >= 0)
        {
            itemDataIndex = index % count;
        }
        else
        {
            // C# % keeps the sign of the dividend, so negatives wrap backward: with count 12,
            // index -1 gives 12 + 0 - 1 = 11 and index -12 gives 12 - 11 - 1 = 0.
            itemDataIndex = count + ((index + 1) % count) - 1;
        }
        // Shifts the wrapped offset so the first item reads startYear.
        itemDataIndex = itemDataIndex + startYearNum;
        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();

        return item;
    }
    //显示月列表
    LoopListViewItem2 OnGetItemByIndexForMonth(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        // Months read 1 to 12.
        int startYearNum = 1;
        int count = 12;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % count;
        }
        else
        {
            itemDataIndex = count + ((index + 1) % count) - 1;
        }
        itemDataIndex = itemDataIndex + startYearNum;

        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();

        return item;
    }
    //显示日列表
    LoopListViewItem2 OnGetItemByIndexForDay(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        int startYearNum = 1;
        // Days always read 1 to 31, whatever the selected month.
        int count = 31;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % count;
        }
        else
        {
            itemDataIndex = count + ((index + 1) % count) - 1;
        }
        itemDataIndex = itemDataIndex + startYearNum;

        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();

        return item;
    }


    //显示时列表
    LoopListViewItem2 OnGetItemByIndexForHour(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        // Hours read 0 to 23.
        int startYearNum = 0;
        int count = 24;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % count;
        }
        else
        {
            itemDataIndex = count + ((index + 1) % count) - 1;
        }
        itemDataIndex = itemDataIndex + startYearNum;

        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();

        return item;
    }

    //显示分列表
    LoopListViewItem2 OnGetItemByIndexForMinute(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        int startYearNum = 0;
        // Minutes read 0 to 59.
        int count = 60;
        int itemDataIndex = 0;
        if (index >= 0)
        {
            itemDataIndex = index % count;
        }
        else
        {
            itemDataIndex = count + ((index + 1) % count) - 1;
        }
        itemDataIndex = itemDataIndex + startYearNum;

        item.transform.Find("TextName").GetComponent<Text>().text = itemDataIndex.ToString();

        return item;
    }

    #endregion
    #region 下标改变监听事件
    void OnYearSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        // A negative index means the item is not among the currently shown items, so nothing is
        // stored or recolored.
        int nearestIndex = listView.GetIndexInShownItemList(item);
        if (nearestIndex < 0)
        {
            return;
        }
        // The value is kept as the item's display text, so readers must parse it to get a number.
        selectedYear = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, nearestIndex);
    }
    void OnMonthSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int nearestIndex = listView.GetIndexInShownItemList(item);
        if (nearestIndex < 0)
        {
            return;
        }
        selectedMonth = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, nearestIndex);
    }
    void OnDaySnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int nearestIndex = listView.GetIndexInShownItemList(item);
        if (nearestIndex < 0)
        {
            return;
        }
        selectedDay = item.transform.Find("TextName").GetComponent<Text>().text;

        OnListViewSnapTargetChanged(listView, nearestIndex);
    }
    void OnHourSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int nearestIndex = listView.GetIndexInShownItemList(item);
        if (nearestIndex < 0)
        {
            return;
        }
        selectedHour = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, nearestIndex);
    }

    void OnMinuteSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int nearestIndex = listView.GetIndexInShownItemList(item);
        if (nearestIndex < 0)
        {
            return;
        }
        selectedMinute = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, nearestIndex);
    }


    /// <summary>
    /// Shared by all five snap handlers: the snapped item takes the skin color and every other
    /// shown item turns black.
    /// </summary>
    void OnListViewSnapTargetChanged(LoopListView2 listView, int targetIndex)
    {
        // Only the items currently shown are recolored; the loop touches none of the others.
        int count = listView.ShownItemCount;

        for (int i = 0; i < count; ++i)
        {
            Text txt = listView.GetShownItemByIndex(i).transform.Find("TextName").GetComponent<Text>();

            if (i == targetIndex)
            {
                txt.color = skinColor;
            }
            else
            {
                txt.color = Color.black;
            }
        }
    }
    #endregion
    #endregion
    #endregion
}
