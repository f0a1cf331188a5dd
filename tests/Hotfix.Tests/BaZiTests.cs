/*
 * Drives the app's real UI through the shared fixture world to check the BaZi flows end to end:
 * the chart form, the chart, saved charts, pillars to dates and the marriage match. Each test
 * first calls Login to set the login prefs and reload the main page. It then opens a form, fills
 * it through PickDate and PickPlace, which work the snap wheels with Middle and Turn, and reads
 * results back through Text and Pillars. xUnit builds the class once per test, so the constructor
 * marks users 2001 and 2002 paid on the fixture's server store before every test, while 2003 is
 * left to meet the purchase dialogs.
 */
using System.Linq;
using BDFramework.ScreenView;
using SuperScrollView;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>
    /// BaZi: the chart form, the chart, saved charts, pillars to dates, the marriage match. User 2003
    /// never pays; 2001 and 2002 are marked paid on the stand-in.
    /// </summary>
    public class BaZiTests : IClassFixture<WorldFixture>
    {
        /// <summary>
        /// Both prefixes end in a slash, so callers append child paths directly. Chart is the
        /// content of the chart page's scroll view.
        /// </summary>
        const string Form = "UIRoot/Bottom/BaZiPaiPan/";
        const string Chart = "UIRoot/Center/XianTianMingPan/ScrollView/Viewport/Content/";
        /// <summary>
        /// The fixture is shared by every test in the class, so state left on its world carries
        /// over and each test logs in again before acting.
        /// </summary>
        readonly WorldFixture fixture;

        public BaZiTests(WorldFixture fixture)
        {
            this.fixture = fixture;
            // The marks are made on the shared store, so they hold for the whole run and not only
            // for the current test.
            fixture.World.Server.Store.MarkPaid(2001);
            fixture.World.Server.Store.MarkPaid(2002);
        }

        Player.World W { get { return fixture.World; } }

        /// <summary>
        /// Looks up a live object by its hierarchy path with World.Existing and returns the string
        /// of its Text component.
        /// </summary>
        static string Text(string path) { return Player.World.Existing(path).GetComponent<Text>().text; }

        static string ToastText { get { return Text("UIRoot/Top/toast/Text"); } }

        static string Pillars()
        {
            // Reads the year, month, day and hour labels in that order, strips any rich-text tag
            // with the regex, and joins them with spaces; a label such as <color=red>庚</color>午
            // becomes 庚午.
            return string.Join(" ", new[] { "Nian", "Yue", "Ri", "Shi" }.Select(p =>
                System.Text.RegularExpressions.Regex.Replace(Text(Chart + "PaiBaZi/Top/QianKun/" + p), "<[^>]*>", "")));
        }

        /// <summary>A finger taps this object (one of several rows of the same name).</summary>
        void Tap(Transform t)
        {
            // Invokes every click handler on this exact transform instead of clicking by path,
            // because a path cannot single out one of several rows that share a name.
            foreach (var h in t.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData(EventSystem.current));
            W.Wait(2);
        }

        /// <summary>The user logs in as the login page leaves it and opens the home tab.</summary>
        void Login(int userId)
        {
            // These are the prefs the login page leaves. Unloading MainPage before NextPage lets
            // the page be opened again under the new user id.
            PlayerPrefs.SetInt("IsLogin", 1);
            PlayerPrefs.SetInt("UserId", userId);
            BDFramework.UI.UIManager.instance.UnLoadWindows((int)WindowsID.MainPage);
            CommonUtil.NextPage("MainPage");
            W.Wait();
            W.Click("UIRoot/Bottom/MainPage/NavigationBar/shouye");
        }

        /// <summary>The item in the middle of a wheel, as the eye reads it.</summary>
        static string Middle(string wheel)
        {
            // Takes the item nearest the wheel's snap point and reads its TextName label, which is
            // the value shown in the middle.
            var list = Player.World.Existing(wheel).GetComponent<LoopListView2>();
            return list.GetShownItemByItemIndex(list.CurSnapNearestItemIndex).transform.Find("TextName").GetComponent<Text>().text;
        }

        /// <summary>Swipes a wheel by n items (the blank prefab's scroll rect is horizontal).</summary>
        void Turn(string wheel, int n)
        {
            // A negative x drag moves the wheel forward, about 100 units per item: Turn(wheel, 3)
            // drags -300, and a negative n drags right.
            W.Drag(wheel, -n * 100, 0);
            W.Wait(1);
        }

        void PickDate(string picker, int y, int m, int d, int h, int min)
        {
            string[] wheels = { "Year", "Month", "Day", "Hour", "Minute" };
            int[] to = { y, m, d, h, min };
            for (int i = 0; i < 5; i++)
            {
                string wheel = picker + "/GongLiData/ScrollView" + wheels[i];
                // Turns by the gap from the current middle value. If Year shows 2000 and y is
                // 1990, n is -10 and the drag is +1000. Each wheel's middle label must parse as an
                // integer.
                Turn(wheel, to[i] - int.Parse(Middle(wheel)));
            }
            W.Click(picker + "/Operation/GainData");
        }

        /// <summary>Picks 中国北京市北京市东城区, the first row of each level.</summary>
        void PickPlace(string page)
        {
            // Clicks the first cloned row of each level in order, from country down to county.
            foreach (var level in new[] { "Country", "Province", "City", "Counties" })
                W.Click(page + level + "/ScrollView/Viewport/Content/Item(Clone)");
        }

        /// <summary>
        /// Fills name, gender, date and place, then submits with cesuan. The page that opens next
        /// depends on whether the user is paid.
        /// </summary>
        void FillForm(string name, int y, int m, int d, int h, int min)
        {
            W.Click("UIRoot/Bottom/MainPage/ShouYeMianBan/ScrollView/Viewport/Content/BaZiPaiPan");
            W.Type(Form + "Founction/paipaninfo/name", name);
            W.Toggle(Form + "Founction/paipaninfo/gender/man", true);
            W.Click(Form + "Founction/paipaninfo/brithday");
            PickDate(Form + "ChooseGongNongLi(Clone)", y, m, d, h, min);
            W.Click(Form + "Founction/paipaninfo/address");
            PickPlace(Form);
            W.Click(Form + "Founction/paipaninfo/cesuan");
            W.Wait();
        }

        [Fact]
        public void ANewUserFillsTheChartFormAndMeetsThePurchaseDialog()
        {
            Login(2003);
            FillForm("张三", 1990, 5, 15, 10, 30);
            Assert.Equal("1990年5月15日 10:30", Text(Form + "Founction/paipaninfo/brithday"));
            Assert.Equal("中国北京市北京市东城区", Text(Form + "Founction/paipaninfo/address"));
            Assert.Equal("BaZiPaiPan", ScreenViewManager.instance.MainLayer.Current);
            // The unpaid user stays on the form, which now holds the purchase dialog.
            Assert.Equal("排八字需要开通会员，或用元宝购买普通盘", Text(Form + "VipDialog(Clone)/BG/Content"));

            // Buying with 元宝 is refused; the user stays on the form.
            W.Click(Form + "VipDialog(Clone)/BG/Function/YuanBao");
            W.Wait();
            Assert.Equal("元宝支付暂未开通，请开通会员", ToastText);
            // The dialog is gone even though the payment was refused.
            Assert.Null(Player.World.Existing(Form + "VipDialog(Clone)"));
            Assert.Equal("BaZiPaiPan", ScreenViewManager.instance.MainLayer.Current);
        }

        [Fact]
        public void APaidUserGetsTheChartOfTheDateGivenAndItsYears()
        {
            Login(2001);
            FillForm("李四", 1990, 5, 15, 10, 30);
            // For a paid user, the same submit opens the chart page instead.
            Assert.Equal("XianTianMingPan", ScreenViewManager.instance.MainLayer.Current);
            Assert.Equal("李四", Text(Chart + "PersonInfo/name/Text"));
            Assert.Equal("乾造", Text(Chart + "PaiBaZi/Top/QianKun"));
            // At 116.42°E the true solar time is 10:19, still the 巳 hour.
            Assert.Contains("<color=red>19</color>分", Text(Chart + "PersonInfo/taiyangshi/Text"));
            Assert.Equal("庚午 辛巳 庚辰 辛巳", Pillars());
            Assert.Equal("劫财", Text(Chart + "PaiBaZi/Top/ShiShen/Yue"));
            Assert.Equal("公历芒种：", Text(Chart + "PersonInfo/jieqi2"));
            Assert.Equal("大运顺排：", Text(Chart + "PersonInfo/nipai"));
            Assert.Equal("七杀", Text(Chart + "PaiBaZi/Bottom/ZhiShen/Yue/1"));
            Assert.Equal("路旁土", Text(Chart + "PaiBaZi/Bottom/ShiShen/Nian"));
            Assert.Equal("戌亥", Text(Chart + "PaiBaZi/Bottom/KongWang/Nian"));
            Assert.Equal("壬申[剑锋金]", Text(Chart + "PaiBaZi/Bottom/TaiYuan/Text"));

            // The first decade (壬午, from 1997) lists its ten years.
            Assert.Equal("1997", Text(Chart + "PaiDaYun/Top/Info/item(Clone)/nian1"));
            W.Click(Chart + "PaiDaYun/Top/Info/item(Clone)");
            W.Wait();
            // Collects the year label of every row on the years list in child order.
            var years = Player.World.Existing(Chart + "PaiLiuNian/Top/Viewport/Content").transform.Cast<Transform>()
                .Select(t => t.Find("nian").GetComponent<Text>().text).ToList();
            // The ordinal compare of four-digit strings follows numeric order, so this keeps the
            // years before 2007 and expects exactly 1997 to 2006, in order.
            Assert.Equal(Enumerable.Range(1997, 10).Select(y => y.ToString()), years.Where(y => string.Compare(y, "2007") < 0));

            // A day later, then two hours earlier.
            W.Click(Chart + "ChangeTime/RiJia");
            W.Wait();
            // RiJia moves the day on by one: the day pillar goes from 庚辰 to 辛巳, and the hour
            // pillar changes with it although the hour did not.
            Assert.Equal("庚午 辛巳 辛巳 癸巳", Pillars());
            W.Click(Chart + "ChangeTime/ShiJian");
            W.Wait();
            // ShiJian moves two hours back, which shifts only the hour pillar, from 癸巳 to 壬辰.
            Assert.Equal("庚午 辛巳 辛巳 壬辰", Pillars());
        }

        [Fact]
        public void ACastChartIsSavedListedPinnedOpenedAndDeleted()
        {
            // List page prefix. Its rows are cloned as item(Clone) under the scroll content.
            const string List = "UIRoot/Center/BaZiListPage/";
            Login(2002);
            FillForm("王五", 1984, 2, 4, 20, 0);
            // Two days into the lunar year 甲子, but before 立春 (23:19): still the year 癸亥.
            Assert.Equal("癸亥 乙丑 戊辰 壬戌", Pillars());
            // Moving the time does not save again.
            W.Click(Chart + "ChangeTime/ShiJia");
            W.Wait();
            W.Click("UIRoot/Center/XianTianMingPan/TitleBar/back");
            W.Click(Form + "TitleBar/jilu");
            W.Wait();
            var rows = Player.World.Existing(List + "ScrollView/Viewport/Content").transform;
            // Exactly one saved row, although the time was changed on the chart after the save.
            Assert.Single(rows.Cast<Transform>());
            Assert.Equal("王五", Text(List + "ScrollView/Viewport/Content/item(Clone)/name"));
            // The list shows month and day zero-padded, unlike the form's 1990年5月15日 style.
            Assert.Equal("1984年02月04日20点00分", Text(List + "ScrollView/Viewport/Content/item(Clone)/date"));

            // Pin it: grey, and still pinned when the list comes again.
            W.Click(List + "ScrollView/Viewport/Content/item(Clone)/setting");
            W.Toggle(List + "SettingDialog/Popup/totop", true);
            W.Click(List + "SettingDialog/option/sure");
            W.Wait();
            Assert.False(Player.World.Existing(List + "SettingDialog").activeSelf);
            // A pinned row is tinted DBDBDB on its RawImage.
            Assert.Equal(CommonUtil.HexToColor("DBDBDB"), Player.World.Existing(List + "ScrollView/Viewport/Content/item(Clone)").GetComponent<RawImage>().color);

            // The row opens its chart.
            W.Click(List + "ScrollView/Viewport/Content/item(Clone)");
            W.Wait();
            Assert.Equal("癸亥 乙丑 戊辰 壬戌", Pillars());
            W.Click("UIRoot/Center/XianTianMingPan/TitleBar/back");
            W.Wait();
            // Returning from the chart rebuilds the list, and the row keeps its pinned tint.
            Assert.Equal(CommonUtil.HexToColor("DBDBDB"), Player.World.Existing(List + "ScrollView/Viewport/Content/item(Clone)").GetComponent<RawImage>().color);
            W.Click(List + "ScrollView/Viewport/Content/item(Clone)/setting");
            // Because the row is already pinned, the pin toggle now offers to unpin.
            Assert.Equal("取消置顶", Text(List + "SettingDialog/Popup/totop/Label"));

            // Nothing ticked: the dialog just closes (and the blank prefab gets its delete toggle).
            W.Click(List + "SettingDialog/option/sure");
            Assert.False(Player.World.Existing(List + "SettingDialog").activeSelf);

            // Delete it: gone, and the list comes back empty.
            W.Click(List + "ScrollView/Viewport/Content/item(Clone)/setting");
            W.Toggle(List + "SettingDialog/Popup/delete", true);
            W.Click(List + "SettingDialog/option/sure");
            W.Wait();
            // After the delete, the content has no children left.
            Assert.Empty(Player.World.Existing(List + "ScrollView/Viewport/Content").transform.Cast<Transform>());
            W.Click("UIRoot/Center/BaZiListPage/TitleBar/back");
            W.Click(Form + "TitleBar/jilu");
            W.Wait();
            // Reopening the list shows the NoData placeholder instead of rows.
            Assert.True(Player.World.Existing(List + "ScrollView/Viewport/NoData").activeSelf);
        }

        /// <summary>Picks 庚午 辛巳 庚辰 辛巳 on the four wheels and asks for the dates.</summary>
        void PickPillars(string name)
        {
            // The wheel names Year, Month, Day and Hour are appended directly to this prefix.
            const string Picker = Form + "ChooseGanZhi(Clone)/TimeData/ScrollView";
            W.Click("UIRoot/Bottom/MainPage/ShouYeMianBan/ScrollView/Viewport/Content/BaZiPaiPan");
            W.Click(Form + "ZalraRix");
            W.Type(Form + "Founction/fantuiinfo/name", name);
            W.Click(Form + "Founction/fantuiinfo/zalrarix");
            Assert.Equal("甲子", Middle(Picker + "Year"));
            // Six steps from 甲子 through the sixty cycle reach 庚午.
            Turn(Picker + "Year", 6);
            Assert.Equal("戊寅", Middle(Picker + "Month"));
            // The Month wheel opens on 戊寅, and three steps reach 辛巳.
            Turn(Picker + "Month", 3);
            // Sixteen steps from 甲子 reach 庚辰.
            Turn(Picker + "Day", 16);
            Assert.Equal("丙子", Middle(Picker + "Hour"));
            // Five steps from 丙子 reach 辛巳.
            Turn(Picker + "Hour", 5);
            W.Click(Form + "ChooseGanZhi(Clone)/Operation/GainData");
            Assert.Equal("庚午年辛巳月庚辰日辛巳时", Text(Form + "Founction/fantuiinfo/zalrarix"));
            W.Click(Form + "Founction/fantuiinfo/cesuan");
            W.Wait();
        }

        [Fact]
        public void FourPillarsGiveTheirBirthDatesAndADateItsChart()
        {
            const string Rows = "UIRoot/Center/BaZiZalraRix/ScrollView/Viewport/Content";
            Login(2001);
            PickPillars("赵六");
            // Reads the time label of every result row.
            var times = Player.World.Existing(Rows).transform.Cast<Transform>().Select(r => r.Find("time").GetComponent<Text>().text).ToList();
            Assert.Contains("1990年05月15日10点00分", times);
            // Every result falls in 1930, 1990 or 2050, sixty years apart, because the same four
            // pillars recur on a sixty-year cycle.
            Assert.All(times, t => Assert.Matches("^(1930|1990|2050)年", t));
            var row = Player.World.Existing(Rows).transform.Cast<Transform>().First(r => r.Find("time").GetComponent<Text>().text.StartsWith("1990"));
            // The era and the lunar date are held in one label, separated by \r\n.
            Assert.Equal("中华人民共和国\r\n农历1990年四月廿一", row.Find("chaodai").GetComponent<Text>().text);

            // Tap is used because all the rows share the name item(Clone), so a path click cannot
            // aim at this one.
            Tap(row);
            Assert.Equal("XianTianMingPan", ScreenViewManager.instance.MainLayer.Current);
            Assert.Equal("赵六", Text(Chart + "PersonInfo/name/Text"));
            Assert.Equal("庚午 辛巳 庚辰 辛巳", Pillars());
        }

        [Fact]
        public void ADateOfThePillarsAsksANewUserToBuyOnItsOwnPage()
        {
            const string Rows = "UIRoot/Center/BaZiZalraRix/ScrollView/Viewport/Content";
            Login(2003);
            PickPillars("孙七");
            // A path click lands on the first row, whichever date it holds.
            W.Click(Rows + "/item(Clone)");
            W.Wait();
            // The reply reaches the reverse-lookup page, which asked, once.
            Assert.Equal("BaZiZalraRix", ScreenViewManager.instance.MainLayer.Current);
            // Counts dialogs directly under the page. Exactly one means the purchase reply raised
            // a single dialog, on this page.
            var dialogs = Player.World.Existing("UIRoot/Center/BaZiZalraRix").transform.Cast<Transform>().Where(t => t.name == "VipDialog(Clone)");
            Assert.Single(dialogs);
        }

        void FillHeHun()
        {
            const string Page = "UIRoot/Center/BaZiHeHun/";
            W.Click("UIRoot/Bottom/MainPage/ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/bazihehun");
            W.Click(Page + "NanFang/place");
            PickPlace(Page);
            W.Click(Page + "CeSuan");
            // A place alone is not enough: the match is refused until the man's date is chosen.
            Assert.Equal("请选择男方日期", ToastText);
            W.Click(Page + "NanFang/brithday");
            PickDate(Page + "ChooseGongNongLi(Clone)", 1990, 5, 15, 10, 30);
            W.Click(Page + "NvFang/place");
            PickPlace(Page);
            W.Click(Page + "NvFang/brithday");
            // Both sides use the same picker path, so the second picker is opened only after the
            // first has been confirmed.
            PickDate(Page + "ChooseGongNongLi(Clone)", 1992, 8, 8, 8, 0);
            W.Click(Page + "CeSuan");
            W.Wait();
        }

        [Fact]
        public void APaidUserGetsTheMarriageMatchOfBothCharts()
        {
            const string Result = "UIRoot/Bottom/HeHunResult/ScrollView/Viewport/Content/";
            Login(2001);
            FillHeHun();
            Assert.Equal("HeHunResult", ScreenViewManager.instance.MainLayer.Current);
            Assert.Equal("庚午 辛巳 庚辰 辛巳", Text(Result + "NanFang/bz/bazi"));
            Assert.Equal("壬申 戊申 丙辰 壬辰", Text(Result + "NvFang/bz/bazi"));
            Assert.Equal("马", Text(Result + "NanFang/sx/shengxiao"));
            // Each row shows its own 胎元: month pillar + 1 stem, + 3 branches.
            Assert.Equal("壬申", Text(Result + "NanFang/tt/toutai"));
            // For the woman, 戊申 becomes 己 (戊 + 1) and 亥 (申 + 3).
            Assert.Equal("己亥", Text(Result + "NvFang/tt/toutai"));
            // 坎 (1990, man) and 兑 (1992, woman): 东四命 and 西四命.
            Assert.Contains("男方命宫为坎宫属于东四命，最佳坐向为坐北朝南。女方命宫为兑宫属于西四命", Text(Result + "Detail/detail1"));
            Assert.Equal("15", Text(Result + "Detail/MingGong"));
            int[] parts = new[] { "MingGong", "NianZhiTongQi", "YueLingTai", "RiGanXiangHe", "TianGanWuHe", "ZiNvTongBu" }.Select(p => int.Parse(Text(Result + "Detail/" + p))).ToArray();
            // The total must equal the sum of the six part scores, each parsed as an integer.
            Assert.Equal(parts.Sum().ToString(), Text(Result + "Detail/ZongHeDeFen"));
        }

        [Fact]
        public void TheMarriageMatchAsksANewUserToBuy()
        {
            Login(2003);
            FillHeHun();
            Assert.Equal("BaZiHeHun", ScreenViewManager.instance.MainLayer.Current);
            Assert.Equal("八字合婚需要开通会员，或用元宝购买", Text("UIRoot/Center/BaZiHeHun/VipDialog(Clone)/BG/Content"));
            W.Click("UIRoot/Center/BaZiHeHun/VipDialog(Clone)/BG/Function/YuanBao");
            W.Wait();
            Assert.Equal("元宝支付暂未开通，请开通会员", ToastText);
        }

        [Fact]
        public void TheFormRefusesAMissingNameOrDate()
        {
            Login(2001);
            W.Click("UIRoot/Bottom/MainPage/ShouYeMianBan/ScrollView/Viewport/Content/BaZiPaiPan");
            // The name is checked first, so with nothing filled in, only the name toast shows.
            W.Click(Form + "Founction/paipaninfo/cesuan");
            Assert.Equal("请输入姓名", ToastText);
            W.Type(Form + "Founction/paipaninfo/name", "吴九");
            W.Click(Form + "Founction/paipaninfo/cesuan");
            // With a name but no date, the next check fails on the date.
            Assert.Equal("请选择日期", ToastText);
        }

        [Fact]
        public void ALunarLeapMonthDateGivesTheChartOfItsSolarDay()
        {
            Login(2001);
            W.Click("UIRoot/Bottom/MainPage/ShouYeMianBan/ScrollView/Viewport/Content/BaZiPaiPan");
            W.Type(Form + "Founction/paipaninfo/name", "郑十");
            W.Click(Form + "Founction/paipaninfo/brithday");
            string picker = Form + "ChooseGongNongLi(Clone)";
            string[] wheels = { "Year", "Month", "Day" };
            int[] to = { 2023, 3, 22 };
            // Only year, month and day are set on the solar wheels; the hour is set on the lunar
            // wheels below.
            for (int i = 0; i < 3; i++) Turn(picker + "/GongLiData/ScrollView" + wheels[i], to[i] - int.Parse(Middle(picker + "/GongLiData/ScrollView" + wheels[i])));
            // The lunar wheels open on the same day, 2023 闰二月初一; the hour is set to 10 (巳).
            W.Click(picker + "/Type/nongli");
            W.Wait(1);
            string hour = Middle(picker + "/NongLiData/ScrollViewHour");
            // The lunar hour label ends in one branch character, so 10巳 parses as 10 once its last
            // character is dropped.
            Turn(picker + "/NongLiData/ScrollViewHour", 10 - int.Parse(hour.Substring(0, hour.Length - 1)));
            W.Click(picker + "/Operation/GainData");
            Assert.StartsWith("2023年闰二月初一 10巳 ", Text(Form + "Founction/paipaninfo/brithday"));
            W.Click(Form + "Founction/paipaninfo/address");
            PickPlace(Form);
            W.Click(Form + "Founction/paipaninfo/cesuan");
            W.Wait();
            // The chart follows the solar day the lunar date falls on.
            Assert.Equal("癸卯 乙卯 己卯 己巳", Pillars());
            Assert.StartsWith("<color=red>2023</color>年<color=red>03</color>月<color=red>22</color>日", Text(Chart + "PersonInfo/gongli/Text"));
            Assert.StartsWith("<color=red>2023</color>年<color=red>闰二</color>月<color=red>初一</color>日", Text(Chart + "PersonInfo/nongli/Text"));
        }
    }
}
