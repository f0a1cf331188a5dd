/*
 * Runs a date-and-time picker panel with two modes, a solar-term calendar (fields prefixed j) and
 * a lunar calendar (fields prefixed n), each built from endless SuperScrollView wheels. Init
 * instantiates the prefab, wires its buttons and wheels, and registers one response handler for
 * the rl/GetSanLiHuZhuan request. Switching tabs, or confirming while the shown mode differs from
 * BiaoZhunType, posts the current selection to that endpoint, and the handler copies the converted
 * date into the other mode's fields. Snap callbacks write each centred label into the selection
 * fields, and a finished month snap (or lunar year snap) rebuilds the day (or month) wheel,
 * because that wheel's length depends on the choice. The other methods use the panel and wheels
 * that Init creates, and GainDataAction fires after the panel closes, with the result left in the
 * public fields.
 */
using LitJson;
using SuperScrollView;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ResourceMgr = BDFramework.ResourceMgr;

/// <summary>
/// One instance owns at most one panel at a time. Init destroys any panel still stored in
/// nongJieQiLi before building a new one, and all wheels, selections and the shared dateBean belong
/// to the current panel.
/// </summary>
public class ChooseNongLiJieQiLi
{
    #region 节气历
    //年
    public LoopListView2 jLoopListViewYear;
    //月
    public LoopListView2 jLoopListViewMonth;
    //日
    public LoopListView2 jLoopListViewDay;
    //时
    public LoopListView2 jLoopListViewHour;
    //分
    public LoopListView2 jLoopListViewMinute;

    //节气历的所选的时间
    public string jSelectedYear, jSelectedMonth, jSelectedDay, jSelectedHour, jSelectedMinute;
    #endregion

    #region 农历
    //年
    public LoopListView2 nLoopListViewYear;
    //月
    public LoopListView2 nLoopListViewMonth;
    //日
    public LoopListView2 nLoopListViewDay;
    //时
    public LoopListView2 nLoopListViewHour;
    //分
    public LoopListView2 nLoopListViewMinute;

    //农历的所选的时间
    public string nSelectedYear;
    /// <summary>
    /// Numeric lunar year parsed back from the character label. Requests and DbData lookups use
    /// this value, not the string in nSelectedYear.
    /// </summary>
    public int nSelectedYear2;
    public string nSelectedMonth;
    /// <summary>
    /// Lunar month number from 1 to 12 with no leap marker, with 腊 mapped to 12. The leap state is
    /// kept separately in isRunYue.
    /// </summary>
    public int nSelectedMonth2;
    public string nSelectedDay;
    /// <summary>
    /// Position of the day name in RI_NAME_ARRAY, found with LastIndexOf. The month's last day
    /// therefore resolves to 29 or 30 and not to 0.
    /// </summary>
    public int nSelectedDay2;
    /// <summary>
    /// The lunar hour label keeps its one-character branch suffix, for example "13未". The
    /// solar-term hour is recovered by dropping that last character.
    /// </summary>
    public string nSelectedHour, nSelectedMinute;
    /// <summary>
    /// True when the selected lunar month is the leap one. It is sent as isrun, and
    /// nOnMonthSnapItemFinished uses it to choose GetRunYueDays.
    /// </summary>
    public bool isRunYue;
    #endregion
    /// <summary>
    /// The instantiated panel. Every Find path in this class is relative to it, and destroying it
    /// closes the picker.
    /// </summary>
    public GameObject nongJieQiLi;
    /// <summary>
    /// Mode the caller wants the result in. Only the value 节气历 is tested, and any other value is
    /// treated as lunar by the confirm button.
    /// </summary>
    public string BiaoZhunType = "";
    /// <summary>
    /// Mode currently shown, either 节气历 or 农历. It flips only inside the response handler, after a
    /// tab-switch request succeeds.
    /// </summary>
    public string SelectedRiLi = "节气历";

    /// <summary>
    /// Invoked directly, right after the panel is destroyed on confirm, so it must be assigned
    /// before the user can confirm.
    /// </summary>
    public Action GainDataAction;
    /// <summary>
    /// Passed to AddClickEvent as a delegate value when Init runs, so it has to be assigned before
    /// Init for the find button to use it.
    /// </summary>
    public Action GetChaoDaiAction;

    /// <summary>
    /// The two tab images. The active tab gets skinColor and the other gets e6e6e6, with the label
    /// colors swapped to match.
    /// </summary>
    private RawImage jieqili, nongli;
    /// <summary>
    /// glzh is built from the current time in Init and supplies today's lunar year, month, day and
    /// leap flag to the reset button.
    /// </summary>
    GongNongLiZhuanHuan glzh, nlzh;
    //闰月的月份
    private int runYue;
    /// <summary>
    /// Holds the last server reply or the values the reset button sets. Besides carrying replies,
    /// its Month, Day and RYZT decide where rebuilt month and day wheels start.
    /// </summary>
    private DateBean dateBean = new DateBean();
    /// <summary>
    /// Theme color read from PlayerPrefs in Init. It is used for the active tab, the buttons and
    /// the highlighted wheel item.
    /// </summary>
    private Color skinColor;
    /// <summary>
    /// Decides what a successful conversion reply does. True stores the result, closes the panel
    /// and calls GainDataAction; false switches the visible mode.
    /// </summary>
    bool interType;

    //天数
    public int days;
    //今日
    private int theYear, theMonth, theDay;

