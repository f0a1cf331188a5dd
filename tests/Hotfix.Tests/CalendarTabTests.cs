/*
 * Drives the calendar tab of the main page in its solar, lunar and solar-term views through the
 * fixture's World, and checks headers, day cells and the detail panels. Open switches the view
 * through the settings dialog only when the title differs, Login sets a logged-in seed user, and
 * PickDate drags the year picker's wheels by their offset from today. Settle covers the server
 * reply and also the detail request the page sends a few frames after drawing. Header, Shown,
 * Cells and Cell read the month grid that is on screen. These helpers are internal so that
 * CalendarTabPaidTests can run the same steps in a world of its own.
 */
using System;
using System.IO;
using System.Linq;
using BDFramework.ScreenView;
using Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>The calendar tab of the main page, driven as the Player does.</summary>
    public class CalendarTabTests : IClassFixture<WorldFixture>
    {
        /// <summary>
        /// Each prefix ends with a slash, so callers append relative names; List and Picker end at
        /// clones created at runtime.
        /// </summary>
        internal const string Page = "UIRoot/Bottom/MainPage/", Tab = Page + "WanNianLiBan/", Panels = Tab + "ScrollView/Viewport/Content/",
            List = Panels + "ScrollViewRiLi(Clone)", Picker = Page + "ChooseGongNongLi(Clone)/";
        readonly WorldFixture fixture;
        public CalendarTabTests(WorldFixture fixture) { this.fixture = fixture; }
        World W { get { return fixture.World; } }
        /// <summary>
        /// Re-read on every use, so each expectation follows the clock at the moment of the check.
        /// </summary>
        static DateTime Now { get { return DateTime.Now; } }

        [Fact]
        public void TheSolarMonthShowsTodayWithItsLunarDayAndItsDetails()
        {
            Open(W, "公历日历");
            W.Click(Tab + "DataChoose/ChooseToday");
            Settle(W);
            Assert.Equal(Now.Year.ToString(), Text(Tab + "DataChoose/ChooseYear/num"));
            Assert.Equal(Now.Month.ToString(), Text(Tab + "DataChoose/ChooseMonth/num"));
            // Today's cell is the one whose colour equals the highlight colour parsed from
            // "ffbc00".
            var today = Cells().First(c => c.GetComponent<Image>().color == CommonUtil.HexToColor("ffbc00"));
            Assert.Equal(Now.Day.ToString(), Text(today, "zhu"));
            Assert.Equal($"公历{Now.Month}月{Now.Day}日", Text(Panels + "GongLiDetail/date"));
            Assert.Equal("农历" + new ChineseDateTime(Now).ToChineseString("Md"), Text(Panels + "NongLiDetail/date"));
        }

        [Fact]
        public void SwipingMovesAMonthAndTodayComesBack()
        {
            Open(W, "公历日历");
            W.Click(Tab + "DataChoose/ChooseToday");
            // A -40 flick moves one month forward; Header reads "year/month" from the two pickers'
            // labels.
            Swipe(W, -40);
            var next = Now.AddMonths(1);
            Assert.Equal(next.Year + "/" + next.Month, Header());
            Assert.Equal(next.Month.ToString(), Text(Shown(), "month"));
            Swipe(W, 40);
            Swipe(W, 40);
            // Two +40 flicks go back past today to the previous month; a month reached by flicking
            // shows details for its 1st.
            Assert.Equal(Now.AddMonths(-1).Year + "/" + Now.AddMonths(-1).Month, Header());
            Assert.Equal($"公历{Now.AddMonths(-1).Month}月1日", Text(Panels + "GongLiDetail/date"));
            W.Click(Tab + "DataChoose/ChooseToday");
            Settle(W);
            Assert.Equal(Now.Year + "/" + Now.Month, Header());
        }

        [Fact]
        public void TheYearPickerJumpsToAMonthWithItsFestivalsAndHolidayBadges()
        {
            Login(W);
            Open(W, "公历日历");
            PickDate(W, 2024, 10);
            Assert.Equal("2024/10", Header());
            Assert.Equal("国庆节", Text(Cell("1"), "ci"));
            // Holiday badges are told apart only by sprite name.
            Assert.Equal("wnl_xiu_this", Cell("1").Find("xiu").GetComponent<Image>().sprite.name);
            Assert.Equal("初一", Text(Cell("3"), "ci"));
            Assert.Equal("wnl_ban_no", Cell("29").Find("xiu").GetComponent<Image>().sprite.name);
            Assert.Equal("wnl_ban_this", Cell("12").Find("xiu").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void TheHolidayPickerJumpsToNationalDay()
        {
            Open(W, "公历日历");
            W.Click(Tab + "DataChoose/ChooseToday");
            W.Click(Tab + "DataChoose/ChooseHoliday");
            // The Child9 entry of the holiday dialog leads to October 1 of the current year, as
            // checked below.
            W.Click(Page + "ChooseHoliday(Clone)/Month/Child9");
            W.Click(Page + "ChooseHoliday(Clone)/Operation/GainData");
            Settle(W);
            Assert.Equal(Now.Year + "/10", Header());
            Assert.Equal("国庆节", Text(Cell("1"), "ci"));
            Assert.Equal("公历10月1日", Text(Panels + "GongLiDetail/date"));
        }

        [Fact]
        public void ATappedDayShowsItsDetailsAndItsLunarPanelOpensTheAlmanacOfThatDay()
        {
            Login(W);
            Open(W, "公历日历");
            PickDate(W, 2024, 2);
            Tap(W, Cell("10"));
            Assert.Equal("公历2月10日", Text(Panels + "GongLiDetail/date"));
            // Spacing inside the expected strings is exact.
            Assert.Equal("立春第7天     蛰虫始振", Text(Panels + "GongLiDetail/xiangxi"));
            Assert.Equal("农历正月初一", Text(Panels + "NongLiDetail/date"));
            Assert.Equal("甲辰年 丙寅月  甲辰日", Text(Panels + "NongLiDetail/bazi"));
            Assert.Equal("节气历1月7日", Text(Panels + "JieQiLiDetail/date"));
            Assert.Equal("龙     寅月", Text(Panels + "JieQiLiDetail/xiangxi"));

            W.Click(Panels + "NongLiDetail");
            W.Wait(2);
            // The lunar panel hands its day to the almanac through UserData.HuangLiDataTime.
            Assert.Equal(new DateTime(2024, 2, 10), UserData.instance.HuangLiDataTime);
        }

        [Fact]
        public void DatesWhoseDigitsRunTogetherBothGetTheirDetails()
        {
            Login(W);
            Open(W, "公历日历");
            PickDate(W, 2024, 1);
            Tap(W, Cell("11"));
            Assert.Equal("公历1月11日", Text(Panels + "GongLiDetail/date"));
            // With no day given, the month opens with details for its 1st.
            PickDate(W, 2024, 11);
            Assert.Equal("公历11月1日", Text(Panels + "GongLiDetail/date"));
        }

        [Fact]
        public void TheLunarViewComesFromTheYearFileAndStepsThroughALeapMonth()
        {
            Login(W);
            Open(W, "农历日历");
            // Opening the lunar view must leave the current year's data file under
            // persistentDataPath.
            Assert.True(File.Exists($"{Application.persistentDataPath}/NongLiData/{Now.Year}.wnl"));
            PickDate(W, 2025, 8, 10);
            Assert.Equal("二零二五/闰六", Header());
            // A hidden isrun field holds "True" or "False" for the month shown.
            Assert.Equal("True", Text(Shown(), "isrun"));
            Assert.Equal("农历闰六月初一", Text(Panels + "NongLiDetail/date"));
            Assert.Equal("小月     29天", Text(Panels + "NongLiDetail/xiangxi"));

            // Forward from 闰六 gives 七, and back twice gives 闰六 and then 六, so the leap month is a
            // step of its own.
            Swipe(W, -40);
            Assert.Equal("二零二五/七", Header());
            Swipe(W, 40);
            Swipe(W, 40);
            Assert.Equal("二零二五/六", Header());
            Assert.Equal("False", Text(Shown(), "isrun"));

            // The month dialog lists the leap month after its namesake, and each opens its own page.
            W.Click(Tab + "DataChoose/ChooseMonth");
            var months = World.Existing(Page + "ChooseMonth(Clone)/Month").transform.Cast<Transform>().Select(c => Text(c, "Text"));
            // Only the first eight entries are compared.
            Assert.Equal(new[] { "正月", "二月", "三月", "四月", "五月", "六月", "闰六月", "七月" }, months.Take(8));
            W.Click(Page + "ChooseMonth(Clone)/Operation/Cancel");
            foreach (var month in new[] { "六月", "闰六月" })
            {
                W.Click(Tab + "DataChoose/ChooseMonth");
                Tap(W, World.Existing(Page + "ChooseMonth(Clone)/Month").transform.Cast<Transform>().First(c => Text(c, "Text") == month));
                W.Click(Page + "ChooseMonth(Clone)/Operation/GainData");
                Settle(W);
                // TrimEnd('月') turns "闰六月" into "闰六", which is the form the header uses.
                Assert.Equal("二零二五/" + month.TrimEnd('月'), Header());
                Assert.Equal(month.StartsWith("闰").ToString(), Text(Shown(), "isrun"));
            }
        }

        [Fact]
        public void TheSolarTermViewStartsItsMonthsOnTheTermsAndItsPickerTakesALeapLunarMonth()
        {
            Login(W);
            Open(W, "节气日历");
            Assert.True(File.Exists($"{Application.persistentDataPath}/JieQiLiData/{Now.Year}.wnl"));
            // At least one of the first seven cells must carry a solar-term name.
            Assert.Contains(Cells().Take(7), c => ChineseDateTime.JieQiNames.Contains(Text(c, "ci")));
            Assert.EndsWith("月1日", Text(Panels + "JieQiLiDetail/date"));
            Assert.Contains("第1天", Text(Panels + "GongLiDetail/xiangxi"));

            // 2033 has a leap eleventh month: the lunar wheel names it 闰冬 and the date converts.
            W.Click(Tab + "DataChoose/ChooseYear");
            W.Wait(1);
            string picker = Page + "ChooseNongLiJieQiLi(Clone)/";
            W.Click(picker + "Type/nongli");
            W.Wait(2);
            W.Type(picker + "Type/input", "2033");
            W.Click(picker + "Type/input/Sure");
            W.Wait(1);
            // The month wheel opens on today's lunar month; months up to 11 keep their number, and
            // later ones count as 13. The drag is -(12 - centre) * 100: for month 8 this is -400,
            // and for month 12 it is +100.
            int month = new GongNongLiZhuanHuan(Now).ChineseMonth, centre = month <= 11 ? month : 13;
            W.Drag(picker + "NongLiData/ScrollViewMonth(Clone)", -(12 - centre) * 100, 0);
            Assert.Contains("闰冬", World.Existing(picker + "NongLiData/ScrollViewMonth(Clone)/Viewport/Content").transform.Cast<Transform>().Select(c => Text(c, "TextName")));
            W.Click(picker + "Operation/GainData");
            W.Wait(3);
            Assert.Equal("2033", Text(Tab + "DataChoose/ChooseYear/num"));
            // Either label is accepted for the month picked from the leap eleventh month.
            Assert.Contains(Text(Tab + "DataChoose/ChooseMonth/num"), new[] { "子", "丑" });
            Assert.Equal("2033", Text(Shown(), "year"));
        }

        [Fact]
        public void AFailedYearFileDownloadIsNotKept()
        {
            Open(W, "公历日历");
            string file = $"{Application.persistentDataPath}/NongLiData/{Now.Year}.wnl";
            // The current year's file is removed so that the lunar view must download it.
            if (File.Exists(file)) File.Delete(file);
            string cdn = WebHosts.Map["calendar-data.cdn.example"];
            // Dropping the host mapping makes the download fail; finally puts it back even if an
            // assert fails, so the reopen below and later tests can download.
            WebHosts.Map.Remove("calendar-data.cdn.example");
            try
            {
                W.Click(Tab + "TitleBar/Setting");
                W.Click(Tab + "SettingDialog/function/nongli");
                W.Wait(3);
                Assert.Equal("农历数据下载失败", Text("UIRoot/Top/toast/Text"));
                Assert.False(File.Exists(file));
                // After a failed download the tab stays on the solar view.
                Assert.Equal("公历日历", Text(Tab + "TitleBar/Title"));
            }
            finally
            {
                WebHosts.Map["calendar-data.cdn.example"] = cdn;
            }
            // With the host restored, opening the lunar view downloads and keeps the file.
            Open(W, "农历日历");
            Assert.True(File.Exists(file));
        }

        [Fact]
        public void YearsOutsideTheFreeRangeAskForMembershipAndTheCurrencyBuyIsRefused()
        {
            Login(W);
            Open(W, "公历日历");
            PickDate(W, 1800, 1);
            // A year outside the free range is not applied, and the header stays on the current
            // month.
            Assert.Equal(Now.Year + "/" + Now.Month, Header());
            Assert.Equal("查看1901年以前或2100年以后的日历需要开通会员", Text(Page + "VipDialog(Clone)/BG/Content"));
            W.Click(Page + "VipDialog(Clone)/BG/Function/YuanBao");
            W.Wait(2);
            Assert.Equal("购买未成功，元宝未扣除", Text("UIRoot/Top/toast/Text"));
            // The seed balance of 120 is unchanged, and the user is still not paid after the
            // refused buy.
            Assert.Equal(120, (int)W.Server.Store.Account(2001)["Yuanbao"]);
            Assert.False(W.Server.Store.IsPaid(2001));
        }

        [Fact]
        public void TheEraLookupListsTheDynastiesAndAsksForPaymentThatIsRefused()
        {
            Login(W);
            Open(W, "公历日历");
            W.Click(Tab + "DataChoose/ChooseYear");
            W.Click(Picker + "Type/find");
            W.Wait(2);
            string dynasties = Page + "ChooseChaoDai(Clone)/";
            Assert.Equal(new[] { "明", "清", "中华民国" },
                World.Existing(dynasties + "ScrollView/Viewport/Content").transform.Cast<Transform>().Select(c => Text(c, "Label")));
            W.Click(dynasties + "Operation/Sure");
            W.Wait(2);
            Assert.Equal("查年号需要先购买", Text(Page + "VipDialog(Clone)/BG/Content"));
            W.Click(Page + "VipDialog(Clone)/BG/Function/YuanBao");
            W.Wait(2);
            Assert.Equal("购买未成功，元宝未扣除", Text("UIRoot/Top/toast/Text"));
            Assert.Equal(120, (int)W.Server.Store.Account(2001)["Yuanbao"]);
        }

        [Fact]
        public void TheSettingsFeedbackOpensOneFeedbackPageHoweverOftenTheDialogWasOpened()
        {
            Login(W);
            Open(W, "公历日历");
            // The settings dialog is opened three times and each time dismissed by a click on its
            // own root; one Back must then leave the feedback page.
            for (int i = 0; i < 3; i++)
            {
                W.Click(Tab + "TitleBar/Setting");
                W.Click(Tab + "SettingDialog");
            }
            W.Click(Tab + "TitleBar/Setting");
            W.Click(Tab + "SettingDialog/function/fankui");
            W.Wait(2);
            Assert.Equal("FeedBackPage", ScreenViewManager.instance.MainLayer.Current);
            W.Back();
            W.Wait(2);
            Assert.NotEqual("FeedBackPage", ScreenViewManager.instance.MainLayer.Current);
        }

        internal static void Open(World w, string title)
        {
            w.Click(Page + "NavigationBar/wannianli");
            w.Wait(3);
            // The settings dialog is used only when the title differs, so calling Open for the
            // view already shown does nothing more.
            if (Text(Tab + "TitleBar/Title") != title)
            {
                w.Click(Tab + "TitleBar/Setting");
                // Any title other than the solar and lunar ones selects the solar-term view.
                w.Click(Tab + "SettingDialog/function/" + (title == "公历日历" ? "gongli" : title == "农历日历" ? "nongli" : "jieqili"));
                Settle(w);
            }
        }

        /// <summary>A seed user logged in as the login page leaves it; the Me tab loads the profile.</summary>
        internal static void Login(World w)
        {
            PlayerPrefs.SetInt("IsLogin", 1);
            // Always user 2001; unlike OpenHome in the screens tests, UserData.UserId is not set
            // here, and the Me tab visit is what loads the profile.
            PlayerPrefs.SetInt("UserId", 2001);
            w.Click(Page + "NavigationBar/wode");
            w.Wait(2);
        }

        /// <summary>The year picker of the Western and lunar views: its Western wheels turned from today to the date.</summary>
        internal static void PickDate(World w, int year, int month, int day = 0)
        {
            w.Click(Tab + "DataChoose/ChooseYear");
            // The drag is (today - target) * 100, the opposite sign of the screens tests' Turn:
            // from 2025 to 2024 is +100.
            w.Drag(Picker + "GongLiData/ScrollViewYear", (Now.Year - year) * 100, 0);
            w.Drag(Picker + "GongLiData/ScrollViewMonth", (Now.Month - month) * 100, 0);
            if (day > 0)
            {
                // A day of 0 or less leaves the day wheel where it opened.
                w.Drag(Picker + "GongLiData/ScrollViewDay", (Now.Day - day) * 100, 0);
            }
            w.Click(Picker + "Operation/GainData");
            Settle(w);
        }

        /// <summary>Waits for the answers, and for the details that the page asks for a moment after it is drawn.</summary>
        internal static void Settle(World w)
        {
            // Wait, then a few frames for the delayed detail request, then another wait for its
            // reply.
            w.Wait(3);
            w.Frames(4);
            w.Wait(3);
        }

        /// <summary>A finger's flick over the month list, as the Player's drag command.</summary>
        static void Swipe(World w, float dx)
        {
            w.Drag(List, dx, 0);
            Settle(w);
        }

        internal static void Tap(World w, Transform t)
        {
            // Unlike the screens tests' Tap, this waits for server replies after the handlers run.
            foreach (var h in t.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData(EventSystem.current));
            w.Wait(2);
        }

        internal static string Text(string path) { return World.Existing(path).GetComponent<Text>().text; }
        static string Text(Transform t, string child) { return t.Find(child).GetComponent<Text>().text; }
        static string Header() { return Text(Tab + "DataChoose/ChooseYear/num") + "/" + Text(Tab + "DataChoose/ChooseMonth/num"); }
        /// <summary>
        /// The month page currently shown, named Item under the list content.
        /// </summary>
        static Transform Shown() { return World.Existing(List + "/Viewport/Content/Item").transform; }
        static Transform[] Cells() { return Shown().Find("Days").Cast<Transform>().ToArray(); }
        /// <summary>
        /// Returns the first cell whose zhu text equals the label; First throws if no cell has it.
        /// </summary>
        static Transform Cell(string day) { return Cells().First(c => Text(c, "zhu") == day); }
    }

    /// <summary>The era lookup for a user the store marks paid (a world of its own).</summary>
    public class CalendarTabPaidTests : IClassFixture<WorldFixture>
    {
        readonly WorldFixture fixture;
        public CalendarTabPaidTests(WorldFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void APaidUserPicksAYearByItsEraNameAndSeesItsMonth()
        {
            var w = fixture.World;
            w.Server.Store.MarkPaid(2001);
            CalendarTabTests.Login(w);
            CalendarTabTests.Open(w, "公历日历");
            w.Click(CalendarTabTests.Tab + "DataChoose/ChooseYear");
            w.Click(CalendarTabTests.Picker + "Type/find");
            w.Wait(2);
            // The call a Sure click would make with 清, made directly.
            Window_BaZiPaiPan.GetNianHaoByChaoDai("清"); // as Sure sends the dynasty chosen in the list
            w.Wait(2);
            var rows = World.Existing(CalendarTabTests.Page + "ChaoDaiDialog(Clone)/ScrollView/Viewport/Content").transform.Cast<Transform>().ToList();
            // The list for 清 holds 268 rows, matched by reign name and year number.
            Assert.Equal(268, rows.Count);
            var guangXu = rows.First(r => r.Find("NianHao").GetComponent<Text>().text == "光绪" && r.Find("NianShu").GetComponent<Text>().text == "元年");
            Assert.Equal("公元1875年", guangXu.Find("GongLiNian").GetComponent<Text>().text);
            Assert.Equal("清-德宗-载湉", guangXu.Find("JieShao").GetComponent<Text>().text);

            CalendarTabTests.Tap(w, guangXu);
            // Tapping the row fills the picker, and GainData applies year 1875 to the tab.
            w.Click(CalendarTabTests.Picker + "Operation/GainData");
            CalendarTabTests.Settle(w);
            Assert.Equal("1875", CalendarTabTests.Text(CalendarTabTests.Tab + "DataChoose/ChooseYear/num"));
            Assert.Equal("清 光绪元年", CalendarTabTests.Text(CalendarTabTests.Panels + "ChaoDaiInfo/Text"));
        }
    }
}
