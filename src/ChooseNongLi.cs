/*
 * Builds and runs a lunar-calendar picker panel with year, month, day, hour and minute wheels made
 * of SuperScrollView lists. Init loads the prefab, tints it with the saved skin colour, wires the
 * buttons and sets up the year, hour and minute lists. SetMonthList rebuilds the month list for
 * selectedYear2, adding a thirteenth entry when DbData reports a leap month. Each time the month
 * list finishes snapping, the day list is rebuilt with DbData's day count. Snap callbacks copy the
 * centred label into the public selected fields and highlight it.
 */
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using SuperScrollView;
using DG.Tweening.Core;
using Newtonsoft.Json;
using BDFramework.ResourceMgr;
using ResourceMgr = BDFramework.ResourceMgr;

// 农历
public class ChooseNongLi
{
	/// <summary>
	/// The year, hour and minute lists are looked up in Init. The month and day fields hold clones
	/// of template lists, and SetMonthList and OnMonthSnapItemFinished replace those clones each
	/// time they rebuild.
	/// </summary>
	public LoopListView2 mLoopListViewYear;

	public LoopListView2 mLoopListViewMonth;

	public LoopListView2 mLoopListViewDay;

	public LoopListView2 mLoopListViewHour;

	public LoopListView2 mLoopListViewMinute;

	public string SelectedRiLi = "农历";

	public string selectedYear;

	/// <summary>
	/// Numeric year that SetMonthList and OnMonthSnapItemFinished pass to DbData. It is set from
	/// the centred year label, or straight from the typed year by the Sure button.
	/// </summary>
	public int selectedYear2;

	public string selectedMonth;

	/// <summary>
	/// Month number 1 to 12 taken from the centred month label. Together with isRunYue it tells
	/// whether the leap or the regular month of that number is chosen.
	/// </summary>
	public int selectedMonth2;

	public string selectedDay;

	public string selectedHour;

	public string selectedMinute;


	public GameObject choiceTime;

	/// <summary>
	/// Read once in Init from PlayerPrefs. Used for the panel's tinted parts and for the centred
	/// label in every list.
	/// </summary>
	Color skinColor;




	public Action GainDataAction;

	public Action GetChaoDaiAction;

	/// <summary>
	/// Number of entries in the day list. It starts at 30 and is replaced from DbData each time the
	/// month list finishes snapping.
	/// </summary>
	int YUE_DA_XIAO = 30;

	/// <summary>
	/// Indexed by digit value, so a character's position is also its digit. The year list uses it
	/// in both directions.
	/// </summary>
	string NIAN_NAME = "零一二三四五六七八九";

	string YUE_NAME = "正二三四五六七八九十冬腊";

	string[] RI_NAME_ARRAY = new string[]{
		"初一" , "初二" , "初三" , "初四" , "初五" , "初六" , "初七" , "初八" , "初九" , "初十",
		"十一" , "十二"  , "十三" , "十四" , "十五" , "十六" , "十七" , "十八" , "十九" , "二十",
		"廿一"  , "廿二"  , "廿三" , "廿四" , "廿五" , "廿六" , "廿七" , "廿八" , "廿九" , "三十" , "卅一" };


	/// <summary>
	/// Number of the leap month in the current year as DbData reports it, or 0 when there is none.
	/// A non-zero value makes the month list 13 long.
	/// </summary>
	int runYue = 0;
	/// <summary>
	/// Set only by OnMonthSnapTargetChanged: true when the centred month label carries 闰.
	/// </summary>
	public bool isRunYue = false;

	/// <summary>
	/// Stored lunar date the lists open on. It stays fixed after Init, so the month and day lists
	/// reopen on this month and day even after the year changes.
	/// </summary>
	int theYear;
	int theMonth;
	int theDay;
	bool theMonthRun;