    //年月日时分的列表
    string YUE_NAME = "寅卯辰巳午未申酉戌亥子丑";
    /// <summary>
    /// Length of the lunar day wheel. It starts at 30 and is reset to 29 or 30 on every finished
    /// lunar month snap.
    /// </summary>
    int YUE_DA_XIAO = 30;
    /// <summary>
    /// Digit table: the character at index d stands for digit d, so a lunar year is written digit
    /// by digit, for example 2024 as 二零二四.
    /// </summary>
    string NIAN_NAME = "零一二三四五六七八九";
    /// <summary>
    /// Fixed month names indexed by month number (正 at 1, 冬 at 11), with 腊 at both 0 and 12.
    /// LastIndexOf on this table gives 12 for 腊.
    /// </summary>
    List<string> YUE_NAME_INIT = new List<string>() { "腊", "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
    /// <summary>
    /// Working copy of the month names. SetMonthList inserts at most one leap name into it, and the
    /// lunar month wheel reads its labels from here.
    /// </summary>
    List<string> YUE_NAME_LIST = new List<string>() { "腊", "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
    /// <summary>
    /// Index n holds the name of day n, and index 0 repeats the month's last day so the wrapping
    /// wheel shows it just before 初一. This field is reassigned to RI_NAME_29 or RI_NAME_30 after
    /// every lunar month snap.
    /// </summary>
    string[] RI_NAME_ARRAY = new string[] { "三十", "初一", "初二", "初三", "初四", "初五", "初六", "初七", "初八", "初九", "初十", "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十", "廿一", "廿二", "廿三", "廿四", "廿五", "廿六", "廿七", "廿八", "廿九", "三十", "卅一" };
    /// <summary>
    /// Identical to the 30-day table except at index 0, which holds 廿九, so a 29-day wheel wraps
    /// from 廿八 and 廿九 back to 初一.
    /// </summary>
    string[] RI_NAME_29 = new string[] { "廿九", "初一", "初二", "初三", "初四", "初五", "初六", "初七", "初八", "初九", "初十", "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十", "廿一", "廿二", "廿三", "廿四", "廿五", "廿六", "廿七", "廿八", "廿九", "三十", "卅一" };
    string[] RI_NAME_30 = new string[] { "三十", "初一", "初二", "初三", "初四", "初五", "初六", "初七", "初八", "初九", "初十", "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十", "廿一", "廿二", "廿三", "廿四", "廿五", "廿六", "廿七", "廿八", "廿九", "三十", "卅一" };
    /// <summary>
    /// Maps hour of day 0 to 23 to the branch character appended to lunar hour labels. Each branch
    /// spans two hours, with 子 at both 23 and 0.
    /// </summary>
    string[] SHI_JIAN_SHI_CHEN = { "子", "丑", "丑", "寅", "寅", "卯", "卯", "辰", "辰", "巳", "巳", "午", "午", "未", "未", "申", "申", "酉", "酉", "戌", "戌", "亥", "亥", "子" };

    /// <summary>
    /// Builds a fresh picker under the given transform and sets both modes to today. The reply
    /// handler is registered before the panel exists and reads the fields at the time a reply
    /// arrives, not at registration.
    /// </summary>
    public void Init(Transform transform)
    {
        // One handler serves both the tab-switch and the confirm requests. interType, set just
        // before each request, tells it which kind of request the reply answers.
        NetMessage.BlindCode("rl/GetSanLiHuZhuan", delegate (object obj)
        {
            // Hides the waiting notice put up by ConnecteManager.ShowNotice before the request,
            // whatever the return code.
            if (ConnecteManager.OffLineNotice != null)
                ConnecteManager.OffLineNotice.SetActive(false);

            ApiResult apiResult = (ApiResult)obj;
            switch (apiResult.ReturnCode)
            {
                case 0:
                    // ReturnData holds the converted date: lunar values when solar-term values
                    // were sent, and solar-term values when lunar ones were sent.
                    dateBean = JsonMapper.ToObject<DateBean>(apiResult.ReturnData);
                    // Confirm flow: store the converted values in the other mode's fields without
                    // touching the wheels, then close the panel and report.
                    if (interType)
                    {
                        // The solar-term view was showing, so the reply is lunar and fills the n
                        // fields.
                        if (SelectedRiLi == "节气历")
                        {
                            // Writes the numeric year one character per digit and turns a minus
                            // sign into 前. For example, "1984" becomes 一九八四.
                            string yeaString = dateBean.Year;
                            string yearCode = "";
                            for (int i = 0; i < yeaString.Length; i++)
                            {
                                if (yeaString[i].ToString() == "-")
                                    yearCode = yearCode + "前";
                                else
                                    yearCode = yearCode + NIAN_NAME[int.Parse(yeaString[i].ToString())];
                            }
                            nSelectedYear = yearCode;
                            nSelectedYear2 = int.Parse(dateBean.Year);
                            // The display month gets a 闰 prefix when the reply marks it as leap.
                            // nSelectedMonth2 stays the plain month number from the fixed table,
                            // where 腊 gives 12.
                            nSelectedMonth = dateBean.RYZT ? ("闰" + dateBean.Month) : dateBean.Month;
                            nSelectedMonth2 = YUE_NAME_INIT.LastIndexOf(dateBean.Month);
                            nSelectedDay = dateBean.Day;
                            // The hour carries over from the solar-term wheel with its branch
                            // appended, for example "7" becomes "7辰".
                            nSelectedHour = jSelectedHour + SHI_JIAN_SHI_CHEN[int.Parse(jSelectedHour)];
                            nSelectedMinute = jSelectedMinute;

                            // LastIndexOf maps the month's last day to 29 or 30, not to index 0.
                            nSelectedDay2 = RI_NAME_ARRAY.ToList().LastIndexOf(nSelectedDay);
                            isRunYue = dateBean.RYZT;
                        }
                        else
                        {
                            // The lunar view was showing, so the reply is solar-term. The hour
                            // loses its branch character, for example "13未" becomes "13".
                            jSelectedYear = dateBean.Year;
                            jSelectedMonth = dateBean.Month;
                            jSelectedDay = dateBean.Day;
                            jSelectedHour = nSelectedHour.Substring(0, nSelectedHour.Length - 1);
                            jSelectedMinute = nSelectedMinute;
                        }
                        // The panel is destroyed before GainDataAction runs, so the action can
                        // rely only on the stored fields.
                        GameObject.Destroy(nongJieQiLi);
                        GainDataAction();
                    }
                    else
                    {
                        // Tab-switch flow: the reply moves the other mode onto the same moment,
                        // and the wheels are repositioned to match.
                        if (SelectedRiLi == "节气历")
                        {
                            SelectedRiLi = "农历";

                            // Recolors the tabs so that the lunar tab carries the skin color.
                            jieqili.color = CommonUtil.HexToColor("e6e6e6");
                            jieqili.transform.Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("333333");
                            nongli.color = skinColor;
                            nongli.transform.Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("ffffff");

                            // Swaps which set of wheels is visible.
                            nongJieQiLi.transform.Find("JieQiLiData").gameObject.SetActive(false);
                            nongJieQiLi.transform.Find("NongLiData").gameObject.SetActive(true);

                            string yeaString = dateBean.Year;
                            string yearCode = "";
                            for (int i = 0; i < yeaString.Length; i++)
                            {
                                if (yeaString[i].ToString() == "-")
                                    yearCode = yearCode + "前";
                                else
                                    yearCode = yearCode + NIAN_NAME[int.Parse(yeaString[i].ToString())];
                            }

                            nSelectedYear = yearCode;
                            nSelectedYear2 = int.Parse(dateBean.Year);
                            nSelectedMonth = dateBean.RYZT ? ("闰" + dateBean.Month) : dateBean.Month;
                            nSelectedMonth2 = YUE_NAME_INIT.LastIndexOf(dateBean.Month);
                            nSelectedDay = dateBean.Day;
                            nSelectedDay2 = RI_NAME_ARRAY.ToList().LastIndexOf(nSelectedDay);
                            nSelectedHour = jSelectedHour + SHI_JIAN_SHI_CHEN[int.Parse(jSelectedHour)];
                            nSelectedMinute = jSelectedMinute;
                            isRunYue = dateBean.RYZT;

                            // Each wheel is moved to the index one before its wanted item. The
                            // year wheel shows index plus 1, so year 2024 is item 2023 and the
                            // panel moves to 2022. The 0-based hour and minute wheels use value
                            // minus 1.
                            nLoopListViewYear.MovePanelToItemIndex(int.Parse(dateBean.Year) - 2, 0f);
                            nLoopListViewYear.MovePanelToItemIndex(int.Parse(dateBean.Year) - 2, 0f);
                            nLoopListViewHour.MovePanelToItemIndex(int.Parse(jSelectedHour) - 1, 0f);
                            nLoopListViewHour.MovePanelToItemIndex(int.Parse(jSelectedHour) - 1, 0f);
                            nLoopListViewMinute.MovePanelToItemIndex(int.Parse(nSelectedMinute) - 1, 0f);
                            nLoopListViewMinute.MovePanelToItemIndex(int.Parse(nSelectedMinute) - 1, 0f);
                            // SetMonthList looks up this year's leap month, rebuilds the month
                            // wheel, and positions it from dateBean.Month and RYZT. The lunar day
                            // wheel is rebuilt later, when a month snap finishes.
                            SetMonthList();
                        }
                        else
                        {
                            // Switches back to the solar-term view, mirroring the lunar branch
                            // above.
                            SelectedRiLi = "节气历";
                            jieqili.color = skinColor;
                            jieqili.transform.Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("ffffff");
                            nongli.color = CommonUtil.HexToColor("e6e6e6");
                            nongli.transform.Find("Text").GetComponent<Text>().color = CommonUtil.HexToColor("333333");

                            nongJieQiLi.transform.Find("JieQiLiData").gameObject.SetActive(true);
                            nongJieQiLi.transform.Find("NongLiData").gameObject.SetActive(false);
                            jSelectedYear = dateBean.Year;
                            jSelectedMonth = dateBean.Month;
                            jSelectedDay = dateBean.Day;
                            jSelectedHour = nSelectedHour.Substring(0, nSelectedHour.Length - 1);
                            jSelectedMinute = nSelectedMinute;

                            // The month and day wheels are 1-based too, so the same minus 2
                            // applies. The month wheel's finish callback rebuilds the day wheel at
                            // dateBean.Day, the same day moved to here.
                            jLoopListViewYear.MovePanelToItemIndex(int.Parse(dateBean.Year) - 2, 0f);
                            jLoopListViewYear.MovePanelToItemIndex(int.Parse(dateBean.Year) - 2, 0f);
                            jLoopListViewMonth.MovePanelToItemIndex(int.Parse(dateBean.Month) - 2, 0f);
                            jLoopListViewMonth.MovePanelToItemIndex(int.Parse(dateBean.Month) - 2, 0f);
                            jLoopListViewDay.MovePanelToItemIndex(int.Parse(dateBean.Day) - 2, 0f);
                            jLoopListViewDay.MovePanelToItemIndex(int.Parse(dateBean.Day) - 2, 0f);
                            jLoopListViewHour.MovePanelToItemIndex(int.Parse(jSelectedHour) - 1, 0f);
                            jLoopListViewHour.MovePanelToItemIndex(int.Parse(jSelectedHour) - 1, 0f);
                            jLoopListViewMinute.MovePanelToItemIndex(int.Parse(jSelectedMinute) - 1, 0f);
                            jLoopListViewMinute.MovePanelToItemIndex(int.Parse(jSelectedMinute) - 1, 0f);
                        }
                    }
                    break;
                // Return code 3 opens the VIP dialog with the server's message. Any other non-zero
                // code only shows that message as a toast.
                case 3:
                    Window_MainPage._thisPage.ShowVipDialog(transform, apiResult.ReturnMessage, 4);
                    break;
                default:
                    CommonUtil.Toast(apiResult.ReturnMessage);
                    break;
            }
        }, false);

        // A repeated Init replaces the earlier panel instead of stacking a second one.
        if (nongJieQiLi != null)
            GameObject.Destroy(nongJieQiLi);

        // Today's solar-term year, month and day come from the stored user data and not the device
        // clock; only the hour and minute use DateTime.Now.
        theYear = int.Parse(UserData.instance.JieQiLiData.JQLSJ.JQN);
        theMonth = int.Parse(UserData.instance.JieQiLiData.JQLSJ.JQY);
        theDay = int.Parse(UserData.instance.JieQiLiData.JQLSJ.JQR);
        // Resetting dateBean drops any earlier reply. Only Day is filled, so the first solar-term
        // day wheel opens on today.
        dateBean = new DateBean();
        dateBean.Day = theDay.ToString();

        nongJieQiLi = GameObject.Instantiate(BDFramework.ResourceMgr.BResources.Load<GameObject>("PrefabCommon", "ChooseNongLiJieQiLi"));
        nongJieQiLi.transform.SetParent(transform, false);

        // e81123 is the default theme color when no SkinColor preference is stored.
        skinColor = CommonUtil.HexToColor(PlayerPrefs.GetString("SkinColor", "e81123"));

        nongJieQiLi.transform.Find("Title").GetComponent<RawImage>().color = skinColor;
        nongJieQiLi.transform.Find("Type/input/Sure").GetComponent<RawImage>().color = skinColor;
        nongJieQiLi.transform.Find("Type/jieqili").GetComponent<RawImage>().color = skinColor;
        nongJieQiLi.transform.Find("Type/find").GetComponent<RawImage>().color = skinColor;
        nongJieQiLi.transform.Find("Operation/GainData").GetComponent<Text>().color = skinColor;

        jieqili = nongJieQiLi.transform.Find("Type/jieqili").GetComponent<RawImage>();
        nongli = nongJieQiLi.transform.Find("Type/nongli").GetComponent<RawImage>();

        // Tapping the background closes the panel without calling GainDataAction.
        nongJieQiLi.transform.Find("BG").GetComponent<UIMessageButton>().AddClickEvent(delegate ()
        {
            GameObject.Destroy(nongJieQiLi);
        });
        // Jumps the visible mode's year wheel to a typed year; empty input only shows a toast.
        nongJieQiLi.transform.Find("Type/input/Sure").GetComponent<UIMessageButton>().AddClickEvent(delegate ()
        {
            string content = nongJieQiLi.transform.Find("Type/input").GetComponent<InputField>().text;
            if (string.IsNullOrEmpty(content))
            {
                CommonUtil.Toast("请输入年份");
            }
            else
            {
                if (SelectedRiLi == "节气历")
                {
                    jSelectedYear = content;
                    jLoopListViewYear.MovePanelToItemIndex(int.Parse(content) - 2, 0f);
                    jLoopListViewYear.MovePanelToItemIndex(int.Parse(content) - 2, 0f);
                }
                else
                {
                    // In lunar mode the numeric year is set first, so that SetMonthList fetches
                    // that year's leap month.
                    nSelectedYear2 = int.Parse(content);
                    nLoopListViewYear.MovePanelToItemIndex(int.Parse(content) - 2, 0f);
                    nLoopListViewYear.MovePanelToItemIndex(int.Parse(content) - 2, 0f);
                    SetMonthList();
                }
            }
        });

        // The delegate held at this moment is attached; assigning GetChaoDaiAction later does not
        // change this button.
        nongJieQiLi.transform.Find("Type/find").GetComponent<UIMessageButton>().AddClickEvent(GetChaoDaiAction);

        // Choosing the solar-term tab sends the lunar selection for conversion. The view changes
        // only when the reply handler runs with code 0.
        jieqili.GetComponent<UIMessageButton>().AddClickEvent(delegate ()
        {
            if (SelectedRiLi != "节气历")
            {
                // False makes the reply handler switch views instead of closing the panel.
                interType = false;
                ConnecteManager.ShowNotice();
                MonoSingleton<HttpHelper>.instance.RequestPost("rl/GetSanLiHuZhuan",
                    string.Format("Uid={0}&year={1}&month={2}&day={3}&zhtype={4}&isrun={5}",
                        UserData.instance.UserId,
                        nSelectedYear2,
                        nSelectedMonth2,
                        nSelectedDay2,
                        6,  //闰农
                        isRunYue
                    ), null);
            }
        });

        // Choosing the lunar tab sends the solar-term selection, always with isrun false.
        nongli.GetComponent<UIMessageButton>().AddClickEvent(delegate ()
        {
            if (SelectedRiLi != "农历")
            {
                interType = false;
                ConnecteManager.ShowNotice();
                MonoSingleton<HttpHelper>.instance.RequestPost("rl/GetSanLiHuZhuan",
                    string.Format("Uid={0}&year={1}&month={2}&day={3}&zhtype={4}&isrun={5}",
                        UserData.instance.UserId,
                        jSelectedYear,
                        jSelectedMonth,
                        jSelectedDay,
                        5,  //阳历
                        false
                    ), null);
            }
        });
        // Resets the visible mode to today.
        nongJieQiLi.transform.Find("Operation/ReturnData").GetComponent<UIMessageButton>().AddClickEvent(delegate ()
        {
            if (SelectedRiLi == "节气历")
            {
                // Day is restored before ShowToday moves the month wheel, because the rebuilt day
                // wheel opens at dateBean.Day.
                dateBean.Day = theDay.ToString();
                ShowToday(System.DateTime.Now);
                ShowToday(System.DateTime.Now);
            }
            else
            {
                // dateBean is filled from glzh so that SetMonthList and the later day-wheel
                // rebuild start on today's lunar month and day, including a leap month.
                dateBean.Year = glzh.ChineseYear.ToString();
                dateBean.Month = YUE_NAME_INIT[glzh.ChineseMonth];
                dateBean.Day = RI_NAME_ARRAY[glzh.ChineseDay];
                dateBean.RYZT = glzh.IsChineseLeapMonth;
                nLoopListViewYear.MovePanelToItemIndex(glzh.ChineseYear - 2, 0f);
                nLoopListViewYear.MovePanelToItemIndex(glzh.ChineseYear - 2, 0f);
                nLoopListViewHour.MovePanelToItemIndex(System.DateTime.Now.Hour - 1, 0f);
                nLoopListViewHour.MovePanelToItemIndex(System.DateTime.Now.Hour - 1, 0f);
                nLoopListViewMinute.MovePanelToItemIndex(System.DateTime.Now.Minute - 1, 0f);
                nLoopListViewMinute.MovePanelToItemIndex(System.DateTime.Now.Minute - 1, 0f);

                SetMonthList();
            }
        });
        // Confirm: when the shown mode already matches BiaoZhunType the panel closes at once.
        // Otherwise the selection is converted first and the reply handler closes the panel.
        nongJieQiLi.transform.Find("Operation/GainData").GetComponent<UIMessageButton>().AddClickEvent(delegate ()
        {
            if (BiaoZhunType == "节气历")
            {
                if (SelectedRiLi == "农历")
                {
                    // True makes the reply handler store the result and close instead of switching
                    // views.
                    interType = true;
                    ConnecteManager.ShowNotice();
                    MonoSingleton<HttpHelper>.instance.RequestPost("rl/GetSanLiHuZhuan",
                        string.Format("Uid={0}&year={1}&month={2}&day={3}&zhtype={4}&isrun={5}",
                            UserData.instance.UserId,
                            nSelectedYear2,
                            nSelectedMonth2,
                            nSelectedDay2,
                            6,  //闰农
                            isRunYue
                        ), null);
                }
                else//节气历
                {
                    GameObject.Destroy(nongJieQiLi);
                    GainDataAction();
                }
            }
            else//农历
            {
                if (SelectedRiLi == "节气历")
                {
                    interType = true;

                    ConnecteManager.ShowNotice();
                    MonoSingleton<HttpHelper>.instance.RequestPost("rl/GetSanLiHuZhuan",
                        string.Format("Uid={0}&year={1}&month={2}&day={3}&zhtype={4}&isrun={5}",
                        UserData.instance.UserId,
                        jSelectedYear,
                        jSelectedMonth,
                        jSelectedDay,
                        5,  //阳历
                        false
                        ), null);
                }
                else //农历
                {
                    GameObject.Destroy(nongJieQiLi);
                    GainDataAction();
                }
            }
        });

        #region 节气历
        // A count of -1 makes the wheel endless in SuperScrollView, and the item callbacks below
        // wrap any index into their own range.
        jLoopListViewYear = nongJieQiLi.transform.Find("JieQiLiData/ScrollViewYear").GetComponent<LoopListView2>();
        jLoopListViewYear.InitListView(-1, OnGetItemByIndexForYear);
        // Snap-changed callbacks copy the centred label into the selection fields and highlight
        // that item.
        jLoopListViewYear.mOnSnapNearestChanged = OnYearSnapTargetChanged;

        jLoopListViewMonth = nongJieQiLi.transform.Find("JieQiLiData/ScrollViewMonth").GetComponent<LoopListView2>();
        jLoopListViewMonth.InitListView(-1, OnGetItemByIndexForMonth);
        jLoopListViewMonth.mOnSnapNearestChanged = OnMonthSnapTargetChanged;
        // Only the month wheel has a finish callback in this mode. The day wheel's length depends
        // on year and month, so it is rebuilt after each month snap.
        jLoopListViewMonth.mOnSnapItemFinished = OnMonthSnapItemFinished;

        jLoopListViewHour = nongJieQiLi.transform.Find("JieQiLiData/ScrollViewHour").GetComponent<LoopListView2>();
        jLoopListViewHour.InitListView(-1, OnGetItemByIndexForHour);
        jLoopListViewHour.mOnSnapNearestChanged = OnHourSnapTargetChanged;

        jLoopListViewMinute = nongJieQiLi.transform.Find("JieQiLiData/ScrollViewMinute").GetComponent<LoopListView2>();
        jLoopListViewMinute.InitListView(-1, OnGetItemByIndexForMinute);
        jLoopListViewMinute.mOnSnapNearestChanged = OnMinuteSnapTargetChanged;
        #endregion

        #region 农历
        // The lunar month and day wheels are not built here. SetMonthList and
        // nOnMonthSnapItemFinished clone them from their templates.
        nLoopListViewYear = nongJieQiLi.transform.Find("NongLiData/ScrollViewYear").GetComponent<LoopListView2>();
        nLoopListViewYear.InitListView(-1, nOnGetItemByIndexForYear);
        nLoopListViewYear.mOnSnapNearestChanged = nOnYearSnapTargetChanged;
        // A finished year snap rebuilds the month wheel, because the leap month depends on the
        // year.
        nLoopListViewYear.mOnSnapItemFinished = nOnYearSnapItemFinished;

        nLoopListViewHour = nongJieQiLi.transform.Find("NongLiData/ScrollViewHour").GetComponent<LoopListView2>();
        nLoopListViewHour.InitListView(-1, nOnGetItemByIndexForHour);
        nLoopListViewHour.mOnSnapNearestChanged = nOnHourSnapTargetChanged;

        nLoopListViewMinute = nongJieQiLi.transform.Find("NongLiData/ScrollViewMinute").GetComponent<LoopListView2>();
        nLoopListViewMinute.InitListView(-1, nOnGetItemByIndexForMinute);
        nLoopListViewMinute.mOnSnapNearestChanged = nOnMinuteSnapTargetChanged;

        #endregion

        // The solar-term wheels go to today: year and month from the user data, hour and minute
        // from the clock.
        ShowToday(System.DateTime.Now);
        // glzh keeps today's lunar date for the reset button.
        glzh = new GongNongLiZhuanHuan(System.DateTime.Now);

        nLoopListViewYear.MovePanelToItemIndex(glzh.ChineseYear - 2, 0f);
        nLoopListViewYear.MovePanelToItemIndex(glzh.ChineseYear - 2, 0f);
        nLoopListViewHour.MovePanelToItemIndex(System.DateTime.Now.Hour - 1, 0f);
        nLoopListViewHour.MovePanelToItemIndex(System.DateTime.Now.Hour - 1, 0f);
        nLoopListViewMinute.MovePanelToItemIndex(System.DateTime.Now.Minute - 1, 0f);
        nLoopListViewMinute.MovePanelToItemIndex(System.DateTime.Now.Minute - 1, 0f);
    }

    /// <summary>
    /// 首次显示
    /// </summary>
    /// <param name="dataTime"></param>
    public void ShowToday(System.DateTime dataTime)
    {
        // Year and month come from theYear and theMonth set in Init, and the parameter supplies
        // only hour and minute. The day wheel is positioned later, when the month wheel's rebuild
        // runs.
        jLoopListViewYear.MovePanelToItemIndex(theYear - 2, 0f);
        jLoopListViewMonth.MovePanelToItemIndex(theMonth - 2, 0f);
        jLoopListViewHour.MovePanelToItemIndex(dataTime.Hour - 1, 0f);
        jLoopListViewMinute.MovePanelToItemIndex(dataTime.Minute - 1, 0f);
    }



    #region 节气历相关设置
    /// <summary>
    /// 初始化年
    /// </summary>
    LoopListViewItem2 OnGetItemByIndexForYear(LoopListView2 listView, int index)
    {
        // Item callback: maps an unbounded wheel index to a year and writes it as plain digits.
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        int offset = 1;
        // Years run 1..9998 on the wheel, the years of the solar-term calendar's list.
        int count = 9998;
        int theDataIndex = 0;

        // Wraps negative indices into 0..count-1. For index -1 this gives 9998 + 0 - 1 = 9997,
        // shown as 9998 after the offset.
        if (index >= 0)
            theDataIndex = index % count;
        else
            theDataIndex = count + ((index + 1) % count) - 1;
        theDataIndex = theDataIndex + offset;
        item.transform.Find("TextName").GetComponent<Text>().text = (theDataIndex).ToString();
        
        return item;
    }

    /// <summary>
    /// 初始化月
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    LoopListViewItem2 OnGetItemByIndexForMonth(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        int offset = 1;
        int count = 12;
        int theDataIndex = 0;

        // Index -1 wraps to 11 and index -13 to 11 as well, so the wheel repeats every 12 items.
        if (index >= 0)
            theDataIndex = index % count;
        else
            theDataIndex = count + ((index + 1) % count) - 1;
        theDataIndex = theDataIndex + offset;

        // The label is the month number followed by one YUE_NAME character, for example index 2
        // gives "3辰". OnMonthSnapTargetChanged strips that character to get the number back.
        item.transform.Find("TextName").GetComponent<Text>().text = theDataIndex + YUE_NAME[theDataIndex - 1].ToString();

        return item;
    }

    /// <summary>
    /// 初始化天数
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    LoopListViewItem2 OnGetItemByIndexForDay(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        int offset = 1;
        // The count comes from days, which OnMonthSnapItemFinished sets before it builds this
        // wheel.
        int count = days;
        int theDataIndex = 0;

        if (index >= 0)
            theDataIndex = index % count;
        else
            theDataIndex = count + ((index + 1) % count) - 1;
        theDataIndex = theDataIndex + offset;
        item.transform.Find("TextName").GetComponent<Text>().text = (theDataIndex).ToString();

        return item;
    }

    /// <summary>
    /// 初始化小时
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    LoopListViewItem2 OnGetItemByIndexForHour(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        // Hours are 0-based, so index n shows n and the wheel runs 0 to 23.
        int offset = 0;
        int count = 24;
        int theDataIndex = 0;
        if (index >= 0)
            theDataIndex = index % count;
        else
            theDataIndex = count + ((index + 1) % count) - 1;

        theDataIndex = theDataIndex + offset;
        item.transform.Find("TextName").GetComponent<Text>().text = (theDataIndex).ToString();
        return item;
    }

    /// <summary>
    /// 初始化分钟
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    LoopListViewItem2 OnGetItemByIndexForMinute(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        // Minutes are 0-based as well and run 0 to 59.
        int offset = 0;
        int count = 60;
        int theDataIndex = 0;
        if (index >= 0)
            theDataIndex = index % count;
        else
            theDataIndex = count + ((index + 1) % count) - 1;
        theDataIndex = theDataIndex + offset;
        item.transform.Find("TextName").GetComponent<Text>().text = (theDataIndex).ToString();

        return item;
    }

    void OnYearSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        // GetIndexInShownItemList gives the item's slot among the visible items. A negative value
        // means the item is not shown, and the selection stays unchanged.
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        jSelectedYear = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }

    void OnMonthSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        string content = item.transform.Find("TextName").GetComponent<Text>().text;
        // Drops the trailing branch character, for example "3辰" becomes "3".
        jSelectedMonth = content.Substring(0, content.Length - 1);
        OnListViewSnapTargetChanged(listView, index);
    }
    void OnDaySnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        jSelectedDay = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }
    void OnHourSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        jSelectedHour = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }
    void OnMinuteSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        jSelectedMinute = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }

    void OnMonthSnapItemFinished(LoopListView2 listView, LoopListViewItem2 item)
    {
        // Both selections must be digit strings for int.Parse. days is set before the new wheel is
        // created, because its item callback reads it.
        days = DbData.GetJieQiLiYueDays(int.Parse(jSelectedYear), int.Parse(jSelectedMonth));
        if (null != jLoopListViewDay)
            GameObject.Destroy(jLoopListViewDay.gameObject);
        jLoopListViewDay = GameObject.Instantiate(nongJieQiLi.transform.Find("JieQiLiData/ScrollViewDay").GetComponent<LoopListView2>());
        jLoopListViewDay.gameObject.SetActive(true);
        jLoopListViewDay.transform.SetParent(nongJieQiLi.transform.Find("JieQiLiData"), false);
        jLoopListViewDay.InitListView(-1, OnGetItemByIndexForDay);
        jLoopListViewDay.mOnSnapNearestChanged = OnDaySnapTargetChanged;
        // The wheel opens on dateBean.Day, not on the day selected before. Day 15, for example,
        // moves the panel to index 13.
        jLoopListViewDay.MovePanelToItemIndex(int.Parse(dateBean.Day) - 2, 0f);
        jLoopListViewDay.MovePanelToItemIndex(int.Parse(dateBean.Day) - 2, 0f);
    }
    #endregion

    /// <summary>
    /// 设置农历数据
    /// 初始化年
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    LoopListViewItem2 nOnGetItemByIndexForYear(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        int offset = 1;
        // Lunar years run 1 to 9999 in character digits, for example index 2023 shows 二零二四.
        int count = 9999;
        int theDataIndex = 0;

        if (index >= 0)
            theDataIndex = index % count;
        else
            theDataIndex = count + ((index + 1) % count) - 1;
        theDataIndex = theDataIndex + offset;
        string yeaString = (theDataIndex).ToString();
        string yearCode = "";
        for (int i = 0; i < yeaString.Length; i++)
        {
            if (yeaString[i].ToString() == "-")
                yearCode = yearCode + "前";
            else
                yearCode = yearCode + NIAN_NAME[int.Parse(yeaString[i].ToString())];
        }
        item.transform.Find("TextName").GetComponent<Text>().text = yearCode;
        return item;
    }

    /// <summary>
    /// 初始化月
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    LoopListViewItem2 nOnGetItemByIndexForMonth(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        // A thirteenth slot appears only when the year has a leap month, matching the entry
        // SetMonthList inserted. Either way the cycle runs from 腊 at index 0 through 冬 and wraps.
        int count = runYue > 0 ? 13 : 12;
        int theDataIndex = 0;

        if (index >= 0)
        {
            theDataIndex = index % count;
        }
        else
            theDataIndex = count + ((index + 1) % count) - 1;

        theDataIndex = Math.Abs(theDataIndex);

        item.transform.Find("TextName").GetComponent<Text>().text = YUE_NAME_LIST[theDataIndex];

        return item;
    }

    /// <summary>
    /// 初始化天数
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    LoopListViewItem2 nOnGetItemByIndexForDay(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        // The length comes from YUE_DA_XIAO, which nOnMonthSnapItemFinished sets before building
        // this wheel.
        int count = YUE_DA_XIAO;
        int theDataIndex = 0;

        if (index >= 0)
        {
            theDataIndex = index % count;
        }
        else
            theDataIndex = count + ((index + 1) % count) - 1;

        theDataIndex = Math.Abs(theDataIndex);

        // Index 0 shows the month's last day, so a 30-day wheel reads 廿九, 三十, 初一 as it wraps.
        item.transform.Find("TextName").GetComponent<Text>().text = RI_NAME_ARRAY[theDataIndex];

        return item;
    }

    /// <summary>
    /// 初始化小时
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    LoopListViewItem2 nOnGetItemByIndexForHour(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }
        int offset = 0;
        int count = 24;
        int theDataIndex = 0;
        if (index >= 0)
            theDataIndex = index % count;
        else
            theDataIndex = count + ((index + 1) % count) - 1;

        theDataIndex += offset;

        // The label is the hour plus its branch, for example index 0 gives "0子" and index 23 gives
        // "23子".
        item.transform.Find("TextName").GetComponent<Text>().text = theDataIndex + SHI_JIAN_SHI_CHEN[theDataIndex];

        return item;
    }

    /// <summary>
    /// 初始化分钟
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    LoopListViewItem2 nOnGetItemByIndexForMinute(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("Item");
        if (!item.IsInitHandlerCalled)
        {
            item.IsInitHandlerCalled = true;
        }

        int offset = 0;
        int count = 60;
        int theDataIndex = 0;
        if (index >= 0)
            theDataIndex = index % count;
        else
            theDataIndex = count + ((index + 1) % count) - 1;
        theDataIndex = theDataIndex + offset;
        item.transform.Find("TextName").GetComponent<Text>().text = (theDataIndex).ToString();

        return item;
    }

    void nOnYearSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        // Turns the character label back into a number: 前 becomes a minus sign and every other
        // character becomes its NIAN_NAME index, for example 二零二四 becomes "2024".
        string yeaString = item.transform.Find("TextName").GetComponent<Text>().text;
        string yearCode = "";
        for (int i = 0; i < yeaString.Length; i++)
        {
            if (yeaString[i].ToString() == "前")
                yearCode = yearCode + "-";
            else
                yearCode = yearCode + NIAN_NAME.IndexOf(yeaString[i]);
        }
        nSelectedYear = yeaString;
        nSelectedYear2 = int.Parse(yearCode);

        OnListViewSnapTargetChanged(listView, index);
    }

    void nOnMonthSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        string content = item.transform.Find("TextName").GetComponent<Text>().text;
        // Maps the label to a month number and a leap flag. A label not listed here leaves both
        // values unchanged.
        switch (content)
        {
            case "闰正":
                isRunYue = true;
                nSelectedMonth2 = 1;
                break;
            case "正":
                isRunYue = false;
                nSelectedMonth2 = 1;
                break;
            case "闰二":
                isRunYue = true;
                nSelectedMonth2 = 2;
                break;
            case "二":
                isRunYue = false;
                nSelectedMonth2 = 2;
                break;
            case "闰三":
                isRunYue = true;
                nSelectedMonth2 = 3;
                break;
            case "三":
                isRunYue = false;
                nSelectedMonth2 = 3;
                break;
            case "闰四":
                isRunYue = true;
                nSelectedMonth2 = 4;
                break;
            case "四":
                isRunYue = false;
                nSelectedMonth2 = 4;
                break;
            case "闰五":
                isRunYue = true;
                nSelectedMonth2 = 5;
                break;
            case "五":
                isRunYue = false;
                nSelectedMonth2 = 5;
                break;
            case "闰六":
                isRunYue = true;
                nSelectedMonth2 = 6;
                break;
            case "六":
                isRunYue = false;
                nSelectedMonth2 = 6;
                break;
            case "闰七":
                isRunYue = true;
                nSelectedMonth2 = 7;
                break;
            case "七":
                isRunYue = false;
                nSelectedMonth2 = 7;
                break;
            case "闰八":
                isRunYue = true;
                nSelectedMonth2 = 8;
                break;
            case "八":
                isRunYue = false;
                nSelectedMonth2 = 8;
                break;
            case "闰九":
                isRunYue = true;
                nSelectedMonth2 = 9;
                break;
            case "九":
                isRunYue = false;
                nSelectedMonth2 = 9;
                break;
            case "闰十":
                isRunYue = true;
                nSelectedMonth2 = 10;
                break;
            case "十":
                isRunYue = false;
                nSelectedMonth2 = 10;
                break;
            case "闰冬":
                isRunYue = true;
                nSelectedMonth2 = 11;
                break;
            case "冬":
                isRunYue = false;
                nSelectedMonth2 = 11;
                break;
            case "闰腊":
                isRunYue = true;
                nSelectedMonth2 = 12;
                break;
            case "腊":
                isRunYue = false;
                nSelectedMonth2 = 12;
                break;
        }
        nSelectedMonth = content;
        OnListViewSnapTargetChanged(listView, index);
    }
    void nOnDaySnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);

        if (index < 0)
        {
            return;
        }

        nSelectedDay = item.transform.Find("TextName").GetComponent<Text>().text;
        // LastIndexOf returns 29 or 30 for the month's last day, since that name also sits at
        // index 0.
        nSelectedDay2 = RI_NAME_ARRAY.ToList().LastIndexOf(nSelectedDay);
        OnListViewSnapTargetChanged(listView, index);
    }
    void nOnHourSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        nSelectedHour = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }
    void nOnMinuteSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int index = listView.GetIndexInShownItemList(item);
        if (index < 0)
        {
            return;
        }
        nSelectedMinute = item.transform.Find("TextName").GetComponent<Text>().text;
        OnListViewSnapTargetChanged(listView, index);
    }

    /// <summary>
    /// Every finished year snap rebuilds the month wheel, because the leap month depends on
    /// nSelectedYear2.
    /// </summary>
    void nOnYearSnapItemFinished(LoopListView2 listView, LoopListViewItem2 item)
    {
        SetMonthList();
    }

    /// <summary>
    /// Rebuilds the lunar day wheel for the selected month. The length comes from DbData and also
    /// decides which day-name table the wheel uses.
    /// </summary>
    void nOnMonthSnapItemFinished(LoopListView2 listView, LoopListViewItem2 item)
    {
        // The month number and leap flag come from the label (nOnMonthSnapTargetChanged).
        if (runYue > 0 && isRunYue)
        {
            // The leap month's length is looked up by year alone.
            YUE_DA_XIAO = DbData.GetRunYueDays(nSelectedYear2);
            // A 29-day month uses the table whose index 0 is 廿九, so the wheel wraps from 廿八 and 廿九
            // to 初一.
            RI_NAME_ARRAY = YUE_DA_XIAO == 29 ? RI_NAME_29 : RI_NAME_30;

        }
        else
        {
            YUE_DA_XIAO = DbData.GetYueDays(nSelectedYear2, nSelectedMonth2);
            RI_NAME_ARRAY = YUE_DA_XIAO == 29 ? RI_NAME_29 : RI_NAME_30;
        }

        // As with the month wheel, the old clone is destroyed and a new one is cloned from the
        // template under NongLiData.
        if (null != nLoopListViewDay)
            GameObject.Destroy(nLoopListViewDay.gameObject);
        nLoopListViewDay = GameObject.Instantiate(nongJieQiLi.transform.Find("NongLiData/ScrollViewDay").GetComponent<LoopListView2>());
        nLoopListViewDay.gameObject.SetActive(true);
        nLoopListViewDay.transform.SetParent(nongJieQiLi.transform.Find("NongLiData"), false);
        nLoopListViewDay.InitListView(-1, nOnGetItemByIndexForDay);
        nLoopListViewDay.mOnSnapNearestChanged = nOnDaySnapTargetChanged;
        // The start day comes from dateBean.Day through LastIndexOf. For example, 三十 gives 30, the
        // panel moves to 29, and the item after it, index 30 wrapped to 0, shows 三十.
        int dayIndex = RI_NAME_ARRAY.ToList().LastIndexOf(dateBean.Day);
        nLoopListViewDay.MovePanelToItemIndex(dayIndex - 1, 0f);
        nLoopListViewDay.MovePanelToItemIndex(dayIndex - 1, 0f);
    }


    /// <summary>
    /// 设置闰月
    /// </summary>
    public void SetMonthList()
    {
        // Rebuilds the lunar month wheel for nSelectedYear2: removes any earlier leap name,
        // inserts this year's if the year has one, then positions the wheel from dateBean.
        runYue = DbData.GetIsRunYue(nSelectedYear2);
        if (runYue > 0)
        {
            // Removing inside the forward loop works here because this method keeps at most one 闰
            // entry in the list.
            for (int i = 0; i < YUE_NAME_LIST.Count; i++)
            {
                if (YUE_NAME_LIST[i].Contains("闰"))
                {
                    YUE_NAME_LIST.RemoveAt(i);
                }
            }
            // The leap month goes at runYue+1 because index 0 is "腊", so month n is at index n.
            // For example, runYue 4 puts "闰四" at index 5, and runYue 1 "闰正".
            YUE_NAME_LIST.Insert(runYue + 1, "闰" + YUE_NAME_INIT[runYue]);
        }
        else
        {
            // No leap month this year, so only the removal runs, which leaves the thirteen base
            // names.
            for (int i = 0; i < YUE_NAME_LIST.Count; i++)
            {
                if (YUE_NAME_LIST[i].Contains("闰"))
                {
                    YUE_NAME_LIST.RemoveAt(i);
                }
            }
        }

        Debug.Log(nSelectedYear2 + " 闰月为  " + runYue);

        // The month wheel is a fresh clone of its template each time, and the previous clone is
        // destroyed first.
        if (null != nLoopListViewMonth)
            GameObject.Destroy(nLoopListViewMonth.gameObject);
        nLoopListViewMonth = GameObject.Instantiate(nongJieQiLi.transform.Find("NongLiData/ScrollViewMonth").GetComponent<LoopListView2>());
        nLoopListViewMonth.gameObject.SetActive(true);
        nLoopListViewMonth.transform.SetParent(nongJieQiLi.transform.Find("NongLiData"), false);
        nLoopListViewMonth.InitListView(-1, nOnGetItemByIndexForMonth);
        nLoopListViewMonth.mOnSnapNearestChanged = nOnMonthSnapTargetChanged;
        nLoopListViewMonth.mOnSnapItemFinished = nOnMonthSnapItemFinished;

        // LastIndexOf searches the list after the insert, so months after the leap month already
        // sit one index later, and 腊 resolves to its last slot.
        int monthIndex = YUE_NAME_LIST.LastIndexOf(dateBean.Month);

        // Example with runYue 4: 五 is at index 6, so the panel moves to 5. A non-leap month at or
        // before the leap month's number takes the same minus 1 in the last branch.
        if (runYue > 0 && runYue < monthIndex)
        {
            nLoopListViewMonth.MovePanelToItemIndex(monthIndex - 1, 0f);
            nLoopListViewMonth.MovePanelToItemIndex(monthIndex - 1, 0f);
        }
        else if (runYue == monthIndex && dateBean.RYZT)
        {
            // Leap month selected: 四 is at index 4 and 闰四 at 5, so moving to 4 lands on the leap
            // entry just after the plain month.
            nLoopListViewMonth.MovePanelToItemIndex(monthIndex + 1 - 1, 0f);
            nLoopListViewMonth.MovePanelToItemIndex(monthIndex + 1 - 1, 0f);
        }
        else
        {
            nLoopListViewMonth.MovePanelToItemIndex(monthIndex - 1, 0f);
            nLoopListViewMonth.MovePanelToItemIndex(monthIndex - 1, 0f);
        }
    }


    /// <summary>
    /// 高亮当前选中的item
    /// </summary>
    /// <param name="listView"></param>
    /// <param name="targetIndex"></param>
    void OnListViewSnapTargetChanged(LoopListView2 listView, int targetIndex)
    {
        // targetIndex is a slot among the shown items, not a data index. Every shown item is
        // recolored, which clears the previous highlight.
        int count = listView.ShownItemCount;
        for (int i = 0; i < count; ++i)
        {
            Text text = listView.GetShownItemByIndex(i).transform.Find("TextName").GetComponent<Text>();
            if (i == targetIndex)
            {
                text.color = skinColor;
            }
            else
            {
                text.color = Color.black;
            }
        }
    }

    //获得某年具体日期下
    public class DateBean
    {
        /// <summary>
        /// Year is a numeric string that may start with a minus sign, and the handler parses it
        /// with int.Parse.
        /// </summary>
        public string Year { get; set; }

        /// <summary>
        /// Month is a number string in solar-term replies and a month name such as 正 or 腊 in lunar
        /// ones. In lunar mode it is matched against YUE_NAME_LIST and YUE_NAME_INIT.
        /// </summary>
        public string Month { get; set; }

        /// <summary>
        /// Day is likewise a number string for solar-term dates or a day name such as 初一 for lunar
        /// ones.
        /// </summary>
        public string Day { get; set; }
        /// <summary>
        /// RYZT is the leap-month flag of a lunar date. It chooses between the plain month entry
        /// and the 闰 entry.
        /// </summary>
        public bool RYZT { get; set; }
    }
}
