/*
 * UI-driven tests of the home tab's folk tools (compass, feng shui facing, bone weight, number
 * reading, baby gender, dream lookup) and of the naming tab. All tests in the class share one
 * world through WorldFixture. Each test first logs in a fresh account with LogIn, then drives the
 * interface by GameObject paths and checks texts, toasts, the current main-layer page and
 * UserData. Paid features are tried unpaid first, then again after the server store marks the user
 * paid. World.Wait between steps lets pending requests answer before an assertion reads their
 * result.
 */
using System;
using System.Linq;
using BDFramework.ScreenView;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>The folk tools and naming, reached from the main page's home and naming tabs.</summary>
    public class FolkToolsTests : IClassFixture<WorldFixture>
    {
        const string Main = "UIRoot/Bottom/MainPage";
        /// <summary>
        /// Ends with a slash so a tile's name can be appended directly.
        /// </summary>
        const string Tiles = Main + "/ShouYeMianBan/ScrollView/Viewport/Content/MinSuCeSuan/Content/";
        const string Form = Main + "/QiMingBan/ScrollView/Viewport/Content/";
        /// <summary>
        /// Static, so every LogIn across the class takes the next id; the first login is 5001, and
        /// no two logins in a run share an account.
        /// </summary>
        static int lastUser = 5000;
        readonly WorldFixture fixture;
        Player.World World { get { return fixture.World; } }

        public FolkToolsTests(WorldFixture fixture) { this.fixture = fixture; }

        /// <summary>A new account on the server (a store edit), logged in as the login page leaves it, on the home tab.</summary>
        int LogIn()
        {
            int id = ++lastUser;
            // The account row is added under Store.Gate before any request names this id, so the
            // profile request below finds it.
            lock (World.Server.Store.Gate) World.Server.Store.Table("accounts").Add(new JObject { ["UserId"] = id, ["NickName"] = "测试" + id, ["Yuanbao"] = 50 });
            PlayerPrefs.SetInt("IsLogin", 1);
            PlayerPrefs.SetInt("UserId", id);
            CommonUtil.NextPage("MainPage");
            // The profile request the main page sends at start, for the new login.
            MonoSingleton<HttpHelper>.instance.RequestPost("GetUserInfo", "UId=" + id);
            // Lets the profile reply arrive, which the UserId assertion below depends on.
            World.Wait();
            World.Click(Main + "/NavigationBar/shouye");
            Assert.Equal(id, UserData.instance.UserId);
            return id;
        }

        /// <summary>
        /// Text needs the object to exist. Shown accepts a null from Existing and also requires
        /// activeInHierarchy, so an object under an inactive parent counts as hidden.
        /// </summary>
        static string Text(string path) { return Player.World.Existing(path).GetComponent<Text>().text; }
        static bool Shown(string path) { var go = Player.World.Existing(path); return go != null && go.activeInHierarchy; }
        static string Toast() { return Text("UIRoot/Top/toast/Text"); }
        /// <summary>A finger on one of several objects of the same name, which a path can't tell apart.</summary>
        void Tap(Transform t)
        {
            // Calls the button's click handler directly with an event for the current EventSystem,
            // so no raycast decides which of the same-named objects is hit; one frame then lets
            // the handler's effects show.
            t.GetComponent<UIMessageButton>().OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            World.Frames(1);
        }

        /// <summary>Turns the solar wheels of the picker under parent from today to the date, and confirms.</summary>
        void PickDate(string parent, DateTime d)
        {
            string wheels = parent + "/ChooseGongNongLi(Clone)/GongLiData/";
            DateTime now = DateTime.Now;
            // Each offset is now minus target. Picking 1990 while the clock is in 2024 gives 34
            // year items, dragged as 34 × 100 = 3400. Minutes are never moved, and the offsets use
            // the clock at the moment of the call.
            var moves = new[] { ("ScrollViewYear", now.Year - d.Year), ("ScrollViewMonth", now.Month - d.Month), ("ScrollViewDay", now.Day - d.Day), ("ScrollViewHour", now.Hour - d.Hour) };
            foreach (var (wheel, items) in moves)
                if (items != 0) World.Drag(wheels + wheel, items * 100, 0);
            // Two frames let the wheels settle before GainData reads them.
            World.Frames(2);
            World.Click(parent + "/ChooseGongNongLi(Clone)/Operation/GainData");
        }

        [Fact]
        public void CompassShowsTodaysGodsAndTurnsWithTheHeading()
        {
            // Set before login so the compass page reads this heading from its first frame.
            Input.compass.magneticHeading = 100;
            LogIn();
            World.Click(Tiles + "caixiluopan");
            const string page = "UIRoot/Bottom/CaiXiLuoPan/";
            // The era day's first character is the stem that the database lookup below is keyed
            // on.
            string day = new ChineseDateTime(DateTime.Now).GetEraDay();
            Assert.Equal(day + "日", Text(page + "Date"));
            Assert.Equal("东 100°", Text(page + "Direction"));
            Assert.Equal("坐辛向乙", Text(page + "Direction2"));
            // The wealth god sits on the dial at the database's angle for today's stem.
            var gods = Player.World.Existing(page + "LuoPan").transform.Cast<Transform>().ToList();
            Assert.Equal(5, gods.Count);
            int angle = DbData.GetJiShenFangWei(day.Substring(0, 1)).csjd;
            Vector3 p = gods[0].localPosition;
            // Atan2(x, y) measures the angle from the dial's +y axis toward +x; adding 360 and
            // taking % 360 maps it into 0–360. For example, (1, 0) gives 90° and (-1, 0) gives -90
            // + 360 = 270°.
            double at = (Math.Atan2(p.x, p.y) * 180 / Math.PI + 360) % 360;
            // The second test covers the wrap at 0/360: 358° against 2° differs by 356, which
            // still counts as a match.
            Assert.True(Math.Abs(at - angle) < 5 || Math.Abs(at - angle) > 355, at + " vs " + angle);
            World.Click(page + "JiShen/喜神");
            Assert.StartsWith("喜神所在方位", Text(page + "explan"));
            // Choosing 喜神 leaves only the third child of the dial active.
            Assert.Equal(new[] { false, false, true, false, false }, gods.Select(g => g.gameObject.activeSelf));

            Input.compass.magneticHeading = 200;
            // Twenty frames let the page follow the new heading before the facing text and the
            // dial's rotation are read.
            World.Frames(20);
            Assert.Equal("坐癸向丁", Text(page + "Direction2"));
            Assert.Equal(200, Player.World.Existing(page + "LuoPan").transform.localEulerAngles.z, 1);
        }

        [Fact]
        public void FengShuiFacingGivesTheDoorsTypeWhosePickerTheRoomDetailReads()
        {
            // Heading 100 gives the same 坐辛向乙 facing as in the compass test.
            Input.compass.magneticHeading = 100;
            LogIn();
            World.Click(Tiles + "bazhaifengshui");
            Assert.Equal("八宅风水罗盘定向", Text("UIRoot/Center/FengShuiDingXiang/TitleBar/title"));
            World.Click("UIRoot/Center/FengShuiDingXiang/DingXiang");
            // 向乙 (east): the 震兑 pair puts the door on 绝命, the layout's 破财.
            const string layout = "UIRoot/Center/FengShuiBuJu/";
            Assert.Equal("坐辛向乙", UserData.instance.FengShuiZuoXiang);
            Assert.Equal("绝命位", Text(layout + "Info/fangwei"));
            Assert.Equal(" : -100%（大门）", Text(layout + "Info/jixiong"));

            // Tapping the title opens the setting dialog, whose wenchang entry switches the layout
            // type and the title.
            World.Click(layout + "TitleBar/title");
            World.Click(layout + "SettingDialog/function/wenchang");
            Assert.Equal("生气", Text(layout + "TitleBar/title"));
            Assert.Equal("文昌", UserData.instance.FengShuiType);
            World.Click(layout + "BuJu/书房");
            Assert.Equal("书房在生气位上", Text("UIRoot/Bottom/BuJuDetail/ScrollView/Viewport/Content/icon1/Text1"));
            Assert.Equal("书房风水定位", Text("UIRoot/Bottom/BuJuDetail/ScrollView/Viewport/Content/icon2/Text2"));
        }

        [Theory]
        [InlineData("坐午向子", "桃花")]
        [InlineData("坐坤向艮", "文昌")]
        [InlineData("坐酉向卯", "破财")]
        [InlineData("坐亥向巳", "祸害")]
        public void TheFacingsOppositePairGivesTheDoorsStar(string facing, string type)
        {
            // Calls the static facing-to-star lookup directly, without the UI.
            Assert.Equal(type, BDFramework.ScreenView.ScreenView_FengShuiPaiPan.MenWeiType(facing));
        }

        [Fact]
        public void BoneWeightAsksForPaymentRefusesYuanbaoAndReadsThePillarsOncePaid()
        {
            int user = LogIn();
            World.Click(Tiles + "chenggucesuan");
            const string page = "UIRoot/Bottom/ChengGuFenXi/";
            // Measuring with no birth time picked is refused with a toast.
            World.Click(page + "CeSuan");
            World.Wait();
            Assert.Equal("请选择正确的出生时间", Toast());

            World.Click(page + "Info/brithday");
            PickDate("UIRoot/Bottom/ChengGuFenXi", new DateTime(1990, 5, 20, 8, 0, 0));
            World.Click(page + "CeSuan");
            World.Wait();
            Assert.Equal("称骨算命为付费项目，购买后即可查看详细解读", Text(page + "VipDialog(Clone)/BG/Content"));
            World.Click(page + "VipDialog(Clone)/BG/Function/YuanBao");
            World.Wait();
            Assert.Equal("暂不支持元宝购买，请开通会员", Toast());
            // After the refusal the page stays on ChengGuFenXi instead of opening the detail.
            Assert.Equal("ChengGuFenXi", ScreenViewManager.instance.MainLayer.Current);

            // Once the store marks the user paid, the same button goes straight to the detail; the
            // woman toggle changes how the reading begins.
            World.Server.Store.MarkPaid(user);
            World.Toggle(page + "Info/gender/woman", true);
            World.Click(page + "CeSuan");
            World.Wait();
            // 庚午年 0.9, 巳月 0.9, 廿六日 1.8, 辰时 0.9: four liang five qian, read for a woman.
            Assert.Equal("ChengGuDetail", ScreenViewManager.instance.MainLayer.Current);
            Assert.Equal("骨重四两五钱", Text("UIRoot/Bottom/ChengGuDetail/ScrollView/Viewport/Content/GuZhong"));
            Assert.StartsWith("女命", Text("UIRoot/Bottom/ChengGuDetail/ScrollView/Viewport/Content/ShiYi"));
        }

        [Fact]
        public void NumberReadingAsksForPaymentAndShowsTheEightyOneNumberOncePaid()
        {
            int user = LogIn();
            World.Click(Tiles + "haomacesuan");
            const string page = "UIRoot/Bottom/HaoMaCeSuan/";
            // Letters and a dash make the number invalid, so the request is refused before any pay
            // panel appears.
            World.Type(page + "Info/num", "京A-B");
            World.Click(page + "CeSuan");
            World.Wait();
            Assert.Equal("请输入正确的号码", Toast());

            World.Type(page + "Info/num", "13800001234");
            World.Click(page + "CeSuan");
            World.Wait();
            Assert.Equal("号码测算为付费项目，购买后即可查看详细解读", Text(page + "VipDialog(Clone)/BG/Content"));
            World.Click(page + "VipDialog(Clone)/BG/Function/YuanBao");
            World.Wait();
            Assert.Equal("暂不支持元宝购买，请开通会员", Toast());

            // Paid, the same eleven-digit number now opens the detail.
            World.Server.Store.MarkPaid(user);
            World.Click(page + "CeSuan");
            World.Wait();
            // 1234 = 15 × 80 + 34.
            Assert.Equal("13800001234", Text("UIRoot/Bottom/HaoMaDetail/FindNum/Text"));
            Assert.StartsWith("破家：", Text("UIRoot/Bottom/HaoMaDetail/ScrollView/Viewport/Content/GuZhong"));
        }

        [Fact]
        public void BabyGenderReadsTheTableByLunarAgeAndTheMonthsBranch()
        {
            LogIn();
            World.Click(Tiles + "shengnannv");
            // Unlike the other page constants, this one has no trailing slash, so each path below
            // starts with "/".
            const string page = "UIRoot/Center/ShengNanNv";
            // Mother born 1996-03-10 (lunar 正月廿一), last period 2024-03-15 (丁卯 month): lunar age 29, 卯.
            World.Click(page + "/Info/birthday");
            // PickDate takes the page without a slash, since it adds its own.
            PickDate(page, new DateTime(1996, 3, 10));
            World.Click(page + "/Info/mociyuejing");
            PickDate(page, new DateTime(2024, 3, 15));
            World.Click(page + "/CeSuan");
            Assert.Equal("NanNvTable", ScreenViewManager.instance.MainLayer.Current);
            Assert.Equal("男", UserData.instance.NanNvFlag);
        }

        [Fact]
        public void BabyGenderChecksTheDateAndAgeAndTakesALunarThirtiethThatNoSolarMonthHas()
        {
            LogIn();
            World.Click(Tiles + "shengnannv");
            const string page = "UIRoot/Center/ShengNanNv";
            // With no birthday picked, the calculation is refused before either date is checked.
            World.Click(page + "/CeSuan");
            Assert.Equal("请选择出生日期", Toast());
            World.Click(page + "/Info/birthday");
            PickDate(page, new DateTime(2010, 1, 1));
            World.Click(page + "/Info/mociyuejing");
            PickDate(page, new DateTime(2024, 3, 15));
            World.Click(page + "/CeSuan");
            // A 2010 birthday with a 2024 period falls outside the 18–45 age range.
            Assert.Equal("年龄不在18-45范围内", Toast());

            // 1995-03-30 is lunar 二月三十.
            World.Click(page + "/Info/birthday");
            // Only the birthday is picked again; the period date from the earlier pick is kept.
            PickDate(page, new DateTime(1995, 3, 30));
            World.Click(page + "/CeSuan");
            Assert.Equal("NanNvTable", ScreenViewManager.instance.MainLayer.Current);
            Assert.Equal("女", UserData.instance.NanNvFlag);
        }

        [Fact]
        public void DreamLookupSearchesPagesAndCountsWhatIsRead()
        {
            LogIn();
            World.Click(Main + "/ShouYeMianBan/ScrollView/Viewport/Content/Function/CeSuan/jiemeng");
            World.Wait();
            const string page = "UIRoot/Bottom/ZhouGongJieMeng/";
            // The hot list page starts with 11 children.
            Assert.Equal(11, Player.World.Existing(page + "ReMen").transform.childCount);

            World.Type(page + "MengJing", "梦见");
            World.Click(page + "MengJing/JieMeng");
            World.Wait();
            const string list = "UIRoot/Bottom/ZhouGongList/ScrollView/Viewport/Content";
            Func<string[]> names = () => Player.World.Existing(list).transform.Cast<Transform>()
                .Where(t => t.name == "Item(Clone)").Select(t => t.GetChild(0).GetComponent<Text>().text).ToArray();
            // Results come 10 per page: two loads give 10 + 10 + 2 = 22, after which the LoadMore
            // entry is gone.
            Assert.Equal(10, names().Length);
            World.Click(list + "/LoadMore(Clone)");
            World.Wait();
            World.Click(list + "/LoadMore(Clone)");
            World.Wait();
            Assert.Equal(22, names().Length);
            Assert.Null(Player.World.Existing(list + "/LoadMore(Clone)"));

            // An entry opens its web page and is counted: the hot list puts it first next time.
            Tap(Player.World.Existing(list).transform.Cast<Transform>().Last(t => t.name == "Item(Clone)"));
            World.Wait();
            Assert.Equal("梦见飞翔", UserData.instance.WebViewTitle);
            Assert.EndsWith("/jiemeng/22.html", UserData.instance.WebViewUrl);
            CommonUtil.NextPage("MainPage");
            World.Wait();
            World.Click(Main + "/NavigationBar/shouye");
            World.Click(Main + "/ShouYeMianBan/ScrollView/Viewport/Content/Function/CeSuan/jiemeng");
            World.Wait();
            // The entry just read now sits at child index 1 of the hot list.
            Assert.Equal("梦见飞翔", Player.World.Existing(page + "ReMen").transform.GetChild(1).GetChild(0).GetComponent<Text>().text);
            // Tab 0 of the type bar lists by category; its first entry is 梦见老人.
            World.Click(page + "Type/0");
            World.Wait();
            Assert.Equal("梦见老人", names()[0]);
        }

        [Fact]
        public void DreamSearchWithoutAnswersListsNothing()
        {
            LogIn();
            World.Click(Main + "/ShouYeMianBan/ScrollView/Viewport/Content/Function/CeSuan/jiemeng");
            World.Wait();
            World.Type("UIRoot/Bottom/ZhouGongJieMeng/MengJing", "飞机");
            World.Click("UIRoot/Bottom/ZhouGongJieMeng/MengJing/JieMeng");
            World.Wait();
            // A search without answers still opens the list page, but with no items and no
            // LoadMore.
            Assert.Equal("ZhouGongList", ScreenViewManager.instance.MainLayer.Current);
            Assert.Empty(Player.World.Existing("UIRoot/Bottom/ZhouGongList/ScrollView/Viewport/Content").transform.Cast<Transform>());
        }

        void OpenNames(string surname, bool single)
        {
            World.Click(Main + "/NavigationBar/qiming");
            World.Type(Form + "xingshi", surname);
            // Both toggles are set explicitly, so only the wanted name length stays on.
            World.Toggle(Form + (single ? "zishu/dan" : "zishu/shuang"), true);
            World.Toggle(Form + (single ? "zishu/shuang" : "zishu/dan"), false);
            World.Click(Form + "shengri");
            // Confirms the birthday picker as it opens, without turning any wheel; this picker
            // sits under the main page, not under the form.
            World.Click(Main + "/ChooseGongNongLi(Clone)/Operation/GainData");
            World.Click(Form + "toqiming");
        }

        [Fact]
        public void NamesListDetailShortlistAndPagesPastTheFirstBehindPayment()
        {
            int user = LogIn();
            OpenNames("李", false);
            // Thirty frames give the list time to fill before items are counted.
            World.Frames(30);
            const string page = "UIRoot/Bottom/QiMingList/";
            var items = Player.World.Existing(page + "ScrollView/Viewport/Content").transform.Cast<Transform>().Where(t => t.name == "Item(Clone)").ToList();
            Assert.Equal(10, items.Count);
            Assert.StartsWith("第1页/共", Text(page + "PageCount"));
            // The first space-separated part of the name text is the full name, which starts with
            // the surname.
            string first = items[0].Find("name").GetComponent<Text>().text.Split(' ')[0];
            Assert.StartsWith("李", first);

            Tap(items[0]);
            Assert.Equal(first, Text(page + "QiMingDetail(Clone)/ScrollView/Viewport/Content/Info/name"));
            World.Click(page + "QiMingDetail(Clone)/TitleBar/back");

            // The shortlist: add, list, delete.
            Tap(items[0].Find("beiyong"));
            Assert.Equal("成功将\"" + first + "\"添加到备选单中。", Toast());
            // Adding the same name again is refused with a different toast.
            Tap(items[0].Find("beiyong"));
            Assert.Equal("\"" + first + "\"您已经添加过。", Toast());
            World.Click(page + "TitleBar/beixuan");
            string shortlist = page + "QiMingBeiXuan(Clone)/ScrollView/Viewport/Content";
            var row = Player.World.Existing(shortlist).transform.GetChild(0);
            Assert.StartsWith(first, row.Find("name").GetComponent<Text>().text);
            // Inside the shortlist the same button deletes, which empties the database list.
            Tap(row.Find("beiyong"));
            Assert.Equal("删除成功", Toast());
            Assert.Empty(DbData.GetBeiXuanDanList());
            World.Click(page + "QiMingBeiXuan(Clone)/TitleBar/back");

            // Page 2: unpaid, the pay panel; balance refused; cash gets a payment page.
            World.Click(page + "FuncButton/JiXuChaKan");
            World.Wait();
            Assert.Equal("免费名字已看完，解锁本姓氏全部名字后可继续查看", Text(page + "Pay/Content"));
            World.Toggle(page + "Pay/PayWay/YongJin", true);
            World.Click(page + "Pay/Sure");
            World.Wait();
            Assert.Equal("暂不支持余额购买，请选择现金支付", Toast());
            // Cash payment leads to a payment page, recorded in WebViewUrl; Back returns from it.
            World.Toggle(page + "Pay/PayWay/XianJin", true);
            World.Click(page + "Pay/Sure");
            World.Wait();
            Assert.StartsWith("http://assets.almanac.example/pay/qiming?Id=", UserData.instance.WebViewUrl);
            World.Back();
            World.Frames(30);
            // The filter button stays hidden while unpaid.
            Assert.False(Shown(page + "FuncButton/ShaiXuan"));

            World.Server.Store.MarkPaid(user);
            World.Click(page + "FuncButton/JiXuChaKan");
            World.Wait();
            World.Frames(30);
            Assert.StartsWith("第2页/共", Text(page + "PageCount"));
            Assert.True(Shown(page + "FuncButton/ShaiXuan"));

            // Paging faster than the filter finds names: the page that came up empty comes next.
            string shown;
            // Records the page count before each click and waits only for outstanding web
            // requests, not frames, so paging outruns the filter until the "no more names" toast
            // appears.
            do
            {
                shown = Text(page + "PageCount");
                World.Click(page + "FuncButton/JiXuChaKan");
                while (UnityEngine.WebHosts.Pending > 0) System.Threading.Thread.Sleep(1);
                World.Frames(1);
            } while (Toast() != "没有更多名字了");
            // Three hundred frames let the filter finish before the next page is asked for.
            World.Frames(300);
            World.Click(page + "FuncButton/JiXuChaKan");
            World.Wait();
            // Reads the number between 第 and 页: for "第7页/共9页", IndexOf('页') is 2, Substring(1, 1)
            // is "7", so the expected page is 8.
            int empty = int.Parse(shown.Substring(1, shown.IndexOf('页') - 1)) + 1;
            Assert.StartsWith("第" + empty + "页/共", Text(page + "PageCount"));
        }

        [Fact]
        public void TheShortlistHoldsAtMostThirtyNames()
        {
            LogIn();
            // Thirty names added straight through DbData fill the shortlist before any tap.
            for (int i = 0; i < 30; i++) DbData.AddBeiXuanDan("王", "名" + i, "", 6, 1, "", "", "", "", "", "");
            OpenNames("王", true);
            World.Frames(60);
            var item = Player.World.Existing("UIRoot/Bottom/QiMingList/ScrollView/Viewport/Content").transform.Cast<Transform>().First(t => t.name == "Item(Clone)");
            Tap(item.Find("beiyong"));
            Assert.Equal("您最多往备选单中添加30个名字，您可以前往备选单删除一些之后继续添加。", Toast());
            // Clears the shortlist again, because other tests in this class share the fixture.
            foreach (var b in DbData.GetBeiXuanDanList()) DbData.DeleteBeiXuanDanList(b.ID);
        }

        /// <summary>Single names, when the filter has run through: of 杨 (yáng)'s 145 candidates none of tone 2 (53)
        /// and not 伟/炜/威 (阳痿, with and without tones); of 李 (lǐ)'s 156 only those of tone 3 (16) go.</summary>
        [Theory]
        [InlineData("杨", 145 - 53 - 3)]
        [InlineData("李", 156 - 16)]
        public void SingleNamesAreFilteredBySingleNameTonesAndTwoSyllableHomophones(string surname, int kept)
        {
            LogIn();
            OpenNames(surname, true);
            // Two hundred frames let the filter run through every candidate before the count is
            // read: 89 for 杨 and 140 for 李.
            World.Frames(200);
            Assert.Equal("比较符合您的名字共有" + kept + "个：", Text("UIRoot/Bottom/QiMingList/ScrollView/Viewport/Content/explan/num"));
        }
    }
}
