/*
 * Fills a scroll list of balance entries from a cached network result. FirstLoadData takes the
 * list stored under "GetMyNoBalanceInfo", keeps it in a static field, and hands it to
 * LoadDetailed. LoadDetailed clones the hidden item template once per entry under the content
 * transform. It may first add a row for the amount by which CanNotMoney exceeds LimitMoney, and it
 * shows the empty marker when the content holds no rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BDFramework.UI;


[UI((int)WindowsID.YueBuKeTiMingXi,Path = "Windows/YueBuKeTiMingXi")]
public class Window_YueBuKeTiMingXi : AWindow
{
    /// <summary>
    /// Static, so the last fetched list outlives this window instance and is reused when the data
    /// manager returns null.
    /// </summary>
    static List<LC_T_Money> lC_T_Moneys;
    #region 脚本工具生成的代码
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
	[TransformPath("TitleBar")]
	public RawImage TitleBar;
	[TransformPath("TitleBar/back")]
	public UIMessageButton btn_back;
	[TransformPath("ScrollView/Viewport/Item")]
	public Transform transform_item;
	[TransformPath("ScrollView/Viewport/Content")]
	public Transform transform_Content;
	[TransformPath("ScrollView/Viewport/NoData")]
	public Transform transform_NoData;
	#endregion

	public Window_YueBuKeTiMingXi(string path) : base(path) { }
    public override void Init()
    {
		base.Init();
		//UI事件绑定unit
		StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor","e81123"));
		TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
		btn_back.AddClickEvent(() => { CommonUtil.BackPage();});
	}

    public override void FirstLoadData()
    {
        var _lC_T_Moneys = NetMessage.GetDataManager<List<LC_T_Money>>("GetMyNoBalanceInfo");
        if (_lC_T_Moneys!=null) {
            lC_T_Moneys = _lC_T_Moneys;
        }
        // On the very first open with no data, the cached list is still null, so an empty list is
        // passed instead.
        LoadDetailed(lC_T_Moneys ?? new List<LC_T_Money>());
        base.FirstLoadData();
    }

    public void LoadDetailed(List<LC_T_Money> list) {
        // The extra top row appears only when CanNotMoney is above LimitMoney: 120 and 100 give a
        // row showing 20, while 100 and 100 add nothing. Its time range starts at the current
        // time.
        var ketixianyue = UserData.instance.userMyMoney.CanNotMoney - UserData.instance.userMyMoney.LimitMoney;
        if (ketixianyue>0) {
            var _tranf = UnityEngine.Object.Instantiate(transform_item);
            _tranf.GetChild(0).GetComponent<Text>().text = "不可提现余额";
            _tranf.GetChild(2).GetComponent<Text>().text = $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")} 至 永久";
            _tranf.GetChild(1).GetComponent<Text>().text = ketixianyue.ToString();
            _tranf.gameObject.SetActive(true);
            _tranf.SetParent(transform_Content, false);
        }

        DateTime now = DateTime.Now;
        foreach (var item in list)
        {
            var _tranf = UnityEngine.Object.Instantiate(transform_item);
            // The title stands alone when the entry is untouched or fully spent; otherwise the
            // spent part is appended, so AllMoney 50 and RemainMoney 20 show 30 in green.
            if (item.AllMoney == item.RemainMoney || item.RemainMoney == 0)
            {
                _tranf.GetChild(0).GetComponent<Text>().text = item.Title;
            }
            else
            {
                _tranf.GetChild(0).GetComponent<Text>().text = $"{item.Title} -- <color=#3EE34A>已使用{item.AllMoney - item.RemainMoney}元</color>";
            }
            _tranf.GetChild(2).GetComponent<Text>().text = $"{item.CreateTime.ToString("yyyy-MM-dd HH:mm:ss")} 至 {item.ExpireTime.ToString("yyyy-MM-dd HH:mm:ss")}";
            // A spent entry shows child 4 and leaves the amount text unset; other entries show
            // AllMoney and, once ExpireTime has passed, child 3.
            if (item.RemainMoney == 0)
            {
                _tranf.GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                _tranf.GetChild(1).GetComponent<Text>().text = item.AllMoney.ToString();
                if (item.ExpireTime < now)
                {
                    _tranf.GetChild(3).gameObject.SetActive(true);
                }
            }
            _tranf.gameObject.SetActive(true);
            _tranf.SetParent(transform_Content, false);
        }
        // Counts every child of the content transform, so the marker also stays hidden when rows
        // are already there.
        if (transform_Content.childCount == 0) {
            transform_NoData.gameObject.SetActive(true);
        }
    }

    public override void Destroy()
    {
        base.Destroy();
    }
    public override void Close()
    {
        base.Close();
    }

    public override void Update()
    {
        base.Update();
    }
}