	/// <summary>  
	/// 时间选择器初始化  
	/// </summary>  
	public void Init(Transform transform)
	{
		if (choiceTime != null)
			GameObject.Destroy(choiceTime);

		theYear = int.Parse(UserData.instance.NongLiData.NLRQ.NLN);
		// Both are 1-based positions in the name tables. A name that is not found gives IndexOf
		// -1, which becomes 0.
		theMonth = YUE_NAME.IndexOf(UserData.instance.NongLiData.NLRQ.NLY) + 1;
		theDay = RI_NAME_ARRAY.ToList().IndexOf(UserData.instance.NongLiData.NLRQ.NLR) + 1;
		theMonthRun = UserData.instance.NongLiData.NLRQ.RYZT;

		Debug.LogError("时间选择器  农历  " + theYear + "  年  " + theMonth + "   月  " + theDay + "  日  " + theMonthRun.ToString() + "  闰  ");

		choiceTime = GameObject.Instantiate(
			BDFramework.ResourceMgr.BResources
			.Load<GameObject>("PrefabCommon", "ChooseNongLi"));

		choiceTime.transform.SetParent(transform, false);


		// Hex string saved under the SkinColor key, with e81123 as the default.
		skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

		choiceTime.transform.Find("Title").GetComponent<RawImage>().color = skinColor;
		choiceTime.transform.Find("Type/input/Sure").GetComponent<RawImage>().color = skinColor;
		choiceTime.transform.Find("Type/nongli").GetComponent<RawImage>().color = skinColor;
		choiceTime.transform.Find("Type/find").GetComponent<RawImage>().color = skinColor;


		choiceTime.transform.Find("Operation/GainData").GetComponent<Text>().color = skinColor;

		// 关闭
		choiceTime.transform.Find("BG").GetComponent<UIMessageButton>().AddClickEvent(() =>
		{
			GameObject.Destroy(choiceTime);
		});

		// 输入年份点击 
		choiceTime.transform.Find("Type/input/Sure").GetComponent<UIMessageButton>().AddClickEvent(() =>
		{
			string thetext = choiceTime.transform.Find("Type/input").GetComponent<InputField>().text;
			if (string.IsNullOrEmpty(thetext))
			{
				CommonUtil.Toast("请输入年份");

				return;
			}
			// The year goes into selectedYear2 here, and not only through the year snap callback,
			// so SetMonthList below reads the typed year. Text that is not an integer makes
			// int.Parse throw.
			selectedYear2 = int.Parse(thetext);
			mLoopListViewYear.MovePanelToItemIndex(int.Parse(thetext) + 104 - 1, 0f);

			mLoopListViewYear.MovePanelToItemIndex(int.Parse(thetext) + 104 - 1, 0f);

			SetMonthList();
		});

		// GetChaoDaiAction is passed by value here, so it must be assigned before Init. Later
		// assignments do not reach this button.
		choiceTime.transform.Find("Type/find").GetComponent<UIMessageButton>().AddClickEvent(GetChaoDaiAction);

		// 返回自动数据库
		choiceTime.transform.Find("Operation/ReturnData").GetComponent<UIMessageButton>().AddClickEvent(() =>
		{
			ShowToday();
			ShowToday();
			SetMonthList();
		});


		choiceTime.transform.Find("Operation/GainData").GetComponent<UIMessageButton>().AddClickEvent(
			() =>
		{
			// The panel is destroyed before GainDataAction runs, but the selected fields live on
			// this object and stay readable inside the callback.
			GameObject.Destroy(choiceTime);
			GainDataAction();
		});

		mLoopListViewYear = choiceTime.transform.Find("TimeData/ScrollViewYear").GetComponent<LoopListView2>();
		// An item count of -1 leaves the list unbounded. The item callbacks therefore receive any
		// index, negative ones included, and fold it into their own range.
		mLoopListViewYear.InitListView(-1, OnGetItemByIndexForYear);
		mLoopListViewYear.mOnSnapNearestChanged = OnYearSnapTargetChanged;
		mLoopListViewYear.mOnSnapItemFinished = OnYearSnapItemFinished;

		mLoopListViewHour = choiceTime.transform.Find("TimeData/ScrollViewHour").GetComponent<LoopListView2>();
		mLoopListViewHour.InitListView(-1, OnGetItemByIndexForHour);
		mLoopListViewHour.mOnSnapNearestChanged = OnHourSnapTargetChanged;

		mLoopListViewMinute = choiceTime.transform.Find("TimeData/ScrollViewMinute").GetComponent<LoopListView2>();
		mLoopListViewMinute.InitListView(-1, OnGetItemByIndexForMinute);
		mLoopListViewMinute.mOnSnapNearestChanged = OnMinuteSnapTargetChanged;


		// Only the year, hour and minute lists exist at this point. The month list comes from
		// SetMonthList, which runs when the year list finishes a snap or when a button calls it.
		ShowToday();
	}


