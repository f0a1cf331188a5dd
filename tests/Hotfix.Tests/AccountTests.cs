/*
 * Drives the app's account screens end to end in a simulated world. Each test clicks and types at
 * hierarchy paths through Player.World, lets pending requests and frames run with Wait or Frames,
 * then checks the visible Text, the current page, PlayerPrefs, UserData and the rows the server
 * keeps in its Store. WorldFixture is a class fixture, one instance for every test in the class,
 * and the world and Store are reached through it. Each test therefore sets its own login state
 * first, through LogIn or LogOut, and the helpers and checks are written to cope with rows other
 * tests may have left in the tables. Captcha and Sms read the newest codes the server stored, so
 * they only work after the request that issued them, and Page must be called once its window
 * exists to pick the right layer.
 */
using System.IO;
using System.Linq;
using BDFramework.ScreenView;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace Hotfix.Tests
{
    /// <summary>Login and registration, phone binding, profile, referral, favourites, sharing, feedback, rating, web page.</summary>
    public class AccountTests : IClassFixture<WorldFixture>, System.IDisposable
    {
        /// <summary>
        /// Paths are built by plain concatenation, so each prefix ends with a slash and a full path
        /// reads like Main + "NavigationBar/wode".
        /// </summary>
        internal const string Main = "UIRoot/Bottom/MainPage/";
        /// <summary>
        /// Content of the WoDeMianBan panel's scroll view, the root for the profile, referral,
        /// feedback and web-page entries used below.
        /// </summary>
        internal const string WoDe = Main + "WoDeMianBan/ScrollView/Viewport/Content/";
        const string Login = "UIRoot/Bottom/LoginRegisterPage/type/";
        readonly WorldFixture fixture;
        public AccountTests(WorldFixture fixture) { this.fixture = fixture; }

        /// <summary>UserData outlives the world: the next start opens on the calendar tab, as the app's does.</summary>
        public void Dispose() { UserData.instance.NavigationFlag = "btn_wannianli"; }

        /// <summary>
        /// Every world access goes through the fixture, which one instance serves for all tests in
        /// the class.
        /// </summary>
        Player.World W { get { return fixture.World; } }
        Store Store { get { return W.Server.Store; } }
        /// <summary>
        /// Name of the page shown on the ScreenViewManager's main layer; tests compare it with
        /// names such as "LoginRegisterPage" or "WebviewPage".
        /// </summary>
        internal static string Current { get { return ScreenViewManager.instance.MainLayer.Current; } }
        internal static string Toast { get { return TextAt("UIRoot/Top/toast/Text"); } }
        /// <summary>
        /// Page treats a null from Existing as absent, so a path that is not there makes this call
        /// fail instead of creating a blank Text as the stub's Find would.
        /// </summary>
        internal static string TextAt(string path) { return Player.World.Existing(path).GetComponent<Text>().text; }
        /// <summary>The path of a page's window, under the layer it was shown in.</summary>
        internal static string Page(string name) { return (Player.World.Existing("UIRoot/Bottom/" + name) != null ? "UIRoot/Bottom/" : "UIRoot/Center/") + name + "/"; }
        /// <summary>
        /// Last throws on an empty table, so a captcha must already have been issued, as the login
        /// and binding pages do when they open.
        /// </summary>
        string Captcha() { return (string)Store.Table("captchas").Last()["Code"]; }
        /// <summary>
        /// Filtering by phone keeps codes sent to other numbers, possibly by other tests, from
        /// matching; Last throws if none was sent to this one, so call it only after the send
        /// request and a Wait.
        /// </summary>
        string Sms(string phone) { return (string)Store.Table("smscodes").Last(c => (string)c["Telephone"] == phone)["Code"]; }

        /// <summary>
        /// Opens a page by name without any click, then lets its loading requests finish.
        /// </summary>
        void Go(string page) { CommonUtil.NextPage(page); W.Wait(); }

        void LogIn(int userId) { LogIn(W, userId); }

        /// <summary>As the login page leaves it, then the main page's 我的 tab, which loads the profile.</summary>
        internal static void LogIn(Player.World w, int userId)
        {
            PlayerPrefs.SetInt("IsLogin", 1);
            PlayerPrefs.SetInt("UserId", userId);
            CommonUtil.NextPage("MainPage");
            w.Wait();
            w.Click(Main + "NavigationBar/wode");
            w.Wait();
        }

        /// <summary>As the profile's logout leaves it, then the 我的 tab, which asks for a login.</summary>
        void LogOut()
        {
            PlayerPrefs.SetInt("IsLogin", 0);
            UserData.instance.NavigationFlag = "btn_wannianli";
            Go("MainPage");
            W.Click(Main + "NavigationBar/wode");
            W.Wait();
            // Every test that starts with LogOut relies on this check having put it on the login
            // page.
            Assert.Equal("LoginRegisterPage", Current);
        }

        [Fact]
        public void ANewPhoneRegistersWithThePrintedCodeAndTheMainPageShowsTheProfile()
        {
            LogOut();
            W.Type(Login + "phone/Input/InputField", "13912345678");
            W.Type(Login + "picture/InputField", Captcha());
            // Sends the phone and picture code; the Wait lets the reply arrive and the SMS code
            // reach the Store, where Sms reads it.
            W.Click(Login + "yanzhengma/getYanZheng");
            W.Wait();
            Assert.Equal("验证码已发送", Toast);
            W.Type(Login + "yanzhengma/InputField", Sms("13912345678"));
            W.Click(Login + "register");
            W.Wait();

            // Registration stores the new account's id in PlayerPrefs, which is how the test finds
            // its row in the Store.
            int id = PlayerPrefs.GetInt("UserId");
            Assert.Equal(1, PlayerPrefs.GetInt("IsLogin"));
            Assert.Equal("13912345678", (string)Store.Account(id)["Telephone"]);
            W.Click(Main + "NavigationBar/wode");
            W.Wait();
            // The default name is 用户 followed by the phone's last four digits: 13912345678 gives
            // 用户5678.
            Assert.Equal("用户5678", TextAt(WoDe + "LoginRegist/name"));
            Assert.Equal(id, UserData.instance.UserId);
        }

        [Fact]
        public void WrongOrMissingCodesAreRefused()
        {
            LogOut();
            W.Type(Login + "phone/Input/InputField", "13911112222");
            W.Type(Login + "picture/InputField", "wrong");
            W.Click(Login + "yanzhengma/getYanZheng");
            W.Wait();
            Assert.Equal("图形验证码错误", Toast);

            // There is no Wait before this check, so the empty code must be refused on the client
            // at once, with no request.
            W.Click(Login + "register");
            Assert.Equal("验证码不能为空", Toast);
            // A code the server did not send for this phone; the registration must be refused and
            // no account made.
            W.Type(Login + "yanzhengma/InputField", "000000");
            W.Click(Login + "register");
            W.Wait();
            Assert.Equal("验证码错误或已过期", Toast);
            Assert.Equal(0, PlayerPrefs.GetInt("IsLogin"));
            Assert.DoesNotContain(Store.Table("accounts"), a => (string)a["Telephone"] == "13911112222");
        }

        [Fact]
        public void TheDialCodePickerListsTheCodesAndKeepsTheChosenOne()
        {
            LogOut();
            W.Click(Login + "phone/Input/QuHao");
            string rows = "UIRoot/Bottom/LoginRegisterPage/QuHaoDialog(Clone)/ScrollView/Viewport/Content";
            var items = Player.World.Existing(rows).transform.Cast<Transform>().ToList();
            // One row per entry of NativeData.QuHaoCode, in the same order.
            Assert.Equal(NativeData.QuHaoCode.Length, items.Count);
            Assert.Equal("中国香港", items[1].GetChild(0).GetComponent<Text>().text);
            // The row's handler is invoked directly; one frame then lets the choice reach the
            // phone field and the dialog close before the checks.
            items[1].GetComponent<UIMessageButton>().onClick.Invoke();
            W.Frames(1);
            Assert.Equal("+852", TextAt(Login + "phone/Input/QuHao"));
            Assert.Null(Player.World.Existing("UIRoot/Bottom/LoginRegisterPage/QuHaoDialog(Clone)"));
        }

        [Fact]
        public void WeChatSignInIsNeverAuthorisedAndSendsNoLogin()
        {
            LogOut();
            int accounts = Store.Table("accounts").Count;
            W.Click(Login + "way/wechat");
            W.Wait();
            Assert.Equal("LoginRegisterPage", Current);
            Assert.Equal(accounts, Store.Table("accounts").Count);
            // No login reply came, so UserData gets no OpenId and no account is added.
            Assert.Null(UserData.instance.OpenId);
        }

        [Fact]
        public void ChangingThePhoneGoesThroughPhoneBindingWhichAloneGetsTheReplies()
        {
            LogIn(2003);
            W.Click(WoDe + "LoginRegist/head");
            Assert.Equal("13800000003", TextAt(Page("PersonalSetting") + "FunctionCentent/PhoneNum/phone"));
            W.Click(Page("PersonalSetting") + "FunctionCentent/PhoneNum");
            W.Click(Page("PersonalSetting") + "BindPhoneDialog/Change");
            W.Wait();
            Assert.Equal("BindingPhone", Current);
            // The picture captcha image is set, which shows this page asked the server for a
            // captcha that Captcha() can read next.
            Assert.NotNull(Player.World.Existing(Page("BindingPhone") + "type/picture/picNum").GetComponent<Image>().sprite);

            string bind = Page("BindingPhone") + "type/";
            W.Type(bind + "phone/Input/InputField", "13700001111");
            W.Type(bind + "picture/InputField", Captcha());
            W.Click(bind + "yanzhengma/getYanZheng");
            W.Wait();
            W.Type(bind + "yanzhengma/InputField", Sms("13700001111"));
            W.Click(bind + "next");
            W.Wait();
            Assert.Equal("手机号更换成功", Toast);
            Assert.Equal("13700001111", (string)Store.Account(2003)["Telephone"]);
        }

        [Fact]
        public void TheNicknameIsKeptAndShownAgainOnReturn()
        {
            LogIn(2002);
            W.Click(WoDe + "LoginRegist/head");
            string page = Page("PersonalSetting");
            W.Click(page + "FunctionCentent/NickName");
            W.Type(page + "NickNameDialog/InputField", "细雨");
            W.Click(page + "NickNameDialog/Sure");
            W.Wait();
            Assert.Equal("昵称修改成功", Toast);
            Assert.Equal("细雨", (string)Store.Account(2002)["NickName"]);

            // Going back and reopening the tab with a Wait reloads the profile, so the name below
            // comes from the Store, not from the dialog.
            W.Click(page + "TitleBar/back");
            W.Click(Main + "NavigationBar/wode");
            W.Wait();
            Assert.Equal("细雨", TextAt(WoDe + "LoginRegist/name"));
        }

        [Fact]
        public void ACameraPhotoBecomesTheAvatarShownOnTheMainPage()
        {
            LogIn(2002);
            W.Click(WoDe + "LoginRegist/head");
            W.Click(Page("PersonalSetting") + "FunctionCentent/TouXiang");
            // The camera activity writes the photo's path, as on a device.
            byte[] photo = { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 4, 0xFF, 0xD9 };
            string file = Path.Combine(Application.persistentDataPath, "photo.jpg");
            File.WriteAllBytes(file, photo);
            PlayerPrefs.SetString("PhotoUrl", file);
            // The frames let the page pick up PhotoUrl and start the upload; Wait then lets the
            // upload finish before the Store is checked.
            W.Frames(30);
            W.Wait();
            Assert.EndsWith("head/2002.jpg", (string)Store.Account(2002)["HeadIcon"]);
            // The path is cleared once used, so the same photo is not taken up again.
            Assert.Equal("", PlayerPrefs.GetString("PhotoUrl", ""));

            W.Click(Page("PersonalSetting") + "TitleBar/back");
            W.Click(Main + "NavigationBar/wode");
            W.Wait();
            var head = (Texture2D)Player.World.Existing(WoDe + "LoginRegist/head").GetComponent<RoundedRawImage>().texture;
            // The avatar texture must give back exactly the bytes written to the photo file.
            Assert.Equal(photo, head.EncodeToJPG());
        }

        [Fact]
        public void LogoutForgetsTheUserAndTheTabsAskForALoginAgain()
        {
            LogIn(2002);
            W.Click(WoDe + "LoginRegist/head");
            W.Click(Page("PersonalSetting") + "FunctionCentent/Exit");
            W.Click(Page("PersonalSetting") + "ExitDialog/ExitAccount");
            W.Wait();
            Assert.Equal(0, PlayerPrefs.GetInt("IsLogin"));
            Assert.Equal(-99, UserData.instance.UserId);
            W.Click(Main + "NavigationBar/wode");
            // No Wait here: with IsLogin at 0 the tab goes to the login page at once.
            Assert.Equal("LoginRegisterPage", Current);
        }

        [Fact]
        public void TheReferralPageShowsTheSpreadInfoAndTheInvitedUsers()
        {
            LogIn(2001);
            W.Click(WoDe + "TuiGuang");
            W.Wait();
            string page = Page("TuiGuangPage") + "ScrollView/Viewport/Content/";
            Assert.Equal("A2001", TextAt(page + "UserInfo/num"));
            Assert.Equal("1", TextAt(page + "FenSi/Num1"));
            Assert.Equal("2", TextAt(page + "FenSi/Num4"));
            // The m suffix matters: Assert.Equal is generic, and Commission is compared as a
            // decimal, so 36.5 as a double would not compile against it.
            Assert.Equal(36.5m, UserData.instance.Commission);

            W.Click(page + "FenSi");
            W.Wait();
            Assert.Equal("WoDeYongHu", Current);
            // The first registered user's row; its third and fourth children hold the phone and
            // the registration time.
            var row = Player.World.Existing(Page("WoDeYongHu") + "FunctionContent/zcyh/Viewport/Content").transform.GetChild(0);
            Assert.Equal("13800000002", row.GetChild(2).GetComponent<Text>().text);
            Assert.Equal("2024-05-12 20:15", row.GetChild(3).GetComponent<Text>().text);
        }

        [Fact]
        public void TheSharerUpgradeAsksFirstThenPostsOneUnpaidOrder()
        {
            LogIn(2001);
            W.Click(WoDe + "TuiGuang");
            W.Wait();
            W.Click(Page("TuiGuangPage") + "ScrollView/Viewport/Content/UserInfo/shengji");
            W.Wait();
            string page = Page("ShengJiFenXiangKe");
            var grades = Player.World.Existing(page + "OrderWay").transform;
            Assert.Equal(3, grades.childCount);
            grades.GetChild(1).GetComponent<UIMessageButton>().onClick.Invoke();
            // The order count before paying, so the checks below can tell the rows this test adds
            // from older ones.
            int orders = Store.Table("payorders").Count;
            W.Click(page + "SurePay");
            W.Wait();
            // A prompt comes first and no order is posted until it is confirmed.
            Assert.StartsWith("您店长身份还剩余约", TextAt(page + "TiShiDialog/BG/Content"));
            Assert.Equal(orders, Store.Table("payorders").Count);

            W.Click(page + "TiShiDialog/BG/option/sure");
            W.Wait();
            // Only rows at or past the old count are new: with 5 orders before, just indexes 5 and
            // up count, and Single fails if confirming added none or more than one.
            JObject order = Store.Table("payorders").Single(o => Store.Table("payorders").IndexOf(o) >= orders);
            Assert.Equal("SpreadGrade", (string)order["Kind"]);
            Assert.Equal("WebviewPage", Current);
            // The web view's Text holds its address, which must end with pay/ and the new order's
            // number.
            Assert.EndsWith("pay/" + order["OrderNo"], TextAt(Page("WebviewPage") + "Webview/WebView"));
            // The order is unpaid, so the grade stays as it was.
            Assert.Equal(1, (int)Store.Account(2001)["Grade"]);
        }

        [Fact]
        public void ASharePosterCarriesTheReferralLinkAsAQrCodeSavedAsAPng()
        {
            LogIn(2001);
            W.Click(WoDe + "TuiGuang");
            W.Wait();
            W.Click(Page("TuiGuangPage") + "ScrollView/Viewport/Content/Share");
            var posters = Player.World.Existing(Page("SharePage") + "ScrollView/Viewport/Content").transform;
            Assert.Equal(8, posters.childCount);
            // The third poster (index 2) sets ShareFlag to "3", as checked below.
            posters.GetChild(2).GetComponent<UIMessageButton>().onClick.Invoke();
            W.Wait();

            Assert.Equal("3", UserData.instance.ShareFlag);
            var code = (Texture2D)Player.World.Existing(Page("SharePicPage") + "code").GetComponent<RawImage>().texture;
            Assert.EndsWith("share1.html?id=2001", ReadQr(code));
            byte[] png = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "ShotShare.png"));
            // The saved file must start with the first four bytes of the PNG signature.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4).ToArray());
            var poster = Player.World.Existing(Page("SharePicPage") + "poster").GetComponent<RawImage>().texture;
            // At least 481 pixels wide and 976 high.
            Assert.True(poster.width >= 225 + 256 && poster.height >= 720 + 256);
        }

        static string ReadQr(Texture2D texture)
        {
            // Gray8 format: one byte per pixel, rows stored top to bottom.
            var luminance = new byte[texture.width * texture.height];
            for (int y = 0; y < texture.height; y++)
                for (int x = 0; x < texture.width; x++)
                    luminance[(texture.height - 1 - y) * texture.width + x] = (byte)(texture.GetPixel(x, y).r * 255);
            var source = new RGBLuminanceSource(luminance, texture.width, texture.height, RGBLuminanceSource.BitmapFormat.Gray8);
            // HybridBinarizer turns the gray levels into black and white before the QR reader
            // decodes the text.
            return new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(source))).Text;
        }

        [Fact]
        public void FeedbackIsCheckedKeptAndListed()
        {
            LogIn(2002);
            W.Click(WoDe + "FanKui");
            W.Wait();
            string page = Page("FeedBackPage") + "ScrollView/Viewport/Content/";
            // A phone that is too short is refused before any request, so the toast is read with
            // no Wait.
            W.Type(page + "phone", "1380000");
            W.Type(page + "detail", "日历&黄历很好用");
            W.Click(page + "commit");
            Assert.Equal("请输入正确手机号", Toast);

            // Only the phone is retyped; the detail typed above stays in its field.
            W.Type(page + "phone", "13800000002");
            W.Click(page + "commit");
            W.Wait();
            Assert.Equal("感谢您的反馈", Toast);
            // Only cloned rows are kept, leaving out any other child of Items.
            var items = Player.World.Existing(page + "Items").transform.Cast<Transform>().Where(t => t.name == "Item(Clone)").ToList();
            // The feedback just sent must be the first row; the last row is an older one, whose
            // reply is checked.
            Assert.Equal("日历&黄历很好用", items[0].Find("detail").GetComponent<Text>().text);
            Assert.Equal("中国移动用户", items[0].Find("info/name").GetComponent<Text>().text);
            Assert.Equal("已在计划中，感谢建议", items.Last().Find("xiaobian/detail").GetComponent<Text>().text);
        }

        [Fact]
        public void RatingAMasterNeedsTheScoresAndIsKeptOnce()
        {
            LogIn(2002);
            // An ended order for this user and master, with NowChatRoom pointing at it as the page
            // expects.
            Store.Table("orders").Add(new JObject { ["OrderNumber"] = "Z100", ["UserId"] = 2002, ["MasterId"] = 1, ["MasterUserId"] = 1001, ["QTypeId"] = 2, ["IsEnd"] = true });
            MasterHelper.NowChatRoom = new LC_T_Master_Order { OrderNumber = "Z100", UserId = 2002, MasterUserId = 1001 };
            Go("PingJiaFanKui");
            // No score chosen: refused at once, without a request.
            W.Click(Page("PingJiaFanKui") + "Commit");
            Assert.Equal("请选择态度评分！", Toast);

            // Three scores by their stars, and a comment.
            W.Click(Page("PingJiaFanKui") + "TaiDu/pingfen/5");
            // Each star is named by its score, so pingfen/4 gives a score of 4.
            W.Click(Page("PingJiaFanKui") + "SuDu/pingfen/4");
            W.Click(Page("PingJiaFanKui") + "ZhiLiang/pingfen/5");
            W.Type(Page("PingJiaFanKui") + "Detail", "很准");
            W.Click(Page("PingJiaFanKui") + "Commit");
            W.Wait();
            Assert.True(MasterHelper.NowChatRoom.IsComment);
            var kept = Store.Table("comments").Single(c => (string)c["OrderNumber"] == "Z100");
            // Each score is kept under its own key: TaiDu 5 gives ScoreAttitude "5", SuDu 4 gives
            // ScoreReply "4", ZhiLiang 5 gives ScoreQuality "5"; values are compared as strings.
            Assert.Equal(new[] { "很准", "5", "4", "5" }, new[] { "Comment", "ScoreAttitude", "ScoreReply", "ScoreQuality" }.Select(k => (string)kept[k]));
            // Posting the same rating again straight to the server must be refused, so an order is
            // rated only once.
            HttpHelper.instance.RequestPost("ds/MasterComment", "UId=2002&OrderNumber=Z100&Comment=很准&ScoreAttitude=5&ScoreReply=4&ScoreQuality=5");
            W.Wait();
            Assert.Equal("该订单已评价", Toast);
        }

        [Fact]
        public void TheWebPageShowsItsTitleAndAddress()
        {
            LogIn(2002);
            W.Click(WoDe + "Promise1");
            W.Wait();
            Assert.Equal("WebviewPage", Current);
            Assert.Equal("用户协议", TextAt(Page("WebviewPage") + "TitleBar/title"));
            // The web view shows the address taken from UserData.WebViewUrl.
            Assert.Equal(UserData.instance.WebViewUrl, TextAt(Page("WebviewPage") + "Webview/WebView"));
            W.Click(Page("WebviewPage") + "TitleBar/back");
            // Back returns to the main page at once, with no Wait.
            Assert.Equal("MainPage", Current);
        }
    }
}
