using BDFramework.ResourceMgr;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picker of the four pillars with looping wheels: the year and the day from the sixty 干支, the
/// month and the hour from the twelve branches, their stems following the year's stem (五虎遁)
/// and the day's stem (五鼠遁); the month and hour wheels are rebuilt when the year or day settles.
/// </summary>
public class ChooseGanZhi
{
    public LoopListView2 mLoopListViewYear;
    public LoopListView2 mLoopListViewMonth;
    public LoopListView2 mLoopListViewDay;
    public LoopListView2 mLoopListViewHour;

    public string selectedYear;
    public string selectedMonth;
    public string selectedDay;
    public string selectedHour;

    public System.Action GainDataAction;
    GameObject choiceGanZhi;

    public void Init(Transform transform)
    {
        choiceGanZhi = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "ChooseGanZhi"));
        choiceGanZhi.transform.SetParent(transform, false);

        Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        choiceGanZhi.transform.Find("Title").GetComponent<RawImage>().color = skinColor;
        choiceGanZhi.transform.Find("Operation/GainData").GetComponent<Text>().color = skinColor;

        choiceGanZhi.transform.Find("BG").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            GameObject.Destroy(choiceGanZhi);
        });
        choiceGanZhi.transform.Find("Operation/ReturnData").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            GameObject.Destroy(choiceGanZhi);
        });
        choiceGanZhi.transform.Find("Operation/GainData").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            GameObject.Destroy(choiceGanZhi);
            GainDataAction();
        });

        mLoopListViewYear = InitWheel("TimeData/ScrollViewYear", (list, index) => NewItem(list, JiaZi(index)));
        mLoopListViewYear.mOnSnapNearestChanged = (list, item) => selectedYear = TextOf(item);
        mLoopListViewYear.mOnSnapItemFinished = (list, item) =>
        {
            // 五虎遁: the first month (寅) of a 甲 or 己 year is 丙寅, and so on by the year's stem.
            int firstStem = (ChineseDateTime.TIAN_GAN.IndexOf(selectedYear[0]) % 5 * 2 + 2) % 10;
            mLoopListViewMonth.InitListView(-1, (l, i) => NewItem(l, ChineseDateTime.TIAN_GAN[Wrap(firstStem + i, 10)].ToString() + ChineseDateTime.DI_ZHI[Wrap(2 + i, 12)]));
            mLoopListViewMonth.MovePanelToItemIndex(-1, 0);
        };
        mLoopListViewMonth = InitWheel("TimeData/ScrollViewMonth", (list, index) => NewItem(list, ""));
        mLoopListViewMonth.mOnSnapNearestChanged = (list, item) => selectedMonth = TextOf(item);

        mLoopListViewDay = InitWheel("TimeData/ScrollViewDay", (list, index) => NewItem(list, JiaZi(index)));
        mLoopListViewDay.mOnSnapNearestChanged = (list, item) => selectedDay = TextOf(item);
        mLoopListViewDay.mOnSnapItemFinished = (list, item) =>
        {
            // 五鼠遁: the 子 hour of a 甲 or 己 day is 甲子, and so on by the day's stem.
            int firstStem = ChineseDateTime.TIAN_GAN.IndexOf(selectedDay[0]) % 5 * 2;
            mLoopListViewHour.InitListView(-1, (l, i) => NewItem(l, ChineseDateTime.TIAN_GAN[Wrap(firstStem + i, 10)].ToString() + ChineseDateTime.DI_ZHI[Wrap(i, 12)]));
            mLoopListViewHour.MovePanelToItemIndex(-1, 0);
        };
        mLoopListViewHour = InitWheel("TimeData/ScrollViewHour", (list, index) => NewItem(list, ""));
        mLoopListViewHour.mOnSnapNearestChanged = (list, item) => selectedHour = TextOf(item);

        // The wheels open on 甲子: the middle of three rows is the item after the one moved to.
        mLoopListViewYear.MovePanelToItemIndex(-1, 0);
        mLoopListViewDay.MovePanelToItemIndex(-1, 0);
    }

    LoopListView2 InitWheel(string path, System.Func<LoopListView2, int, LoopListViewItem2> onGetItem)
    {
        LoopListView2 listView = choiceGanZhi.transform.Find(path).GetComponent<LoopListView2>();
        // A count of -1 makes the list endless, and the item callbacks wrap the index themselves.
        listView.InitListView(-1, onGetItem);
        return listView;
    }

    LoopListViewItem2 NewItem(LoopListView2 listView, string text)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
            item.IsInitHandlerCalled = true;
        item.transform.Find("TextName").GetComponent<Text>().text = text;
        return item;
    }

    string JiaZi(int index)
    {
        int i = Wrap(index, 60);
        return ChineseDateTime.TIAN_GAN[i % 10].ToString() + ChineseDateTime.DI_ZHI[i % 12];
    }

    int Wrap(int index, int count)
    {
        return (index % count + count) % count;
    }

    string TextOf(LoopListViewItem2 item)
    {
        return item.transform.Find("TextName").GetComponent<Text>().text;
    }
}
