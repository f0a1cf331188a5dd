/*
 * Drives the wallet pages under the wode tab and checks them against the server Store's tables and
 * accounts. It covers coin history after sign-in, coin and balance top-ups, and membership. Each
 * purchase adds a payorders row and reaches WebviewPage, which the user leaves without paying.
 * Amounts written straight into the Store show on the pages once they load again. The helpers
 * forward to AccountTests, so paths and readers are shared, and xUnit makes a new instance per
 * test and calls Dispose after each one.
 */
using System.Linq;
using BDFramework.ScreenView;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>元宝, balance and commission, withdrawal, top-up and membership; every purchase stays unpaid.</summary>
    public class WalletTests : IClassFixture<WorldFixture>, System.IDisposable
    {
        const string Main = AccountTests.Main;
        const string WoDe = AccountTests.WoDe;
        readonly WorldFixture fixture;
        public WalletTests(WorldFixture fixture) { this.fixture = fixture; }

        /// <summary>UserData outlives the world: the next start opens on the calendar tab, as the app's does.</summary>
        public void Dispose() { UserData.instance.NavigationFlag = "btn_wannianli"; }

        /// <summary>
        /// Read from the fixture on each use, so it follows the world that is current at that
        /// moment.
        /// </summary>
        Player.World W { get { return fixture.World; } }
        Store Store { get { return W.Server.Store; } }
        static string Current { get { return AccountTests.Current; } }
        static string Toast { get { return AccountTests.Toast; } }
        static string TextAt(string path) { return AccountTests.TextAt(path); }
        static string Page(string name) { return AccountTests.Page(name); }
        static Transform At(string path) { return Player.World.Existing(path).transform; }
        /// <summary>
        /// Invokes the button's onClick directly, for rows reached by child index rather than by a
        /// path W.Click can take.
        /// </summary>
        static void Tap(Transform t) { t.GetComponent<UIMessageButton>().onClick.Invoke(); }
        void LogIn(int userId) { AccountTests.LogIn(W, userId); }

        /// <summary>Pays on the payment page that opened: it never reports success; the user goes back.</summary>
        JObject LeaveUnpaidPaymentPage(string kind)
        {
            Assert.Equal("WebviewPage", Current);
            // Last() expects the order just placed to be the newest payorders row.
            JObject order = Store.Table("payorders").Last();
            Assert.Equal(kind, (string)order["Kind"]);
            // The webview's text must end in pay/ followed by this order's number, tying the page
            // to the row.
            Assert.EndsWith("pay/" + order["OrderNo"], TextAt(Page("WebviewPage") + "Webview/WebView"));
            W.Click(Page("WebviewPage") + "TitleBar/back");
            W.Wait();
            return order;
        }

        [Fact]
        public void TheCurrencyHistoryListsTheDailySignIn()
        {
            LogIn(2003);
            W.Click(Main + "WoDeMianBan/TitleBar/sign");
            W.Wait();
            W.Click(WoDe + "LoginRegist/yuanbao");
            W.Click(Page("WoDeYuanBao") + "FunctionCentent/MingXi");
            W.Wait();
            // The first row of the coin history must be the sign-in just made, credited +5 in
            // green.
            var row = At(Page("YuanBaoMingXi") + "ScrollView/Viewport/Content").GetChild(0);
            Assert.Equal("每日签到", row.Find("detail").GetComponent<Text>().text);
            Assert.Equal("<color=#3EE34A>+5</color>", row.Find("num").GetComponent<Text>().text);
        }

        [Fact]
        public void ACoinRechargeStopsUnpaidAndPayingWithTheBalanceIsRefused()
        {
            LogIn(2002);
            // The coin count is kept to prove the unpaid order credits nothing, in UserData or in
            // the Store account.
            int coins = UserData.instance.Yuanbao;
            W.Click(WoDe + "LoginRegist/yuanbao");
            W.Click(Page("WoDeYuanBao") + "FunctionCentent/ChongZhi");
            W.Wait();
            string page = Page("YuanBaoChongZhi");
            var packages = At(page + "OrderWay");
            Assert.Equal("60元宝", packages.GetChild(0).Find("Text1").GetComponent<Text>().text);
            // The first package, 60元宝, is chosen. Confirming with the balance is refused by toast,
            // so the test switches to XianJin for cash.
            Tap(packages.GetChild(0));
            W.Click(page + "SurePay");
            W.Click(page + "PopupWindow(Clone)/BG/Function/Sure");
            W.Wait();
            Assert.Equal("余额支付未开通，请选择现金支付", Toast);

            W.Toggle(page + "PayWay/XianJin", true);
            W.Click(page + "SurePay");
            W.Wait();
            LeaveUnpaidPaymentPage("Yuanbao");
            Assert.Equal(coins, UserData.instance.Yuanbao);
            Assert.Equal(coins, (int)Store.Account(2002)["Yuanbao"]);
        }

        [Fact]
        public void CoinsCreditedInTheStoreShowOnThePages()
        {
            LogIn(2002);
            JObject account = Store.Account(2002);
            // The credit is written straight into the Store account. Clicking the wode tab reloads
            // it, so both pages show the new total.
            account["Yuanbao"] = (int)account["Yuanbao"] + 600;
            W.Click(Main + "NavigationBar/wode");
            W.Wait();
            Assert.Equal(account["Yuanbao"].ToString(), TextAt(WoDe + "LoginRegist/yuanbao/Text"));
            W.Click(WoDe + "LoginRegist/yuanbao");
            W.Click(Page("WoDeYuanBao") + "FunctionCentent/ChongZhi");
            W.Wait();
            Assert.Equal("您当前的元宝数量：" + account["Yuanbao"], TextAt(Page("YuanBaoChongZhi") + "Top"));
        }

        [Fact]
        public void TheBalancePagesShowTheHistoryAndWhatCannotBeWithdrawn()
        {
            LogIn(2001);
            W.Click(WoDe + "LoginRegist/yongjin");
            W.Wait();
            Assert.Equal("WoDeYuePage", Current);
            W.Click(Page("WoDeYuePage") + "FunctionCentent/MingXi");
            W.Wait();
            var rows = At(Page("YueMingXiPage") + "ScrollView/Viewport/Content");
            // Rows come in Store order, and the amount of each row is its fourth child: +26.5 in
            // green for the second row.
            Assert.Equal(new[] { "余额充值", "推广佣金" }, rows.Cast<Transform>().Select(r => r.GetChild(0).GetComponent<Text>().text));
            Assert.Equal("<color=#3EE34A>+26.5</color>", rows.GetChild(1).GetChild(3).GetComponent<Text>().text);

            W.Click(Page("YueMingXiPage") + "TitleBar/back");
            W.Click(Page("WoDeYuePage") + "FunctionCentent/BuKeTiMingXi");
            W.Wait();
            var limited = At(Page("YueBuKeTiMingXi") + "ScrollView/Viewport/Content").GetChild(0);
            Assert.Equal("不可提现余额", limited.GetChild(0).GetComponent<Text>().text);
            // The non-withdrawable page lists one row with an amount of 10.
            Assert.Equal("10", limited.GetChild(1).GetComponent<Text>().text);
        }

        [Fact]
        public void AWithdrawalUnder100OrAboveTheBalanceIsRefusedByThePage()
        {
            LogIn(2001);
            W.Click(WoDe + "LoginRegist/yongjin");
            W.Wait();
            W.Click(Page("WoDeYuePage") + "FunctionCentent/KeTiXian");
            string page = Page("YongJinTixian");
            // The takes count is kept to prove the page refuses both amounts itself. 50 is below
            // 100 and 5000 is above the balance, so no confirm popup opens and no takes row is
            // added.
            int takes = Store.Table("takes").Count;
            W.Type(page + "yueFragment/money", "50");
            W.Click(page + "yueFragment/sure");
            Assert.Equal("每次提现不可小于100", Toast);
            W.Type(page + "yueFragment/money", "5000");
            W.Click(page + "yueFragment/sure");
            Assert.Equal("您的余额不足，不可提现", Toast);
            Assert.Null(Player.World.Existing(page + "PopupWindow(Clone)"));
            Assert.Equal(takes, Store.Table("takes").Count);
        }

        [Fact]
        public void ACreditedUserWithdrawsAndSeesTheRecord()
        {
            JObject account = Store.Account(2001);
            // Commission rises by 200 before logging in, so the loaded balance covers a 150
            // withdrawal, which also meets the 100 minimum.
            account["Commission"] = (decimal)account["Commission"] + 200m;
            LogIn(2001);
            W.Click(WoDe + "LoginRegist/yongjin");
            W.Wait();
            decimal can = UserData.instance.userMyMoney.CanMoney;
            W.Click(Page("WoDeYuePage") + "FunctionCentent/KeTiXian");
            string page = Page("YongJinTixian");
            W.Type(page + "yueFragment/money", "150");
            // The withdrawal must leave NetMessageProcessing's PayCallBack as the same instance.
            var payCallBack = BDFramework.Net.NetMessageProcessing.instance.PayCallBack;
            W.Click(page + "yueFragment/sure");
            W.Click(page + "PopupWindow(Clone)/BG/Function/Sure");
            W.Wait();
            Assert.Equal("提现已申请，请等待审核", Toast);
            // The shown balance drops by exactly 150, wrapped in a red color tag.
            Assert.Equal(string.Format("<color=#E85757>{0}</color>", can - 150), TextAt(page + "yue/Text"));
            Assert.Same(payCallBack, BDFramework.Net.NetMessageProcessing.instance.PayCallBack);

            W.Click(page + "TitleBar/back");
            W.Click(Page("WoDeYuePage") + "FunctionCentent/TiXianJiLu");
            W.Wait();
            string records = Page("TiXianCalendar");
            Assert.Equal("申请提现：150", At(records + "ScrollView/Viewport/Content").GetChild(0).Find("title").GetComponent<Text>().text);
            Assert.Equal((can - 150).ToString(), TextAt(records + "moneyinfo/yjnum"));
            // The record page shows CanMoney minus 150, and the account's FrozenMoney as read by
            // UserApi.Num.
            Assert.Equal(Server.Api.UserApi.Num(account, "FrozenMoney").ToString(), TextAt(records + "moneyinfo/txnum"));
        }

        [Fact]
        public void ABalanceTopUpStopsUnpaid()
        {
            LogIn(2002);
            W.Click(WoDe + "LoginRegist/yongjin");
            W.Wait();
            W.Click(Page("WoDeYuePage") + "FunctionCentent/YueChongZhi");
            string page = Page("YuErChongZhi");
            var amounts = At(page + "OrderWay");
            Assert.Equal(6, amounts.childCount);
            // Of the six amounts, the third is chosen, and it becomes an order with Money 100.
            Tap(amounts.GetChild(2));
            W.Click(page + "SurePay");
            W.Wait();
            JObject order = LeaveUnpaidPaymentPage("Recharge");
            Assert.Equal(100m, (decimal)order["Money"]);
            // The unpaid top-up leaves CanNotMoney at 0.
            Assert.Equal(0m, Server.Api.UserApi.Num(Store.Account(2002), "CanNotMoney"));
        }

        [Fact]
        public void MembershipStaysUnpaidUntilTheStoreMarksTheUserPaid()
        {
            LogIn(2003);
            // As the main page's VIP dialog opens it.
            CommonUtil.NextPage("HuiYuanOrder");
            W.Wait();
            string page = Page("HuiYuanOrder");
            var plans = At(page + "OrderWay");
            Assert.Equal("月度会员18元", plans.GetChild(0).Find("Text").GetComponent<Text>().text);
            // The second plan is chosen, with cash payment.
            Tap(plans.GetChild(1));
            W.Toggle(page + "PayWay/XianJin", true);
            W.Click(page + "SurePay");
            W.Wait();
            LeaveUnpaidPaymentPage("Vip");
            W.Click(page + "TitleBar/back");
            W.Click(Main + "NavigationBar/wode");
            W.Wait();
            // Reloading the wode tab after leaving unpaid still shows the user as not VIP.
            Assert.False(UserData.instance.IsVip);

            // Only after MarkPaid does the next wode reload show the vip badge.
            Store.MarkPaid(2003);
            W.Click(Main + "NavigationBar/wode");
            W.Wait();
            Assert.True(Player.World.Existing(WoDe + "LoginRegist/vip").activeSelf);
        }
    }
}
