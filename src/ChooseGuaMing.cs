using System.Collections.Generic;
using BDFramework.ResourceMgr;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picker of two hexagrams with looping wheels: titled "卦名", the primary and the changed hexagram
/// from the sixty-four names (NativeData's, in the order of their six-line codes); titled "上下卦",
/// the upper and the lower trigram as "乾1" ... "坤8".
/// </summary>
public class ChooseGuaMing
{
    public string selectedZhu;
    public string selectedBian;

    public System.Action GainDataAction;
    GameObject chooseGuaMing;

    public void Init(Transform transform, string title)
    {
        List<string> names = new List<string>();
        if (title == "上下卦")
        {
            names.AddRange(new[] { "乾1", "兑2", "离3", "震4", "巽5", "坎6", "艮7", "坤8" });
        }
        else
        {
            for (int i = 63; i >= 0; i--)
            {
                // Codes from 111111 down, the first character the bottom line; the name is field [2].
                string code = System.Convert.ToString(i, 2).PadLeft(6, '0');
                names.Add(NativeData.liuyaopaipan(code).Split('#')[2]);
            }
        }

        chooseGuaMing = GameObject.Instantiate(BResources.Load<GameObject>("PrefabCommon", "ChooseGuaMing"));
        chooseGuaMing.transform.SetParent(transform, false);

        Color skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        chooseGuaMing.transform.Find("Title").GetComponent<RawImage>().color = skinColor;
        chooseGuaMing.transform.Find("Title/Text").GetComponent<Text>().text = title;
        chooseGuaMing.transform.Find("Operation/GainData").GetComponent<Text>().color = skinColor;

        chooseGuaMing.transform.Find("BG").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            GameObject.Destroy(chooseGuaMing);
        });
        chooseGuaMing.transform.Find("Operation/ReturnData").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            GameObject.Destroy(chooseGuaMing);
        });
        chooseGuaMing.transform.Find("Operation/GainData").GetComponent<UIMessageButton>().AddClickEvent(() =>
        {
            GameObject.Destroy(chooseGuaMing);
            GainDataAction();
        });

        LoopListView2 zhu = InitWheel("GuaData/ScrollViewZhu", names);
        zhu.mOnSnapNearestChanged = (list, item) => selectedZhu = TextOf(item);
        LoopListView2 bian = InitWheel("GuaData/ScrollViewBian", names);
        bian.mOnSnapNearestChanged = (list, item) => selectedBian = TextOf(item);
    }

    LoopListView2 InitWheel(string path, List<string> names)
    {
        LoopListView2 listView = chooseGuaMing.transform.Find(path).GetComponent<LoopListView2>();
        // A count of -1 makes the wheel endless, and the index wraps around the names.
        listView.InitListView(-1, (list, index) =>
        {
            LoopListViewItem2 item = list.NewListViewItem("Item");
            if (!item.IsInitHandlerCalled)
                item.IsInitHandlerCalled = true;
            item.transform.Find("TextName").GetComponent<Text>().text = names[(index % names.Count + names.Count) % names.Count];
            return item;
        });
        // The wheel opens on the first name: the middle of three rows is the item after the one moved to.
        listView.MovePanelToItemIndex(-1, 0);
        return listView;
    }

    string TextOf(LoopListViewItem2 item)
    {
        return item.transform.Find("TextName").GetComponent<Text>().text;
    }
}
