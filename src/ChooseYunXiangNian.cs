/*
 * Builds a three-wheel picker from a prefab: an endless Yun wheel over nine names, an endless
 * Xiang wheel over twenty-four names, and a Nian wheel of twenty years whose first year depends on
 * the chosen Yun. Snapping a wheel stores the centred item's text in the matching selected field
 * and recolours that wheel's shown rows. Each time the Yun wheel finishes snapping, the Nian wheel
 * is rebuilt from a template so its years follow the new Yun. The GainData button closes the panel
 * and then calls GainDataAction, which can read the selected fields.
 */
using DG.Tweening;
using System;
using System.Linq;
using BDFramework.ResourceMgr;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

public class ChooseYunXiangNian
{
    string[] DA_YUN_NAME = { "坎一运", "坤二运", "震三运", "巽四运", "中五运", "乾六运", "兑七运", "艮八运", "离九运" };
    string[] ZUO_XIANG_NAME = {"坐午向子", "坐丁向癸", "坐未向丑", "坐坤向艮", "坐申向寅", "坐庚向甲", "坐酉向卯", "坐辛向乙",
        "坐戌向辰", "坐乾向巽", "坐亥向已", "坐壬向丙", "坐子向午", "坐癸向丁", "坐丑向未", "坐艮向坤", "坐寅向申", "坐甲向庚",
        "坐卯向酉", "坐乙向辛", "坐辰向戌", "坐巽向乾", "坐已向亥","坐丙向壬" };
    /// <summary>
    /// Each entry is the start year for the DA_YUN_NAME entry at the same index; consecutive starts
    /// are twenty years apart, matching the twenty items the Nian wheel cycles through.
    /// </summary>
    int[] LIU_NIAN_NAME = { 1864, 1884, 1904, 1924, 1944, 1964, 1984, 2004, 2024 };

    public LoopListView2 mLoopListViewYun;
    public LoopListView2 mLoopListViewXiang;
    public LoopListView2 mLoopListViewNian;

    public string selectedYun;
    public string selectedXiang;
    /// <summary>
    /// Each field holds the displayed text of the last snapped item, not an index, and stays null
    /// until its wheel snaps.
    /// </summary>
    public string selectedNain;

    Color skinColor;

