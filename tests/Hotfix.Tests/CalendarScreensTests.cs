/*
 * Drives the home page's calendar screens through the shared fixture's World: it clicks scene
 * paths built from the constants below, waits for server replies with W.Wait or for frames with
 * W.Frames, and then compares the text on screen with values recomputed from ChineseDateTime,
 * DbData and NativeData. OpenHome puts a seed user on the home tab, and every test starts there.
 * SetSolar and Turn move a date picker's wheels by their offset from the current time, and JumpTo
 * wraps this for the almanac title. Tap fires click handlers directly on rows that share one
 * template path, so it works where a click by path cannot pick a single row. Payment is set per
 * user on the server's store through MarkPaid, and the purchase-refusal checks use users who are
 * not marked at that point.
 */
using System;
using System.Linq;
using BDFramework.ScreenView;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>The calendar screens from the home page: almanac, 24 solar terms, day selection, sundial, and their pickers.</summary>
    public class CalendarScreensTests : IClassFixture<WorldFixture>
    {
        /// <summary>
        /// Scroll content of the home panel; the almanac tile and the function tiles are reached
        /// under it.
        /// </summary>
        const string Home = "UIRoot/Bottom/MainPage/ShouYeMianBan/ScrollView/Viewport/Content";
        const string Lhl = "UIRoot/Bottom/LaoHuangLiPage";
        /// <summary>
        /// The horizontal almanac pager; Day picks the one active page out of its content.
        /// </summary>
        const string Pages = Lhl + "/ScrollView/Viewport/Content/ScrollViewHuangLi";
        const string Jq = "UIRoot/Bottom/ErSiJieQi";
        const string Zr = "UIRoot/Bottom/ZeRiChaXun";
        /// <summary>
        /// Begins with a slash because it is appended to a screen root: the date picker appears as
        /// a clone under the screen that opened it, for example Lhl + Picker.
        /// </summary>
        const string Picker = "/ChooseGongNongLi(Clone)";
        readonly WorldFixture fixture;
        /// <summary>
        /// Read through the fixture on every use, so all helpers act on the fixture's one world.
        /// </summary>
        Player.World W { get { return fixture.World; } }

        public CalendarScreensTests(WorldFixture fixture) { this.fixture = fixture; }

        /// <summary>A user of the seed, logged in as the login page leaves it, on the home tab.</summary>
        void OpenHome(int userId)
        {
            // The prefs and UserData.UserId are set before NextPage, so MainPage is built already
            // logged in as this user.
            PlayerPrefs.SetInt("IsLogin", 1);
            PlayerPrefs.SetInt("UserId", userId);
            UserData.instance.UserId = userId;
            CommonUtil.NextPage("MainPage");
            W.Wait();
            W.Click("UIRoot/Bottom/MainPage/NavigationBar/shouye");
        }

        /// <summary>
        /// Statically resolves the path in the current world and reads its Text component; the path
        /// must lead to an object that has one.
        /// </summary>
        static string Text(string path) { return Player.World.Existing(path).GetComponent<Text>().text; }
        static string Toast { get { return Text("UIRoot/Top/toast/Text"); } }
        static Transform Child(string path, int index) { return Player.World.Existing(path).transform.GetChild(index); }

        /// <summary>A finger on an object whose path is not unique (rows made from one template).</summary>
        void Tap(Transform t)
        {
            // Each IPointerClickHandler on the object gets its own synthetic event. Only one frame
            // passes after it, which is enough for local UI changes but not for a server reply.
            foreach (var h in t.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData(EventSystem.current));
            W.Frames(1);
        }

        /// <summary>The almanac page in view.</summary>
        static Transform Day { get { return Player.World.Existing(Pages + "/Viewport/Content").transform.Cast<Transform>().Single(t => t.gameObject.activeSelf); } }
        static string DayText(string path) { return Day.Find(path).GetComponent<Text>().text; }

        /// <summary>Turns a picker's Western wheels (opened on now) to the date and hour.</summary>
        void SetSolar(string picker, DateTime date)
        {
            // The wheels open on the current time, so each field is moved by target minus now, and
            // each field is handled on its own. For example, with now at 2025-06-15 08:00 and a
            // target of 2024-02-10 14:00, the turns are year -1, month -4, day -5 and hour +6.
            var now = DateTime.Now;
            Turn(picker + "/GongLiData/ScrollViewYear", date.Year - now.Year);
            Turn(picker + "/GongLiData/ScrollViewMonth", date.Month - now.Month);
            Turn(picker + "/GongLiData/ScrollViewDay", date.Day - now.Day);
            Turn(picker + "/GongLiData/ScrollViewHour", date.Hour - now.Hour);
        }

        void Turn(string wheel, int items)
        {
            // Each item is 100 units of drag, and the sign is flipped, so items = 3 drags -300 and
            // a positive count moves to a later value. A count of zero sends no drag at all.
            if (items != 0) W.Drag(wheel, -100f * items, 0);
        }

        void JumpTo(DateTime date)
        {
            // The almanac title opens the picker; GainData confirms it, and the Wait lets the
            // server's reply redraw the day.
            W.Click(Lhl + "/TitleBar/title");
            SetSolar(Lhl + Picker, date);
            W.Click(Lhl + Picker + "/Operation/GainData");
            W.Wait();
        }

        [Fact]
        public void TheAlmanacOpensOnTodayFromItsTileAndSwipesDayByDay()
        {
            OpenHome(2001);
            W.Click(Home + "/HuangLi");
            W.Wait();
            // The main page's preload (a bare reply) opened the page; the swipes' replies carry their page.
            Assert.Equal("LaoHuangLiPage", ScreenViewManager.instance.MainLayer.Current);
            DateTime today = DateTime.Today;
            // The day must be today's date by the local clock of the test run.
            Assert.Equal(today.Day.ToString(), DayText("Top/yangli"));
            Assert.Equal(new ChineseDateTime(today).GetEraDay(), DayText("Bottom/bazi/title/rgz"));
            // ygz and rgz are read off screen; Substring(1) drops their first character before the
            // lookups, while GetDayYiJi takes the day value whole, exactly as the page's own
            // lookups are expected to.
            string ygz = DayText("Bottom/bazi/title/ygz"), rgz = DayText("Bottom/bazi/title/rgz");
            Assert.Equal(DbData.GetHuangHeiDao(ygz.Substring(1), rgz.Substring(1)).xs, DayText("Bottom/huangheidao/Text"));
            Assert.Equal(DbData.GetDayYiJi(ygz.Substring(1), rgz).ys, DayText("Bottom/yishi/Text"));
            // Active children of the hour row are counted, leaving out the one named "1"; twelve
            // must remain.
            Assert.Equal(12, Day.Find("Bottom/shichen").Cast<Transform>().Count(t => t.gameObject.activeSelf && t.name != "1"));

            // A -60 drag moves the pager one day forward. The two +60 drags below go back two
            // days, so the day shown goes from today+1 to today-1.
            W.Drag(Pages, -60, 0);
            W.Wait();
            Assert.Equal(today.AddDays(1).Day.ToString(), DayText("Top/yangli"));
            Assert.Equal(new ChineseDateTime(today.AddDays(1)).GetEraDay(), DayText("Bottom/bazi/title/rgz"));
            W.Drag(Pages, 60, 0);
            W.Drag(Pages, 60, 0);
            W.Wait();
            Assert.Equal(today.AddDays(-1).Day.ToString(), DayText("Top/yangli"));

            // The 宜 dialog explains each term of the day; the hour dialog shows a tapped hour's 纳音.
            Tap(Day.Find("Bottom/yishi"));
            // The 宜 text is split on commas, and both sides are sorted before the compare, so only
            // the set of terms has to match, not their order.
            var terms = DayText("Bottom/yishi/Text").Split(',');
            var rows = Player.World.Existing(Lhl + "/CommonDialog/ScrollView/Viewport/Content").transform.Cast<Transform>().ToList();
            Assert.Equal(terms.OrderBy(t => t), rows.Select(r => r.Find("title").GetComponent<Text>().text).OrderBy(t => t));
            var row = rows.First(r => r.Find("title").GetComponent<Text>().text == terms[0]);
            // The term is wrapped in single quotes for the lookup, and the result is indexed by
            // the bare term.
            Assert.Equal(DbData.GetYiJiJieShi("'" + terms[0] + "'")[terms[0]], row.Find("detail").GetComponent<Text>().text);
            Tap(Day.Find("Bottom/shichen"));
            // The fourth hour child (index 3) is tapped; the expected 纳音 comes from the day's stem
            // (the first character of rgz) with the literal 6 passed to GanZhiDayString.
            Tap(Child(Lhl + "/ShiChenDialog/ShiChen", 3));
            string dayStem = DayText("Bottom/bazi/title/rgz").Substring(0, 1);
            Assert.Equal("卯时：", Text(Lhl + "/ShiChenDialog/ScrollView/Viewport/Content/time"));
            Assert.Equal(NativeData.GetJxwx(NativeData.GanZhiDayString(dayStem, 6)), Text(Lhl + "/ShiChenDialog/ScrollView/Viewport/Content/wuxing/text"));

            W.Click(Lhl + "/ScrollView/Viewport/Content/BaZiPaiPan");
            // The eight-character page is pushed at the front of the page list, which shows that
            // the click navigated.
            Assert.Equal("BaZiPaiPan", MonoSingleton<ProjectSetting>.instance.PageList[0]);
        }

        [Fact]
        public void TheTitlePickerJumpsToAChosenDayWithItsMarks()
        {
            OpenHome(2001);
            W.Click(Home + "/HuangLi");
            W.Wait();
            // JumpTo turns the wheels relative to now, so it works on any run date.
            JumpTo(new DateTime(2024, 2, 10));
            Assert.Equal("2024年2月", Text(Lhl + "/TitleBar/title"));
            Assert.Equal("甲辰龙年", DayText("Top/ganzhi"));
            Assert.Equal("正月初一", DayText("Top/nongli"));
            // The solar-term mark is checked by its sprite name, since it has no text.
            Assert.Equal("solarterm_cj", Day.Find("Top/jieqi").GetComponent<Image>().sprite.name);
            Tap(Day.Find("Top/jieqi"));
            Assert.Equal("WebviewPage", MonoSingleton<ProjectSetting>.instance.PageList[0]);
            Assert.EndsWith("/chunjie.html", UserData.instance.WebViewUrl);
            // Goes back from the web view before the next JumpTo, which needs the almanac title to
            // be reachable.
            W.Back();

            // 2024-01-01, a 甲子 day, is the 11th of 冬至 (2023-12-22) and the second day of 二九.
            JumpTo(new DateTime(2024, 1, 1));
            // Counting 2023-12-22 as day 1, December 31 is day 10 and 2024-01-01 is day 11.
            Assert.Equal("冬至第11天", DayText("Top/jieqinum"));
            Assert.Equal("二九第2天", DayText("Top/fujiu"));
            Assert.Equal("七十二物候 水泉动", DayText("Top/wuhou"));
            Assert.Equal("拆补法：冬至上元 阳遁一局", DayText("Top/chaibufa"));
            Assert.Equal("茅山法：冬至下元 阳遁四局", DayText("Top/maoshanfa"));
            Assert.Equal("置闰法：小寒上元 阳遁二局", DayText("Top/zhirunfa"));
            JumpTo(new DateTime(2024, 7, 25));
            Assert.Equal("中伏第1天", DayText("Top/fujiu"));

            // Before the lunar tables begin the server refuses the day.
            JumpTo(new DateTime(1900, 7, 25));
            // A date outside the server's range only shows a toast; this is the last step, so the
            // day left shown is not checked.
            Assert.Equal("只能查询1901年2月19日至2101年1月28日", Toast);
        }

        [Fact]
        public void TheSolarTermsTableShowsThisYearAndOtherYearsOnlyOncePaid()
        {
            OpenHome(2003);
            W.Click(Home + "/Function/CeSuan/24Jieqi");
            W.Wait();
            int year = DateTime.Now.Year;
            // The table opens on the current year of the run.
            Assert.Equal("二十四节气 " + year + "年", Text(Jq + "/TitleBar/title"));
            // Row index 3 is expected to be 立春, with its time matching GetJieQiTime for the same
            // year, formatted down to seconds.
            var row = Child(Jq + "/ScrollView/Viewport/Content", 3);
            DateTime liChun = ChineseDateTime.GetJieQiTime(year, 2);
            Assert.Contains("立春", row.Find("jieqi").GetComponent<Text>().text);
            Assert.Equal(liChun.ToString("yyyy年MM月dd日HH时mm分ss秒"), row.Find("gongli/Text").GetComponent<Text>().text);

            W.Click(Jq + "/TitleBar/title");
            W.Type(Jq + "/InputYear(Clone)/Type/input", "2024");
            W.Click(Jq + "/InputYear(Clone)/Operation/Sure");
            W.Wait();
            // User 2003 is not yet paid here, so choosing another year opens the purchase dialog
            // instead of loading it.
            Assert.Equal("查看其他年份的二十四节气表需要购买", Text(Jq + "/VipDialog(Clone)/BG/Content"));
            W.Click(Jq + "/VipDialog(Clone)/BG/Function/YuanBao");
            W.Wait();
            Assert.Equal("元宝余额不足，请先充值", Toast);
            // A failed purchase leaves the table on the current year.
            Assert.Equal("二十四节气 " + year + "年", Text(Jq + "/TitleBar/title"));

            // Marking the user paid in the fixture's store lets the same input go through on the
            // second try.
            fixture.World.Server.Store.MarkPaid(2003);
            W.Click(Jq + "/TitleBar/title");
            W.Type(Jq + "/InputYear(Clone)/Type/input", "2024");
            W.Click(Jq + "/InputYear(Clone)/Operation/Sure");
            W.Wait();
            Assert.Equal("二十四节气 2024年", Text(Jq + "/TitleBar/title"));
            row = Child(Jq + "/ScrollView/Viewport/Content", 3);
            // StartsWith pins the time only down to the tens of minutes, so the last minute digit
            // and the seconds are not checked.
            Assert.StartsWith("2024年02月04日16时2", row.Find("gongli/Text").GetComponent<Text>().text);
            Assert.Equal("腊月廿五日16时", row.Find("nongli/Text").GetComponent<Text>().text);
        }
            /// <summary>An activity of the day search (category, label), its dialog and the picked dates.</summary>
        void AskDays(int category, int activity, DateTime start, DateTime end, DateTime? man = null, DateTime? woman = null)
        {
            Tap(Child(Zr + "/ScrollView/Viewport/Content", category).Find("Types").GetChild(activity));
            foreach (var (field, date) in new[] { ("Start", (DateTime?)start), ("End", end), ("ManDate", man), ("WomanDate", woman) })
            {
                if (date == null) continue;
                if (field == "ManDate") W.Toggle(Zr + "/DateDialog/BG/UseBaZi", true);
                W.Click(Zr + "/DateDialog/BG/" + field + "/date");
                SetSolar(Zr + Picker, date.Value);
                W.Click(Zr + Picker + "/Operation/GainData");
            }
            W.Click(Zr + "/DateDialog/BG/Sure");
            W.Wait();
        }

        /// <summary>The days from start to end whose almanac row lists the term under 宜 (or 忌).</summary>
        static int[] Days(DateTime start, DateTime end, string term, bool ji)
        {
            // The range is inclusive: March 1 to March 31 gives 31 candidates. Terms are matched
            // exactly after splitting on commas. Only day-of-month numbers are returned, so a
            // range over two months gives repeated numbers in date order, which the ordered
            // compare against Cards keeps apart.
            return Enumerable.Range(0, (end - start).Days + 1).Select(i => start.AddDays(i)).Where(d =>
            {
                var c = new ChineseDateTime(d);
                var row = DbData.GetDayYiJi(c.GetEraMonth().Substring(1), c.GetEraDay());
                return (ji ? row.js : row.ys).Split(',').Contains(term);
            }).Select(d => d.Day).ToArray();
        }

        static string[] Cards(string field)
        {
            // Only DateInfo(Clone) rows count, so the person cards in the same list are skipped.
            return Player.World.Existing("UIRoot/Bottom/ZeRiListPage/ScrollView/Viewport/Content").transform.Cast<Transform>()
                .Where(t => t.name == "DateInfo(Clone)").Select(t => t.Find(field).GetComponent<Text>().text).ToArray();
        }

        [Fact]
        public void TheDaySearchStopsAtThePurchaseUntilPaid()
        {
            OpenHome(2002);
            W.Click(Home + "/Function/CeSuan/jirichaxun");
            // Category 1, activity 6 (indexes, not labels); start and end fall inside one month.
            AskDays(1, 6, new DateTime(2025, 3, 1), new DateTime(2025, 3, 31));
            Assert.Equal("择日查询为付费功能，请购买后使用", Text(Zr + "/VipDialog(Clone)/BG/Content"));
            // A refused purchase must not raise the offline notice.
            Assert.False(ConnecteManager.OffLineNotice.activeSelf);
            W.Click(Zr + "/VipDialog(Clone)/BG/Function/YuanBao");
            W.Wait();
            Assert.Equal("元宝余额不足，请先充值", Toast);
            // After the failed purchase the user stays on the search screen.
            Assert.Equal("ZeRiChaXun", ScreenViewManager.instance.MainLayer.Current);
        }

        [Fact]
        public void ACoupleSearchListsTheGoodDaysForAWeddingAndBothPersons()
        {
            // The user is marked paid before the screen opens, so the query reaches the result
            // list.
            fixture.World.Server.Store.MarkPaid(2001);
            OpenHome(2001);
            W.Click(Home + "/Function/CeSuan/jirichaxun");
            DateTime start = new DateTime(2025, 3, 1), end = new DateTime(2025, 4, 30);
            DateTime man = new DateTime(1990, 5, 20, 14, 0, 0), woman = new DateTime(1992, 8, 8, 9, 0, 0);
            AskDays(0, 0, start, end, man, woman);
            Assert.Equal("ZeRiListPage", ScreenViewManager.instance.MainLayer.Current);
            Assert.Equal("结婚大典", Text("UIRoot/Bottom/ZeRiListPage/TitleBar/title"));
            int[] days = Days(start, end, "嫁娶", false);
            Assert.NotEmpty(days);
            // Card order must equal the date order of the recomputed 宜 days.
            Assert.Equal(days.Select(d => d.ToString()), Cards("Ri"));
            Assert.All(Cards("YiJi"), t => Assert.Equal("宜：结婚大典", t));

            // Each person's card: the 命宫 by gender, the hour pillar of the chosen hour.
            var persons = Player.World.Existing("UIRoot/Bottom/ZeRiListPage/ScrollView/Viewport/Content").transform.Cast<Transform>()
                .Where(t => t.name == "PersionInfo(Clone)").ToList();
            // The man's card comes first, then the woman's, in the order their dates were entered.
            Assert.Equal(2, persons.Count);
            // EndsWith leaves room for a label before the value.
            Assert.EndsWith(NativeData.ChaXunMingGong(1990, 5, 20, "男"), persons[0].Find("mg").GetComponent<Text>().text);
            Assert.EndsWith(NativeData.ChaXunMingGong(1992, 8, 8, "女"), persons[1].Find("mg").GetComponent<Text>().text);
            Assert.EndsWith(new ChineseDateTime(man).GetEraHour(), persons[0].Find("bz").GetComponent<Text>().text);
            Assert.EndsWith(new ChineseDateTime(woman).GetEraHour(), persons[1].Find("bz").GetComponent<Text>().text);
        }

        [Fact]
        public void AJiSearchListsTheDaysTheActivityIsToBeAvoided()
        {
            fixture.World.Server.Store.MarkPaid(2001);
            OpenHome(2001);
            W.Click(Home + "/Function/CeSuan/jirichaxun");
            // 竖柱上梁 searches one almanac term, explained in its dialog.
            Tap(Child(Zr + "/ScrollView/Viewport/Content", 2).Find("Types").GetChild(7));
            Assert.Equal("竖立房屋梁柱。", Text(Zr + "/DateDialog/BG/JainJie"));
            W.Click(Zr + "/ChaJi");
            DateTime start = new DateTime(2025, 3, 1), end = new DateTime(2025, 4, 30);
            AskDays(2, 0, start, end);
            Assert.Equal("动土", Text("UIRoot/Bottom/ZeRiListPage/TitleBar/title"));
            int[] days = Days(start, end, "动土", true);
            Assert.NotEmpty(days);
            // The 忌 days must differ from the 宜 days of the same term, so the list cannot come
            // from the wrong column.
            Assert.NotEqual(Days(start, end, "动土", false), days);
            Assert.Equal(days.Select(d => d.ToString()), Cards("Ri"));
            Assert.All(Cards("YiJi"), t => Assert.Equal("忌：动土", t));
        }

        [Fact]
        public void ASolarDayTheMonthLacksIsItsLastDay()
        {
            OpenHome(2002);
            W.Click(Home + "/Function/CeSuan/jirichaxun");
            // The first type of the first category; the path resolves only to the first clone.
            W.Click(Zr + "/ScrollView/Viewport/Content/Item(Clone)/Types/type(Clone)");
            W.Click(Zr + "/DateDialog/BG/Start/date");
            SetSolar(Zr + Picker, new DateTime(2025, 2, 1));
            // From the 1st, 29 more items would be the 30th; February 2025 has 28 days, so the
            // field must read the 28th.
            Turn(Zr + Picker + "/GongLiData/ScrollViewDay", 29);
            W.Click(Zr + Picker + "/Operation/GainData");
            Assert.StartsWith("2025年2月28日", Text(Zr + "/DateDialog/BG/Start/date"));
        }

        [Fact]
        public void TheLunarWheelsGiveALeapMonthItsOwnLength()
        {
            OpenHome(2002);
            W.Click(Home + "/Function/CeSuan/jirichaxun");
            W.Click(Zr + "/ScrollView/Viewport/Content/Item(Clone)/Types/type(Clone)");
            const string lunar = Zr + Picker + "/NongLiData";
            // 2025 has a leap sixth month: 六月 has 30 days, 闰六月 29. 2025-10-01 was 八月初十.
            foreach (var (steps, text) in new[] { (3, "2025年六月三十"), (2, "2025年闰六月初一") })
            {
                W.Click(Zr + "/DateDialog/BG/Start/date");
                // Western wheels are selected first so that SetSolar's offsets from now apply to
                // them, and then the view switches to lunar; three frames let the lunar wheels
                // build.
                W.Click(Zr + Picker + "/Type/gongli");
                SetSolar(Zr + Picker, new DateTime(2025, 10, 1));
                W.Click(Zr + Picker + "/Type/nongli");
                W.Frames(3);
                Turn(lunar + "/ScrollViewMonth(Clone)", -steps);
                // From 初十, 29 - 9 = 20 items forward on the day wheel.
                Turn(lunar + "/ScrollViewDay(Clone)", 29 - 9);
                W.Click(Zr + Picker + "/Operation/GainData");
                Assert.StartsWith(text, Text(Zr + "/DateDialog/BG/Start/date"));
            }
        }

        [Fact]
        public void TheSundialTurnsToTheTimeOfDayAndOpensItsPages()
        {
            OpenHome(2001);
            W.Click(Home + "/MinSuCeSuan/Content/rigui");
            Assert.Equal("RiGuiPage", ScreenViewManager.instance.MainLayer.Current);
            var now = DateTime.Now;
            // Five seconds' worth of frames at 24 per second let the hand finish its turn.
            W.Frames(24 * 5);
            // Minutes since midnight times 0.25, negated, truncated to int and folded into 0 to
            // 359. At 14:30 this is 870 minutes, which gives 217.5, then -217, then (-217 % 360 +
            // 360) % 360 = 143.
            float expected = ((-(int)((now.Hour * 60 + now.Minute) * 0.25f)) % 360 + 360) % 360;
            var hand = Player.World.Existing("UIRoot/Bottom/RiGuiPage/ScrollView/Viewport/Content/ZhiZhen").transform;
            // The difference is wrapped into -180 to 180, so 359.5 against 0.2 counts as -0.7 and
            // passes.
            Assert.InRange((hand.localEulerAngles.z - expected + 540) % 360 - 180, -1f, 1f);

            W.Click("UIRoot/Bottom/RiGuiPage/ScrollView/Viewport/Content/rigui3");
            Assert.Equal("WebviewPage", MonoSingleton<ProjectSetting>.instance.PageList[0]);
            Assert.Equal("https://content.example/rigui/rigui03.html", UserData.instance.WebViewUrl);
        }

        [Fact]
        public void ThePlacePickerWalksCountryProvinceCityCountyAndHandsBackTheCoordinates()
        {
            var host = Player.World.Existing("UIRoot/Bottom").transform;
            // The picker is built directly under UIRoot/Bottom; GainDataAction counts completed
            // choices.
            var place = new ChoosePlace();
            int chosen = 0;
            place.GainDataAction = () => chosen++;
            place.Init(host);
            Tap(Child("UIRoot/Bottom/Country/ScrollView/Viewport/Content", 0));
            Assert.Equal("请选择省份", Text("UIRoot/Bottom/Province/Title/Text"));
            Tap(Child("UIRoot/Bottom/Province/ScrollView/Viewport/Content", 0));
            Tap(Child("UIRoot/Bottom/City/ScrollView/Viewport/Content", 0));
            var counties = Player.World.Existing("UIRoot/Bottom/Counties/ScrollView/Viewport/Content").transform;
            // County rows share one template, so the row is found by its text.
            Tap(counties.Cast<Transform>().First(t => t.GetComponent<Text>().text == "海淀区"));
            Assert.Equal(1, chosen);
            Assert.Equal(new[] { "中国", "北京市", "北京市", "海淀区", "116.30", "39.96" },
                new[] { place.chooseCountry, place.chooseProvince, place.chooseCity, place.chooseCounties, place.chooseLng, place.chooseLat });
            // The country panel is gone once a choice completes.
            Assert.Null(Player.World.Existing("UIRoot/Bottom/Country"));

            // A country without provinces is chosen at once.
            place.Init(host);
            Tap(Player.World.Existing("UIRoot/Bottom/Country/ScrollView/Viewport/Content").transform.Cast<Transform>().First(t => t.GetComponent<Text>().text == "美国"));
            Assert.Equal(2, chosen);
            Assert.Equal("美国", place.chooseCountry);
            Assert.Equal("-77.04", place.chooseLng);
        }
    }
}