	public void ShowToday()
	{
		// Each list is moved to one item before the target value. Index theYear + 103 is labelled
		// theYear - 1: for example, 2000 gives index 2103, labelled 1999. The hour and minute
		// lists do the same with the current clock, and at hour or minute 0 the index -1 wraps to
		// the last item.
		mLoopListViewYear.MovePanelToItemIndex(theYear + 104 - 1, 0f);

		mLoopListViewHour.MovePanelToItemIndex(System.DateTime.Now.Hour - 1, 0f);

		mLoopListViewMinute.MovePanelToItemIndex(System.DateTime.Now.Minute - 1, 0f);
	}

	// 获得年列表
	LoopListViewItem2 OnGetItemByIndexForYear(LoopListView2 listView, int index)
	{
		LoopListViewItem2 item = listView.NewListViewItem("Item");
		if (!item.IsInitHandlerCalled)
		{
			item.IsInitHandlerCalled = true;
		}
		// 10103 entries starting at -104 cover the years -104 to 9998, with index 0 labelled -104.
		int itemTotalCount = 10103, startIndex = -104;
		int itemIndex = 0;
		if (index >= 0)
		{
			itemIndex = index % itemTotalCount;
		}
		else
		{
			// Negative indexes wrap from the end. Index -1 gives 10102, which is year 9998, and
			// -10103 gives 0, which is year -104.
			itemIndex = itemTotalCount + (index + 1) % itemTotalCount - 1;
		}

		itemIndex += startIndex;
		string str = itemIndex.ToString();
		string name = "";
		// Each digit becomes its character from NIAN_NAME and a minus sign becomes 前. For example,
		// 2023 becomes 二零二三 and -5 becomes 前五.
		for (int i = 0; i < str.Length; i++)
		{
			if (str[i].ToString() == "-")
			{
				name += "前";
			}
			else
			{
				name = name + NIAN_NAME[int.Parse(str[i].ToString())].ToString();
			}
		}
		Text text = item.transform.Find("TextName").GetComponent<Text>();
		text.text = name;
		return item;
	}

	// 获得月列表
	LoopListViewItem2 OnGetItemByIndexForMonth(LoopListView2 listView, int index)
	{
		LoopListViewItem2 item = listView.NewListViewItem("Item");
		if (!item.IsInitHandlerCalled)
		{
			item.IsInitHandlerCalled = true;
		}


		// With a leap month the list has 13 entries. Indexes below runYue show their regular
		// month, index runYue repeats that month with 闰, and later indexes shift back by one. With
		// runYue 4: index 3 shows 四, 4 shows 闰四, 5 shows 五 and 12 shows 腊.
		int itemTotalCount = runYue > 0 ? 13 : 12;

		int itemIndex = 0;
		if (index >= 0)
		{
			itemIndex = index % itemTotalCount;
		}
		else
		{
			itemIndex = itemTotalCount + (index + 1) % itemTotalCount - 1;
		}

		bool lineRun = runYue > 0 && runYue == itemIndex;
		itemIndex = Math.Abs(itemIndex);

		Text text = item.transform.Find("TextName").GetComponent<Text>();
		text.text = (lineRun ? "闰" : String.Empty) + YUE_NAME[runYue > 0 && runYue <= itemIndex ? itemIndex - 1 : itemIndex].ToString();
		return item;
	}

	// 获得日列表
	LoopListViewItem2 OnGetItemByIndexForDay(LoopListView2 listView, int index)
	{
		LoopListViewItem2 item = listView.NewListViewItem("Item");
		if (!item.IsInitHandlerCalled)
		{
			item.IsInitHandlerCalled = true;
		}

		// The day count comes from YUE_DA_XIAO, so the day list has to be rebuilt after that value
		// changes. Entries map one to one onto RI_NAME_ARRAY, starting from 初一.
		int itemTotalCount = YUE_DA_XIAO;

		int itemIndex = 0;
		if (index >= 0)
		{
			itemIndex = index % itemTotalCount;
		}
		else
		{
			itemIndex = itemTotalCount + (index + 1) % itemTotalCount - 1;
		}

		itemIndex = Math.Abs(itemIndex);

		Text text = item.transform.Find("TextName").GetComponent<Text>();
		text.text = RI_NAME_ARRAY[itemIndex];
		return item;
	}