    public System.Action GainDataAction;
    GameObject choiceTime;
    public void Init(Transform transform)
    {
        choiceTime = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "ChooseYunXiangNian"));
        choiceTime.transform.SetParent(transform, false);

        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        RawImage title = choiceTime.transform.Find("Title").GetComponent<RawImage>();
        title.color = skinColor;
        Text gainData= choiceTime.transform.Find("Operation/GainData").GetComponent<Text>();
        gainData.color = skinColor;


        // Tapping the background or ReturnData closes the panel without calling GainDataAction.
        choiceTime.transform.Find("BG").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            GameObject.Destroy(choiceTime);
        });
        choiceTime.transform.Find("Operation/ReturnData").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            GameObject.Destroy(choiceTime);
        });
        choiceTime.transform.Find("Operation/GainData").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            // The panel is destroyed first, but the selected fields live on this object, so the
            // callback can still read them.
            GameObject.Destroy(choiceTime);
            GainDataAction();
        });


        mLoopListViewYun = choiceTime.transform.Find("TimeData/ScrollViewYun").GetComponent<LoopListView2>();
        // With -1 the item callback can receive any integer index, including negative ones, which
        // the index math below wraps.
        mLoopListViewYun.InitListView(-1, OnGetItemByIndexForYun);
        mLoopListViewYun.mOnSnapNearestChanged = OnYunSnapTargetChanged;
        // Only the Yun wheel has a finished-snap handler, and that handler is what rebuilds the
        // Nian wheel.
        mLoopListViewYun.mOnSnapItemFinished = OnYunSnapItemFinished;

        mLoopListViewXiang = choiceTime.transform.Find("TimeData/ScrollViewXiang").GetComponent<LoopListView2>();
        mLoopListViewXiang.InitListView(-1, OnGetItemByIndexForXiang);
        mLoopListViewXiang.mOnSnapNearestChanged = OnXiangSnapTargetChanged;

        mLoopListViewYun.MovePanelToItemIndex(6, 0);
    }

    LoopListViewItem2 OnGetItemByIndexForYun(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item"); 

        if (!item.IsInitHandlerCalled)
            item.IsInitHandlerCalled = true;

        int iValue = 0;
        int iCount = 9;

        // Wraps any index into 0..8. Index 10 gives 1; index -1 gives 9 + 0 - 1 = 8; index -10
        // also gives 8, because C# % keeps the dividend's sign.
        int dataIndex = 0;
        if (index >= 0)
            dataIndex = index % iCount;
        else
            dataIndex = iCount + (index + 1) % iCount - 1;
        dataIndex = dataIndex + iValue;
        item.transform.Find("TextName").GetComponent<Text>().text = DA_YUN_NAME[dataIndex];

        return item;
    }

    LoopListViewItem2 OnGetItemByIndexForXiang(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");

        if (!item.IsInitHandlerCalled)
            item.IsInitHandlerCalled = true;

        int iValue = 0;
        int iCount = 24;

        int dataIndex = 0;
        if (index >= 0)
            dataIndex = index % iCount;
        else
            dataIndex = iCount + (index + 1) % iCount - 1;
        dataIndex = dataIndex + iValue;
        item.transform.Find("TextName").GetComponent<Text>().text = ZUO_XIANG_NAME[dataIndex];

        return item;
    }
    LoopListViewItem2 OnGetItemByIndexForNian(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");

        if (!item.IsInitHandlerCalled)
            item.IsInitHandlerCalled = true;

        // The offset is the selected Yun's start year. For example, DA_YUN_NAME index 4 gives
        // 1944, so the items cycle 1944 to 1963. selectedYun must equal one of DA_YUN_NAME;
        // otherwise IndexOf returns -1 and the array lookup throws.
        int iValue = LIU_NIAN_NAME[DA_YUN_NAME.ToList().IndexOf(selectedYun)];
        int iCount = 20;

        int dataIndex = 0;
        if (index >= 0)
            dataIndex = index % iCount;
        else
            dataIndex = iCount + (index + 1) % iCount - 1;
        // Here dataIndex becomes the year itself, which is why the text is a number and not a
        // looked-up name.
        dataIndex = dataIndex + iValue;
        item.transform.Find("TextName").GetComponent<Text>().text = dataIndex.ToString();

        return item;
    }
    void OnYunSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        // A negative index means the item is not among the shown items, so nothing is stored or
        // recoloured.
        int idx = listView.GetIndexInShownItemList(item);
        if (idx < 0)
            return;
        selectedYun = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, idx);
    }
    void OnXiangSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int idx = listView.GetIndexInShownItemList(item);
        if (idx < 0)
            return;
        selectedXiang = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, idx);
    }
    void OnNianSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int idx = listView.GetIndexInShownItemList(item);
        if (idx < 0)
            return;
        selectedNain = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, idx);
    }

    void OnYunSnapItemFinished(LoopListView2 listView, LoopListViewItem2 item)
    {
        // The old Nian wheel is removed because its rows were built with the previous Yun's start
        // year.
        if(mLoopListViewNian!=null)
            GameObject.Destroy(mLoopListViewNian.gameObject);
        // Unity gives clones a (Clone) suffix, so this Find keeps returning the template and never
        // an earlier copy.
        mLoopListViewNian = GameObject.Instantiate(choiceTime.transform.Find("TimeData/ScrollViewNian").GetComponent<LoopListView2>());
        mLoopListViewNian.gameObject.SetActive(true);
        mLoopListViewNian.transform.SetParent(choiceTime.transform.Find("TimeData"), false);
        mLoopListViewNian.InitListView(-1, OnGetItemByIndexForNian);
        mLoopListViewNian.mOnSnapNearestChanged = OnNianSnapTargetChanged;
    }


    void OnListViewSnapTargetChanged(LoopListView2 listView, int targetIndex)
    {
        // targetIndex is a position among the shown items, as returned by GetIndexInShownItemList,
        // not a data index.
        int cnt = listView.ShownItemCount;
        for (int i = 0; i < cnt; ++i)
        {
            Text text = listView.GetShownItemByIndex(i).transform.Find("TextName").GetComponent<Text>();
            if (i == targetIndex)
            {
                text.color = skinColor;
            }
            else
            {
                text.color =Color.black;
            }
        }
    }
}
