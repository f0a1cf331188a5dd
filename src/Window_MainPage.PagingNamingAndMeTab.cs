/*
 * Partial class of the main window that supplies the page items and snap handling for the calendar
 * scroll view, the handlers for the naming form and the personal panel, sign-in result handling,
 * the consultation type list and teardown. The three item callbacks and three snap handlers share
 * the year, month, IsRun and toItemType fields and the mScrollViewRiLi view. The OnNongLi callback
 * does not derive a page from its index; it steps from the page it loaded last (nlliPage), so that
 * field must always match the stored year, month and IsRun. The button handlers mostly write into
 * UserData.instance and then open another page or post a request.
 */
using BDFramework.UI;
using SuperScrollView;
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using ResourceMgr = BDFramework.ResourceMgr;

public partial class Window_MainPage : AWindow
{
    /// <summary>
    /// Returns null while IsInit is set or when pageIndex is outside [0, mPageCount). Otherwise it
    /// moves year, month and IsRun forward or back one page per step of the difference between
    /// pageIndex and nlliPage, then fills the item through GetNongLi for day 1. Each step therefore
    /// depends on the result of the step before it.
    /// </summary>
    LoopListViewItem2 OnNongLiGetItemByIndex(LoopListView2 listView, int pageIndex)
    {
        if (IsInit)
        {
            return null;
        }

        if (pageIndex < 0 || pageIndex >= mPageCount)
        {
            return null;
        }

        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
        }

        // The same page asked for again is reloaded from the current state without stepping.
        if (nlliPage == pageIndex)
        {
            nlliPage = pageIndex;
            GetNongLi(year, month, 1, IsRun, item);
            Debug.LogError("←---------等--------不动准备加载" + year + " --- " + month + " --- " + IsRun + " --- " + pageIndex);
            return item;
        }

        // runYue is a month number that the walk visits twice in this year, once with IsRun false
        // and once with IsRun true; 0 means no month repeats. It is read again whenever the walk
        // changes year.
        var runYue = DbData.GetIsRunYue(year);
        if (nlliPage < pageIndex)
        {
            // Forward step: from the ordinary copy of month runYue the walk enters its repeated
            // copy (month unchanged, IsRun true); otherwise the month advances. Example: month 4,
            // runYue 4, IsRun false, two pages forward gives month 4 with IsRun true, then month 5
            // with IsRun false.
            for (int i = 0; i < pageIndex - nlliPage; i++)
            {
                if (!IsRun)
                {
                    if (runYue != 0 && runYue == month)
                    {
                        IsRun = true;
                    }
                    else
                    {
                        // The year is incremented before month wraps from 12 to 1, so runYue is
                        // read for the year the walk is entering.
                        if ((month + 1) > 12)
                        {
                            year++;
                            runYue = DbData.GetIsRunYue(year);
                        }
                        month = (month + 1) > 12 ? 1 : (month + 1);
                    }
                }
                else
                {
                    // Leaving a repeated month always advances to the next month and clears IsRun.
                    if ((month + 1) > 12)
                    {
                        year++;
                        runYue = DbData.GetIsRunYue(year);
                    }
                    month = (month + 1) > 12 ? 1 : (month + 1);
                    IsRun = false;
                }
            }
            Debug.LogError("---------加--------向左←-------" + year + "--------" + month + "--------" + IsRun);
        }
        else
        {
            // isReduYear becomes true once the backward walk crosses into the previous year and
            // stays true for the rest of this call. After that the month is decremented first and
            // then compared with runYue.
            bool isReduYear = false;
            for (int i = 0; i < nlliPage - pageIndex; i++)
            {
                // A step back from the repeated copy only clears IsRun, which lands on the
                // ordinary month with the same number.
                if (!IsRun)
                {
                    if ((month - 1) < 1)
                    {
                        year -= 1;
                        runYue = DbData.GetIsRunYue(year);
                        isReduYear = true;
                    }
                    if (isReduYear)
                    {
                        month = (month - 1) < 1 ? 12 : month - 1;
                        if (runYue != 0 && runYue == month)
                        {
                            IsRun = true;
                        }
                    }
                    else
                    {
                        // Before any year change, month - 1 is compared before the decrement.
                        // Example: month 5, runYue 4 gives month 4 with IsRun true.
                        if (runYue != 0 && runYue == (month - 1))
                        {
                            IsRun = true;
                        }
                        month = (month - 1) < 1 ? 12 : month - 1;
                    }
                }
                else
                {
                    IsRun = false;
                }
            }
            Debug.LogError("---------减--------向右→-------" + year + "--------" + month + "--------" + IsRun);
        }

