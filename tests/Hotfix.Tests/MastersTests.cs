/*
 * End-to-end tests of the masters and consultation features. Each test logs a seed user in through
 * Steps, taps through the consult tab, master lists, profiles, and order and payment screens by
 * scene path. It then checks both the screen texts and the rows kept in the tables of
 * W.Server.Store. Steps bundles the finger-level actions. It logs in by writing the PlayerPrefs
 * flags and reopening the main page, and it runs frames until replies arrive. It also builds
 * larger flows, such as opening a master's profile or producing a paid order. All tests of the
 * class share one world through the xUnit fixture, so orders, follows and applications made by one
 * test stay in the store for the next. The one test that adds price rows removes them in a finally
 * block.
 */
using System;
using System.Linq;
using BDFramework.ScreenView;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>Masters and consultation: finding a master, orders, Q&amp;A, reward posts, becoming a master.</summary>
    public class MastersTests : IClassFixture<WorldFixture>
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so Steps is rebuilt each time but wraps
        /// the same shared world.
        /// </summary>
        readonly Steps s;
        public MastersTests(WorldFixture fixture) { s = new Steps(fixture.World); }

        [Fact]
        public void QuestionTypesLeadToTheMastersOfTheTypeShownLast()
        {
            s.LogIn(2001);
            s.ZiXunTab();
            s.W.Click(Steps.Main + "ZiXunMianBan/ScrollView/Viewport/Content/JiShiZiXun");
            s.W.Wait();
            var groups = Steps.Find("UIRoot/Bottom/FindDaShi/ScrollView/Viewport/Content").transform;
            // Every Text under the group list, with empty texts dropped, must read the four type
            // names in this order.
            Assert.Equal(new[] { "婚恋", "事业", "生活", "起名" }, groups.GetComponentsInChildren<Text>().Select(t => t.text).Where(t => t != "").ToArray());

            // Two types tapped, then Find: only the last one's masters (one handler on Find).
            var types = groups.GetChild(0).GetChild(1);
            // Type 1 is tapped first and type 0 second; the dialog title shows the type tapped
            // last.
            s.Tap(types.GetChild(1));
            s.Tap(types.GetChild(0));
            Assert.Equal("婚恋", Steps.Text("UIRoot/Bottom/FindDaShi/TypeDialog/bg/title/Text"));
            // Ten more 婚恋 prices of 李大师, who lists first: 王老师 is the eleventh row, on page 2.
            var prices = s.W.Server.Store.Table("prices");
            // Range(100, 10) gives ids 100 to 109, each a price of master 1 for type 1 with
            // HdPrice 30.
            var extra = Enumerable.Range(100, 10).Select(id => new JObject { ["Id"] = id, ["MasterId"] = 1, ["QTypeId"] = 1, ["ZxPrice"] = 68, ["HdPrice"] = 30 }).ToList();
            // The rows go straight into the store's table, so the list request that follows
            // returns them.
            prices.AddRange(extra);
            try
            {
                s.W.Click("UIRoot/Bottom/FindDaShi/TypeDialog/bg/Find");
                s.W.Wait();
                Assert.Equal("MasterList", s.Current);
                const string list = "UIRoot/Center/MasterList/";
                Assert.Equal("婚恋", Steps.Text(list + "TitleBar/title"));
                var rows = Steps.Find(list + "ScrollView/Viewport/Content").transform;
                // The first page fills children 0 to 9, so child 10 is the Load More row; the
                // page-two load replaces it with one master row, leaving 11 children.
                Assert.Equal("LoadMore(Clone)", rows.GetChild(10).name);
                s.Tap(rows.GetChild(10));
                s.W.Wait();
                Assert.Equal(11, rows.childCount);
                // Child 8 of a row shows the HdPrice of the added prices (30), not their ZxPrice
                // (68).
                Assert.Equal("￥30", rows.GetChild(0).GetChild(0).GetChild(8).GetComponent<Text>().text);
                Assert.Equal("王老师", rows.GetChild(10).GetChild(0).GetChild(1).GetComponent<Text>().text);
                Assert.Equal("￥25", rows.GetChild(10).GetChild(0).GetChild(8).GetComponent<Text>().text);
                // Child 10 is now a master row, so this tap opens that master's profile.
                s.Tap(rows.GetChild(10));
                Assert.Equal("DaShiDetail", s.Current);
                Assert.Equal("王老师", Steps.Text("UIRoot/Bottom/DaShiDetail/ScrollView/Viewport/Content/Top/Name"));

                // Back from the profile, the list is as loaded: both pages and no Load More.
                s.W.Click("UIRoot/Bottom/DaShiDetail/TitleBar/back");
                s.W.Wait();
                // The content transform is looked up again after returning from the profile, then
                // checked to hold both pages without a Load More row.
                rows = Steps.Find(list + "ScrollView/Viewport/Content").transform;
                Assert.Equal(11, rows.childCount);
                s.Tap(rows.GetChild(10));
                Assert.Equal("王老师", Steps.Text("UIRoot/Bottom/DaShiDetail/ScrollView/Viewport/Content/Top/Name"));
            }
            finally
            {
                // Removes exactly the ten added objects, even when an assertion fails, so later
                // tests see the seeded prices only.
                prices.RemoveAll(extra.Contains);
            }
        }

        [Fact]
        public void AFollowedMasterIsInTheFavouritesAndOpensFromThere()
        {
            s.LogIn(2001);
            // Opens master 1's profile through its lowest question type on the consult tab.
            s.Profile(1);
            const string page = "UIRoot/Bottom/DaShiDetail/";
            Assert.Equal("李大师", Steps.Text(page + "ScrollView/Viewport/Content/Top/Name"));
            Assert.Equal("资深老师", Steps.Text(page + "ScrollView/Viewport/Content/Top/DengJi"));
            // Switching the follow toggle on sends the follow request; the toast and the toggle
            // label confirm the reply.
            s.W.Toggle(page + "GuanZhu", true);
            s.W.Wait();
            Assert.Equal("关注成功", s.Toast);
            Assert.Equal("已关注", Steps.Text(page + "GuanZhu/Child1"));

            // Home reopens the main page on its profile tab, where the favourites entry is.
            s.Home();
            s.W.Click(Steps.Main + "WoDeMianBan/ScrollView/Viewport/Content/ShouCang");
            s.W.Wait();
            var row = Steps.Find("UIRoot/Center/ShouCangPage/ScrollView/Viewport/Content").transform.GetChild(0);
            Assert.Equal("李大师", row.GetChild(0).GetChild(1).GetComponent<Text>().text);
            // The follower count text of the row reflects the follow just made.
            Assert.Equal("1关注", row.GetChild(0).GetChild(10).GetChild(1).GetComponent<Text>().text);
            s.Tap(row);
            Assert.Equal("DaShiDetail", s.Current);
            // A profile opened from the favourites shows the follow toggle already on.
            Assert.True(Steps.Find(page + "GuanZhu").GetComponent<Toggle>().isOn);
        }

        [Fact]
        public void ATipAndAnInstantOrderStopAtPayment()
        {
            s.LogIn(2003);
            s.Profile(2);
            const string page = "UIRoot/Bottom/DaShiDetail/";
            s.W.Click(page + "ZanShang");
            // Confirming the tip sets UserData.instance.WebViewUrl to the payment page address,
            // which is checked only by its prefix.
            s.W.Click(page + "ZanShangDialog/Sure");
            s.W.Wait();
            Assert.StartsWith("https://pay.almanac.example/", UserData.instance.WebViewUrl);
            s.W.Back();

            // Selects the first service item of the profile before ordering.
            s.W.Toggle(page + "ScrollView/Viewport/Content/Projects/project(Clone)", true);
            s.W.Click(page + "XiaDan");
            s.W.Wait();
            const string confirm = "UIRoot/Bottom/ZiXunOrderConfirm/";
            Assert.Equal("王老师-婚恋", Steps.Text(confirm + "Info/Name"));
            // Paying from the commission balance is refused with a toast for this user.
            s.W.Toggle(confirm + "PayWay/YongJin", true);
            s.W.Click(confirm + "PaySure");
            s.W.Wait();
            Assert.Equal("佣金余额不足", s.Toast);
            // Cleared so the next assertion can pass only if the cash payment sets the address
            // again.
            UserData.instance.WebViewUrl = null;
            s.W.Toggle(confirm + "PayWay/XianJin", true);
            s.W.Click(confirm + "PaySure");
            s.W.Wait();
            Assert.Equal("WebviewPage", s.Current);
            s.W.Back();
            // The order number is read from the confirm page, which is still under the web view
            // after Back.
            string number = Steps.Text(confirm + "Info/OrderNum/num");
            Assert.Equal("https://pay.almanac.example/order/" + number, UserData.instance.WebViewUrl);

            // My orders: the order waits for payment, and paying it again opens the pay page.
            s.Orders(2);
            Assert.Equal("即时咨询订单", Steps.Text("UIRoot/Bottom/ZiXunOrderList/TitleBar/title"));
            var row = Steps.Find("UIRoot/Bottom/ZiXunOrderList/ScrollView/Viewport/Content/" + number);
            Assert.Equal("未付款", row.transform.GetChild(1).GetComponent<Text>().text);
            // Cleared again so that the address checked below can only come from tapping the order
            // row.
            UserData.instance.WebViewUrl = null;
            s.Tap(row.transform);
            Assert.Equal("https://pay.almanac.example/order/" + number, UserData.instance.WebViewUrl);
            // Opening the pay page does not mark the stored order as paid.
            Assert.False((bool)s.Order(number)["IsPay"]);
        }

        [Fact]
        public void APaidInstantOrderTakesTheClientsDetailsAndOpensTheRoom()
        {
            // Client 2002 orders the service of price 1, pays and fills in the form.
            string number = s.PaidOrder(2002, 1);
            Assert.Equal("ZiXunChatPage", s.Current);
            JObject order = s.Order(number);
            // IsDataIntact and the client fields are set by submitting the form in PaidOrder.
            Assert.True((bool)order["IsDataIntact"]);
            Assert.Equal("男", (string)order["Qsex"]);
            Assert.Equal("问事业", (string)order["Question"]);

            // Paid and filled in: my orders list it in progress.
            s.Orders(2);
            var row = Steps.Find("UIRoot/Bottom/ZiXunOrderList/ScrollView/Viewport/Content/" + number).transform;
            Assert.Equal("进行中", row.GetChild(1).GetComponent<Text>().text);
        }

        [Fact]
        public void APaidOrderWithoutTheDetailsGoesBackToTheForm()
        {
            // The client is marked paid before login, as in PaidOrder, but here the form is left
            // unfilled.
            s.W.Server.Store.MarkPaid(2002);
            s.LogIn(2002);
            s.Profile(2);
            s.W.Toggle("UIRoot/Bottom/DaShiDetail/ScrollView/Viewport/Content/Projects/project(Clone)", true);
            s.W.Click("UIRoot/Bottom/DaShiDetail/XiaDan");
            s.W.Wait();
            string number = Steps.Text("UIRoot/Bottom/ZiXunOrderConfirm/Info/OrderNum/num");
            s.W.Click("UIRoot/Bottom/ZiXunOrderConfirm/PaySure");
            s.W.Wait();
            // A paid order without the client's details opens the form instead of the chat room.
            Assert.Equal("ZiXunTianXiePage", s.Current);

            s.Orders(2);
            var row = Steps.Find("UIRoot/Bottom/ZiXunOrderList/ScrollView/Viewport/Content/" + number).transform;
            Assert.Equal("请完善", row.GetChild(1).GetComponent<Text>().text);
            s.Tap(row);
            // Tapping the unfinished order in the list leads back to the same form.
            Assert.Equal("ZiXunTianXiePage", s.Current);
        }

        [Fact]
        public void AQuestionAndAnswerOrderSendsTheGenderChosenAndStopsAtPayment()
        {
            s.LogIn(2003);
            s.ZiXunTab();
            s.W.Click(Steps.Main + "ZiXunMianBan/ScrollView/Viewport/Content/HuDongWenDa");
            s.W.Wait();
            const string home = "UIRoot/Bottom/HuDongWenDa/ScrollView/Viewport/Content/";
            // Child 1 of the first hot-question item holds its question text; the change button
            // swaps in another set.
            Assert.Equal("我和他还有复合的可能吗", Steps.Find(home + "WenDa(Clone)").transform.GetChild(1).GetComponent<Text>().text);
            s.W.Click(home + "ReMen/change");
            s.W.Wait();
            Assert.Equal("最近财运如何", Steps.Find(home + "WenDa(Clone)").transform.GetChild(1).GetComponent<Text>().text);

            s.W.Click(home + "ShiYe");
            s.W.Wait();
            const string ask = "UIRoot/Center/WenDaTiWen/";
            Assert.Equal("1.今年适合跳槽吗", Steps.Text(ask + "ScrollView/Viewport/Content/3/Child1"));
            s.W.Click(ask + "Next");
            // Next without a chosen question only shows a toast.
            Assert.Equal("请选择问题！", s.Toast);
            // Selects question item 3, whose text is checked above.
            s.W.Toggle(ask + "ScrollView/Viewport/Content/3", true);
            s.W.Click(ask + "Next");
            s.W.Wait();

            const string choose = "UIRoot/Bottom/ChooseDaShi/";
            s.W.Toggle(choose + "ScrollView/Viewport/Content/item(Clone)/Child0", true);
            s.W.Click(choose + "CooseSure");
            // Each box n receives n followed by 8, so the three boxes hold 18, 28 and 38, stored
            // as Qrandom "18,28,38".
            foreach (var n in new[] { "1", "2", "3" }) s.W.Type(choose + "InfoDialog/number/" + n, n + "8");
            s.W.Toggle(choose + "InfoDialog/gender/Woman", true);
            s.W.Click(choose + "InfoDialog/birthdate");
            // Confirms the date picker that opened under this page, keeping its initial date.
            s.PickDate("UIRoot/Bottom/ChooseDaShi");
            s.W.Click(choose + "InfoDialog/birthdplace");
            s.PickPlace("UIRoot/Bottom/ChooseDaShi");
            s.W.Click(choose + "InfoDialog/SurePay");
            s.W.Wait();

            // The newest Q&A order of this user, taken as the last order of type 1 in the table
            // for user 2003.
            JObject order = s.W.Server.Store.Table("orders").Last(o => (int)o["UserId"] == 2003 && (int)o["OrderType"] == 1);
            Assert.Equal("女", (string)order["Qsex"]);
            Assert.Equal("今年适合跳槽吗", (string)order["Question"]);
            Assert.Equal("18,28,38", (string)order["Qrandom"]);
            Assert.False((bool)order["IsPay"]);
            // The order is created unpaid, and the payment page opened for it is keyed by its
            // order number.
            Assert.Equal("https://pay.almanac.example/order/" + order["OrderNumber"], UserData.instance.WebViewUrl);
        }

        [Fact]
        public void ARewardPostAboutAPersonIsOnTheBoard()
        {
            s.LogIn(2001);
            s.ZiXunTab();
            s.W.Click(Steps.Main + "ZiXunMianBan/ScrollView/Viewport/Content/XuanShang");
            s.W.Wait();
            s.W.Click("UIRoot/Center/XuanShangPage/FaTieTiWen");
            s.W.Wait();
            const string page = "UIRoot/Bottom/FaTieTiWen/";
            const string content = page + "ScrollView/Viewport/Content/";
            // The person section starts with the prompt to add details.
            Assert.Equal("2.请添加资料", Steps.Text(content + "Person/Text"));
            s.W.Type(content + "PersonInfo/name/InputField", "小明");
            s.W.Click(content + "PersonInfo/WarmAlert/Save");
            s.W.Wait();
            // Selects the saved person in the list and confirms the choice in the dialog.
            s.W.Toggle(content + "InfoList/1", true);
            s.W.Click(page + "ChoosePersonDialog/option/choose");

            s.W.Click(content + "AskType");
            s.W.Wait();
            // Child 1 of the type list is the type whose name the label then shows.
            s.Tap(Steps.Find(page + "AskTypeDialog/ScrollView/Viewport/Content").transform.GetChild(1));
            Assert.Equal("1.已选择：<color=black>事业</color>", Steps.Text(content + "AskType/Text"));
            s.W.Click(content + "SetMoney");
            s.W.Wait();
            // Child 2 of the amount choices; the post stores it as JBS 50.
            s.Tap(Steps.Find(page + "SetMoneyDialog/Bg/Center").transform.GetChild(2));
            // Turning privacy on is stored as SFYS 1.
            s.W.Toggle(content + "SetPrivacy/Toggle", true);
            s.W.Type(content + "AskInfo", "他什么时候回来");
            s.W.Click(content + "PostQuestion");
            s.W.Wait();

            // The board asks for the posts again when it opens; its reply holds the post.
            JObject board = null;
            // The handler is registered before Back so that it catches the board's list reply; the
            // reply's array is wrapped under "p" so JObject.Parse can read it.
            NetMessage.BlindCode("xs/GetTieZiList", o => board = JObject.Parse("{\"p\":" + ((ApiResult)o).ReturnData + "}"), true);
            s.W.Click(page + "TitleBar/back");
            s.W.Wait();
            // Throws if no list reply came; element 0 must be the post just made.
            JObject post = (JObject)board["p"][0];
            Assert.Equal("他什么时候回来", (string)post["NR"]);
            Assert.Equal("小明", (string)post["XM"]);
            Assert.Equal(50, (int)post["JBS"]);
            Assert.Equal(1, (int)post["SFYS"]);
        }

        [Fact]
        public void AnApplicationPutsTheUserUnderReview()
        {
            s.LogIn(2003);
            // For a user who is not a master, this entry opens the application form.
            s.W.Click(Steps.Main + "WoDeMianBan/ScrollView/Viewport/Content/DaShiRuZhu");
            const string content = "UIRoot/Bottom/DaShiRuZhuPage/ScrollView/Viewport/Content/";
            s.W.Type(content + "name", "张三");
            s.W.Type(content + "wx", "zhangsan");
            s.W.Type(content + "aliname", "张三");
            s.W.Type(content + "alinum", "13800000003");
            s.W.Type(content + "techang", "八字");
            s.W.Type(content + "xiangxi", "研习八字五年");
            s.W.Click(content + "shengxiao");
            // Selects the first zodiac item and confirms it.
            s.W.Toggle("UIRoot/Bottom/DaShiRuZhuPage/ShengXiaoDialog/ShengXiao/SXItem(Clone)", true);
            s.W.Click("UIRoot/Bottom/DaShiRuZhuPage/ShengXiaoDialog/Operation/Sure");
            Assert.Equal("鼠", Steps.Text(content + "shengxiao"));
            // Commit checks the city before the skills, so each missing field yields its own toast
            // in turn.
            s.W.Click("UIRoot/Bottom/DaShiRuZhuPage/Commit");
            Assert.Equal("请选择所在城市", s.Toast);
            s.W.Click(content + "city");
            // A bracketed suffix picks among items of the same name; the places chosen must give
            // the full address checked below.
            foreach (var row in new[] { "Country/ScrollView/Viewport/Content/Item(Clone)", "Province/ScrollView/Viewport/Content/Item(Clone)[2]",
                "City/ScrollView/Viewport/Content/Item(Clone)", "Counties/ScrollView/Viewport/Content/Item(Clone)[2]" })
                s.W.Click("UIRoot/Bottom/DaShiRuZhuPage/" + row);
            Assert.Equal("中国上海市上海市徐汇区", Steps.Text(content + "city"));
            s.W.Click("UIRoot/Bottom/DaShiRuZhuPage/Commit");
            Assert.Equal("请选择三个擅长技能", s.Toast);
            // Exactly three skills are needed; they are stored joined by commas in the order
            // toggled.
            foreach (var skill in new[] { "事业", "生活", "起名" }) s.W.Toggle(content + "jineng/" + skill, true);
            s.W.Click("UIRoot/Bottom/DaShiRuZhuPage/Commit");
            s.W.Wait();
            Assert.Equal("申请已提交，请等待审核", s.Toast);
            // Submitting sets IsMaster to 1, so the same entry then opens the review page.
            Assert.Equal(1, UserData.instance.IsMaster);
            Assert.Equal("事业,生活,起名", (string)s.W.Server.Store.Table("applications").Last()["Skill"]);

            s.W.Click(Steps.Main + "WoDeMianBan/ScrollView/Viewport/Content/DaShiRuZhu");
            Assert.Equal("DaShiShenHePage", s.Current);
        }

        [Fact]
        public void TheMastersPageListsItsOrdersSwitchesOrderTakingAndSetsPrices()
        {
            string number = s.PaidOrder(2002, 1);
            // User 1001 must be the account of the master who owns price 1, since the new order
            // appears in its order list.
            s.LogIn(1001);
            s.W.Click(Steps.Main + "WoDeMianBan/ScrollView/Viewport/Content/DaShiRuZhu");
            s.W.Wait();
            const string page = "UIRoot/Bottom/DaShiJieDanPage/";
            var row = Steps.Find(page + "ScrollView/Viewport/Content/" + number).transform;
            Assert.Equal("进行中", row.GetChild(1).GetComponent<Text>().text);
            // Child 5 of the row shows the client name typed into the form by PaidOrder.
            Assert.Equal("小雨", row.GetChild(5).GetComponent<Text>().text);
            // The completed filter shows no rows, since the only order is still in progress.
            s.W.Toggle(page + "Founction/yiwancheng", true);
            s.W.Wait();
            Assert.True(Steps.Find(page + "ScrollView/Viewport/NoData").activeSelf);

            // The button toggles order taking; each press flips the label between pause and start.
            s.W.Click(page + "JieDan");
            s.W.Wait();
            Assert.Equal("已暂停接单", s.Toast);
            Assert.Equal("开始接单", Steps.Text(page + "JieDan/Text"));
            s.W.Click(page + "JieDan");
            s.W.Wait();
            Assert.Equal("暂停接单", Steps.Text(page + "JieDan/Text"));

            // Prices: 婚恋 (type 1) is added with a preset instant price and a typed Q&A price (both
            // asked for), then deleted.
            s.W.Click(page + "TitleBar/DingJia");
            s.W.Wait();
            const string prices = "UIRoot/Bottom/FuWuDingJia/";
            // Item "1" of the unselected list is question type 1.
            s.W.Click(prices + "FunctionContent/daixuan/Viewport/Content/1");
            s.W.Click(prices + "AddFuWu/Type/SetPrice1");
            // The first preset price is stored as ZxPrice 138.
            s.W.Toggle(prices + "SetPriceDialog/Price/Item(Clone)", true);
            s.W.Click(prices + "SetPriceDialog/Operation/Sure");
            // Confirming with only one of the two prices set is refused with a toast.
            s.W.Click(prices + "AddFuWu/Operation/Sure");
            Assert.Equal("请选择价格", s.Toast);
            s.W.Click(prices + "AddFuWu/Type/SetPrice2");
            s.W.Type(prices + "SetPriceDialog/ZiDingYi/InputPrice", "45");
            s.W.Click(prices + "SetPriceDialog/Operation/Sure");
            s.W.Click(prices + "AddFuWu/Operation/Sure");
            s.W.Wait();
            Assert.Equal("添加成功", s.Toast);
            Assert.Equal("￥45", Steps.Text(prices + "FunctionContent/yixuan/Viewport/Content/1/Child5"));
            // Single also proves that the add created exactly one price of master 1 for type 1.
            JObject price = s.W.Server.Store.Table("prices").Single(p => (int)p["MasterId"] == 1 && (int)p["QTypeId"] == 1);
            Assert.Equal(138, (int)price["ZxPrice"]);

            s.W.Click(prices + "FunctionContent/yixuan/Viewport/Content/1");
            s.W.Toggle(prices + "ReviseFuwu/Popup/delete", true);
            s.W.Click(prices + "ReviseFuwu/Operation/Sure");
            s.W.Wait();
            Assert.Equal("删除成功", s.Toast);
            // Deleting removes the price row from the store.
            Assert.DoesNotContain(s.W.Server.Store.Table("prices"), p => (int)p["MasterId"] == 1 && (int)p["QTypeId"] == 1);
        }
    }

    /// <summary>The steps the masters' and the chat tests take, as a finger does them.</summary>
    class Steps
    {
        public const string Main = "UIRoot/Bottom/MainPage/";
        public readonly Player.World W;
        public Steps(Player.World world) { W = world; }

        /// <summary>
        /// Name of the screen on top of the main layer.
        /// </summary>
        public string Current { get { return ScreenViewManager.instance.MainLayer.Current; } }
        public string Toast { get { return Text("UIRoot/Top/toast/Text"); } }
        /// <summary>
        /// Existing returns null when nothing is at the path; this throws with the path instead, so
        /// a failure names the missing object.
        /// </summary>
        public static GameObject Find(string path) { return Player.World.Existing(path) ?? throw new ArgumentException("nothing at " + path); }
        public static string Text(string path) { return Find(path).GetComponent<Text>().text; }

        /// <summary>Runs frames until the socket's replies bring the condition about (5 s at most).</summary>
        public void Until(Func<bool> condition)
        {
            // Up to 100 waits of 0.05 s, or 5 s of world time, stopping as soon as the condition
            // holds; the final assertion reports a timeout.
            for (int i = 0; i < 100 && !condition(); i++) W.Wait(0.05f);
            Assert.True(condition());
        }

        /// <summary>A finger taps an object (one of many rows with the same name).</summary>
        public void Tap(Transform target)
        {
            // Calls every click handler on the given transform directly, so one row among siblings
            // of the same name can be hit; the frame and the wait let the handlers' requests run
            // and be answered.
            foreach (var h in target.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData(EventSystem.current));
            W.Frames(1);
            W.Wait();
        }

        /// <summary>Logged in as the login page leaves it, back on the main page with the profile read.</summary>
        public void LogIn(int userId)
        {
            PlayerPrefs.SetInt("IsLogin", 1);
            PlayerPrefs.SetInt("UserId", userId);
            Home();
            W.Wait();
            // Confirms that the reloaded profile belongs to the user just written into
            // PlayerPrefs.
            Assert.Equal(userId, UserData.instance.UserId);
        }

        /// <summary>The main page on its 我的 tab, which reads the profile again.</summary>
        public void Home()
        {
            CommonUtil.NextPage("MainPage");
            W.Click(Main + "NavigationBar/wode");
            // Clicking the profile tab makes it read the profile again.
            W.Wait();
        }

        /// <summary>The 咨询 tab: it opens once the chat socket is connected.</summary>
        public void ZiXunTab()
        {
            // Clicks the tab up to 20 times, waiting after each, because it opens only once the
            // chat socket is connected.
            for (int i = 0; i < 20 && !Find(Main + "ZiXunMianBan").activeSelf; i++)
            {
                W.Click(Main + "NavigationBar/zixun");
                W.Wait();
            }
            Assert.True(Find(Main + "ZiXunMianBan").activeSelf);
        }

        /// <summary>
        /// A master's profile from the master list of the master's first question type, opened by
        /// its row on the 咨询 tab.
        /// </summary>
        public void Profile(int masterId)
        {
            // The master's lowest question type id among its prices; Min throws if the master has
            // no prices.
            int type = W.Server.Store.Table("prices").Where(p => (int)p["MasterId"] == masterId).Min(p => (int)p["QTypeId"]);
            ZiXunTab();
            // The type row's child index is the type's position in Master_HotQuestionType, so the
            // rows must follow that list's order.
            Tap(Find(Main + "ZiXunMianBan/ScrollView/Viewport/Content/Type").transform.GetChild(MasterHelper.Master_HotQuestionType.FindIndex(t => t.Id == type)));
            Assert.Equal("MasterList", Current);
            // The master's row is found by matching the seeded name against child 1 of each row's
            // first child.
            string name = (string)W.Server.Store.Seed["masters"].First(m => (int)m["MasterId"] == masterId)["MasterName"];
            Tap(Find("UIRoot/Center/MasterList/ScrollView/Viewport/Content").transform.Cast<Transform>()
                .First(row => row.GetChild(0).GetChild(1).GetComponent<Text>().text == name));
            Assert.Equal("DaShiDetail", Current);
        }

        /// <summary>My orders of a type (2 instant, 1 Q&amp;A) from the 咨询 tab.</summary>
        public void Orders(int type)
        {
            Home();
            ZiXunTab();
            // Type 2 opens the instant orders; any other value opens the Q&A orders.
            W.Click(Main + "ZiXunMianBan/ScrollView/Viewport/Content/Order/" + (type == 2 ? "ZiXun" : "WenDa"));
            W.Wait();
            Assert.Equal("ZiXunOrderList", Current);
        }

        public JObject Order(string number)
        {
            // Single throws if no order or more than one order has this number.
            return W.Server.Store.Table("orders").Single(o => (string)o["OrderNumber"] == number);
        }

        /// <summary>Confirms the date picker under a page as it opens (today).</summary>
        public void PickDate(string page)
        {
            W.Click(page + "/ChooseGongNongLi(Clone)/Operation/GainData");
        }

        /// <summary>Picks the first place of each level of the place picker under a page.</summary>
        public void PickPlace(string page)
        {
            foreach (var level in new[] { "Country", "Province", "City", "Counties" })
            {
                var item = Player.World.Existing(page + "/" + level + "/ScrollView/Viewport/Content/Item(Clone)");
                // Stops at the first level that is missing or hidden, so pickers with fewer levels
                // still work.
                if (item == null || !item.activeInHierarchy) break;
                W.Click(page + "/" + level + "/ScrollView/Viewport/Content/Item(Clone)");
            }
            // One frame lets the picker apply the last choice.
            W.Frames(1);
        }

        /// <summary>
        /// A paid instant order of a price: the client, marked paid by the test, orders from the
        /// profile, pays and fills in the details; the consultation room opens. Its number.
        /// </summary>
        public string PaidOrder(int client, int priceId)
        {
            // The client is marked paid before logging in, so that paying from the confirm page
            // leads on to the details form.
            W.Server.Store.MarkPaid(client);
            LogIn(client);
            JObject price = W.Server.Store.Table("prices").Single(p => (int)p["Id"] == priceId);
            Profile((int)price["MasterId"]);
            foreach (Transform project in Find("UIRoot/Bottom/DaShiDetail/ScrollView/Viewport/Content/Projects").transform)
            {
                // Every service of the profile whose type name matches the price's seeded type is
                // switched on.
                if (project.GetChild(2).GetComponent<Text>().text == (string)W.Server.Store.Seed["questionTypes"].First(t => (int)t["Id"] == (int)price["QTypeId"])["Name"])
                    project.GetComponent<Toggle>().isOn = true;
            }
            W.Click("UIRoot/Bottom/DaShiDetail/XiaDan");
            W.Wait();
            string number = Text("UIRoot/Bottom/ZiXunOrderConfirm/Info/OrderNum/num");
            // Paying opens the details form, which is filled in below.
            W.Click("UIRoot/Bottom/ZiXunOrderConfirm/PaySure");
            W.Wait();
            const string form = "UIRoot/Bottom/ZiXunTianXiePage";
            W.Type(form + "/PersonInfo/name/InputField", "小雨");
            W.Toggle(form + "/PersonInfo/gender/Man", true);
            W.Type(form + "/InputField", "问事业");
            W.Click(form + "/PersonInfo/birthdate");
            PickDate(form);
            W.Click(form + "/PersonInfo/birthplace");
            PickPlace(form);
            W.Click(form + "/ZiXun");
            // Waits until the chat room is current, which the test treats as the order being paid
            // and complete.
            Until(() => Current == "ZiXunChatPage");
            return number;
        }
    }
}
