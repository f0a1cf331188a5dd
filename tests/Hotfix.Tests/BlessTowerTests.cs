/*
 * Drives the blessing-tower pages through the shared fixture world, checking both the screens and
 * the fixture server's store. OpenAltar resets the prefs and the user, reloads the main page and
 * taps the 祈福 tile. Enshrine fills the carousel's empty altar and returns that altar's page path,
 * and Offer places a picker's first item in one of the page's numbered Child slots. Shown finds
 * the single active carousel page, so it throws unless exactly one is active. The last test calls
 * BlessTowerHelper.UpTribute directly on a bare record, with no UI.
 */
using System.Linq;
using BDFramework.ScreenView;
using BDFramework.UI;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>The blessing tower from the main page's tile: altars, offerings, shop, wishes, merit log, lamps.</summary>
    public class BlessTowerTests : IClassFixture<WorldFixture>
    {
        /// <summary>
        /// These prefixes have no trailing slash, so callers append paths that begin with "/".
        /// </summary>
        const string Main = "UIRoot/Bottom/MainPage", Altar = "UIRoot/Bottom/QiFuTaiMainPage", C = "UIRoot/Center";
        const string Pages = Altar + "/QifutaiItem(Clone)/Viewport/Content";
        readonly WorldFixture fixture;
        public BlessTowerTests(WorldFixture fixture) { this.fixture = fixture; }

        Player.World W { get { return fixture.World; } }
        static GameObject At(string path) { return Player.World.Existing(path); }
        static string Text(string path) { return At(path).GetComponent<Text>().text; }
        static string Sprite(string path) { return At(path).GetComponent<Image>().sprite.name; }
        static string Current { get { return ScreenViewManager.instance.MainLayer.Current; } }
        static string LastPage { get { return MonoSingleton<ProjectSetting>.instance.PageList[0]; } }
        /// <summary>The altar page the carousel shows.</summary>
        static string Shown { get { return Pages + "/" + At(Pages).transform.Cast<Transform>().Single(t => t.gameObject.activeSelf).name; } }

        /// <summary>Leaves the app as the login page does for the user (0: nobody known), then taps the main page's 祈福 tile.</summary>
        void OpenAltar(int userId)
        {
            PlayerPrefs.SetInt("IsLogin", 1);
            // For a guest (0), the prefs still carry 2002 so the main page can load. The in-memory
            // id is cleared afterwards.
            PlayerPrefs.SetInt("UserId", userId == 0 ? 2002 : userId);
            // Deleting this key drops any altars kept on the device by an earlier test.
            PlayerPrefs.DeleteKey("qftGetPleaseGods");
            // The in-memory id starts at 0, so the reloaded pages set it again from the prefs.
            UserData.instance.UserId = 0;
            UIManager.instance.UnLoadWindows((int)WindowsID.MainPage);
            CommonUtil.NextPage("MainPage");
            W.Wait();
            W.Click(Main + "/NavigationBar/shouye");
            // A guest: the tile is tapped before the profile has told who the user is.
            if (userId == 0) UserData.instance.UserId = 0;
            W.Click(Main + "/ShouYeMianBan/ScrollView/Viewport/Content/QiFuTai/ToQiFu");
            W.Wait();
        }

        /// <summary>Enshrines the table's n-th god from the empty altar; the new altar's page.</summary>
        string Enshrine(int god = 1)
        {
            W.Click(Shown + "/Child16");
            // The [n] suffix picks the n-th of the rows that share the name Item(Clone).
            W.Click(C + "/ShenMingPage/FunctionContent/DaoJiao/Viewport/Content/Item(Clone)[" + god + "]");
            W.Click(C + "/ShenMingPage/JianJieDialog/BG/GongFeng");
            W.Wait();
            // After enshrining, the carousel shows the new altar, so Shown now returns its path.
            return Shown;
        }

        /// <summary>Taps an altar's slot and offers the picker's first (free) item.</summary>
        void Offer(string page, int slot, string type)
        {
            W.Click(page + "/Child" + slot);
            W.Wait();
            // The slot opens the offering picker. This clicks the first item in the group of the
            // given type, and ShangGong's Child2 confirms it.
            W.Click(Altar + "/GongPinDialog/Child1/" + type + "(Clone)/Child0/Child0/Child1(Clone)");
            W.Click(Altar + "/ShangGong(Clone)/Child0/Child2");
            W.Wait();
        }

        [Fact]
        public void ANewUserEnshrinesAGodOffersInOrderBowsAndDismissesIt()
        {
            OpenAltar(2002);
            string page = Enshrine();
            Assert.Equal("4001", Sprite(page + "/Child4"));

            // Incense first: the order dialog sends to the flowers.
            W.Click(page + "/Child5");
            Assert.Equal("供奉鲜花", Text(Altar + "/ShunXuDialog/BG/GongFeng/Text"));
            W.Click(Altar + "/ShunXuDialog/BG/GongFeng");
            W.Wait();
            W.Click(Altar + "/GongPinDialog/Child1/Hua(Clone)/Child0/Child0/Child1(Clone)");
            W.Click(Altar + "/ShangGong(Clone)/Child0/Child2");
            W.Wait();
            Assert.Equal("101", Sprite(page + "/Child6"));
            Offer(page, 9, "Guo");
            Offer(page, 5, "Xiang");
            Offer(page, 8, "You");
            W.Click(page + "/Child15");
            W.Wait();

            // The altar list: 诚心 from the bow, one day with flowers, fruit and incense.
            W.Click(Altar + "/HengLiang/QiFu");
            const string row = "UIRoot/Bottom/QiFuXuYuanPage/ScrollView/Viewport/Content/Item(Clone)";
            // The row reads the god's name, then the 诚心, then a count of one for each of the three
            // offerings.
            Assert.Equal(new[] { "祖天师", "10", "1", "1" }, new[] { Text(row + "/Child3"), Text(row + "/Child4/Child0"), Text(row + "/Child5/Child0"), Text(row + "/Child6/Child0") });
            W.Click("UIRoot/Bottom/QiFuXuYuanPage/TitleBar/back");
            Assert.Equal("5002", Sprite(page + "/Child8"));

            // An offering bought with 元宝 is refused unpaid, and the recharge page is asked for.
            BlessTowerHelper.UpTribute(5, 5005, int.Parse(At(page).name), At(page).transform, true);
            W.Wait();
            Assert.Equal("YuanBaoChongZhi", Current);
            // Back returns from the recharge page to the altar.
            W.Back();

            W.Click(page + "/Child4");
            Assert.Equal("祖天师", Text(Altar + "/SongShenDialog/BG/Name/Text"));
            W.Click(Altar + "/SongShenDialog/BG/SongShen");
            W.Wait();
            Assert.True(At(Shown + "/Child16").activeSelf);
            // After dismissal, the server's qftGods table holds no row for user 2002.
            Assert.DoesNotContain(W.Server.Store.Table("qftGods"), g => (int)g["UId"] == 2002);
        }

        [Fact]
        public void TheShopSellsFor元宝OnlyToAPaidUser()
        {
            OpenAltar(2001);
            W.Click(Altar + "/HengLiang/Shop");
            W.Wait();
            const string shop = "UIRoot/Bottom/QiFuShopPage", lotus = shop + "/FunctionContent/Hua(Clone)/Child0/Child0/102";
            Assert.Equal("莲花(0)", Text(lotus + "/Child3"));
            W.Click(lotus);
            Assert.Equal("兑换6元宝", Text(shop + "/ShangGong(Clone)/Child0/Child2/Child0"));
            W.Click(shop + "/ShangGong(Clone)/Child0/Child2");
            W.Wait();
            Assert.Equal("YuanBaoChongZhi", Current);
            W.Back();
            Assert.Equal("QiFuShopPage", Current);
            // The unpaid attempt changes nothing: the lotus count is still zero.
            Assert.Equal("莲花(0)", Text(lotus + "/Child3"));

            W.Server.Store.MarkPaid(2001);
            W.Click(lotus);
            W.Click(shop + "/ShangGong(Clone)/Child0/Child2");
            W.Wait();
            Assert.Equal("莲花(7)", Text(lotus + "/Child3"));
            // Once paid, the same purchase adds to the count and is charged to the account's
            // Yuanbao.
            Assert.Equal(114, (int)W.Server.Store.Account(2001)["Yuanbao"]);
        }

        [Fact]
        public void AWishIsListedFulfilledAndTheMeritLogGrows()
        {
            OpenAltar(2001);
            string page = Enshrine();
            // Each altar page is named by its altar id.
            int id = int.Parse(At(page).name);
            W.Click(page + "/Child1/Child1");
            const string write = C + "/XuYuanTianXiePage";
            W.Type(write + "/Content", "愿家人平安");
            W.Type(write + "/Name", "晨光");
            W.Click(write + "/TitleBar/next");
            W.Click(write + "/XuYuanDialog/Sure");
            W.Wait();
            Assert.Equal("QiFuTaiMainPage", Current);

            W.Click(page + "/Child1/Child1");
            W.Wait();
            const string wishes = C + "/XuYuanChaKanPage/FunctionCentent/", open = wishes + "XianQiu/Viewport/Content/Item(Clone)", done = wishes + "ShiXian/Viewport/Content/Item(Clone)";
            Assert.Equal("愿家人平安 晨光", Text(open + "/Child1/Child0") + " " + Text(open + "/Child1/Child1"));
            W.Click(open + "/Child2/Child0");
            W.Wait();
            Assert.Equal("愿家人平安", Text(done + "/Child1/Child0"));
            // Seen again, the page reads the altar's one record, fresh from the server.
            W.Click(C + "/XuYuanChaKanPage/TitleBar/back");
            W.Click(page + "/Child1/Child1");
            W.Wait();
            // The helper's record list holds exactly one record for this altar, so the reload did
            // not add a duplicate.
            Assert.Single(BlessTowerHelper.qFTPrayRecords, r => r.PleaseGodId == id);
            Assert.Null(At(open));
            Assert.NotNull(At(done));

            W.Click(C + "/XuYuanChaKanPage/TitleBar/back");
            const string list = "UIRoot/Bottom/QiFuXuYuanPage", log = C + "/QiFuLiChengPage/ScrollView/Viewport/Content";
            W.Click(Altar + "/HengLiang/QiFu");
            W.Click(list + "/ScrollView/Viewport/Content/Item(Clone)");
            W.Wait();
            // The log's row count before the bow. The bow should add one row.
            int rows = At(log).transform.childCount;
            Assert.Equal("恭请了：", Text(log + "/Item(Clone)/Child2"));
            W.Click(C + "/QiFuLiChengPage/TitleBar/back");
            W.Click(list + "/TitleBar/back");
            W.Click(page + "/Child15");
            W.Wait();
            W.Click(Altar + "/HengLiang/QiFu");
            W.Click(list + "/ScrollView/Viewport/Content/Item(Clone)");
            W.Wait();
            Assert.Equal(rows + 1, At(log).transform.childCount);
            Assert.EndsWith("拜神，诚心+10", Text(log + "/Item(Clone)/Child1"));
            Assert.Equal("10", Text(C + "/QiFuLiChengPage/Info/chengxin/Text"));
        }

        [Fact]
        public void ALampIsBoughtOnlyPaidAndThenShownOnTheAltar()
        {
            OpenAltar(2003);
            string page = Enshrine();
            W.Click(page + "/Child13");
            W.Wait();
            const string lamp = C + "/GongDengPage/ScrollView/Viewport/Content/Item(Clone)", light = C + "/DianDengPage";
            Assert.Equal("平安灯", Text(lamp + "/Child5"));
            W.Click(lamp);
            W.Wait();
            // The rows are one choice, in order of time whatever order the prices came in: a row
            // chosen again is bought again, and only the chosen row shows on.
            var lamps = new[] { "", "30天 12元", "90天 30元", "1年 99元", "3年 258元" };
            // Row 3 is chosen twice to check that choosing it again buys again. lamps is indexed
            // by row number, so index 0 is left blank.
            foreach (int row in new[] { 3, 1, 3, 4, 2 })
            {
                W.Toggle(light + "/ChooseDengYou/type" + row, true);
                // After each toggle, only the chosen row is on.
                Assert.Equal(new[] { row }, Enumerable.Range(1, 4).Where(i => At(light + "/ChooseDengYou/type" + i).GetComponent<Toggle>().isOn));
                W.Click(light + "/Function/DianDengTianYou");
                Assert.Equal("平安灯 " + lamps[row], Text(light + "/PayDialog(Clone)/Child0/Child1"));
                // Every dialog but row 2's is closed, so the pay tap below goes to the 90天 30元
                // dialog.
                if (row != 2) W.Click(light + "/PayDialog(Clone)/Child0/Child3/Child1");
            }
            Assert.Equal("30元", Text(light + "/ChooseDengYou/type2/Child3"));
            W.Click(light + "/PayDialog(Clone)/Child0/Child3/Child0");
            W.Wait();
            Assert.Equal("支付未完成", Text("UIRoot/Top/toast/Text"));
            // The display button stays hidden while payment is incomplete.
            Assert.False(At(light + "/Function/XianShiYinCang").activeSelf);

            W.Server.Store.MarkPaid(2003);
            W.Click(light + "/Function/DianDengTianYou");
            W.Click(light + "/PayDialog(Clone)/Child0/Child3/Child0");
            W.Wait();
            // Once paid, the button's label changes to adding lamp oil.
            Assert.Equal("添加灯油", Text(light + "/Function/DianDengTianYou/Child0"));
            W.Click(light + "/Function/XianShiYinCang");
            W.Wait();
            Assert.Equal("QiFuTaiMainPage", Current);
            Assert.Equal("9001", Sprite(Shown + "/Child13"));
            Assert.True(At(Shown + "/Child13/YingHuoChong(Clone)").activeSelf);

            // Shown on the right of the next altar, the lamp leaves the first one.
            W.Drag(Altar + "/QifutaiItem(Clone)", -60, 0);
            string next = Enshrine(2);
            W.Click(next + "/Child14");
            W.Wait();
            W.Click(lamp);
            W.Wait();
            W.Click(light + "/Function/XianShiYinCang");
            W.Wait();
            Assert.Equal("9001", Sprite(next + "/Child14"));
            W.Drag(Altar + "/QifutaiItem(Clone)", 60, 0);
            Assert.Equal(page, Shown);
            // The first altar's lamp slot no longer shows the lamp.
            Assert.NotEqual("9001", Sprite(page + "/Child13"));
        }

        [Fact]
        public void AGuestKeepsAltarsOnTheDeviceAndIsSentToLogInToPray()
        {
            OpenAltar(0);
            string page = Enshrine();
            Offer(page, 6, "Hua");
            Assert.Equal("101", Sprite(page + "/Child6"));
            // A guest's altars are kept in PlayerPrefs as a JSON array, and this one holds its
            // single altar.
            var saved = JArray.Parse(PlayerPrefs.GetString(BlessTowerHelper.GetPleaseGodsKey));
            Assert.Equal(4001, (int)saved.Single()["GodCode"]);
            Assert.Equal(101, (int)saved.Single()["TributeList"]["1"]["Key"]);
            // A swipe left shows the empty altar after it, one right the god again.
            W.Drag(Altar + "/QifutaiItem(Clone)", -60, 0);
            Assert.True(At(Shown + "/Child16").activeSelf);
            W.Drag(Altar + "/QifutaiItem(Clone)", 60, 0);
            Assert.Equal(page, Shown);
            // Its page came back from the pool: a slot still opens one picker.
            W.Click(page + "/Child9");
            W.Wait();
            // The picker opened by the slot holds exactly one fruit group, so a page reused from
            // the pool still builds one picker.
            Assert.Single(At(Altar + "/GongPinDialog/Child1").transform.Cast<Transform>(), t => t.name == "Guo(Clone)");

            W.Click(page + "/Child1/Child1");
            Assert.Equal("跳转登录", Text("UIRoot/Top/toast/Text"));
            // Viewing wishes as a guest shows a toast and opens the login page.
            Assert.Equal("LoginRegisterPage", Current);
        }

        [Fact]
        public void OfferingsFollowTheHelpersOrder()
        {
            var altar = new PleaseGodsRecord();
            // On an empty record, slot 3 returns 1 and slot 2 returns 0.
            Assert.Equal(1, BlessTowerHelper.UpTribute(3, altar));
            Assert.Equal(0, BlessTowerHelper.UpTribute(2, altar));
            altar.TributeList["1"] = new MyKeyValue<int, string> { Key = 101 };
            Assert.Equal(0, BlessTowerHelper.UpTribute(3, altar));
            // With slot 1 filled, slot 3 now returns 0, and offering slot 1 again returns -1 with
            // the toast checked below.
            Assert.Equal(-1, BlessTowerHelper.UpTribute(1, altar));
            Assert.Equal("已供奉，请勿重复更换!", Text("UIRoot/Top/toast/Text"));
            altar.TributeList["5"] = new MyKeyValue<int, string> { Key = 5002 };
            // With slot 5 also filled, offering slot 5 returns 0 rather than -1.
            Assert.Equal(0, BlessTowerHelper.UpTribute(5, altar));
        }
    }
}