	// 获得时列表
	LoopListViewItem2 OnGetItemByIndexForHour(LoopListView2 listView, int index)
	{
		LoopListViewItem2 item = listView.NewListViewItem("Item");
		if (!item.IsInitHandlerCalled)
		{
			item.IsInitHandlerCalled = true;
		}
		int itemTotalCount = 24, startIndex = 0;
		int itemIndex = 0;
		if (index >= 0)
		{
			itemIndex = index % itemTotalCount;
		}
		else
		{
			itemIndex = itemTotalCount + (index + 1) % itemTotalCount - 1;
		}
		itemIndex += startIndex;
		string name = "";
		// Each branch name covers two hour numbers, with 子 taking 23 and 0. The label keeps the
		// hour number in front, so 13 shows 13未.
		switch (itemIndex)
		{
			// 子时
			case 0:
			case 23:
				name = "子";
				break;
			// 丑时
			case 2:
			case 1:
				name = "丑";
				break;
			// 寅
			case 3:
			case 4:
				name = "寅";
				break;
			// 卯
			case 5:
			case 6:
				name = "卯";
				break;
			// 辰
			case 7:
			case 8:
				name = "辰";
				break;
			// 巳
			case 9:
			case 10:
				name = "巳";
				break;
			// 午
			case 11:
			case 12:
				name = "午";
				break;
			// 未
			case 13:
			case 14:
				name = "未";
				break;
			// 申
			case 15:
			case 16:
				name = "申";
				break;
			// 酉
			case 17:
			case 18:
				name = "酉";
				break;
			// 戌
			case 19:
			case 20:
				name = "戌";
				break;
			// 亥
			case 21:
			case 22:
				name = "亥";
				break;
		}
		Text text = item.transform.Find("TextName").GetComponent<Text>();
		text.text = itemIndex + name;
		return item;
	}

	// 获得分列表
	LoopListViewItem2 OnGetItemByIndexForMinute(LoopListView2 listView, int index)
	{
		LoopListViewItem2 item = listView.NewListViewItem("Item");
		if (!item.IsInitHandlerCalled)
		{
			item.IsInitHandlerCalled = true;
		}
		int itemTotalCount = 60, startIndex = 0;
		int itemIndex = 0;
		if (index >= 0)
		{
			itemIndex = index % itemTotalCount;
		}
		else
		{
			itemIndex = itemTotalCount + (index + 1) % itemTotalCount - 1;
		}
		itemIndex += startIndex;
		Text text = item.transform.Find("TextName").GetComponent<Text>();
		text.text = itemIndex.ToString();
		return item;
	}


	/// <summary>  
	/// 年数据选中后调用  
	/// </summary>  
	void OnYearSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
	{
		// A negative position means the item is not among the shown items, so nothing is recorded
		// or recoloured.
		int curCenterIndex = listView.GetIndexInShownItemList(item);
		if (curCenterIndex < 0)
		{
			return;
		}
		Text showText = item.transform.Find("TextName").GetComponent<Text>();

		string counttext = showText.text;
		string countnum = "";
		// Turns the label back into digits using each character's position in NIAN_NAME. For
		// example, 二零零零 gives "2000", so selectedYear2 becomes 2000.
		for (int i = 0; i < counttext.Length; i++)
		{
			countnum += NIAN_NAME.IndexOf(counttext[i]).ToString();
		}
		selectedYear = showText.text;
		selectedYear2 = int.Parse(countnum);

		OnListViewSnapTargetChanged(listView, curCenterIndex);
	}

