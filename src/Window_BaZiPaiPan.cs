/*
 * Runs the BaZi chart window, with two tabs: a chart form and a reverse lookup from the four
 * pillars. Pickers opened from the form labels write their choices into
 * UserData.instance.BaZiPaiPanData or BaZiZalraRixData and update the label text. The submit
 * handlers check those labels against their placeholders before they go on. The date picker can
 * start a dynasty lookup: GetAllChaoDai, then HandleGetAllChaoDai, then GetNianHaoByChaoDai, then
 * HandleNianHaoByChaoDai, which writes the chosen era's year back into the picker. The static
 * handlers rely on the static fields chooseRiLi, RiLiType, chooseType, ThisTransform and
 * skinColor, so Init and PaiPanBrithday must have set them before any reply arrives.
 */
using System;
using UnityEngine;
using BDFramework.UI;
using UnityEngine.UI;
using LitJson;
using BDFramework.ResourceMgr;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// 命理系统-八字界面
/// </summary>
[UI((int)WindowsID.BaZiPaiPan, "Windows/BaZiPaiPan")]
public class Window_BaZiPaiPan :AWindow
{
    [TransformPath("StatusBar")]
    public RawImage StatusBar;
    [TransformPath("TitleBar")]
    public RawImage TitleBar;
    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    [TransformPath("TitleBar/jilu")]
    public UIMessageButton btn_UserAddBaZiJiLu;
    [TransformPath("PaiPan")]
    public UIMessageButton btn_PaiPan;
    [TransformPath("ZalraRix")]
    public UIMessageButton btn_ZalraRix;
    [TransformPath("Line")]
    public RawImage Line;
    [TransformPath("Founction")]
    public RawImage Founction;
    [TransformPath("Founction/paipaninfo/name")]
    public InputField paipan_name;
    [TransformPath("Founction/paipaninfo/gender/man")]
    public Toggle paipan_man;
    [TransformPath("Founction/paipaninfo/brithday")]
    public Text paipan_brithday;
    [TransformPath("Founction/paipaninfo/address")]
    public Text paipan_address;
    [TransformPath("Founction/paipaninfo/cesuan")]
    public UIMessageButton btn_BaZiCeSuanBaoCun;
    [TransformPath("Founction/fantuiinfo/name")]
    public InputField zalrarix_name;
    [TransformPath("Founction/fantuiinfo/gender/man")]
    public Toggle zalrarix_man;
    [TransformPath("Founction/fantuiinfo/zalrarix")]
    public Text zalrarix_zalrarix;
    [TransformPath("Founction/fantuiinfo/cesuan")]
    public UIMessageButton btn_BaZiZalraRixBaoCun;

    /// <summary>
    /// Set in Init to the current instance, so code holding only the type can reach this window.
    /// </summary>
    public static Window_BaZiPaiPan _thisPage;
    /// <summary>
    /// Created on the first birthday click and reused after that. HandleNianHaoByChaoDai also
    /// reassigns it by casting chooseType.
    /// </summary>
    static ChooseGongLiNongLi chooseGongLiNongLi;//选择公元农历界面
    /// <summary>
    /// The dynasty dialog currently on screen. Any previous one is destroyed before a new one is
    /// made. It is hidden rather than destroyed while the era list is open, so that list can bring
    /// it back.
    /// </summary>
    static GameObject cdGmOb; //选择朝代物体
    /// <summary>
    /// The era-name dialog currently on screen. It is replaced on each successful era reply and
    /// destroyed when it slides out or when an era is picked.
    /// </summary>
    static GameObject nhlbGmOb;//年号列表物体
    /// <summary>
    /// Read from PlayerPrefs in Init. The static handlers use it to tint the dialogs they create.
    /// </summary>
    public static Color skinColor;
    /// <summary>
    /// 时间界面
    /// </summary>
    public static GameObject chooseRiLi;
    /// <summary>
    /// 时间类型
    /// </summary>
    public static int RiLiType;
    /// <summary>
    /// 选择时间页面
    /// </summary>
    public static object chooseType;
    /// <summary>
    /// 八字页面transform
    /// </summary>
    public static Transform ThisTransform;
    /// <summary>
    /// Assigned only when RiLiType is 3, from chooseType, in the era click handler.
    /// </summary>
    static ChooseNongLiJieQiLi chooseNongLiJieQiLi;//农历节气
    public Window_BaZiPaiPan(string path) : base(path)
    {
    }

