/*
 * Lists candidate birth times for the four pillar values stored in UserData.BaZiZalraRixData. Init
 * posts those values to "bz/GetShengRiByBaZi". ScreenView_BaZiZalraRix routes the reply, while
 * this page is shown, to HandleZalraRixList, which parses it and renders one row per SJLB entry.
 * Tapping a row copies that row's date, with the stored name and sex, into UserData.BaZiPaiPanData
 * and posts a purchase check. Code 0 opens "XianTianMingPan"; code 1 offers a purchase whose reply
 * comes back through HandleGouMaiPuTongPan.
 */
using SuperScrollView;

using UnityEngine;
using UnityEngine.UI;

using BDFramework.Mgr;
using BDFramework.ResourceMgr;
using BDFramework.UI;
using BDFramework.ScreenView;
using System;
using UnityEngine.Networking;
using LitJson;
using UnityEngine.EventSystems;
using System.Text;

/// <summary>
/// 界面
/// </summary>
[UI(35, "Windows/BaZiZalraRix")]
public class Window_BaZiZalraRix : AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;

    [TransformPath("TitleBar")]
    public RawImage TitleBar;

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;

    [TransformPath("ScrollView/Viewport")]
    public Image ZalraRixList;

    [TransformPath("ScrollView/Viewport/item")]
    public UIMessageButton btn_ZalraRixItemData;

    /// <summary>
    /// Set in Init. ScreenView_BaZiZalraRix's callbacks reach this window only through this field.
    /// </summary>
    public static Window_BaZiZalraRix _thisPage;

    public Window_BaZiZalraRix(string path) : base(path)
    {

    }

    /// <summary>
    /// 初始化控件的操作
    /// </summary>
    public override void Init()
    {
        _thisPage = this;
        base.Init();

        // Both bars get the same color, read from the "SkinColor" preference with "e81123" as the
        // fallback.
        StatusBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        TitleBar.color = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

        btn_back.AddClickEvent(() =>
        {
            CommonUtil.BackPage();
        });

        // The request starts as soon as the window opens; its result arrives later through
        // HandleZalraRixList.
        BaZiZalraRixListData(null);
    }

    /// <summary>
    /// Rows are appended under the Viewport's "Content" child and never cleared, so a second
    /// response adds rows after the first set. Every row shows the same four MLBZ pillar strings;
    /// only the time and CDXX text differ.
    /// </summary>
    private void BaZiZalraRixXuanRan(BaZiZalraRixShuJu bzftSJ)
    {
        for (int i = 0; i < bzftSJ.SJLB.Count; i++)
        {
            BaZiZalraRixList myItemData = bzftSJ.SJLB[i];
            // A clone copies the template's active state, so it is activated explicitly.
            Transform item = UnityEngine.Object.Instantiate(btn_ZalraRixItemData).transform;
            item.gameObject.SetActive(true);
            item.SetParent(ZalraRixList.transform.Find("Content").transform, false);
            item.Find("ngz/Text").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(bzftSJ.MLBZ.NGZ);
            item.Find("ygz/Text").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(bzftSJ.MLBZ.YGZ);
            item.Find("rgz/Text").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(bzftSJ.MLBZ.RGZ);
            item.Find("sgz/Text").GetComponent<Text>().text = CommonUtil.BaZiYanSeSheZhiStr(bzftSJ.MLBZ.SGZ);
            // Month, day, hour and minute are padded to two digits. For example, 1990, 3, 7, 9, 5
            // shows as "1990年03月07日09点05分".
            item.Find("time").GetComponent<Text>().text = string.Format("{0}年{1:00}月{2:00}日{3:00}点{4:00}分", myItemData.CSRQ.Year, myItemData.CSRQ.Month, myItemData.CSRQ.Day, myItemData.CSRQ.Hour, myItemData.CSRQ.Minute);
            // Each CDXX entry appears on its own line.
            item.Find("chaodai").GetComponent<Text>().text = string.Join("\r\n", myItemData.CDXX);
            // myItemData is declared inside the loop, so each row's handler uses its own entry.
            item.GetComponent<UIMessageButton>().AddClickEvent(o =>
            {
                UserData.instance.BaZiPaiPanData.XM = UserData.instance.BaZiZalraRixData.XM;
                UserData.instance.BaZiPaiPanData.XB = UserData.instance.BaZiZalraRixData.XB;
                // SRLX, IsRun, JD, WD and IsXBZ are fixed values. Only XM, XB and the date come
                // from stored or row data.
                UserData.instance.BaZiPaiPanData.SRLX = 1;
                UserData.instance.BaZiPaiPanData.IsRun = false;
                UserData.instance.BaZiPaiPanData.CSRQ = new DateTimeEntity()
                {
                    Year = myItemData.CSRQ.Year,
                    Month = myItemData.CSRQ.Month,
                    Day = myItemData.CSRQ.Day,
                    Hour = myItemData.CSRQ.Hour,
                    Minute = myItemData.CSRQ.Minute,
                    Second = myItemData.CSRQ.Second,
                };
                UserData.instance.BaZiPaiPanData.JD = -120;
                UserData.instance.BaZiPaiPanData.WD = 40;
                UserData.instance.BaZiPaiPanData.IsXBZ = true;

                // Must come after the CSRQ assignment, because the request sends its Year.
                GetIsBuyPuTongPan();
            });
        }
    }

    /// <summary>
    /// 请求获取反推数据
    /// </summary>
    /// <param name="_Message"></param>
    public static void BaZiZalraRixListData(object _Message)
    {
        // Static and called by Init with null. The four values come from the shared UserData, not
        // from this instance.
        HttpHelper.instance.RequestPost("bz/GetShengRiByBaZi", string.Concat(
            "NGZ=", UserData.instance.BaZiZalraRixData.MLBZ.NGZ,
            "&YGZ=", UserData.instance.BaZiZalraRixData.MLBZ.YGZ,
            "&RGZ=", UserData.instance.BaZiZalraRixData.MLBZ.RGZ,
            "&SGZ=", UserData.instance.BaZiZalraRixData.MLBZ.SGZ));
    }

    /// <summary>
    /// 请求 八字反推
    /// </summary>
    /// <param name="data"></param>
    public void HandleZalraRixList(ApiResult data)
    {
        int code = data.ReturnCode;

        if (code == 0)
        {
            // Fields missing from ReturnData are left at their defaults, so a null SJLB would
            // throw in BaZiZalraRixXuanRan.
            BaZiZalraRixShuJu jsonMapper = JsonMapper.ToObject<BaZiZalraRixShuJu>(data.ReturnData);

            BaZiZalraRixXuanRan(jsonMapper);
        }
        else
        {
            // Any non-zero code only shows the server message, and no rows are added.
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// 获取是否购买普通盘
    /// </summary>
    public void GetIsBuyPuTongPan()
    {
        // The year sent is the one the row click just stored in BaZiPaiPanData.
        HttpHelper.instance.RequestPost("bz/GetIsBuyPuTongPan", string.Format("Uid={0}&year={1}", UserData.instance.UserId, UserData.instance.BaZiPaiPanData.CSRQ.Year));
    }

    public void HandleGetIsBuyPuTongPan(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:

                CommonUtil.NextPage("XianTianMingPan");

                break;

            case 1:

                // The dialog is built under this window with the server message as its text.
                var vipDialog = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "VipDialog"));
                vipDialog.transform.SetParent(this.Transform, false);
                vipDialog.transform.Find("BG/Content").GetComponent<Text>().text = data.ReturnMessage;

                vipDialog.transform.Find("BG/Function/YuanBao").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    // Buying closes the dialog, but the check is not repeated, so the user taps
                    // the row again afterwards.
                    GouMaiPuTongPan();
                    UnityEngine.Object.Destroy(vipDialog);
                });
                vipDialog.transform.Find("BG/Function/HuiYuan").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    // Opening the "HuiYuanOrder" page leaves the dialog open.
                    CommonUtil.NextPage("HuiYuanOrder");
                });
                vipDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    UnityEngine.Object.Destroy(vipDialog);
                });

                break;

            default:

                // Any code other than 0 or 1 only shows the server message.
                CommonUtil.Toast(data.ReturnMessage);

                break;
        }
    }

    /// <summary>
    /// 购买普通盘
    /// </summary>
    public void GouMaiPuTongPan()
    {
        // sbType is 1 on Android and 2 elsewhere. zfType is always 0.
        int sbType = Application.platform == RuntimePlatform.Android ? 1 : 2;
        HttpHelper.instance.RequestPost("bz/UserGouMaiPuTongPan", string.Format("Uid={0}&zfType={1}&sbType={2}", UserData.instance.UserId, 0, sbType));
    }

    public void HandleGouMaiPuTongPan(ApiResult data)
    {
        int code = data.ReturnCode;

        if (code == 0)
        {
            CommonUtil.Toast(data.ReturnMessage);
            // ReturnData must be integer text, or int.Parse throws.
            UserData.instance.Yuanbao = int.Parse(data.ReturnData);
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// 更新。用于界面内的ui的逻辑
    /// </summary>
    public override void Update()
    {
        // There is no per-frame logic beyond AWindow's.
        base.Update();
    }
}