	/// <summary>  
	/// 月数据选中后调用  
	/// </summary>  
	// 获得月数据
	void OnMonthSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
	{
		int curCenterIndex = listView.GetIndexInShownItemList(item);
		if (curCenterIndex < 0)
		{
			return;
		}

		Text showText = item.transform.Find("TextName").GetComponent<Text>();

		// The 闰 prefix sets isRunYue and the month character sets selectedMonth2. A label that
		// matches no case leaves both unchanged.
		switch (showText.text)
		{
			case "闰正":
				isRunYue = true;
				selectedMonth2 = 1;
				break;
			case "正":
				isRunYue = false;
				selectedMonth2 = 1;
				break;
			case "闰二":
				isRunYue = true;
				selectedMonth2 = 2;
				break;
			case "二":
				isRunYue = false;
				selectedMonth2 = 2;
				break;
			case "闰三":
				isRunYue = true;
				selectedMonth2 = 3;
				break;
			case "三":
				isRunYue = false;
				selectedMonth2 = 3;
				break;
			case "闰四":
				isRunYue = true;
				selectedMonth2 = 4;
				break;
			case "四":
				isRunYue = false;
				selectedMonth2 = 4;
				break;
			case "闰五":
				isRunYue = true;
				selectedMonth2 = 5;
				break;
			case "五":
				isRunYue = false;
				selectedMonth2 = 5;
				break;
			case "闰六":
				isRunYue = true;
				selectedMonth2 = 6;
				break;
			case "六":
				isRunYue = false;
				selectedMonth2 = 6;
				break;
			case "闰七":
				isRunYue = true;
				selectedMonth2 = 7;
				break;
			case "七":
				isRunYue = false;
				selectedMonth2 = 7;
				break;
			case "闰八":
				isRunYue = true;
				selectedMonth2 = 8;
				break;
			case "八":
				isRunYue = false;
				selectedMonth2 = 8;
				break;
			case "闰九":
				isRunYue = true;
				selectedMonth2 = 9;
				break;
			case "九":
				isRunYue = false;
				selectedMonth2 = 9;
				break;
			case "闰十":
				isRunYue = true;
				selectedMonth2 = 10;
				break;
			case "十":
				isRunYue = false;
				selectedMonth2 = 10;
				break;
			case "闰冬":
				isRunYue = true;
				selectedMonth2 = 11;
				break;
			case "冬":
				isRunYue = false;
				selectedMonth2 = 11;
				break;
			case "闰腊":
				isRunYue = true;
				selectedMonth2 = 12;
				break;
			case "腊":
				isRunYue = false;
				selectedMonth2 = 12;
				break;
		}

		selectedMonth = showText.text;

		OnListViewSnapTargetChanged(listView, curCenterIndex);
	}

	/// <summary>  
	/// 日数据选中后调用  
	/// </summary>  
	// 获得日数据  
	void OnDaySnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
	{
		int curCenterIndex = listView.GetIndexInShownItemList(item);
		if (curCenterIndex < 0)
		{
			return;
		}
		Text showText = item.transform.Find("TextName").GetComponent<Text>();
		selectedDay = showText.text;

		OnListViewSnapTargetChanged(listView, curCenterIndex);
	}

	/// <summary>  
	/// 小时选中后调用  
	/// </summary>  
	// 获得小时数据
	void OnHourSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
	{
		int curCenterIndex = listView.GetIndexInShownItemList(item);
		if (curCenterIndex < 0)
		{
			return;
		}
		Text showText = item.transform.Find("TextName").GetComponent<Text>();
		selectedHour = showText.text;

		OnListViewSnapTargetChanged(listView, curCenterIndex);
	}

	/// <summary>  
	/// 分钟选中后调用  
	/// </summary>  
	// 获得分钟数据
	void OnMinuteSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
	{
		int curCenterIndex = listView.GetIndexInShownItemList(item);
		if (curCenterIndex < 0)
		{
			return;
		}
		Text showText = item.transform.Find("TextName").GetComponent<Text>();

		selectedMinute = showText.text;

		OnListViewSnapTargetChanged(listView, curCenterIndex);
	}

	/// <summary>  
	/// 年滑动结束后调用  
	/// </summary>  
	void OnYearSnapItemFinished(LoopListView2 listView, LoopListViewItem2 item)
	{
		SetMonthList();
	}