    public override void Init()
    {
        // Stored before base.Init, so _thisPage is already set by the time the base initialisation
        // runs.
        _thisPage = this;
        base.Init();
        // "e81123" is the fallback when no SkinColor has been saved. The same colour tints both
        // bars and both submit buttons.
        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));
        StatusBar.color = skinColor;
        TitleBar.color = skinColor;
        btn_BaZiCeSuanBaoCun.GetComponent<RoundedRawImage>().color = skinColor;
        btn_BaZiZalraRixBaoCun.GetComponent<RoundedRawImage>().color = skinColor;
        btn_back.AddClickEvent(() =>
        {
             CommonUtil.BackPage();
        });
        btn_PaiPan.AddClickEvent(ClickPaiPan);
        btn_ZalraRix.AddClickEvent(ClickZalraRix);
        btn_UserAddBaZiJiLu.AddClickEvent(() =>
        {
            CommonUtil.NextPage("BaZiListPage");
        });
       // These three are Text labels that also carry a UIMessageButton component, so tapping the
       // shown value opens its picker.
       paipan_brithday.GetComponent<UIMessageButton>().AddClickEvent(PaiPanBrithday);
       paipan_address.GetComponent<UIMessageButton>().AddClickEvent(PaiPanPlace);
       zalrarix_zalrarix.GetComponent<UIMessageButton>().AddClickEvent(PaiPanClick);
        btn_BaZiCeSuanBaoCun.AddClickEvent(BaZiCeSuanShuJu);
        btn_BaZiZalraRixBaoCun.AddClickEvent(BaZiZalraRixShuJu);
    }

    /// <summary>
    /// 点击排盘
    /// </summary>
    /// <param name="_Message"></param>
    void ClickPaiPan(object _Message)
    {
        // The two tabs move in opposite directions. The underline goes to -180 while the form
        // panel goes to +360, and ClickZalraRix mirrors both values, so the two pairs must be
        // changed together.
        Line.transform.DOLocalMoveX(-180, 0.3f);
        Founction.transform.DOLocalMoveX(360, 0.3f);
    }

    /// <summary>
    /// 点击反推
    /// </summary>
    /// <param name="_Message"></param>
    void ClickZalraRix(object _Message)
    {
        // Mirror of ClickPaiPan: the underline goes to +180 and the form panel to -360.
        Line.transform.DOLocalMoveX(180, 0.3f);
        Founction.transform.DOLocalMoveX(-360, 0.3f);
    }

    /// <summary>
    /// 排盘时间
    /// </summary>
    /// <param name="_Message"></param>
    void PaiPanBrithday(object _Message)
    {
        // The picker object survives between clicks, but its year range and titles are reset on
        // every click. A later click therefore starts again from 1 to 9999 even if the era handler
        // changed other fields.
        if (chooseGongLiNongLi == null)
        {
            chooseGongLiNongLi = new ChooseGongLiNongLi();
        }
        chooseGongLiNongLi.gStartYear = 1;
        chooseGongLiNongLi.gYearCount = 9999;
        chooseGongLiNongLi.nStartYear = 1;
        chooseGongLiNongLi.nYearCount = 9999;
        chooseGongLiNongLi.gTitle = "公元1年—公元9999年";
        chooseGongLiNongLi.nTitle = "公元1年—公元9999年";
        chooseGongLiNongLi.BiaoZhunType = "公历";
        // Runs when the picker confirms. It rebuilds CSRQ from whichever calendar is selected,
        // with seconds fixed at 0. SRLX is set to 1 for the Gregorian branch and 2 for the other
        // one.
        chooseGongLiNongLi.GainDataAction = () =>
        {
            if (chooseGongLiNongLi.SelectedRiLi == "公历")
            {
                // The Gregorian values are strings, and int.Parse throws if any of them is empty
                // or not a number.
                UserData.instance.BaZiPaiPanData.CSRQ = new DateTimeEntity()
                {
                    Year = int.Parse(chooseGongLiNongLi.gSelectedYear),
                    Month = int.Parse(chooseGongLiNongLi.gSelectedMonth),
                    Day = int.Parse(chooseGongLiNongLi.gSelectedDay),
                    Hour = int.Parse(chooseGongLiNongLi.gSelectedHour),
                    Minute = int.Parse(chooseGongLiNongLi.gSelectedMinute),
                    Second = 0,
                };
                UserData.instance.BaZiPaiPanData.SRLX = 1;
                paipan_brithday.color = CommonUtil.HexToColor("323232");
                paipan_brithday.text = chooseGongLiNongLi.gSelectedData;
            }
            else
            {
                // The lunar year, month and day are already ints. The hour text has its last
                // character removed before parsing, so it must be digits plus exactly one trailing
                // character. An empty hour string makes Substring throw.
                UserData.instance.BaZiPaiPanData.CSRQ = new DateTimeEntity()
                {
                    Year = chooseGongLiNongLi.nSelectedYear2,
                    Month = chooseGongLiNongLi.nSelectedMonth2,
                    Day = chooseGongLiNongLi.nSelectedDay2,
                    Hour = int.Parse(chooseGongLiNongLi.nSelectedHour.Substring(0, chooseGongLiNongLi.nSelectedHour.Length - 1)),
                    Minute = int.Parse(chooseGongLiNongLi.nSelectedMinute),
                    Second = 0,
                };
                UserData.instance.BaZiPaiPanData.SRLX = 2;
                // IsRun is set only in this branch, so after a later Gregorian pick it keeps the
                // value from the last lunar pick.
                UserData.instance.BaZiPaiPanData.IsRun = chooseGongLiNongLi.isRunYue;
                paipan_brithday.color = CommonUtil.HexToColor("323232");
                paipan_brithday.text = chooseGongLiNongLi.nSelectedData;
            }
        };
        // Lets the picker start the dynasty lookup. The reply is handled by HandleGetAllChaoDai,
        // which hides chooseRiLi.
        chooseGongLiNongLi.GetChaoDaiAction = () =>
        {
            GetAllChaoDai();
        };
        // Init is called after both actions are assigned.
        chooseGongLiNongLi.Init(Transform);
        // Publishes the picker for the static era handlers. RiLiType 4 routes the era result into
        // the ChooseGongLiNongLi branch.
        chooseRiLi = chooseGongLiNongLi.gongNongLi;
        RiLiType = 4;
        chooseType = chooseGongLiNongLi;
        ThisTransform = Transform;
    }

    /// <summary>
    /// 排盘地址
    /// </summary>
    /// <param name="_Message"></param>
    void PaiPanPlace(object _Message)
    {
        // A new place picker is created on each click. Its callback is assigned after Init, unlike
        // the date picker's.
        ChoosePlace choosePlace = new ChoosePlace();
        choosePlace.Init(Transform);
        choosePlace.GainDataAction = () =>
        {
            // Flips the sign of the longitude: 116.4 is stored as -116.4, and -74 as 74. The
            // string is parsed up to three times, and an unparsable value throws.
            UserData.instance.BaZiPaiPanData.JD= double.Parse(choosePlace.chooseLng) < 0 ? Math.Abs(double.Parse(choosePlace.chooseLng)) : -double.Parse(choosePlace.chooseLng);
                UserData.instance.BaZiPaiPanData.WD = double.Parse(choosePlace.chooseLat);
            paipan_address.color = CommonUtil.HexToColor("323232");
            // Country, province, city and county are joined with no separator.
            paipan_address.text = choosePlace.chooseCountry + choosePlace.chooseProvince + choosePlace.chooseCity + choosePlace.chooseCounties;
        };
    }

    /// <summary>
    /// 反推点击
    /// </summary>
    /// <param name="_Message"></param>
    void PaiPanClick(object _Message)
    {
        // A new pillar picker on each click. Its confirmed year, month, day and hour pillars
        // become MLBZ for the reverse lookup.
        ChooseGanZhi chooseGanZhi = new ChooseGanZhi();
        chooseGanZhi.Init(Transform);
        chooseGanZhi.GainDataAction = () =>
        {
            UserData.instance.BaZiZalraRixData.MLBZ = new BaZiShuJuModel()
            {
                NGZ=chooseGanZhi.selectedYear,
                YGZ= chooseGanZhi.selectedMonth,
                RGZ=chooseGanZhi.selectedDay,
                SGZ=chooseGanZhi.selectedHour,
            };
            zalrarix_zalrarix.color= CommonUtil.HexToColor("323232");
            // Each pillar is followed by 年, 月, 日 or 时 for display. BaZiZalraRixShuJu later checks
            // this same label against its placeholder.
            zalrarix_zalrarix.text = chooseGanZhi.selectedYear + "年" + chooseGanZhi.selectedMonth + "月" + chooseGanZhi.selectedDay + "日" + chooseGanZhi.selectedHour + "时";
        };
    }

    /// <summary>
    /// 八字测算
    /// </summary>
    /// <param name="_Message"></param>
    void BaZiCeSuanShuJu(object _Message)
    {
        // The name must be non-empty. Date and place count as missing only while their labels
        // still show the placeholder text, which the picker callbacks overwrite.
        if (string.IsNullOrEmpty(paipan_name.text))
        {
            CommonUtil.Toast("请输入姓名");
            return;
        }
        if (paipan_brithday.text == "请选择日期")
        {
            CommonUtil.Toast("请选择日期");
            return;
        }
        if (paipan_address.text == "请选择地址")
        {
            CommonUtil.Toast("请选择地址");
            return;
        }
        UserData.instance.BaZiPaiPanData.XB = paipan_man.isOn ? 1 : 2;
        UserData.instance.BaZiPaiPanData.XM = paipan_name.text;
        UserData.instance.BaZiPaiPanData.IsXBZ = true;
        // Navigation is not done here. It waits for the server's reply to GetIsBuyPuTongPan.
        GetIsBuyPuTongPan();
    }

    /// <summary>
    /// 八字反推
    /// </summary>
    /// <param name="_Message"></param>
    void BaZiZalraRixShuJu(object _Message)
    {
        if (string.IsNullOrEmpty(zalrarix_name.text))
        {
            CommonUtil.Toast("请输入姓名");
            return;
        }
        if (zalrarix_zalrarix.text == "请选择日期")
        {
            CommonUtil.Toast("请选择日期");
            return;
        }
        UserData.instance.BaZiZalraRixData.XM = zalrarix_name.text;
        UserData.instance.BaZiZalraRixData.XB = zalrarix_man.isOn ? 1 : 2;
        // Unlike the chart form, the reverse lookup goes to its page at once, with no server
        // check.
        CommonUtil.NextPage("BaZiZalraRix");
    }

    /// <summary>
    /// 获取朝代
    /// </summary>
    public static void GetAllChaoDai()
    {
        // The request has an empty body. Its reply is meant for HandleGetAllChaoDai.
        HttpHelper.instance.RequestPost("jc/GetAllChaoDai", string.Empty, null);
    }

    /// <summary>
    /// 获取朝代-处理
    /// </summary>
    /// <param name="data"></param>
    public static void HandleGetAllChaoDai(ApiResult data)
    {
        // On success the date picker is hidden and a fresh dynasty dialog is built. On failure the
        // picker is shown again and the server message is toasted.
        if (data.ReturnCode == 0)
        {
            chooseRiLi.SetActive(false);
            if (cdGmOb != null)
            {
                UnityEngine.Object.Destroy(cdGmOb);
            }
            cdGmOb = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "ChooseChaoDai"));
            cdGmOb.transform.SetParent(ThisTransform, false);
            cdGmOb.transform.Find("Title").GetComponent<RawImage>().color = skinColor;
            cdGmOb.transform.Find("Operation/Sure").GetComponent<Text>().color = skinColor;
            // ReturnData is parsed as a JSON array of strings. Each entry gets a copy of the
            // hidden template Item, activated and added under Content as a toggle.
            List<string> chaodai = JsonMapper.ToObject<List<string>>(data.ReturnData);
            Transform _item = cdGmOb.transform.Find("ScrollView/Viewport/Item");
            Transform _content = cdGmOb.transform.Find("ScrollView/Viewport/Content");
            foreach (var note in chaodai)
            {
                Transform _itemobject = UnityEngine.Object.Instantiate(_item).transform;
                _itemobject.gameObject.SetActive(true);
                _itemobject.SetParent(_content, false);
                _itemobject.Find("Label").GetComponent<Text>().text = note;
            }
            cdGmOb.transform.Find("Operation/Sure").GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                string name = string.Empty;
                // Takes the label of the first active toggle. If none is on, name stays empty and
                // the era request is still sent with CD empty.
                foreach (Toggle toggle in _content.GetComponent<ToggleGroup>().ActiveToggles())
                {
                    if (toggle.isOn)
                    {
                        name = toggle.transform.Find("Label").GetComponent<Text>().text;
                        break;
                    }
                }
               GetNianHaoByChaoDai(name); 
                cdGmOb.SetActive(false);
            });
             cdGmOb.transform.Find("Operation/Cancel").GetComponent<UIMessageButton>().AddClickEvent(() =>
              {
                  // Cancel removes the dynasty dialog and gives control back to the date picker.
                  UnityEngine.Object.Destroy(cdGmOb);
                  chooseRiLi.SetActive(true);
              });
        }
        else
        {
            chooseRiLi.SetActive(true);
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// 获取年号列表
    /// </summary>
    public static void GetNianHaoByChaoDai(string CD)
    {
        // Sends the user id and the chosen dynasty. The reply is meant for HandleNianHaoByChaoDai.
        HttpHelper.instance.RequestPost("jc/GetNianHaoByChaoDai", string.Format("Uid={0}&CD={1}",UserData.instance.UserId,CD), null);
    }

    /// <summary>
    /// 处理年号
    /// </summary>
    /// <param name="data"></param>
    public static void HandleNianHaoByChaoDai(ApiResult data)
    {
        // Code 0 builds the era list, code 3 offers a paid unlock, and any other code restores the
        // date picker and drops the dynasty dialog.
        switch (data.ReturnCode)
        {
            case 0:
                List<AllNianHaoShuJuModel> allNianHaoShuJuModels = JsonMapper.ToObject<List<AllNianHaoShuJuModel>>(data.ReturnData);
                if (nhlbGmOb!=null)
                {
                    UnityEngine.Object.Destroy(nhlbGmOb);
                }
                nhlbGmOb = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "ChaoDaiDialog"));
                nhlbGmOb.transform.SetParent(ThisTransform,false);
                // The dialog slides to x=0, and only after that tween does its background become
                // active. So the background cannot be tapped during the slide-in.
                nhlbGmOb.transform.DOLocalMoveX(0, 0.3f).OnComplete(() =>
                {
                    nhlbGmOb.transform.Find("BG").gameObject.SetActive(true);
                });
                // Tapping the background hides it, shows the dynasty dialog again, and slides the
                // era dialog to x=800 before destroying it.
                nhlbGmOb.transform.Find("BG").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    nhlbGmOb.transform.Find("BG").gameObject.SetActive(false);
                    cdGmOb.SetActive(true);
                    nhlbGmOb.transform.DOLocalMoveX(800, 0.3f).OnComplete(() =>
                    {
                        UnityEngine.Object.Destroy(nhlbGmOb);
                    });
                });
                Transform _item = nhlbGmOb.transform.Find("ScrollView/Viewport/Item");
                Transform _content = nhlbGmOb.transform.Find("ScrollView/Viewport/Content");
                // One row is made for each NC entry of each era. An era with three NC entries
                // gives three rows, all with the same NH.
                foreach (AllNianHaoShuJuModel item in allNianHaoShuJuModels)
                {
                    foreach (AllNianHaoGongLiList ncItem in item.NC)
                    {
                        Transform _itembgItem = UnityEngine.Object.Instantiate(_item).transform;
                        _itembgItem.gameObject.SetActive(true);
                        _itembgItem.SetParent(_content, false);
                        _itembgItem.Find("NianHao").GetComponent<Text>().text = item.NH;
                        _itembgItem.Find("NianShu").GetComponent<Text>().text = ncItem.NC;
                        _itembgItem.Find("GongLiNian").GetComponent<Text>().text = "公元" + ncItem.GLN + "年";
                        // Joins the non-empty CD, CH and HD with "-". For example, CD "A", an
                        // empty CH and HD "B" give "A-B".
                        _itembgItem.Find("JieShao").GetComponent<Text>().text = (!string.IsNullOrEmpty(item.CD) ? item.CD : string.Empty) + (!string.IsNullOrEmpty(item.CH) ? "-" + item.CH : string.Empty) + (!string.IsNullOrEmpty(item.HD) ? "-" + item.HD : string.Empty);
                        // Choosing a row closes both dialogs and shows the date picker again. The
                        // row's GLN year is then written into the picker that chooseType holds, by
                        // the picker kind that RiLiType names.
                        _itembgItem.GetComponent<UIMessageButton>().AddClickEvent(() =>
                        {
                            UnityEngine.Object.Destroy(cdGmOb);
                            UnityEngine.Object.Destroy(nhlbGmOb);
                            chooseRiLi.SetActive(true);
                            // RiLiType 1, 2 and 4 are cast to ChooseGongLiNongLi and 3 to
                            // ChooseNongLiJieQiLi. The cast throws if chooseType holds any other
                            // type.
                            if (RiLiType == 1 || RiLiType == 2 || RiLiType == 4)
                            {
                                chooseGongLiNongLi = (ChooseGongLiNongLi)chooseType;
                                if (chooseGongLiNongLi.SelectedRiLi == "公历")
                                {
                                    chooseGongLiNongLi.gSelectedYear = ncItem.GLN.ToString();
                                    // The list index is GLN minus the start year minus 1. With
                                    // gStartYear 1, which PaiPanBrithday sets, year 1000 scrolls
                                    // to index 998.
                                    chooseGongLiNongLi.gLoopListViewYear.MovePanelToItemIndex(ncItem.GLN - chooseGongLiNongLi.gStartYear - 1, 0);
                                    chooseGongLiNongLi.gLoopListViewYear.MovePanelToItemIndex(ncItem.GLN - chooseGongLiNongLi.gStartYear - 1, 0);
                                }
                                else if (chooseGongLiNongLi.SelectedRiLi == "农历")
                                {
                                    chooseGongLiNongLi.nSelectedYear2 = ncItem.GLN;
                                    chooseGongLiNongLi.nLoopListViewYear.MovePanelToItemIndex(ncItem.GLN - chooseGongLiNongLi.nStartYear - 1, 0);
                                    chooseGongLiNongLi.nLoopListViewYear.MovePanelToItemIndex(ncItem.GLN - chooseGongLiNongLi.nStartYear - 1, 0);
                                }
                            }
                            if (RiLiType == 3)
                            {
                                chooseNongLiJieQiLi = (ChooseNongLiJieQiLi)chooseType;
                                if (chooseNongLiJieQiLi.SelectedRiLi == "节气历")
                                {
                                    chooseNongLiJieQiLi.jSelectedYear = ncItem.GLN.ToString();
                                    // The solar-term calendar uses a fixed offset of 2 instead of
                                    // a start year, so year 1000 also scrolls to index 998.
                                    chooseNongLiJieQiLi.jLoopListViewYear.MovePanelToItemIndex(ncItem.GLN - 2, 0);
                                    chooseNongLiJieQiLi.jLoopListViewYear.MovePanelToItemIndex(ncItem.GLN - 2, 0);
                                }
                                else if (chooseNongLiJieQiLi.SelectedRiLi == "农历")
                                {
                                    chooseNongLiJieQiLi.nSelectedYear2 = ncItem.GLN;
                                    chooseNongLiJieQiLi.nLoopListViewYear.MovePanelToItemIndex(ncItem.GLN - 2, 0);
                                    chooseNongLiJieQiLi.nLoopListViewYear.MovePanelToItemIndex(ncItem.GLN - 2, 0);
                                }
                            }
                        });
                    }
                }
                break;
            case 3:
                // The purchase dialog has three actions. YuanBao buys and closes it, HuiYuan opens
                // the membership page and leaves it open, and tapping the dialog itself closes it.
                GameObject vipDialog = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "VipDialog"));
                vipDialog.transform.SetParent(ThisTransform, false);
                vipDialog.transform.Find("BG/Content").GetComponent<Text>().text = data.ReturnMessage;
                vipDialog.transform.Find("BG/Function/YuanBao").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    GouMaiChaNianHao();
                    UnityEngine.Object.Destroy(vipDialog);
                });
                vipDialog.transform.Find("BG/Function/HuiYuan").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    CommonUtil.NextPage("HuiYuanOrder");
                });
                vipDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    UnityEngine.Object.Destroy(vipDialog);
                });
                break;
            default:
                // The dynasty dialog is destroyed here, not hidden, so the user goes back to the
                // date picker.
                chooseRiLi.SetActive(true);
                UnityEngine.Object.Destroy(cdGmOb);
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    /// <summary>
    /// 购买查年号
    /// </summary>
    public static void GouMaiChaNianHao()
    {
        // sbType is 1 on Android and 2 on every other platform, the editor included. zfType is
        // always sent as 0.
        int sbType = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            sbType = 1;
        }
        else
        {
            sbType = 2;
        }
        HttpHelper.instance.RequestPost("jc/GouMaiChaNianHao", string.Format("uid={0}&zfType={1}&sbType={2}", UserData.instance.UserId, 0, sbType), null);
    }

    /// <summary>
    /// 处理购买查年号
    /// </summary>
    /// <param name="data"></param>
    public static void HandleGouMaiChaNianHao(ApiResult data)
    {
        // Toasts the server message in both cases. On success, ReturnData is parsed as the new
        // Yuanbao balance, and int.Parse throws if it is not an integer. The era list is not
        // requested again here.
        if (data.ReturnCode == 0)
        {
            CommonUtil.Toast(data.ReturnMessage);
            UserData.instance.Yuanbao = int.Parse(data.ReturnData);
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// 是否是vip
    /// </summary>
    public void GetIsBuyPuTongPan()
    {
        // Reads CSRQ.Year, which only the date picker's GainDataAction sets. BaZiCeSuanShuJu calls
        // this only after the date label has left its placeholder.
        HttpHelper.instance.RequestPost("bz/GetIsBuyPuTongPan", string.Format("Uid={0}&year={1}", UserData.instance.UserId, UserData.instance.BaZiPaiPanData.CSRQ.Year), null);
    }

    /// <summary>
    /// Code 0 opens the chart page and code 1 offers a paid unlock, parented to this window's
    /// Transform rather than ThisTransform. Any other code only toasts.
    /// </summary>
    public void HandleGetIsBuyPuTongPan(ApiResult data)
    {
        switch (data.ReturnCode)
        {
            case 0:
                CommonUtil.NextPage("XianTianMingPan");
                break;
            case 1:
                GameObject vipDialog = UnityEngine.Object.Instantiate(BResources.Load<GameObject>("PrefabCommon", "VipDialog"));
                vipDialog.transform.SetParent(Transform, false);
                vipDialog.transform.Find("BG/Content").GetComponent<Text>().text = data.ReturnMessage;
                vipDialog.transform.Find("BG/Function/YuanBao").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    GouMaiPuTongPan();
                    UnityEngine.Object.Destroy(vipDialog);
                });
                vipDialog.transform.Find("BG/Function/HuiYuan").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    CommonUtil.NextPage("HuiYuanOrder");
                });
                vipDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    UnityEngine.Object.Destroy(vipDialog);
                });
                break;
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    /// <summary>
    /// Same platform coding and zero zfType as GouMaiChaNianHao, but sent to the chart purchase
    /// endpoint.
    /// </summary>
    public void GouMaiPuTongPan()
    {
        int sbType = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            sbType = 1;
        }
        else
        {
            sbType = 2;
        }
        HttpHelper.instance.RequestPost("bz/UserGouMaiPuTongPan", string.Format("Uid={0}&zfType={1}&sbType={2}", UserData.instance.UserId, 0, sbType), null);
    }

    /// <summary>
    /// A successful purchase only updates the balance. Opening the chart still needs another press
    /// of the submit button.
    /// </summary>
    public void HandleGouMaiPuTongPan(ApiResult data)
    {
        if (data.ReturnCode == 0)
        {
            CommonUtil.Toast(data.ReturnMessage);
            UserData.instance.Yuanbao = int.Parse(data.ReturnData);
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    /// <summary>
    /// Only forwards to the base class. The static fields above, including _thisPage and the dialog
    /// references, keep their values after the window is destroyed.
    /// </summary>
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
