/*
 * Checks what the start leaves behind: a frame rate of 24 and ShouYeGuanLi among MainLayer's
 * screen names. On ShouYeGuanLi, clicking a tile writes PlayerPrefs "XingZuo", and after
 * navigating back the page is drawn again from that stored value. A registered user, with their
 * id, coin count and the day's sign-in, survives fixture.Restart on the same data folder.
 */
using System.Linq;
using BDFramework.ScreenView;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    public class StartTests : IClassFixture<WorldFixture>
    {
        readonly WorldFixture fixture;
        public StartTests(WorldFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void TheStartRunsTheGameStartAndRegistersTheScreens()
        {
            Assert.Equal(24, Application.targetFrameRate);
            Assert.Contains("ShouYeGuanLi", ScreenViewManager.instance.MainLayer.Names);
        }

        [Fact]
        public void HomePageManagementStoresATileSwitchedOffAndKeepsItAfterBack()
        {
            const string tiles = "UIRoot/Center/ShouYeGuanLi/ScrollView/Viewport/Content/changyong/type/";
            // The page is built and then left one frame before its switch texture is read.
            CommonUtil.NextPage("ShouYeGuanLi");
            fixture.World.Frames(1);
            Assert.Equal("zhedie_kai", RawImage(tiles + "xingzuo/kaiguan").texture.name);

            fixture.World.Click(tiles + "xingzuo");
            // Because GetInt defaults to 1, an absent key would read 1, so 0 proves the click
            // stored the value.
            Assert.Equal(0, PlayerPrefs.GetInt("XingZuo", 1));
            Assert.Equal("zhedie_guan", RawImage(tiles + "xingzuo/kaiguan").texture.name);

            // Another page on top, then back: the page comes again from what was stored.
            CommonUtil.NextPage("ShouYeGuanLi");
            // Back removes the second ShouYeGuanLi. UIRoot/Center keeps a single child, and that
            // page still shows zhedie_guan from the stored value.
            fixture.World.Click("UIRoot/Center/ShouYeGuanLi/TitleBar/back");
            Assert.Equal("ShouYeGuanLi", ScreenViewManager.instance.MainLayer.Current);
            Assert.Single(GameObject.Find("UIRoot/Center").transform.Cast<Transform>());
            Assert.Equal("zhedie_guan", RawImage(tiles + "xingzuo/kaiguan").texture.name);

            fixture.World.Click(tiles + "xingzuo");
            // A second click flips the stored 0 back to 1.
            Assert.Equal(1, PlayerPrefs.GetInt("XingZuo", 1));
        }

        [Fact]
        public void ARegisteredUserAndTheDaysSignInAreKeptAcrossARestart()
        {
            // Registration order matters. The picture code is read from the captchas table after
            // the login page has opened and waited. The SMS code is read from smscodes only after
            // getYanZheng's request has finished.
            const string main = AccountTests.Main, login = "UIRoot/Bottom/LoginRegisterPage/type/";
            var w = fixture.World;
            w.Click(main + "NavigationBar/wode");
            w.Wait();
            w.Type(login + "phone/Input/InputField", "13912345678");
            w.Type(login + "picture/InputField", (string)w.Server.Store.Table("captchas").Last()["Code"]);
            w.Click(login + "yanzhengma/getYanZheng");
            w.Wait();
            w.Type(login + "yanzhengma/InputField", (string)w.Server.Store.Table("smscodes").Last()["Code"]);
            w.Click(login + "register");
            w.Wait();
            w.Click(main + "NavigationBar/wode");
            w.Wait();
            w.Click(main + "WoDeMianBan/TitleBar/sign");
            w.Wait();
            // Id and coin count are taken before the restart so they can be compared afterwards.
            int id = PlayerPrefs.GetInt("UserId"), coins = UserData.instance.Yuanbao;

            // Restart replaces fixture.World and keeps DataDir, so w must be read again; the old
            // world is already disposed.
            fixture.Restart();
            w = fixture.World;
            w.Click(main + "NavigationBar/wode");
            w.Wait();
            Assert.Equal(id, UserData.instance.UserId);
            // The shown name ends in the phone number's last four digits: 13912345678 gives 5678.
            Assert.Equal("用户5678", AccountTests.TextAt(AccountTests.WoDe + "LoginRegist/name"));
            Assert.Equal(coins.ToString(), AccountTests.TextAt(AccountTests.WoDe + "LoginRegist/yuanbao/Text"));
            w.Click(main + "WoDeMianBan/TitleBar/sign");
            // A second sign-in on the same day is answered with a toast instead of another credit.
            Assert.Equal("今日已签到", AccountTests.Toast);
        }

        static RawImage RawImage(string path)
        {
            return Player.World.Existing(path).GetComponent<RawImage>();
        }
    }
}
