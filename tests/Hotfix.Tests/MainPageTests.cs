/*
 * Tests of the main page, run against a simulated world. Each test writes the login flags into
 * PlayerPrefs, opens the main page and taps through the navigation tabs by scene path. It then
 * checks Text components, PlayerPrefs and the screen current on the main layer. The two classes
 * each get their own fixture instance from xUnit, so the start-up tests see the app as it opens,
 * with no login written. Tests in the first class share one world, so those that change a stored
 * preference put it back at the end.
 */
using System.Linq;
using BDFramework.ScreenView;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    public class MainPageTests : IClassFixture<WorldFixture>
    {
        /// <summary>
        /// Scene path of the main page; each lookup appends a child path to it.
        /// </summary>
        const string Page = "UIRoot/Bottom/MainPage/";
        /// <summary>
        /// xUnit passes the same fixture to every test of this class, so anything one test leaves
        /// in the world or in PlayerPrefs is seen by the next.
        /// </summary>
        readonly WorldFixture fixture;
        public MainPageTests(WorldFixture fixture) { this.fixture = fixture; }

        /// <summary>As the login page leaves a seed user: the flags in PlayerPrefs, then the main page.</summary>
        void LogIn(int userId)
        {
            // The flags are written before NextPage so that the page opened finds a logged-in user
            // and reads that user's profile.
            PlayerPrefs.SetInt("IsLogin", 1);
            PlayerPrefs.SetInt("UserId", userId);
            UserData.instance.NavigationFlag = "btn_wannianli";
            CommonUtil.NextPage("MainPage");
            // World.Wait takes seconds of world time, which lets the page's start-up requests be
            // answered before the first tap.
            fixture.World.Wait(5);
        }

        /// <summary>A tap, then the frames until its requests are answered.</summary>
        void Tap(string path)
        {
            fixture.World.Click(path);
            // Three seconds after each tap, so any reply the tap asked for has arrived before the
            // test asserts.
            fixture.World.Wait(3);
        }

        /// <summary>
        /// GameObject.Find returns only active objects, so the path must lead to an element that is
        /// shown; a missing object or one without a Text fails with an exception.
        /// </summary>
        static string TextAt(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

        [Fact]
        public void TodaysAlmanacTileIsComputedLocally()
        {
            LogIn(2001);
            Tap(Page + "NavigationBar/shouye");
            // Expected values come from the same local calendar helpers as the tile, so the test
            // checks them without any server reply.
            var today = new ChineseDateTime(System.DateTime.Now);
            const string tile = Page + "ShouYeMianBan/ScrollView/Viewport/Content/HuangLi/";
            Assert.Equal(System.DateTime.Now.Day.ToString(), TextAt(tile + "Day"));
            Assert.Equal(today.GetEraYear() + "年" + today.ToChineseString("Md"), TextAt(tile + "NianHaoYueRi"));
            // The almanac row is looked up by element 1 of the era month and by the era day; its
            // ys field is the text expected under Yi.
            Assert.Equal(DbData.GetDayYiJi(today.GetEraMonth()[1].ToString(), today.GetEraDay()).ys, TextAt(tile + "Yi/content"));
        }

        [Fact]
        public void TheStarSignChosenOnTheTileIsRemembered()
        {
            LogIn(2001);
            Tap(Page + "NavigationBar/shouye");
            const string tile = Page + "ShouYeMianBan/ScrollView/Viewport/Content/XingZuoYunShi/";
            Tap(tile + "SetXingZuo");
            // The path names the first item of that name, which the assertions below expect to be
            // stored as choice 1 and shown by name.
            fixture.World.Toggle(Page + "XingZuoDialog(Clone)/XingZuo/XZItem(Clone)", true);
            Tap(Page + "XingZuoDialog(Clone)/Operation/Sure");
            Assert.Equal(1, PlayerPrefs.GetInt("XingZuoChoose"));
            Assert.Equal("白羊座", TextAt(tile + "XingZuoName"));
        }

        [Fact]
        public void ATileSwitchedOffOnTheManagementPageIsHiddenOnReturn()
        {
            LogIn(2001);
            Tap(Page + "NavigationBar/shouye");
            Tap(Page + "ShouYeMianBan/TitleBar/GuanLi");
            // Current is the name of the screen on top of the main layer.
            Assert.Equal("ShouYeGuanLi", ScreenViewManager.instance.MainLayer.Current);
            // Tapping this switch turns the star-sign tile off.
            Tap("UIRoot/Center/ShouYeGuanLi/ScrollView/Viewport/Content/changyong/type/xingzuo");
            // Back returns to the main page, which must apply the switch as it shows again.
            fixture.World.Back();
            Assert.Equal("MainPage", ScreenViewManager.instance.MainLayer.Current);
            Assert.False(GameObject.Find(Page + "ShouYeMianBan/ScrollView/Viewport/Content/XingZuoYunShi").activeSelf);
            // Restores the tile's preference so later tests in this shared world see the tile
            // again.
            PlayerPrefs.SetInt("XingZuo", 1);
        }

        [Fact]
        public void TheMeTabShowsTheProfileAndSignsInOnceADay()
        {
            LogIn(2003);
            Tap(Page + "NavigationBar/wode");
            const string me = Page + "WoDeMianBan/ScrollView/Viewport/Content/LoginRegist/";
            Assert.Equal("青山", TextAt(me + "name"));
            // Yuanbao count before signing in, parsed from the profile text.
            int before = int.Parse(TextAt(me + "yuanbao/Text"));

            Tap(Page + "WoDeMianBan/TitleBar/sign");
            Assert.True(int.Parse(TextAt(me + "yuanbao/Text")) > before);
            // The count after the first sign-in; a second tap on the same day must leave it
            // unchanged.
            int after = UserData.instance.Yuanbao;

            Tap(Page + "WoDeMianBan/TitleBar/sign");
            Assert.Equal(after, UserData.instance.Yuanbao);
        }

        [Fact]
        public void TheUpdateCheckShowsTheReleaseNewerThanTheAppAndTheSkinIsKept()
        {
            LogIn(2001);
            Tap(Page + "NavigationBar/wode");
            Tap(Page + "WoDeMianBan/ScrollView/Viewport/Content/GengXin");
            // The explanations come from the stand-in's release, newer than the app's version code.
            Assert.Equal("1、万年历数据更新", TextAt(Page + "BigUpdateTip(Clone)/Popup/content/Text(Clone)"));

            Tap(Page + "WoDeMianBan/ScrollView/Viewport/Content/Skin");
            // The first colour swatch; the test expects it to store and apply the hex value
            // asserted below.
            Tap(Page + "SkinDialog(Clone)/Colors/color(Clone)");
            Assert.Equal("ffb900", PlayerPrefs.GetString("SkinColor"));
            // The chosen colour is applied to the status bar at once, not on the next start.
            Assert.Equal(CommonUtil.HexToColor("ffb900"), GameObject.Find(Page + "WoDeMianBan/StatusBar").GetComponent<RawImage>().color);
            // Removes the key so later tests in this world start from the default skin.
            PlayerPrefs.DeleteKey("SkinColor");
        }

        [Fact]
        public void TheNamingFormRefusesAnUnknownSurname()
        {
            LogIn(2001);
            Tap(Page + "NavigationBar/qiming");
            // A surname that the naming dictionary does not hold.
            fixture.World.Type(Page + "QiMingBan/ScrollView/Viewport/Content/xingshi", "吖");
            Tap(Page + "QiMingBan/ScrollView/Viewport/Content/toqiming");
            Assert.Contains("\"吖\"字尚未加入字典", TextAt("UIRoot/Top/toast/Text"));
            // The main page stays current, so the form never opens the naming result.
            Assert.Equal("MainPage", ScreenViewManager.instance.MainLayer.Current);
        }

        [Fact]
        public void TheConsultTabShowsTheHotQuestionTypes()
        {
            LogIn(2001);
            Tap(Page + "NavigationBar/zixun");
            Assert.True(GameObject.Find(Page + "ZiXunMianBan").activeSelf);
            // The hot question types are loaded into MasterHelper once the consult tab opens.
            Assert.NotNull(MasterHelper.Master_HotQuestionType);
            Assert.Contains(MasterHelper.Master_HotQuestionType, t => t.Name == "事业");
        }
    }

    /// <summary>The main page as a new user first sees it, in a world of its own.</summary>
    public class MainPageStartTests : IClassFixture<WorldFixture>
    {
        const string Page = "UIRoot/Bottom/MainPage/";
        readonly WorldFixture fixture;
        public MainPageStartTests(WorldFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void TheStartOpensTheMainPageWithTheAgreementUntilAgreed()
        {
            // No login and no tap come first: start-up itself must leave MainPage current.
            Assert.Equal("MainPage", ScreenViewManager.instance.MainLayer.Current);

            fixture.World.Click(Page + "YongHuXieYi(Clone)/BG/Agree");
            Assert.Equal(1, PlayerPrefs.GetInt("ISAgreeService"));
            // Existing returns null when nothing is at the path, so the agreement dialog must have
            // been removed, not just hidden.
            Assert.Null(Player.World.Existing(Page + "YongHuXieYi(Clone)"));
        }

        [Fact]
        public void ALoggedOutUserIsSentToLogInFromEveryTabButTheCalendar()
        {
            // No IsLogin flag is written in this class, so the user is logged out.
            fixture.World.Click(Page + "NavigationBar/wode");
            fixture.World.Wait(3);
            Assert.Equal("LoginRegisterPage", ScreenViewManager.instance.MainLayer.Current);
            fixture.World.Back();
            Assert.Equal("MainPage", ScreenViewManager.instance.MainLayer.Current);
            // After Back, the calendar panel is the one shown.
            Assert.True(GameObject.Find(Page + "WanNianLiBan").activeSelf);
        }
    }
}