	/// <summary>  
	/// 月滑动结束后调用  
	/// </summary>  
	void OnMonthSnapItemFinished(LoopListView2 listView, LoopListViewItem2 item)
	{
		int theyue = selectedMonth2;

		// The leap month's own day count is used only when the year has a leap month, the leap
		// entry is selected and its number matches runYue. Every other case asks DbData for the
		// regular month's days.
		if (runYue > 0 && isRunYue && theyue == runYue)
		{
			YUE_DA_XIAO = DbData.GetRunYueDays(selectedYear2);
		}
		else
		{
			YUE_DA_XIAO = DbData.GetYueDays(selectedYear2, theyue);
		}

		// The old clone is destroyed and a new one is made from the template under TimeData, so
		// every shown day is built again with the new YUE_DA_XIAO. Only the clone is activated.
		if (mLoopListViewDay != null)
		{
			GameObject.Destroy(mLoopListViewDay.gameObject);
		}

		mLoopListViewDay = LoopListView2.Instantiate(
			choiceTime.transform.Find("TimeData/ScrollViewDay").GetComponent<LoopListView2>());
		mLoopListViewDay.gameObject.SetActive(true);
		mLoopListViewDay.transform.SetParent(choiceTime.transform.Find("TimeData"), false);
		mLoopListViewDay.InitListView(-1, OnGetItemByIndexForDay);
		mLoopListViewDay.mOnSnapNearestChanged = OnDaySnapTargetChanged;
		// Opens one item before the stored day from Init, not the previously selected day. When
		// theDay is 1 the index is -1, which wraps to the month's last day.
		mLoopListViewDay.MovePanelToItemIndex(theDay - 2, 0f);
		mLoopListViewDay.MovePanelToItemIndex(theDay - 2, 0f);
	}

	/// <summary>  
	/// 列表滑动时回调  
	/// </summary>  
	void OnListViewSnapTargetChanged(LoopListView2 listView, int targetIndex)
	{
		// targetIndex is a position among the shown items, not a list index. That item takes the
		// skin colour and every other shown item is set to black.
		int count = listView.ShownItemCount;
		for (int i = 0; i < count; ++i)
		{
			LoopListViewItem2 item = listView.GetShownItemByIndex(i);
			Text lbTxt = item.transform.Find("TextName").GetComponent<Text>();
			if (i == targetIndex)
			{
				lbTxt.color = skinColor;
			}
			else
			{
				lbTxt.color = Color.black;
			}
		}
	}

	/// <summary>  
	/// 月数据  
	/// </summary>  
	public void SetMonthList()
	{
		// 是否闰月
		runYue = DbData.GetIsRunYue(selectedYear2);

		Debug.Log(selectedYear2 + " 闰月为  " + runYue);
		// runYue has just been refreshed for selectedYear2, so the list rebuilt below takes its 12
		// or 13 entry count and its leap label from it.
		if (mLoopListViewMonth != null)
		{
			GameObject.Destroy(mLoopListViewMonth.gameObject);
		}

		mLoopListViewMonth = LoopListView2.Instantiate(
			choiceTime.transform.Find("TimeData/ScrollViewMonth").GetComponent<LoopListView2>());
		mLoopListViewMonth.gameObject.SetActive(true);
		mLoopListViewMonth.transform.SetParent(choiceTime.transform.Find("TimeData"), false);
		mLoopListViewMonth.InitListView(-1, OnGetItemByIndexForMonth);
		mLoopListViewMonth.mOnSnapNearestChanged = OnMonthSnapTargetChanged;
		mLoopListViewMonth.mOnSnapItemFinished = OnMonthSnapItemFinished;

		// Moves to one item before the stored month. A leap month before theMonth pushes that
		// month to index theMonth, so the move is to theMonth - 1; the stored leap month itself
		// also sits at index theMonth. Otherwise month m sits at m - 1. Example: runYue 4 and
		// theMonth 6 move to index 5, which shows 五.
		if (runYue > 0 && runYue < theMonth)
		{
			mLoopListViewMonth.MovePanelToItemIndex(theMonth + 1 - 2, 0f);
			mLoopListViewMonth.MovePanelToItemIndex(theMonth + 1 - 2, 0f);
		}
		else if (runYue == theMonth && theMonthRun)
		{
			mLoopListViewMonth.MovePanelToItemIndex(theMonth + 1 - 2, 0f);
			mLoopListViewMonth.MovePanelToItemIndex(theMonth + 1 - 2, 0f);
		}
		else
		{
			mLoopListViewMonth.MovePanelToItemIndex(theMonth - 2, 0f);
			mLoopListViewMonth.MovePanelToItemIndex(theMonth - 2, 0f);
		}
	}
}