        // Records this page as the reference for the next call's step count.
        nlliPage = pageIndex;
        GetNongLi(year, month, 1, IsRun, item);
        Debug.LogError("准备加载" + year + " --- " + month + " --- " + pageIndex);
        return item;
    }

    /// <summary>
    /// Unlike the OnNongLi callback, the page is computed directly from the index. Example:
    /// pageIndex 24290 gives year 24290 / 12 = 2024 and month 24290 % 12 + 1 = 3. The result is
    /// written into the shared year and month fields.
    /// </summary>
    LoopListViewItem2 OnJieQiLiGetItemByIndex(LoopListView2 listView, int pageIndex)
    {
        if (IsInit)
        {
            return null;
        }

        if (pageIndex < 0 || pageIndex >= mPageCount)
        {
            return null;
        }

        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
        }

        year = pageIndex / 12;
        month = pageIndex % 12 + 1;
        GetJieQiLi(year, month, 1, item);

        return item;
    }

    /// <summary>
    /// Items that are not in the shown list are ignored. When toItemType is false, the call only
    /// sets it to true, so the next snap event is the one that updates the labels.
    /// </summary>
    void OnSnapTargetGongLiChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        if (listView.GetIndexInShownItemList(item) < 0)
        {
            return;
        }
        if (toItemType)
        {
            text_ChooseYear.text = item.transform.Find("year").GetComponent<Text>().text;
            text_ChooseMonth.text = item.transform.Find("month").GetComponent<Text>().text;

            Transform dayTran = item.transform.Find("Days");

            // Cells are laid out seven to a row, and the height is rows * 100 + 60. Example: 42
            // cells give 6 rows and a height of 660.
            int hang = dayTran.childCount / 7; // 7个一行
            mScrollViewRiLi.GetComponent<RectTransform>().sizeDelta = new Vector2(720, hang * 100 + 60);

            // For the current month, info is fetched for today and the cell sprites are left as
            // they are. For other months, info is fetched for day 1, and the border sprite goes
            // only on a first-row cell whose first child text is "1".
            if (int.Parse(text_ChooseYear.text) == DateTime.Now.Year && int.Parse(text_ChooseMonth.text) == DateTime.Now.Month)
            {
                GetMeiRiInfoData(int.Parse(text_ChooseYear.text), int.Parse(text_ChooseMonth.text), DateTime.Now.Day);
            }
            else
            {
                GetMeiRiInfoData(int.Parse(text_ChooseYear.text), int.Parse(text_ChooseMonth.text), 1);
                for (int i = 0; i < dayTran.childCount; i++)
                {
                    if (i < 7 && dayTran.GetChild(i).GetChild(0).GetComponent<Text>().text == "1")
                    {
                        dayTran.GetChild(i).GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "biankuang");
                    }
                    else
                    {
                        dayTran.GetChild(i).GetComponent<Image>().sprite = null;
                    }
                }
            }
        }
        else
        {
            toItemType = true;
        }
    }

    /// <summary>
    /// The local year and month shadow the fields, so this handler leaves the paging state used by
    /// the OnNongLi callback unchanged.
    /// </summary>
    void OnSnapTargetNongLiChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        if (listView.GetIndexInShownItemList(item) < 0)
        {
            return;
        }
        if (toItemType)
        {
            int year = int.Parse(item.transform.Find("year").GetComponent<Text>().text);
            int month = int.Parse(item.transform.Find("month").GetComponent<Text>().text);
            bool isrun = bool.Parse(item.transform.Find("isrun").GetComponent<Text>().text);

            string _year = year.ToString();
            string NYear = "";
            // The year label is built one character at a time: each digit indexes NIAN_NAME and a
            // "-" becomes "前". Example: 2024 uses entries 2, 0, 2 and 4.
            for (int i = 0; i < _year.Length; i++)
            {
                var m = _year[i];
                if (m.ToString() == "-")
                {
                    NYear += "前";
                }
                else
                {
                    NYear += NIAN_NAME[int.Parse(m.ToString())].ToString();
                }

            }
            text_ChooseYear.text = NYear;
            // YUE_NAME is indexed by month - 1, so month must be between 1 and the length of
            // YUE_NAME. The repeated copy gets the "闰" prefix.
            text_ChooseMonth.text = !isrun ? YUE_NAME[month - 1].ToString() : ("闰" + YUE_NAME[month - 1].ToString());
            Transform dayTran = item.transform.Find("Days");

            int hang = dayTran.childCount / 7; // 7个一行
            mScrollViewRiLi.GetComponent<RectTransform>().sizeDelta = new Vector2(720, hang * 100 + 60);

            // Day info is requested with the glyear, glmonth and glday values stored as texts on
            // the item, not with the year and month shown in the labels.
            var glyear = int.Parse(item.transform.Find("glyear").GetComponent<Text>().text);
            var glmonth = int.Parse(item.transform.Find("glmonth").GetComponent<Text>().text);
            var glday = int.Parse(item.transform.Find("glday").GetComponent<Text>().text);

            GetMeiRiInfoData(glyear, glmonth, glday);
            for (int i = 0; i < dayTran.childCount; i++)
            {
                // Only a first-row cell whose first child text is "初一" gets the border sprite.
                // Every other cell has its sprite cleared.
                if (i < 7 && dayTran.GetChild(i).GetChild(0).GetComponent<Text>().text == "初一")
                {
                    dayTran.GetChild(i).GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "biankuang");
                }
                else
                {
                    dayTran.GetChild(i).GetComponent<Image>().sprite = null;
                }
            }
        }
        else
        {
            toItemType = true;
        }
    }

    /// <summary>
    /// Same pattern as the other snap handlers. The month label comes from diZhiList[month - 1],
    /// and day info comes from the item's glyear, glmonth and glday texts.
    /// </summary>
    void OnSnapTargetJieQiLiChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        if (listView.GetIndexInShownItemList(item) < 0)
        {
            return;
        }
        if (toItemType)
        {
            text_ChooseYear.text = item.transform.Find("year").GetComponent<Text>().text;
            int month = int.Parse(item.transform.Find("month").GetComponent<Text>().text);
            text_ChooseMonth.text = diZhiList[month - 1];
            Transform dayTran = item.transform.Find("Days");

            int hang = dayTran.childCount / 7; // 7个一行
            mScrollViewRiLi.GetComponent<RectTransform>().sizeDelta = new Vector2(720, hang * 100 + 60);
            var glyear = int.Parse(item.transform.Find("glyear").GetComponent<Text>().text);
            var glmonth = int.Parse(item.transform.Find("glmonth").GetComponent<Text>().text);
            var glday = int.Parse(item.transform.Find("glday").GetComponent<Text>().text);
            GetMeiRiInfoData(glyear, glmonth, glday);
            for (int i = 0; i < dayTran.childCount; i++)
            {
                // A first-row cell is marked when the text of its second child is one of the
                // entries in jieqiList.
                if (i < 7 && jieqiList.Contains(dayTran.GetChild(i).GetChild(1).GetComponent<Text>().text))
                {
                    dayTran.GetChild(i).GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "biankuang");
                }
                else
                {
                    dayTran.GetChild(i).GetComponent<Image>().sprite = null;
                }
            }
        }
        else
        {
            toItemType = true;
        }
    }

    void OnEndDrag()
    {
        // The snap target is chosen from the horizontal velocity and the x of the nearest item's
        // left-top corner in the viewport.
        float speed = mScrollViewRiLi.ScrollRect.velocity.x;
        int nearestItemIndex = mScrollViewRiLi.CurSnapNearestItemIndex;
        LoopListViewItem2 nearestLoopItem = mScrollViewRiLi.GetShownItemByItemIndex(nearestItemIndex);
        // When no item is shown for the nearest index, pending snap data is cleared and no target
        // is set.
        if (nearestLoopItem == null)
        {
            mScrollViewRiLi.ClearSnapData();
            return;
        }
        // The corner position is read only once a shown item exists.
        Vector3 v = mScrollViewRiLi.GetItemCornerPosInViewPort(nearestLoopItem, ItemCornerEnum.LeftTop);
        // A speed below 50 in either direction snaps back to the nearest item.
        if (Mathf.Abs(speed) < 50)
        {
            mScrollViewRiLi.SetSnapTargetItemIndex(nearestItemIndex);
        }
        else
        {
            // With enough speed, positive speed moves to the previous index unless the corner x is
            // negative, and negative speed moves to the next index unless x is positive. Example:
            // speed -300 and x -20 target nearestItemIndex + 1.
            if (v.x > 0)
            {
                if (speed > 0)
                {
                    mScrollViewRiLi.SetSnapTargetItemIndex(nearestItemIndex - 1);
                }
                else
                {
                    mScrollViewRiLi.SetSnapTargetItemIndex(nearestItemIndex);
                }
            }
            else if (v.x < 0)
            {
                if (speed > 0)
                {
                    mScrollViewRiLi.SetSnapTargetItemIndex(nearestItemIndex);
                }
                else
                {
                    mScrollViewRiLi.SetSnapTargetItemIndex(nearestItemIndex + 1);
                }
            }
            else
            {
                if (speed > 0)
                {
                    mScrollViewRiLi.SetSnapTargetItemIndex(nearestItemIndex - 1);
                }
                else
                {
                    mScrollViewRiLi.SetSnapTargetItemIndex(nearestItemIndex + 1);
                }
            }
        }
    }

    void ZiXunOrderClick(object _Message)
    {
        // OTypeId is 2 only for the "btn_OrderZiXun" sender and 1 for any other. It is stored on
        // MasterHelper before the request reads it.
        if (_Message.ToString() == "btn_OrderZiXun")
        {
            MasterHelper.OTypeId = 2;
        }
        else
        {
            MasterHelper.OTypeId = 1;
        }

        // Opens "ZiXunOrderList". The first lambda posts ds/GetOrders with the user id and
        // OTypeId, and the second passes the response to MasterHelper.ReceiveDsGetOrders.
        BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer.BeginNavToLoadApi("ZiXunOrderList", () =>
        {
            MonoSingleton<HttpHelper>.instance.RequestPost("ds/GetOrders", string.Format("UId={0}&OTypeId={1}", UserData.instance.UserId, MasterHelper.OTypeId), null);
        }, (object obj) =>
        {
            MasterHelper.ReceiveDsGetOrders(obj);
            return 0;
        });
    }

    void QMXingBieNanClick(object _Message)
    {
        // The chosen button gets the "1" sprite variants and the other button gets the "2"
        // variants. XB is then 1 here and 2 in the mirror handler below; 0 means no choice yet.
        btn_QM_XingBieNan.GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_man1");
        btn_QM_XingBieNan.transform.Find("Image").GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_nan1");

        btn_QM_XingBieNv.GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_woman2");
        btn_QM_XingBieNv.transform.Find("Image").GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_nv2");
        UserData.instance.QiMingData.XB = 1;
    }
    void QMXingBieNvClick(object _Message)
    {
        btn_QM_XingBieNan.GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_man2");
        btn_QM_XingBieNan.transform.Find("Image").GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_nan2");

        btn_QM_XingBieNv.GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_woman1");
        btn_QM_XingBieNv.transform.Find("Image").GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicCommon", "qm_nv1");
        UserData.instance.QiMingData.XB = 2;
    }

    void QMShengRiClick(object _Message)
    {
        // The picker is opened by Init(Transform), and GainDataAction runs when it returns data.
        // Seconds are always taken from the current clock.
        ChooseGongNongLi nongLi = new ChooseGongNongLi();
        nongLi.GainDataAction = () =>
        {
            // Values picked as "农历" are converted to a DateTime by GongNongLiZhuanHuan. The hour
            // text has its last character removed before parsing. Only the other branch sets the
            // label colour to 323232.
            if (nongLi.SelectedRiLi == "农历")
            {
                GongNongLiZhuanHuan zhuanHuan = new GongNongLiZhuanHuan(int.Parse(nongLi.nSelectedYear), nongLi.nSelectedMonth2, nongLi.nSelectedDay2, nongLi.isRunYue);
                DateTime gongli = zhuanHuan.Date;
                UserData.instance.QiMingData.CSRQ = new DateTimeEntity()
                {
                    Year = gongli.Year,
                    Month = gongli.Month,
                    Day = gongli.Day,
                    Hour = int.Parse(nongLi.nSelectedHour.Substring(0, nongLi.nSelectedHour.Length - 1)),
                    Minute = int.Parse(nongLi.nSelectedMinute),
                    Second = DateTime.Now.Second
                };
                btn_QM_ChuShengRiQi.GetComponent<Text>().text = UserData.instance.QiMingData.CSRQ.DTSTR_CN;
                return;
            }
            UserData.instance.QiMingData.CSRQ = new DateTimeEntity()
            {
                Year = int.Parse(nongLi.gSelectedYear),
                Month = int.Parse(nongLi.gSelectedMonth),
                Day = int.Parse(nongLi.gSelectedDay),
                Hour = int.Parse(nongLi.gSelectedHour),
                Minute = int.Parse(nongLi.gSelectedMinute),
                Second = DateTime.Now.Second
            };
            btn_QM_ChuShengRiQi.GetComponent<Text>().color = CommonUtil.HexToColor("323232");
            btn_QM_ChuShengRiQi.GetComponent<Text>().text = UserData.instance.QiMingData.CSRQ.DTSTR_CN;
        };
        nongLi.Init(Transform);
    }

    void QMKaiShiQiMingClick(object _Message)
    {
        // Checks run in order: gender (defaulted to 1), surname, character count, optional fixed
        // character, then birth date. Each failure shows a toast and returns, but the fields
        // already written to QiMingData stay set.
        if(UserData.instance.QiMingData.XB == 0)
        {
            UserData.instance.QiMingData.XB = 1;
        }

        if (!string.IsNullOrWhiteSpace(btn_QM_XingShi.text))
        {
            // The surname must resolve through DbData.GetXingShiInfoByXing; null means it was not
            // found.
            var xs = DbData.GetXingShiInfoByXing(btn_QM_XingShi.text);
            if(xs == null)
            {
                CommonUtil.Toast("\"" + btn_QM_XingShi.text + "\"字尚未加入字典，或不是姓氏，请选择其他姓氏！");
                return;
            }
            UserData.instance.QiMingData.XS = xs;
        }
        else
        {
            CommonUtil.Toast("请输入姓氏");
            return;
        }
        // Example: the single toggle on gives 1, the double toggle on gives 2, and neither gives
        // 0.
        UserData.instance.QiMingData.ZS = btn_QM_QiMingDanZi.isOn ? 1 : btn_QM_QiMingShuangZi.isOn ? 2 : 0;
        // A fixed character is optional. When it is given it must be in the name dictionary, and a
        // DZ from an earlier request is cleared when this field is left empty.
        if (!string.IsNullOrWhiteSpace(btn_QM_QiMingDingZi.text))
        {
            var DZ = DbData.GetNameInfoByUserInput(btn_QM_QiMingDingZi.text);
            if (DZ == null)
            {
                CommonUtil.Toast("\"" + btn_QM_QiMingDingZi.text + "\"字尚未加入字典，或不适用起名，请选择其他字！");
                return;
            }
            UserData.instance.QiMingData.DZ = DZ;
        }
        else
        {
            UserData.instance.QiMingData.DZ = null;
        }
        // CSRQ is set only by the birth-date picker callback, so the naming list opens only after
        // that callback has run.
        if (UserData.instance.QiMingData.CSRQ == null)
        {
            CommonUtil.Toast("请选择出生日期");
            return;
        }
        CommonUtil.NextPage("QiMingList");
    }

    /// <summary>
    /// The bool argument is not used; the state is read from the "zishu" ToggleGroup. "shuang"
    /// shows Text4 and dingzi, "dan" hides them, and any other name changes nothing. The loop stops
    /// at the first toggle that is on.
    /// </summary>
    void QiMingDanShuangZiClick(bool _Message)
    {
        Transform Content = Transform.Find("QiMingBan/ScrollView/Viewport/Content");
        Transform Image4 = Content.Find("Text4");
        Transform Image5 = Content.Find("dingzi");
        ToggleGroup toggles = Content.transform.Find("zishu").GetComponent<ToggleGroup>();
        //遍历当前激活的单选控件      
        foreach (Toggle toggle in toggles.ActiveToggles())
        {
            if (toggle.isOn)
            {
                switch (toggle.name)
                {
                    case "shuang":
                        Image4.gameObject.SetActive(true);
                        Image5.gameObject.SetActive(true);
                        break;
                    case "dan":
                        Image4.gameObject.SetActive(false);
                        Image5.gameObject.SetActive(false);
                        break;
                }
                break;
            }
        }
    }

    void WoDeMianBanClick(object _Message)
    {
        // Dispatches on the sender name; names not listed do nothing.
        string cono = _Message.ToString();
        switch (cono)
        {
            case "btn_sign":
                // GetUserSign only posts the request. Setting IsSign and adding the reward are
                // done in HandleUserSign.
                if (UserData.instance.IsSign)
                {
                    CommonUtil.Toast("今日已签到");
                }
                else
                {
                    GetUserSign();
                }
                break;
            case "WoDe_head":
                CommonUtil.NextPage("PersonalSetting");
                break;
            case "btn_yuanbao":
                CommonUtil.NextPage("WoDeYuanBao");
                break;
            case "btn_yongjin":
                // The loader posts GetMyMoney, and the result handler deserializes ReturnData into
                // UserData.instance.userMyMoney.
                BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer.BeginNavToLoadApi("WoDeYuePage", () =>
                {
                    MonoSingleton<HttpHelper>.instance.RequestPost("GetMyMoney", string.Format("UId={0}", UserData.instance.UserId), null);
                }, (object obj) =>
                {
                    ApiResult data = (ApiResult)obj;
                    UserData.instance.userMyMoney = JsonMapper.ToObject<UserMyMoney>(data.ReturnData);
                    return 0;
                });
                break;
            case "btn_ShouCang":
                CommonUtil.NextPage("ShouCangPage");
                break;
            case "btn_DaShiRuZhu":
                ToDaShiRuZhu();
                break;
            case "btn_TuiGuang":
                // The loader posts tg/GetSpreadInfo, and the result handler stores ReturnData
                // under the same key through NetMessage.AddDataManager.
                BDFramework.Mgr.ManagerBase<BDFramework.ScreenView.ScreenViewManager, BDFramework.ScreenView.ScreenViewAttribute>.instance.MainLayer.BeginNavToLoadApi("TuiGuangPage", () =>
                {
                    MonoSingleton<HttpHelper>.instance.RequestPost("tg/GetSpreadInfo", string.Format("UId={0}", UserData.instance.UserId), null);
                }, (object obj) =>
                {
                    ApiResult data = (ApiResult)obj;
                    NetMessage.AddDataManager("tg/GetSpreadInfo", data.ReturnData);
                    return 0;
                });
                break;
            case "btn_FanKui":
                CommonUtil.NextPage("FeedBackPage");
                break;
            case "btn_GengXin":
                GetCheckVersion(2);
                break;
            case "btn_Skin":
                // Each hex string in Colors gets one clone of the dialog's "color" template. The
                // loop index i is passed as the click argument and cast back, so each button
                // stores its own entry under "SkinColor" in PlayerPrefs before SetSkinColor is
                // called.
                string[] Colors = { "ffb900", "ff8c00", "f7630c", "ca5010", "da3b01", "ef6950", "d13438", "ff4343", "e74856", "e81123", "ea005e", "c30052", "e3008c", "bf0077", "c239b3", "9a0089", "0078d7", "0063b1", "8e8cd8", "6b69d6", "8764b8", "744da9", "b146c2", "881798", "0099bc", "2d7d9a", "00b7c3", "038387", "00b294", "018574", "00cc6a", "10893e", "7a7574", "5d5a58", "68768a", "515c6b", "567c73", "486860", "498205", "107c10", "767676", "4c4a48", "69797e", "4a5459", "647c64", "525e54", "847545", "7e735f" };
                var SkinDialog = UnityEngine.Object.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "SkinDialog"));
                SkinDialog.transform.SetParent(Transform, false);
                for (int i = 0; i < Colors.Length; i++)
                {
                    var b = UnityEngine.Object.Instantiate(SkinDialog.transform.Find("color")).transform;
                    b.gameObject.SetActive(true);
                    b.SetParent(SkinDialog.transform.Find("Colors"), false);
                    b.GetComponent<RawImage>().color = CommonUtil.HexToColor(Colors[i]);
                    b.GetComponent<UIMessageButton>().AddClickEvent((object o) =>
                    {
                        int _i = (int)o;
                        PlayerPrefs.SetString("SkinColor", Colors[_i]);
                        SetSkinColor();
                    }, i);
                }

                var bgBtn = SkinDialog.transform.Find("bg").GetComponent<UIMessageButton>();
                // Existing click events on the background and close buttons are removed first, so
                // each of them ends up with only the destroy handler.
                bgBtn.RemoveClickEvents();
                bgBtn.AddClickEvent(() =>
                {
                    UnityEngine.Object.Destroy(SkinDialog);
                });

                var closeBtn = SkinDialog.transform.Find("close").GetComponent<UIMessageButton>();
                closeBtn.RemoveClickEvents();
                closeBtn.AddClickEvent(() =>
                {
                    UnityEngine.Object.Destroy(SkinDialog);
                });
                break;
            case "btn_Promise1":
                // Both agreement buttons set WebViewTitle and WebViewUrl on UserData before
                // opening WebviewPage.
                UserData.instance.WebViewTitle = "用户协议";
                UserData.instance.WebViewUrl = "https://files.calendar-app.example/wnlshuoming/yonghu.html";
                CommonUtil.NextPage("WebviewPage");
                break;
            case "btn_Promise2":
                UserData.instance.WebViewTitle = "隐私政策";
                UserData.instance.WebViewUrl = "https://files.calendar-app.example/wnlshuoming/yinshi.html";
                CommonUtil.NextPage("WebviewPage");
                break;
            case "btn_AboutUs":
                CommonUtil.NextPage("AboutUs");
                break;
        }
    }

    void GetUserSign()
    {
        MonoSingleton<HttpHelper>.instance.RequestPost("UserSign", string.Format("UId={0}", UserData.instance.UserId), null);
    }

    /// <summary>
    /// ReturnCode 0 counts as success, and ReturnData is parsed as the integer reward. Example: a
    /// balance of 100 with ReturnData "5" becomes 105. The label and the sign button colour are
    /// updated, and a dialog showing the amount destroys itself on click. Any other code shows
    /// ReturnMessage.
    /// </summary>
    public void HandleUserSign(ApiResult data)
    {
        if (data.ReturnCode == 0)
        {
            UserData.instance.IsSign = true;
            int addyuanbao = int.Parse(data.ReturnData);
            UserData.instance.Yuanbao = UserData.instance.Yuanbao + addyuanbao;
            btn_yuanbao.transform.Find("Text").GetComponent<Text>().text = UserData.instance.Yuanbao.ToString();
            btn_sign.GetComponent<RawImage>().color = CommonUtil.HexToColor("e1e1e1");
            var SignDialog = UnityEngine.Object.Instantiate(ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "SignDialog"));
            SignDialog.transform.SetParent(Transform, false);
            SignDialog.transform.Find("num").GetComponent<Text>().text = "本次签到奖励" + addyuanbao + "元宝";
            SignDialog.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                UnityEngine.Object.Destroy(SignDialog);
            });
        }
        else
        {
            CommonUtil.Toast(data.ReturnMessage);
        }
    }

    void ToDaShiRuZhu()
    {
        // IsMaster 0 opens DaShiRuZhuPage, 1 opens DaShiShenHePage, and any other value opens
        // DaShiJieDanPage.
        if (UserData.instance.IsMaster == 0)
        {
            CommonUtil.NextPage("DaShiRuZhuPage");
        }
        else if (UserData.instance.IsMaster == 1)
        {
            CommonUtil.NextPage("DaShiShenHePage");
        }
        else
        {
            CommonUtil.NextPage("DaShiJieDanPage");
        }
    }

    internal void DsGetQuestionTypes()
    {
        // Each entry of MasterHelper.Master_HotQuestionType gets one clone of the "typeitem"
        // template, appended under "Type", with its icon loaded from PicZiXun. Existing children
        // are not removed, so each call adds another full set.
        var Msgitem = Transform.Find("ZiXunMianBan/ScrollView/Viewport/Content/typeitem");
        var view = Transform.Find("ZiXunMianBan/ScrollView/Viewport/Content/Type");
        foreach (var item in MasterHelper.Master_HotQuestionType)
        {
            var b = UnityEngine.Object.Instantiate(Msgitem);
            b.GetChild(0).GetComponent<Image>().sprite = ResourceMgr.BResources.LoadSprite("PicZiXun", item.Icon);
            b.GetChild(1).GetComponent<Text>().text = item.Name;
            // The lambda captures the foreach variable, which C# scopes per iteration, so each
            // button passes its own Id and Name to ToMasterlist.
            b.GetComponent<UIMessageButton>().AddClickEvent(() =>
            {
                MasterHelper.ToMasterlist(item.Id, item.Name);
            });
            b.gameObject.SetActive(true);
            b.SetParent(view, false);
        }
    }

    public override void Destroy()
    {
        // The base teardown runs first, and then the "LiCaiPic" and "Prefab" asset groups are
        // unloaded with false as the second argument.
        base.Destroy();
        ResourceMgr.BResources.UnloadAsset("LiCaiPic",false);
        ResourceMgr.BResources.UnloadAsset("Prefab",false);
    }

    /// <summary>
    /// Close and Update only delegate to the base window.
    /// </summary>
    public override void Close()
    {
        base.Close();
    }

    public override void Update()
    {
        base.Update();
    }
}
