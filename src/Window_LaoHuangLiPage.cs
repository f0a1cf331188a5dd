/*
 * Shows a day-by-day almanac as a horizontal pager and fills each day's row from an ApiResult.
 * FirstLoadData sizes the list so that there is one page per day from year 1 onward, then jumps to
 * the stored date. As rows come into view, OnGetItemByIndex moves the shared cursor pair
 * thisDataTime/nlliPage to the requested index and posts a request for that day. HandleLaoHuangLi
 * turns a result into text, sprites and tap handlers on the row's Transform, using DbData lookups
 * keyed by characters of the returned pillar strings. Taps open either the shared CommonDialog,
 * which each Show*Dialog method clears and refills from the CommonItem template, or the
 * twelve-cell ShiChenDialog.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using BDFramework;
using BDFramework.UI;
using BDFramework.ResourceMgr;
using BDFramework.Tools;
using UnityEngine.UI;
using LitJson;
using SuperScrollView;

[UI(4, "Windows/LaoHuangLiPage")]
public class Window_LaoHuangLiPage : AWindow
{
    #region 声明UI组件    

    [TransformPath("TitleBar/back")]
    public UIMessageButton btn_back;
    /// <summary>
    /// btn_title and text_title are bound to the same TransformPath, so one title node is both the
    /// tap target that opens the date picker and the label that shows year and month.
    /// </summary>
    [TransformPath("TitleBar/title")]
    public UIMessageButton btn_title;
    [TransformPath("TitleBar/title")]
    public Text text_title;
    [TransformPath("TitleBar/today")]
    public UIMessageButton btn_today;
    /// <summary>
    /// Recycling list that holds one item per calendar day. The item index is the number of days
    /// since year 1, month 1, day 1.
    /// </summary>
    [TransformPath("ScrollView/Viewport/Content/ScrollViewHuangLi")]
    public LoopListView2 ScrollViewHuangLi;
    [TransformPath("ScrollView/Viewport/Content/BaZiPaiPan")]
    public UIMessageButton BaZiPaiPan;


    //时辰面板
    [TransformPath("ShiChenDialog")]
    public UIMessageButton ShiChenDialog;
    /// <summary>
    /// Grid that ShowShiErShiChenDialog fills with twelve clickable cells, one per character of
    /// SHI_CHEN_GAN_NAME, in that order.
    /// </summary>
    [TransformPath("ShiChenDialog/ShiChen")]
    public GridLayoutGroup DialogShiChen;
    //弹窗
    [TransformPath("CommonDialog")]
    public UIMessageButton CommonDialog;
    /// <summary>
    /// Heading of the shared CommonDialog. Every Show*Dialog method overwrites it before the dialog
    /// is shown.
    /// </summary>
    [TransformPath("CommonDialog/BG/title")]
    public Text YiJiTitle;
    /// <summary>
    /// Container that each Show*Dialog method empties and then refills with clones of CommonItem.
    /// </summary>
    [TransformPath("CommonDialog/ScrollView/Viewport/Content")]
    public VerticalLayoutGroup CommonContent;
    /// <summary>
    /// Inactive template that is never shown itself. Clones are activated and re-parented into
    /// CommonContent, and each clone needs "title" and "detail" Text children.
    /// </summary>
    [TransformPath("CommonDialog/ScrollView/Viewport/item")]
    public VerticalLayoutGroup CommonItem;

    #endregion

    #region 变量

    /// <summary>
    /// Total number of list items. FirstLoadData sets it to the day count between year 1 and the
    /// last day of year 9999, which is 3652058, so valid indices run from 0 to 3652057.
    /// </summary>
    private int mPageCount;
    /// <summary>
    /// True only while InitListView runs. During that time OnGetItemByIndex returns null, so no
    /// rows are built or requested before the panel is moved to nlliPage.
    /// </summary>
    private bool IsInit;
    /// <summary>
    /// Index of the row whose date is in thisDataTime. The two always move together, and
    /// OnGetItemByIndex steps thisDataTime by the difference between a new index and this one.
    /// </summary>
    private int nlliPage;
    /// <summary>
    /// Tells whether the next snap change may rewrite the title. Jumps set it to false, so the
    /// first snap change after a jump only re-arms it and the title chosen by the jump stays.
    /// </summary>
    private bool toItemType;
    /// <summary>
    /// Static handle to the live window, set in Init, so that other code can reach this page.
    /// </summary>
    public static Window_LaoHuangLiPage _thisPage;

    /// <summary>
    /// Counts how many rows have been built; only the 0-versus-nonzero test is used. While it is 0,
    /// the first row built is filled directly from the preloaded datalhlData instead of posting a
    /// request.
    /// </summary>
    private int nowPages;
    /// <summary>
    /// Result read in FirstLoadData under the same route string that GetLaoHuangLi posts to. It
    /// feeds only the very first row built.
    /// </summary>
    private ApiResult datalhlData;
    #endregion

    /// <summary>
    /// Text colour for days that HandleLaoHuangLi flags as special (XQ 0 or 6, or JQJR in
    /// TE_SHU_JIE_RI_SHU_JU). It also marks the current hour slot on those days.
    /// </summary>
    private Color32 TE_SHU_RI_ZI_ZHU_TI = new Color32(232, 17, 35, 255);
    /// <summary>
    /// Text colour for every other day, used by InitZhuTi and by the current-hour highlight when
    /// the day is not special.
    /// </summary>
    private Color32 PU_TONG_RI_ZI_ZHU_TI = new Color32(22, 115, 48, 255);
    /// <summary>
    /// Indexed directly by lhlData.XQ, so XQ must be 0 to 6 or the lookup throws.
    /// </summary>
    private string[] XING_QI_SHU_JU = new string[] { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
    /// <summary>
    /// Date cursor, read from UserData once when the window object is constructed.
    /// OnGetItemByIndex, the picker callback and the today button all rewrite it.
    /// </summary>
    private DateTime thisDataTime = UserData.instance.HuangLiDataTime;
    /// <summary>
    /// JQJR values that mark a day as special, together with XQ 0 or 6. Matching is exact string
    /// equality through Contains.
    /// </summary>
    private string[] TE_SHU_JIE_RI_SHU_JU = new string[] { "元旦", "除夕", "春节", "清明节", "劳动节", "端午节", "中秋节", "国庆节" };
    /// <summary>
    /// Twelve characters in the same order as ShiChenZhuanHuan's return values: hour 13 gives 7,
    /// which selects the eighth character. Time-slot strings are matched by their second character
    /// against this string.
    /// </summary>
    private string SHI_CHEN_GAN_NAME = "子丑寅卯辰巳午未申酉戌亥";

    public Window_LaoHuangLiPage(string path) : base(path)
    {
    }

    /// <summary>
    /// Fetches the first row's data, sizes and hooks up the pager, then scrolls it to the stored
    /// date. IsInit must be set before InitListView and cleared before MovePanelToItemIndex; if it
    /// were cleared early, rows would be built against the cursor too soon.
    /// </summary>
    public override void FirstLoadData()
    {
        datalhlData = NetMessage.GetDataManager<ApiResult>("rl/GetHuangLiInfo");
        LoopListViewInitParam mParam = LoopListViewInitParam.CopyDefaultInitParam();
        // A very high threshold lets snapping begin even while the list is still moving fast, so
        // each fling lands on a whole page.
        mParam.mSnapVecThreshold = 99999;
        // Days between the first and last supported dates. This is the item count passed to
        // InitListView and the upper bound checked in OnGetItemByIndex.
        mPageCount = new DateTime(9999, 12, 31).Subtract(new DateTime(1, 1, 1)).Days;
        ScrollViewHuangLi.mOnEndDragAction = OnEndDrag;
        ScrollViewHuangLi.mOnSnapNearestChanged = OnSnapTargetGongLiChanged;
        IsInit = true;
        // Converts the stored date into its item index. For example, a date 100 days after year 1,
        // day 1 gives index 100, and that index is paired with thisDataTime as the cursor.
        nlliPage = thisDataTime.Subtract(new DateTime(1, 1, 1)).Days;
        // OnGetItemByIndex returns null during this call because IsInit is true.
        ScrollViewHuangLi.InitListView(mPageCount, OnGetItemByIndex, mParam);
        IsInit = false;
        // The first OnGetItemByIndex calls after this point build the rows around nlliPage.
        // Because nowPages is still 0, the first of them uses datalhlData.
        ScrollViewHuangLi.MovePanelToItemIndex(nlliPage);
        base.FirstLoadData();
    }

    public override void Init()
    {
        // Published before base.Init so that the static handle exists as soon as the window starts
        // its own setup.
        Window_LaoHuangLiPage._thisPage = this;
        base.Init();
        this.btn_back.AddClickEvent(() => { CommonUtil.BackPage(); });
        // The title shows only year and month. It is rewritten on jumps and, once re-armed, on
        // snap changes.
        this.text_title.text = $"{thisDataTime.Year}年{thisDataTime.Month}月";
        this.btn_title.AddClickEvent(() =>
        {
            ChooseGongLiNongLi chooseGongLiNongLi = new ChooseGongLiNongLi();
            //设置公历查询范围
            chooseGongLiNongLi.gStartYear = 1;
            chooseGongLiNongLi.gYearCount = 9999;
            //设置农历查询范围
            chooseGongLiNongLi.nStartYear = 1;
            chooseGongLiNongLi.nYearCount = 9999;
            chooseGongLiNongLi.gTitle = "公元1年—公元9999年";
            chooseGongLiNongLi.nTitle = "公元1年—公元9999年";

            chooseGongLiNongLi.BiaoZhunType = "公历";

            // The picker is created fresh on each title tap and attached under this window's
            // Transform.
            chooseGongLiNongLi.Init(Transform);
            // Runs when the picker returns a choice. The selected year, month and day are strings
            // parsed with int.Parse, so a non-numeric value throws here.
            chooseGongLiNongLi.GainDataAction = () =>
            {
                this.text_title.text = chooseGongLiNongLi.gSelectedYear + "年" + chooseGongLiNongLi.gSelectedMonth + "月";
                // The picked date becomes the new cursor date, and nlliPage is recomputed below
                // from the same date so that the pair stays consistent.
                this.thisDataTime = new DateTime(int.Parse(chooseGongLiNongLi.gSelectedYear), int.Parse(chooseGongLiNongLi.gSelectedMonth), int.Parse(chooseGongLiNongLi.gSelectedDay));
                // Makes the first snap change after the jump keep the title just set from the
                // picker.
                this.toItemType = false;
                nlliPage = thisDataTime.Subtract(new DateTime(1, 1, 1)).Days;
                // Moving the panel builds rows for the new index. When the index equals nlliPage,
                // OnGetItemByIndex requests thisDataTime without stepping.
                ScrollViewHuangLi.MovePanelToItemIndex(nlliPage);
            };
        });
        this.btn_today.AddClickEvent(() =>
        {
            // Same jump as the picker path, but to the device's current local date and time. Only
            // the date parts affect the index.
            thisDataTime = DateTime.Now;
            this.text_title.text = $"{thisDataTime.Year}年{thisDataTime.Month}月";
            this.toItemType = false;
            nlliPage = thisDataTime.Subtract(new DateTime(1, 1, 1)).Days;
            ScrollViewHuangLi.MovePanelToItemIndex(nlliPage);
        });
        // Opens the page registered as "BaZiPaiPan". The bazi block in each row opens the same
        // page.
        this.BaZiPaiPan.AddClickEvent(() =>
        {
            CommonUtil.NextPage("BaZiPaiPan");
        });
    }

    /// <summary>
    /// Applies one of the two colour themes and the matching red or green sprite set to a row. The
    /// children it looks up must exist under both Top and Bottom, because Find returns null for a
    /// missing path and GetComponent on that throws.
    /// </summary>
    private void InitZhuTi(bool IsTSRQ, Transform hlInfoTRF)
    {

        if (IsTSRQ)
        {
            hlInfoTRF.Find("Top/yangli").GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Top/nongli").GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Top/icon3").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "lhl_red");
            hlInfoTRF.Find("Top/jieqinum").GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/huangheidao/title").GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/erbaxiu/title").GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/yishi/icon").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "yir");
            hlInfoTRF.Find("Bottom/jishi/icon").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "jir");
            hlInfoTRF.Find("Bottom/bazi/icon").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "almanac_con_imgr");
            hlInfoTRF.Find("Bottom/bazi/title").GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/richong/title").GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/taishen/title").GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/pengzu/title").GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/shiershen/title").GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/jishen/title").GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
        }
        else
        {
            hlInfoTRF.Find("Top/yangli").GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Top/nongli").GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Top/icon3").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "lhl_green");
            hlInfoTRF.Find("Top/jieqinum").GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/huangheidao/title").GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/erbaxiu/title").GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/yishi/icon").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "yig");
            hlInfoTRF.Find("Bottom/jishi/icon").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "jig");
            hlInfoTRF.Find("Bottom/bazi/icon").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "almanac_con_imgg");
            hlInfoTRF.Find("Bottom/bazi/title").GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/richong/title").GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/taishen/title").GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/pengzu/title").GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/shiershen/title").GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
            hlInfoTRF.Find("Bottom/jishen/title").GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
        }
    }

    /// <summary>
    /// Builds a row for pageIndex and advances the date cursor to it. Returns null while IsInit is
    /// set or when the index is outside 0 to mPageCount-1. Data for the row is either filled
    /// immediately from datalhlData (first row only) or requested with GetLaoHuangLi.
    /// </summary>
    private LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int pageIndex)
    {
        if (IsInit)
            return null;
        if (pageIndex < 0 || pageIndex >= mPageCount)
        {
            return null;
        }
        // Takes a row built from the "Item" prefab, possibly a recycled one that still shows an
        // earlier date's content.
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        // The flag is only set here; no per-row setup is attached to it.
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
        }
        // Only the first row ever built takes this branch. It uses the preloaded result without
        // moving the cursor, so nlliPage keeps the index computed in FirstLoadData.
        if (nowPages == 0)
        {
            nowPages++;
            HandleLaoHuangLi(new KeyValuePair<Transform, ApiResult>(item.transform, datalhlData));
            return item;
        }
        // Same index as the cursor: no stepping is needed, and the row is requested for the
        // current thisDataTime.
        if (nlliPage == pageIndex)
        {
            Debug.LogError($"---------等--------不动←-------{thisDataTime.Year}--------{thisDataTime.Month}--------{thisDataTime.Day}");
            nlliPage = pageIndex;
            Debug.LogError($"准备加载{thisDataTime.Year} --- {thisDataTime.Month} --- {thisDataTime.Day}");
            GetLaoHuangLi(thisDataTime, item);
            return item;
        }
        else if (nlliPage < pageIndex)
        {
            // Steps forward one day per index. For example, with nlliPage 100 and pageIndex 103,
            // three AddDays(1) calls move the date forward three days.
            for (var a = 0; a < pageIndex - nlliPage; a++)
            {
                thisDataTime = thisDataTime.AddDays(1);
            }
            Debug.LogError($"---------加--------向左←-------{thisDataTime.Year}--------{thisDataTime.Month}--------{thisDataTime.Day}");
        }
        else
        {

            // Mirror of the forward case. With nlliPage 103 and pageIndex 100, three AddDays(-1)
            // calls move the date back three days.
            for (var a = 0; a < nlliPage - pageIndex; a++)
            {
                thisDataTime = thisDataTime.AddDays(-1);
            }
            Debug.LogError($"---------减--------向右→-------{thisDataTime.Year}--------{thisDataTime.Month}--------{thisDataTime.Day}");
        }
        // Re-pairs the cursor index with the stepped date before the request, keeping thisDataTime
        // and nlliPage matched for the next row.
        nlliPage = pageIndex;
        Debug.LogError($"准备加载{thisDataTime.Year} --- {thisDataTime.Month} --- {thisDataTime.Day}");
        GetLaoHuangLi(thisDataTime, item);
        return item;
    }
    /// <summary>
    /// Posts a form body with the user id and the day's year, month and day to the same route that
    /// FirstLoadData read. The row's transform goes along with the request, and nothing here fills
    /// the row; that happens in HandleLaoHuangLi once a result is paired with this transform.
    /// </summary>
    private void GetLaoHuangLi(DateTime dateTime, LoopListViewItem2 item)
    {
        MonoSingleton<HttpHelper>.instance.RequestPost("rl/GetHuangLiInfo", $"Uid={UserData.instance.UserId}&year={dateTime.Year}&month={dateTime.Month}&day={dateTime.Day}", item.transform);
    }
    /// <summary>
    /// Fills one row from a result. ReturnCode 0 parses ReturnData into LaoHuangLiCalendar and
    /// writes every Top and Bottom field, 3 shows the main page's VIP dialog, and any other code
    /// shows ReturnMessage as a toast. Because rows are recycled, every field and tap handler is
    /// overwritten here so that nothing from an earlier day remains.
    /// </summary>
    public void HandleLaoHuangLi(KeyValuePair<Transform, ApiResult> keyValuePair)
    {
        Transform transform = keyValuePair.Key;
        ApiResult data = keyValuePair.Value;
        LaoHuangLiCalendar lhlData = null;
        switch (data.ReturnCode)
        {
            case 0:
                lhlData = JsonMapper.ToObject<LaoHuangLiCalendar>(data.ReturnData);
                bool IsTssrql = false;
                // A day is special when XQ is 0 or 6, or when JQJR is one of TE_SHU_JIE_RI_SHU_JU.
                // The flag picks the theme here and the highlight colour for the current hour
                // further down.
                if (lhlData.XQ == 0 || lhlData.XQ == 6 || TE_SHU_JIE_RI_SHU_JU.Contains(lhlData.JQJR))
                {
                    IsTssrql = true;
                }
                else
                {
                    IsTssrql = false;
                }
                InitZhuTi(IsTssrql, transform);
                Transform hlInfoTRF = transform.Find("Top");
                hlInfoTRF.Find("ganzhi").GetComponent<Text>().text = lhlData.BZSJ.NGZ + lhlData.SXN + "年";
                hlInfoTRF.Find("fujiu").GetComponent<Text>().text = lhlData.SJSF;
                // Uses XQ as an array index, so it has to be in the range 0 to 6.
                hlInfoTRF.Find("week").GetComponent<Text>().text = XING_QI_SHU_JU[lhlData.XQ];
                hlInfoTRF.Find("yangli").GetComponent<Text>().text = lhlData.GLSJ.Day.ToString();
                hlInfoTRF.Find("nongli").GetComponent<Text>().text = lhlData.NLSJ.NLY + "月" + lhlData.NLSJ.NLR;
                // Chain of DbData checks on single characters of the NGZ, YGZ and RGZ strings
                // (index 0 or 1) or whole strings. The first check that passes gives the label, so
                // order matters: a day that satisfies both the first and third checks is shown
                // with only the first label. If no check passes, the result is the empty string.
                string chongri = DbData.GetHongShaRi(lhlData.BZSJ.YGZ[1].ToString(), lhlData.BZSJ.RGZ[1].ToString()) ? "红沙日" :
                    DbData.GetJueYanHuoRi(lhlData.BZSJ.YGZ[1].ToString(), lhlData.BZSJ.RGZ) ? "绝烟火日" :
                    DbData.GetShangShuoRi(lhlData.BZSJ.NGZ[0].ToString(), lhlData.BZSJ.RGZ) ? "上朔日" :
                    DbData.GetShiEDaBaiRi(lhlData.BZSJ.NGZ, lhlData.BZSJ.RGZ) ? "十恶大败日" :
                    DbData.GetSiFeiRi(lhlData.BZSJ.YGZ[1].ToString(), lhlData.BZSJ.RGZ) ? "四废日" :
                    DbData.GetYangGongShiSanJi(lhlData.BZSJ.YGZ[1].ToString(), lhlData.NLSJ.NLR) ? "杨公十三忌" :
                    DbData.GetSuiPoYuePo(lhlData.BZSJ.NGZ[1].ToString(), lhlData.BZSJ.RGZ[1].ToString()) ? "日值岁破" :
                    DbData.GetSuiPoYuePo(lhlData.BZSJ.YGZ[1].ToString(), lhlData.BZSJ.RGZ[1].ToString()) ? "日值月破" : string.Empty;
                // When chongri is empty, the colour tags wrap nothing and the label appears blank.
                // The tap handler below has no case for the empty string, so tapping does nothing.
                hlInfoTRF.Find("chongri").GetComponent<Text>().text = "<color=#E20C0C>" + chongri + "</color> ";
                hlInfoTRF.Find("wuhou").GetComponent<Text>().text = "七十二物候 " + lhlData.QSEWH;
                hlInfoTRF.Find("jieqinum").GetComponent<Text>().text = lhlData.JQTS;
                hlInfoTRF.Find("zhirunfa").GetComponent<Text>().text = "置闰法：" + lhlData.ZRF;
                hlInfoTRF.Find("chaibufa").GetComponent<Text>().text = "拆补法：" + lhlData.CBF;
                hlInfoTRF.Find("maoshanfa").GetComponent<Text>().text = "茅山法：" + lhlData.MSF;
                //是否为黄历中显示建国法定假日
                GuoJiaFaDingJIaRi guoJiaFaDingJIaRi = DbData.GetGuoJiaFaDingJIaRi(lhlData.GLSJ.Year.ToString(), lhlData.GLSJ.Month.ToString()).Find((F) =>
                {
                    return F.JRN == lhlData.GLSJ.Year && F.JRY == lhlData.GLSJ.Month && F.JRR == lhlData.GLSJ.Day;
                });
                // Hidden first so that a recycled row does not keep the badge from a previous day.
                // It is shown again only when an entry in the holiday table matches year, month
                // and day exactly.
                hlInfoTRF.Find("xiu").gameObject.SetActive(false);
                if (guoJiaFaDingJIaRi != null)
                {
                    hlInfoTRF.Find("xiu").gameObject.SetActive(true);
                    // A JRZT of 1 selects the "lhl_ban" sprite, and any other value selects
                    // "lhl_xiu".
                    if (guoJiaFaDingJIaRi.JRZT == 1)
                    {
                        hlInfoTRF.Find("xiu").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "lhl_ban");
                    }
                    else
                    {
                        hlInfoTRF.Find("xiu").GetComponent<Image>().sprite = BResources.LoadSprite("PicCommon", "lhl_xiu");
                    }
                }
                // Handlers are cleared before being added because the row object is reused.
                // Without this, one tap would also fire the handlers captured for earlier days.
                // The same remove-then-add pattern repeats for every tappable block below.
                hlInfoTRF.Find("chongri").GetComponent<UIMessageButton>().RemoveClickEvents();
                hlInfoTRF.Find("chongri").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    switch (chongri)
                    {
                        case "红沙日":
                            {
                                UserData.instance.WebViewTitle = "红沙日";
                                UserData.instance.WebViewUrl = "http://files.almanac-app.example/Template/AppWeb/hongsha.html";
                                CommonUtil.NextPage("WebviewPage");
                                break;
                            }
                        case "绝烟火日":
                            {
                                UserData.instance.WebViewTitle = "绝烟火日";
                                UserData.instance.WebViewUrl = "http://files.almanac-app.example/Template/AppWeb/jueyan.html";
                                CommonUtil.NextPage("WebviewPage");
                                break;
                            }
                        case "上朔日":
                            {
                                UserData.instance.WebViewTitle = "上朔日";
                                UserData.instance.WebViewUrl = "http://files.almanac-app.example/Template/AppWeb/shangshuo.html";
                                CommonUtil.NextPage("WebviewPage");
                                break;
                            }
                        case "十恶大败日":
                            {
                                UserData.instance.WebViewTitle = "十恶大败日";
                                UserData.instance.WebViewUrl = "http://files.almanac-app.example/Template/AppWeb/dabai.html";
                                CommonUtil.NextPage("WebviewPage");
                                break;
                            }
                        case "四废日":
                            {
                                UserData.instance.WebViewTitle = "四废日";
                                UserData.instance.WebViewUrl = "http://files.almanac-app.example/Template/AppWeb/sifei.html";
                                CommonUtil.NextPage("WebviewPage");
                                break;
                            }
                        case "杨公十三忌":
                            {
                                UserData.instance.WebViewTitle = "杨公十三忌";
                                UserData.instance.WebViewUrl = "http://files.almanac-app.example/Template/AppWeb/yanggong.html";
                                CommonUtil.NextPage("WebviewPage");
                                break;
                            }
                        case "日值岁破":
                            {
                                UserData.instance.WebViewTitle = "日值岁破";
                                UserData.instance.WebViewUrl = "http://files.almanac-app.example/Template/AppWeb/suipo.html";
                                CommonUtil.NextPage("WebviewPage");
                                break;
                            }
                        case "日值月破":
                            {
                                UserData.instance.WebViewTitle = "日值月破";
                                UserData.instance.WebViewUrl = "http://files.almanac-app.example/Template/AppWeb/yuepo.html";
                                CommonUtil.NextPage("WebviewPage");
                                break;
                            }
                    }
                });
                //节气节日
                hlInfoTRF.Find("jieqi").gameObject.SetActive(true);
                Image jieqi_Image = hlInfoTRF.Find("jieqi").GetComponent<Image>();
                string jieqiUrl = "";
                // Exact match on JQJR picks the badge sprite and the page URL. Any value not
                // listed falls to default, which clears and hides the badge.
                switch (lhlData.JQJR)
                {
                    case "春节":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_cj");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/chunjie.html";
                        break;
                    case "元宵节":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_yx");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/yuanxiao.html";
                        break;
                    case "二月二":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_ryr");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/eryueer.html";
                        break;
                    case "劳动节":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_51");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/laodongJie.html";
                        break;
                    case "端午节":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_dw");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/duanwu.html";
                        break;
                    case "七夕":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_qx");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/qixi.html";
                        break;
                    case "中元节":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_zy");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/zhongyuan.html";
                        break;
                    case "中秋节":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_zq");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/zhongqiu.html";
                        break;
                    case "国庆节":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_gq");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/guoqing.html";
                        break;
                    case "重阳节":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_cy");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/chongyang.html";
                        break;
                    case "元旦":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_yd");
                        // "0" is the marker that the tap handler below treats as having no page to
                        // open, so this entry shows its badge without navigating anywhere.
                        jieqiUrl = "0";
                        break;
                    case "腊八节":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_lb");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/laba.html";
                        break;
                    case "小年":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_xn");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/xiaonian.html";
                        break;
                    case "除夕":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_cx");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/chuxi.html";
                        break;
                    case "冬至":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_dz");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/dongzhi.html";
                        break;
                    case "小寒":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_xh");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/xiaohan.html";
                        break;
                    case "大寒":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_dh");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/dahan.html";
                        break;
                    case "立春":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_lc");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/lichun.html";
                        break;
                    case "雨水":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_ys");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/yushui.html";
                        break;
                    case "惊蛰":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_jz");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/jingzhe.html";
                        break;
                    case "春分":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_cf");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/chunfen.html";
                        break;
                    case "清明":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_qm");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/qingming.html";
                        break;
                    case "谷雨":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_gy");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/guyu.html";
                        break;
                    case "立夏":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_lx");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/lixia.html";
                        break;
                    case "小满":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_xm");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/xiaoman.html";
                        break;
                    case "芒种":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_mz");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/mangzhong.html";
                        break;
                    case "夏至":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_xz");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/xiazhi.html";
                        break;
                    case "小暑":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_xs");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/xiaoshu.html";
                        break;
                    case "大暑":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_ds");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/dashu.html";
                        break;
                    case "立秋":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_lq");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/liqiu.html";
                        break;
                    case "处暑":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_cs");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/chushu.html";
                        break;
                    case "白露":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_bl");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/bailu.html";
                        break;
                    case "秋分":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_qf");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/qiufen.html";
                        break;
                    case "寒露":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_hl");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/hanlu.html";
                        break;
                    case "霜降":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_sj");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/shuangjiang.html";
                        break;
                    case "立冬":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_ld");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/lidong.html";
                        break;
                    case "小雪":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_xx");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/xiaoxue.html";
                        break;
                    case "大雪":
                        jieqi_Image.sprite = BResources.LoadSprite("PicCommon", "solarterm_dx");
                        jieqiUrl = "http://files.almanac-app.example/files/Unity/AppWeb/daxue.html";
                        break;
                    // Leaves jieqiUrl as the empty string. The badge is deactivated, and a sprite
                    // left from a previous day is also cleared.
                    default:
                        hlInfoTRF.Find("jieqi").GetComponent<Image>().sprite = null;
                        hlInfoTRF.Find("jieqi").gameObject.SetActive(false);
                        break;
                }
                hlInfoTRF.Find("jieqi").GetComponent<UIMessageButton>().RemoveClickEvents();
                hlInfoTRF.Find("jieqi").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {

                    // Only the "0" marker is skipped here; any other value, including the empty
                    // default, is assigned to WebViewUrl before opening WebviewPage.
                    if (jieqiUrl != "0")
                    {
                        UserData.instance.WebViewTitle = "节气节日";
                        UserData.instance.WebViewUrl = jieqiUrl;
                        CommonUtil.NextPage("WebviewPage");
                    }
                });

                //底部
                Transform hlBottomTRF = transform.Find("Bottom");

                //黄道黑道
                HuangHeiDao huangHeiDao = DbData.GetHuangHeiDao(lhlData.BZSJ.YGZ[1].ToString(), lhlData.BZSJ.RGZ[1].ToString());
                // HuangHeiDao is looked up from the second characters of YGZ and RGZ. The object
                // is captured by the tap handler so that the dialog shows the same record as the
                // row.
                hlBottomTRF.Find("huangheidao/Text").GetComponent<Text>().text = huangHeiDao.xs;
                hlBottomTRF.Find("huangheidao").GetComponent<UIMessageButton>().RemoveClickEvents();
                hlBottomTRF.Find("huangheidao").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    ShowHuangHeiDialog(huangHeiDao);
                });
                //二十八宿值日
                ErBaXiu erBaXiu = DbData.GetErBaXiu(lhlData.BZSJ.RGZ[1].ToString(), lhlData.XQ.ToString());
                hlBottomTRF.Find("erbaxiu/Text").GetComponent<Text>().text = erBaXiu.xx;
                hlBottomTRF.Find("erbaxiu").GetComponent<UIMessageButton>().RemoveClickEvents();
                hlBottomTRF.Find("erbaxiu").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    ShowErBaXiuDialog(erBaXiu);
                });
                //宜忌
                YiJiContent yiJiContent = DbData.GetDayYiJi(lhlData.BZSJ.YGZ[1].ToString(), lhlData.BZSJ.RGZ);
                hlBottomTRF.Find("yishi/Text").GetComponent<Text>().text = yiJiContent.ys;
                hlBottomTRF.Find("jishi/Text").GetComponent<Text>().text = yiJiContent.js;
                hlBottomTRF.Find("yishi").GetComponent<UIMessageButton>().RemoveClickEvents();
                hlBottomTRF.Find("yishi").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    ShowYiJiDialog(yiJiContent, "ys");
                });
                hlBottomTRF.Find("jishi").GetComponent<UIMessageButton>().RemoveClickEvents();
                hlBottomTRF.Find("jishi").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    ShowYiJiDialog(yiJiContent, "js");
                });
                //八字排盘
                hlBottomTRF.Find("bazi/title/ngz").GetComponent<Text>().text = lhlData.BZSJ.NGZ;
                hlBottomTRF.Find("bazi/title/ygz").GetComponent<Text>().text = lhlData.BZSJ.YGZ;
                hlBottomTRF.Find("bazi/title/rgz").GetComponent<Text>().text = lhlData.BZSJ.RGZ;
                hlBottomTRF.Find("bazi/title/sgz").GetComponent<Text>().text = lhlData.BZSJ.SGZ;
                hlBottomTRF.Find("bazi").GetComponent<UIMessageButton>().RemoveClickEvents();
                hlBottomTRF.Find("bazi").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    CommonUtil.NextPage("BaZiPaiPan");
                });
                //日冲
                RiChong riChong = DbData.GetRiChong(lhlData.BZSJ.RGZ[1].ToString());
                hlBottomTRF.Find(("richong/title")).GetComponent<Text>().text = riChong.rc;
                hlBottomTRF.Find(("richong/Text")).GetComponent<Text>().text = riChong.cx;
                hlBottomTRF.Find(("richong")).GetComponent<UIMessageButton>().RemoveClickEvents();
                hlBottomTRF.Find(("richong")).GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    ShowRiChongDialog(riChong);
                });
                //胎神
                TaiShen taiShen = DbData.GetTaiShen(lhlData.BZSJ.RGZ);
                hlBottomTRF.Find("taishen/Text").GetComponent<Text>().text = taiShen.ts;
                hlBottomTRF.Find(("taishen")).GetComponent<UIMessageButton>().RemoveClickEvents();
                hlBottomTRF.Find(("taishen")).GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    ShowTaiShenDialog(taiShen);
                });
                //十二神
                ShiErShen shiErShen = DbData.GetShiErShen(lhlData.BZSJ.YGZ[1].ToString(), lhlData.BZSJ.RGZ[1].ToString());
                hlBottomTRF.Find("shiershen/Text1").GetComponent<Text>().text = shiErShen.zw + "日";
                hlBottomTRF.Find("shiershen/Text2").GetComponent<Text>().text = shiErShen.nr;
                hlBottomTRF.Find("shiershen").GetComponent<UIMessageButton>().RemoveClickEvents();
                hlBottomTRF.Find("shiershen").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    ShowShiErShenDialog(shiErShen);
                });
                //彭祖
                PengZuBaiJi tianGanBaiJi = DbData.GetPengZuBaiJi(lhlData.BZSJ.RGZ[0].ToString());
                // Two records from the same table, one for each character of RGZ. Both are passed,
                // together with the ShiErShen record, to ShowPengZuDialog.
                PengZuBaiJi diZhiBaiJi = DbData.GetPengZuBaiJi(lhlData.BZSJ.RGZ[1].ToString());
                hlBottomTRF.Find("pengzu/Text1").GetComponent<Text>().text = tianGanBaiJi.bj;
                hlBottomTRF.Find("pengzu/Text2").GetComponent<Text>().text = diZhiBaiJi.bj;
                hlBottomTRF.Find("pengzu").GetComponent<UIMessageButton>().RemoveClickEvents();
                hlBottomTRF.Find("pengzu").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    ShowPengZuDialog(tianGanBaiJi, diZhiBaiJi, shiErShen);
                });
                //吉神方位
                JiShenFangWei jiShenFangWei = DbData.GetJiShenFangWei(lhlData.BZSJ.RGZ[0].ToString());
                hlBottomTRF.Find("jishen/Text1").GetComponent<Text>().text = "喜神" + jiShenFangWei.xsfw + " 财神" + jiShenFangWei.csfw;
                hlBottomTRF.Find("jishen/Text2").GetComponent<Text>().text = "贵神" + jiShenFangWei.gsfw + " 福神" + jiShenFangWei.fsfw;
                //时辰
                for (int a = 1; a < hlBottomTRF.Find("shichen").childCount; a++)
                {
                    // Starts at child 1, so the first child of "shichen" is kept and every child
                    // added on a previous fill is removed. Destroy is deferred until the end of
                    // the frame, so childCount stays the same while this loop runs.
                    GameObject.Destroy(hlBottomTRF.Find("shichen").GetChild(a).gameObject);
                }
                // One line per QTJS entry, in the dictionary's enumeration order. Each entry's
                // value must have at least two characters, because its second character is the
                // time-slot key.
                foreach (KeyValuePair<string, string> entry in lhlData.QTJS)
                {
                    string shichenTime = entry.Value;
                    // Each line is a clone of the child named "1", activated and re-parented with
                    // worldPositionStays false so that it takes the layout's local placement.
                    Transform shichenItem = GameObject.Instantiate(hlBottomTRF.Find("shichen/1"));
                    shichenItem.gameObject.SetActive(true);
                    shichenItem.SetParent(hlBottomTRF.Find("shichen"), false);
                    // The JiXiong record comes from the full RGZ and the slot character, and its
                    // jx text is appended to the slot string shown.
                    ShiChenJiXiong shiChenJiXiong = DbData.GetShiChenJiXiong(lhlData.BZSJ.RGZ, shichenTime[1].ToString());

                    shichenItem.GetComponent<Text>().text = shichenTime + shiChenJiXiong.jx;
                    // The highlight applies only when the row's Gregorian date is the device's
                    // current date. Rows for other days keep the template colour on every slot.
                    if (lhlData.GLSJ.Year == System.DateTime.Now.Year && lhlData.GLSJ.Month == System.DateTime.Now.Month && lhlData.GLSJ.Day == System.DateTime.Now.Day)
                    {
                        // IndexOf returns -1 when the slot character is not in SHI_CHEN_GAN_NAME,
                        // and that never equals the 0 to 11 value from ShiChenZhuanHuan. For
                        // example, at hour 13 only the slot whose second character is the eighth
                        // entry is coloured.
                        if (SHI_CHEN_GAN_NAME.ToList().IndexOf(shichenTime[1]) == ShiChenZhuanHuan(System.DateTime.Now.Hour))
                        {
                            if (IsTssrql)
                            {
                                shichenItem.GetComponent<Text>().color = TE_SHU_RI_ZI_ZHU_TI;
                            }
                            else
                            {
                                shichenItem.GetComponent<Text>().color = PU_TONG_RI_ZI_ZHU_TI;
                            }

                        }
                    }
                }
                hlBottomTRF.Find("shichen").GetComponent<UIMessageButton>().RemoveClickEvents();
                hlBottomTRF.Find("shichen").GetComponent<UIMessageButton>().AddClickEvent(() =>
                {
                    ShowShiErShiChenDialog(lhlData.BZSJ.RGZ, lhlData.BZSJ.SGZ);
                });
                break;
            // Code 3 hands the message and the code to the main page's VIP dialog, anchored on
            // this window's Transform, instead of filling the row.
            case 3:
                Window_MainPage._thisPage.ShowVipDialog(this.Transform, data.ReturnMessage, 3);
                break;
            // Any other non-zero code leaves the row as it was and shows ReturnMessage as a toast.
            default:
                CommonUtil.Toast(data.ReturnMessage);
                break;
        }
    }

    /// <summary>
    /// Snap callback. It ignores items that are not in the shown list (negative index). Otherwise
    /// it either rewrites the title from thisDataTime, the date of the most recently built row, or,
    /// right after a jump, only re-arms toItemType.
    /// </summary>
    private void OnSnapTargetGongLiChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        // A negative value means the item is not among the shown items, so there is nothing to
        // update.
        int itemIndex = listView.GetIndexInShownItemList(item);
        if (itemIndex < 0)
        {
            return;
        }

        // After a jump, toItemType is false, so the first snap change keeps the jump's title and
        // switches back to normal updates for the next one.
        if (this.toItemType)
        {
            this.text_title.text = $"{thisDataTime.Year}年{thisDataTime.Month}月";
        }
        else
        {
            this.toItemType = true;
        }
    }

    /// <summary>
    /// Chooses the page to settle on when a drag ends. It uses the horizontal velocity and where
    /// the nearest item's left-top corner sits relative to the viewport. A slow release stays on
    /// the nearest item, and a fast one may move one page in the direction of the fling.
    /// </summary>
    private void OnEndDrag()
    {
        // Only the x velocity counts because the pager scrolls horizontally. The sign shows the
        // direction of the fling.
        float speed = ScrollViewHuangLi.ScrollRect.velocity.x;
        int targetIndex = ScrollViewHuangLi.CurSnapNearestItemIndex;
        LoopListViewItem2 targetItem = ScrollViewHuangLi.GetShownItemByItemIndex(targetIndex);
        if (targetItem == null)
        {
            ScrollViewHuangLi.ClearSnapData();
            return;
        }
        // Below 50 in either direction, the fling is treated as a release in place and the nearest
        // item is kept.
        if (Mathf.Abs(speed) < 50)
        {
            ScrollViewHuangLi.SetSnapTargetItemIndex(targetIndex);
            return;
        }
        // The left-top corner of the nearest item in viewport space shows which side of the
        // viewport edge it lies on.
        Vector3 pos = ScrollViewHuangLi.GetItemCornerPosInViewPort(targetItem, ItemCornerEnum.LeftTop);
        // Corner right of the edge: a positive speed selects the previous index, and a negative
        // speed keeps the nearest one. For example, with speed 120 and targetIndex 500, the snap
        // goes to 499.
        if (pos.x > 0)
        {
            if (speed > 0)
            {
                ScrollViewHuangLi.SetSnapTargetItemIndex(targetIndex - 1);
            }
            else
            {
                ScrollViewHuangLi.SetSnapTargetItemIndex(targetIndex);
            }
        }
        else if (pos.x < 0)
        {
            // Corner left of the edge: a positive speed keeps the nearest index, and a negative
            // speed moves to the next. With speed -80 and targetIndex 500, the snap goes to 501.
            if (speed > 0)
            {
                ScrollViewHuangLi.SetSnapTargetItemIndex(targetIndex);
            }
            else
            {
                ScrollViewHuangLi.SetSnapTargetItemIndex(targetIndex + 1);
            }
        }
        else
        {
            // Corner exactly on the edge: the sign of the speed alone picks the neighbour, -1 for
            // positive and +1 for negative.
            if (speed > 0)
            {
                ScrollViewHuangLi.SetSnapTargetItemIndex(targetIndex - 1);
            }
            else
            {
                ScrollViewHuangLi.SetSnapTargetItemIndex(targetIndex + 1);
            }
        }
    }

    //延伸
    //1.黄道黑道弹窗
    private void ShowHuangHeiDialog(HuangHeiDao huangHeiDao)
    {
        #region 共用
        // Common steps that every single-entry dialog repeats: set the heading, remove the old
        // entries, and register a tap that hides the dialog. AddClickEvent is called again on
        // every open without clearing earlier handlers.
        this.YiJiTitle.text = "黄道黑道";
        // Destroy is deferred until the end of the frame, so childCount stays the same during the
        // loop, and indexing by a reaches every old child.
        for (int a = 0; a < this.CommonContent.transform.childCount; a++)
        {
            GameObject.Destroy(this.CommonContent.transform.GetChild(a).gameObject);
        }
        this.CommonDialog.AddClickEvent(() =>
        {
            this.CommonDialog.gameObject.SetActive(false);
        });
        #endregion

        // The entry is cloned from CommonItem and re-parented with worldPositionStays false so
        // that it follows the vertical layout.
        Transform transform = GameObject.Instantiate(this.CommonItem).transform;
        transform.gameObject.SetActive(true);
        transform.SetParent(this.CommonContent.transform, false);
        transform.Find("title").GetComponent<Text>().text = huangHeiDao.xs;
        transform.Find("detail").GetComponent<Text>().text = huangHeiDao.js;

        // Shown last, after the content is in place.
        this.CommonDialog.gameObject.SetActive(true);
    }

    //2.二十八宿弹窗
    private void ShowErBaXiuDialog(ErBaXiu erBaXiu)
    {
        #region 共用
        // Same layout as the HuangHeiDao dialog, filled from the ErBaXiu record's xx and js
        // fields.
        this.YiJiTitle.text = "廿八宿";
        for (int a = 0; a < this.CommonContent.transform.childCount; a++)
        {
            GameObject.Destroy(this.CommonContent.transform.GetChild(a).gameObject);
        }
        this.CommonDialog.AddClickEvent(() =>
        {
            this.CommonDialog.gameObject.SetActive(false);
        });
        #endregion

        Transform transform = GameObject.Instantiate(this.CommonItem).transform;
        transform.gameObject.SetActive(true);
        transform.SetParent(this.CommonContent.transform, false);
        transform.Find("title").GetComponent<Text>().text = erBaXiu.xx;
        transform.Find("detail").GetComponent<Text>().text = erBaXiu.js;

        this.CommonDialog.gameObject.SetActive(true);
    }

    //3.宜忌弹窗
    private void ShowYiJiDialog(YiJiContent yiJiContent, string type)
    {
        string[] arr = null;
        // Any type other than "ys" is treated as the second list, so the "js" passed by the row's
        // jishi handler reaches the else branch.
        if (type == "ys")
        {
            // Comma-separated names with empty entries dropped. For example, "a,,b" gives two
            // names.
            arr = yiJiContent.ys.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            this.YiJiTitle.text = "今日宜";
        }
        else
        {
            arr = yiJiContent.js.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            this.YiJiTitle.text = "今日忌";
        }
        for (int a = 0; a < this.CommonContent.transform.childCount; a++)
        {
            GameObject.Destroy(this.CommonContent.transform.GetChild(a).gameObject);
        }
        // Unlike the other dialogs, this one is activated before its content is added, and the
        // layout is rebuilt by hand below.
        this.CommonDialog.gameObject.SetActive(true);
        this.CommonDialog.AddClickEvent(() =>
        {
            this.CommonDialog.gameObject.SetActive(false);
        });
        // The names are joined into a quoted, comma-separated list for the lookup: a and b become
        // 'a','b'. When the split produced nothing, the argument is two quote marks with nothing
        // between them.
        foreach (KeyValuePair<string, string> item in DbData.GetYiJiJieShi("'" + string.Join("','", arr) + "'"))
        {
            Transform transform = GameObject.Instantiate(this.CommonItem).transform;
            transform.gameObject.SetActive(true);
            transform.SetParent(this.CommonContent.transform, false);
            transform.Find("title").GetComponent<Text>().text = item.Key;
            transform.Find("detail").GetComponent<Text>().text = item.Value;
            // Each entry's layout is rebuilt right away so that its height reflects the new text
            // before the container is rebuilt.
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform.GetComponent<RectTransform>());
        }
        // Rebuilds the container after all entries exist, so that the scroll content size covers
        // all of them.
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.CommonContent.GetComponent<RectTransform>());
    }

    //4.日冲弹窗
    private void ShowRiChongDialog(RiChong riChong)
    {
        #region 共用
        this.YiJiTitle.text = "正冲";
        for (int a = 0; a < this.CommonContent.transform.childCount; a++)
        {
            GameObject.Destroy(this.CommonContent.transform.GetChild(a).gameObject);
        }
        this.CommonDialog.AddClickEvent(() =>
        {
            this.CommonDialog.gameObject.SetActive(false);
        });
        #endregion

        Transform transform = GameObject.Instantiate(this.CommonItem).transform;
        transform.gameObject.SetActive(true);
        transform.SetParent(this.CommonContent.transform, false);
        // The title combines the two RiChong text fields with two spaces between them, and the
        // detail shows js.
        transform.Find("title").GetComponent<Text>().text = riChong.rc + "  " + riChong.cx;
        transform.Find("detail").GetComponent<Text>().text = riChong.js;

        this.CommonDialog.gameObject.SetActive(true);
    }

    //5.彭祖弹窗
    private void ShowPengZuDialog(PengZuBaiJi tianGanBaiJi, PengZuBaiJi diZhiBaiJi, ShiErShen shiErShen)
    {
        #region 共用
        // Adds three entries in fixed order: the record for the first RGZ character, the record
        // for the second, then the ShiErShen record's nr and js.
        this.YiJiTitle.text = "彭祖百忌";
        for (int a = 0; a < this.CommonContent.transform.childCount; a++)
        {
            GameObject.Destroy(this.CommonContent.transform.GetChild(a).gameObject);
        }
        this.CommonDialog.AddClickEvent(() =>
        {
            this.CommonDialog.gameObject.SetActive(false);
        });
        #endregion
        {
            Transform transform = GameObject.Instantiate(this.CommonItem).transform;
            transform.gameObject.SetActive(true);
            transform.SetParent(this.CommonContent.transform, false);
            transform.Find("title").GetComponent<Text>().text = tianGanBaiJi.bj;
            transform.Find("detail").GetComponent<Text>().text = tianGanBaiJi.js;
        }
        {
            Transform transform = GameObject.Instantiate(this.CommonItem).transform;
            transform.gameObject.SetActive(true);
            transform.SetParent(this.CommonContent.transform, false);
            transform.Find("title").GetComponent<Text>().text = diZhiBaiJi.bj;
            transform.Find("detail").GetComponent<Text>().text = diZhiBaiJi.js;
        }
        {
            // The third entry reuses the ShiErShen record that was captured when the row was
            // filled, so it matches that row's day.
            Transform transform = GameObject.Instantiate(this.CommonItem).transform;
            transform.gameObject.SetActive(true);
            transform.SetParent(this.CommonContent.transform, false);
            transform.Find("title").GetComponent<Text>().text = shiErShen.nr;
            transform.Find("detail").GetComponent<Text>().text = shiErShen.js;
        }

        this.CommonDialog.gameObject.SetActive(true);
    }

    //6.胎神弹窗
    private void ShowTaiShenDialog(TaiShen taiShen)
    {
        #region 共用
        // Single entry: ts as the title, js as the detail.
        this.YiJiTitle.text = "今日胎神";
        for (int a = 0; a < this.CommonContent.transform.childCount; a++)
        {
            GameObject.Destroy(this.CommonContent.transform.GetChild(a).gameObject);
        }
        this.CommonDialog.AddClickEvent(() =>
        {
            this.CommonDialog.gameObject.SetActive(false);
        });
        #endregion

        Transform transform = GameObject.Instantiate(this.CommonItem).transform;
        transform.gameObject.SetActive(true);
        transform.SetParent(this.CommonContent.transform, false);
        transform.Find("title").GetComponent<Text>().text = taiShen.ts;
        transform.Find("detail").GetComponent<Text>().text = taiShen.js;

        this.CommonDialog.gameObject.SetActive(true);
    }


    //8.十二神
    private void ShowShiErShenDialog(ShiErShen shiErShen)
    {
        #region 共用
        this.YiJiTitle.text = "十二神";
        for (int a = 0; a < this.CommonContent.transform.childCount; a++)
        {
            GameObject.Destroy(this.CommonContent.transform.GetChild(a).gameObject);
        }
        this.CommonDialog.AddClickEvent(() =>
        {
            this.CommonDialog.gameObject.SetActive(false);
        });
        #endregion

        Transform transform = GameObject.Instantiate(this.CommonItem).transform;
        transform.gameObject.SetActive(true);
        transform.SetParent(this.CommonContent.transform, false);
        // Uses zw and xq here. The row itself shows zw and nr, so the dialog and the row draw on
        // different fields of the same record.
        transform.Find("title").GetComponent<Text>().text = shiErShen.zw;
        transform.Find("detail").GetComponent<Text>().text = shiErShen.xq;

        this.CommonDialog.gameObject.SetActive(true);
    }

    //9.时辰信息
    private void ShowShiErShiChenDialog(string RGZ, string SGZ)
    {
        // Opens the slot dialog, builds the twelve cells, wires each cell to fill the detail
        // fields, then preselects the slot for the current hour. RGZ drives the per-slot lookups
        // and the per-slot wuxing. SGZ is used only for the initial wuxing.
        this.ShiChenDialog.gameObject.SetActive(true);
        // Closing both hides the dialog and destroys the cells, so each open rebuilds the grid
        // from scratch. The handler is added again on every open.
        this.ShiChenDialog.AddClickEvent(() =>
        {
            this.ShiChenDialog.gameObject.SetActive(false);
            for (int b = 0; b < this.DialogShiChen.transform.childCount; b++)
            {
                GameObject.Destroy(this.DialogShiChen.transform.GetChild(b).gameObject);
            }
        });


        // All detail Text fields are looked up once, and every cell's tap handler captures them.
        Transform transform_0 = ShiChenDialog.transform.Find("ScrollView/Viewport/Content");
        Text time1 = transform_0.Find("time").GetComponent<Text>();
        Text time2 = transform_0.Find("time/text").GetComponent<Text>();
        Text xingshen = transform_0.Find("xingshen/text").GetComponent<Text>();
        Text wuxing = transform_0.Find("wuxing/text").GetComponent<Text>();
        Text shengxiao = transform_0.Find("shengxiao/text").GetComponent<Text>();
        Text jixiang = transform_0.Find("jixiang/text").GetComponent<Text>();
        Text qiguan = transform_0.Find("qiguan/text").GetComponent<Text>();
        Text yi = transform_0.Find("yi/text").GetComponent<Text>();
        Text ji = transform_0.Find("ji/text").GetComponent<Text>();
        Text yantiao = transform_0.Find("yantiao/text").GetComponent<Text>();
        Text erming = transform_0.Find("erming/text").GetComponent<Text>();
        Text erre = transform_0.Find("erre/text").GetComponent<Text>();
        Text mianre = transform_0.Find("mianre/text").GetComponent<Text>();
        Text rouchan = transform_0.Find("rouchan/text").GetComponent<Text>();
        Text xinjing = transform_0.Find("xinjing/text").GetComponent<Text>();
        Text penti = transform_0.Find("penti/text").GetComponent<Text>();
        Text yiliu = transform_0.Find("yiliu/text").GetComponent<Text>();
        Text fuming = transform_0.Find("fuming/text").GetComponent<Text>();
        Text huoyi = transform_0.Find("huoyi/text").GetComponent<Text>();
        Text quanfei = transform_0.Find("quanfei/text").GetComponent<Text>();
        Text quezao = transform_0.Find("quezao/text").GetComponent<Text>();

        // One cell per character of SHI_CHEN_GAN_NAME, in order, so cell position equals character
        // index.
        for (int a = 0; a < SHI_CHEN_GAN_NAME.Length; a++)
        {
            Transform transform = GameObject.Instantiate(ShiChenDialog.transform.Find("item"));
            transform.gameObject.SetActive(true);
            transform.SetParent(DialogShiChen.transform, false);
            transform.Find("Text").GetComponent<Text>().text = SHI_CHEN_GAN_NAME[a].ToString();
            // The cell's index is passed as the click argument and read back as obj, so every
            // handler knows which cell it belongs to.
            transform.GetComponent<UIMessageButton>().AddClickEvent((obj) =>
            {
                int thisa = (int)obj;
                // Walks every grid child. The tapped one is filled and highlighted, and the rest
                // are reset to the normal colours, so exactly one cell looks selected.
                for (int c = 0; c < DialogShiChen.transform.childCount; c++)
                {
                    if (thisa == c)
                    {
                        ShiChenJiXiong shiChenJiXiong = DbData.GetShiChenJiXiong(RGZ, SHI_CHEN_GAN_NAME[c].ToString());
                        ShiChenNeiRong shiChenNeiRong = DbData.GetShiChenNeiRong(SHI_CHEN_GAN_NAME[c].ToString());
                        time1.text = SHI_CHEN_GAN_NAME[c].ToString() + "时：";
                        time2.text = shiChenNeiRong.sj + "(" + shiChenJiXiong.jx + ")";
                        if (shiChenJiXiong.jx == "吉")
                        {
                            xingshen.text = shiChenJiXiong.xs + "黄道";
                        }
                        else
                        {
                            xingshen.text = shiChenJiXiong.xs + "黑道";
                        }
                        // Per-slot wuxing: passes the first RGZ character with c*2 to
                        // GanZhiDayString. For example, the cell at index 3 passes 6.
                        wuxing.text = NativeData.GetJxwx(NativeData.GanZhiDayString(RGZ[0].ToString(), c * 2));
                        shengxiao.text = shiChenNeiRong.sx;
                        jixiang.text = shiChenNeiRong.jx;
                        qiguan.text = shiChenNeiRong.qg;
                        yi.text = shiChenNeiRong.ys;
                        ji.text = shiChenNeiRong.js;
                        yantiao.text = shiChenNeiRong.yt;
                        erming.text = shiChenNeiRong.em;
                        erre.text = shiChenNeiRong.er;
                        mianre.text = shiChenNeiRong.mr;
                        rouchan.text = shiChenNeiRong.rc;
                        xinjing.text = shiChenNeiRong.xj;
                        penti.text = shiChenNeiRong.pt;
                        yiliu.text = shiChenNeiRong.yl;
                        fuming.text = shiChenNeiRong.fm;
                        huoyi.text = shiChenNeiRong.hy;
                        quanfei.text = shiChenNeiRong.qf;
                        quezao.text = shiChenNeiRong.qz;
                        DialogShiChen.transform.GetChild(c).Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("ffffff");
                        DialogShiChen.transform.GetChild(c).GetComponent<RawImage>().color = CommonUtil.HexToColor("e81123");
                    }
                    else
                    {
                        DialogShiChen.transform.GetChild(c).Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                        DialogShiChen.transform.GetChild(c).GetComponent<RawImage>().color = CommonUtil.HexToColor("ffffff");
                    }
                }
            }, a);
        }
        // Initial selection. It indexes SHI_CHEN_GAN_NAME by child position, so the grid must hold
        // at most twelve children at this point.
        for (int d = 0; d < DialogShiChen.transform.childCount; d++)
        {
            // The characters in SHI_CHEN_GAN_NAME are distinct, so IndexOf returns d, and this
            // compares the cell index with the current hour's slot, for example cell 7 at hour 13
            // or 14.
            if (SHI_CHEN_GAN_NAME.ToList().IndexOf(SHI_CHEN_GAN_NAME[d]) == ShiChenZhuanHuan(System.DateTime.Now.Hour))
            {
                ShiChenJiXiong shiChenJiXiong = DbData.GetShiChenJiXiong(RGZ, SHI_CHEN_GAN_NAME[d].ToString());
                ShiChenNeiRong shiChenNeiRong = DbData.GetShiChenNeiRong(SHI_CHEN_GAN_NAME[d].ToString());
                time1.text = SHI_CHEN_GAN_NAME[d].ToString() + "时：";
                // Same detail text as a tapped cell, except that the JiXiong text is wrapped in
                // colour markup here.
                time2.text = shiChenNeiRong.sj + "<color=#ff0000>  (" + shiChenJiXiong.jx + ")</color>";
                if (shiChenJiXiong.jx == "吉")
                {
                    xingshen.text = shiChenJiXiong.xs + "黄道";
                }
                else
                {
                    xingshen.text = shiChenJiXiong.xs + "黑道";
                }
                // The preselected slot takes wuxing from the SGZ string passed in, while tapped
                // cells compute it from RGZ and the cell index.
                wuxing.text = NativeData.GetJxwx(SGZ);
                shengxiao.text = shiChenNeiRong.sx;
                jixiang.text = shiChenNeiRong.jx;
                qiguan.text = shiChenNeiRong.qg;
                yi.text = shiChenNeiRong.ys;
                ji.text = shiChenNeiRong.js;
                yantiao.text = shiChenNeiRong.yt;
                erming.text = shiChenNeiRong.em;
                erre.text = shiChenNeiRong.er;
                mianre.text = shiChenNeiRong.mr;
                rouchan.text = shiChenNeiRong.rc;
                xinjing.text = shiChenNeiRong.xj;
                penti.text = shiChenNeiRong.pt;
                yiliu.text = shiChenNeiRong.yl;
                fuming.text = shiChenNeiRong.fm;
                huoyi.text = shiChenNeiRong.hy;
                quanfei.text = shiChenNeiRong.qf;
                quezao.text = shiChenNeiRong.qz;
                DialogShiChen.transform.GetChild(d).Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("ffffff");
                DialogShiChen.transform.GetChild(d).GetComponent<RawImage>().color = CommonUtil.HexToColor("e81123");
            }
            else
            {
                DialogShiChen.transform.GetChild(d).Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("323232");
                DialogShiChen.transform.GetChild(d).GetComponent<RawImage>().color = CommonUtil.HexToColor("ffffff");
            }
        }
    }


    /// <summary>
    /// Maps a 24-hour value to a slot index from 0 to 11. Hours 23 and 0 give 0, and then each pair
    /// of hours gives the next index, so 1–2 give 1 and 21–22 give 11. Any value outside 0 to 23
    /// falls through the switch and also returns 0.
    /// </summary>
    private int ShiChenZhuanHuan(int Hour)
    {
        int j = 0;
        switch (Hour)
        {
            case 0:
            case 23:
                j = 0;
                break;
            case 1:
            case 2:
                j = 1;
                break;
            case 3:
            case 4:
                j = 2;
                break;
            case 5:
            case 6:
                j = 3;
                break;
            case 7:
            case 8:
                j = 4;
                break;
            case 9:
            case 10:
                j = 5;
                break;
            case 11:
            case 12:
                j = 6;
                break;
            case 13:
            case 14:
                j = 7;
                break;
            case 15:
            case 16:
                j = 8;
                break;
            case 17:
            case 18:
                j = 9;
                break;
            case 19:
            case 20:
                j = 10;
                break;
            case 21:
            case 22:
                j = 11;
                break;
        }
        return j;
    }

    /// <summary>
    /// Destroy, Close and Update add nothing to the AWindow base behaviour.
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
