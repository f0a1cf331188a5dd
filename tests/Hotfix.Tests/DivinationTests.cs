/*
 * Drives the main page's divination tiles end to end in the fixture's world. Ask logs a user in
 * through PlayerPrefs and the main page, types the question and casts; each test then works the
 * page it lands on by clicking, typing, dragging and shaking. Readings are checked against
 * NativeData's hexagram names for codes computed here from the lines cast or picked. Saves are
 * checked against the last row of the test server's zhanbu table. Whether a reading opens or the
 * payment dialog appears depends on the user: Ask marks 2003 paid, and 2002 stays unpaid.
 */
using System.Linq;
using BDFramework.ScreenView;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Hotfix.Tests
{
    /// <summary>The divination tiles of the main page: the question, 六爻, the hexagram reading, 梅花易数, 奇门遁甲, 六壬.</summary>
    public class DivinationTests : IClassFixture<WorldFixture>
    {
        const string Main = "UIRoot/Bottom/MainPage";
        const string Q = "UIRoot/Bottom/QiuShiWenGua";
        const string L = "UIRoot/Bottom/LiuYaoPage";
        const string M = "UIRoot/Bottom/MeiHuaYiShu";
        const string MC = M + "/ScrollView/Viewport/Content";
        /// <summary>
        /// The reading page's hexagram tab, used by AssertReading and by the save button.
        /// </summary>
        const string G = "UIRoot/Center/GuaXiangJieGua/FunctionCentent/GuaXiang/Viewport/Content";
        const string PP = "UIRoot/Bottom/QiMenDunJiaPaiPang/ScrollView/Viewport/Content";
        // 2002 stays unpaid; 2003 is marked paid by the tests that need it.
        const int Unpaid = 2002, Paid = 2003;

        readonly WorldFixture fixture;
        Player.World W { get { return fixture.World; } }
        public DivinationTests(WorldFixture fixture) { this.fixture = fixture; }

        static string Text(string path) { return Player.World.Existing(path).GetComponent<Text>().text; }
        static string ToastText { get { return Text("UIRoot/Top/toast/Text"); } }
        static string Current { get { return ScreenViewManager.instance.MainLayer.Current; } }
        /// <summary>
        /// A hexagram's name is the third '#'-separated field of liuyaopaipan for its six-digit
        /// line code.
        /// </summary>
        static string Name(string code) { return NativeData.liuyaopaipan(code).Split('#')[2]; }

        /// <summary>Logs in as the login page leaves it, then asks through the main page's tile.</summary>
        void Ask(int userId, string tile, string subject)
        {
            // Marks the paid user on every call, before the main page loads, so 2003 is paid
            // whichever test runs first.
            if (userId == Paid) W.Server.Store.MarkPaid(Paid);
            // These two prefs are how the login page leaves a login; the main page is then opened
            // directly, skipping the login page.
            PlayerPrefs.SetInt("IsLogin", 1);
            PlayerPrefs.SetInt("UserId", userId);
            CommonUtil.NextPage("MainPage");
            W.Wait();
            W.Click(Main + "/NavigationBar/wode");
            W.Wait();
            W.Click(Main + "/NavigationBar/shouye");
            W.Click(Main + "/ShouYeMianBan/ScrollView/Viewport/Content/" + tile);
            Assert.Equal("QiuShiWenGua", Current);
            W.Type(Q + "/ShiXiang", subject);
            W.Click(Q + "/QiGua");
            W.Wait();
        }

        /// <summary>Six tosses: five taps and a shake; the lines' codes, bottom first (0 少阴 1 少阳 2 老阴 3 老阳).</summary>
        int[] CastSix()
        {
            // Five taps and one shake make the six tosses, each followed by play time for its
            // animation.
            for (int i = 0; i < 5; i++)
            {
                W.Click(L + "/GuiKe");
                W.Play(2);
            }
            W.Shake();
            W.Play(3);
            // Each row's Text2 label is mapped to its index in names, read bottom line first; an
            // unknown label gives -1.
            var rows = Player.World.Existing(L + "/GuaBang/Gua").transform;
            string[] names = { "少阴", "少阳", "老阴", "老阳" };
            // The newest row is on top.
            return Enumerable.Range(0, 6).Select(i => System.Array.IndexOf(names, rows.GetChild(5 - i).Find("Text2").GetComponent<Text>().text)).ToArray();
        }

        /// <summary>
        /// A code is odd for yang lines and even for yin lines, so code mod 2 is the primary bit:
        /// {3,0,1,0,2,1} gives 101001.
        /// </summary>
        static string Primary(int[] lines) { return string.Concat(lines.Select(c => c % 2)); }
        /// <summary>
        /// Young lines (0 and 1) stay the same, while old lines flip: 2 becomes 1 and 3 becomes 0.
        /// For example, {3,0,1,0,2,1} gives 001011.
        /// </summary>
        static string Changed(int[] lines) { return string.Concat(lines.Select(c => c < 2 ? c : 3 - c)); }

        /// <summary>
        /// Opens the time picker of the given method's item and confirms its preset value.
        /// </summary>
        void PickTime(string item)
        {
            W.Click(MC + "/" + item + "/qiguatime");
            W.Click(M + "/ChooseGongNongLi(Clone)/Operation/GainData");
        }

        /// <summary>
        /// Checks that the reading page is open and that both names match. The changed hexagram's
        /// name is checked in two places.
        /// </summary>
        void AssertReading(string primary, string changed)
        {
            Assert.Equal("GuaXiangJieGua", Current);
            Assert.Equal(Name(primary), Text(G + "/Center/guaming1"));
            Assert.Equal(Name(changed), Text(G + "/Center/guaming2"));
            Assert.Equal(Name(changed), Text("UIRoot/Center/GuaXiangJieGua/FunctionCentent/JieGua/Viewport/Content/BianGua/info/guaming"));
        }

        [Fact]
        public void TheQuestionPageTakesTheSubjectAndOpensLiuRenWhoseTabsSlide()
        {
            // An empty subject is refused with a toast, and the page stays on the question.
            Ask(Unpaid, "LiuRenPaiPan", "");
            Assert.Equal("QiuShiWenGua", Current);
            Assert.Equal("请输入占卜事项", ToastText);

            W.Type(Q + "/ShiXiang", "婚姻");
            W.Click(Q + "/QiGua");
            Assert.Equal("LiuRenPage", Current);
            Assert.Equal("您现在占卜的是：婚姻", Text("UIRoot/Bottom/LiuRenPage/TitleBar/title"));
            // After a second of play, the LiuRen720 tab has slid the Founction panel to x = -720.
            W.Click("UIRoot/Bottom/LiuRenPage/LiuRen720");
            W.Play(1);
            Assert.Equal(-720, Player.World.Existing("UIRoot/Bottom/LiuRenPage/Founction").transform.localPosition.x);
            W.Click("UIRoot/Bottom/LiuRenPage/TitleBar/back");
            Assert.Equal("QiuShiWenGua", Current);

            // Going back from the records page also returns to the question page.
            CommonUtil.NextPage("ZhanBuJiLu");
            W.Click("UIRoot/Bottom/ZhanBuJiLu/TitleBar/back");
            Assert.Equal("QiuShiWenGua", Current);
        }

        [Fact]
        public void SixLinesForAnUnpaidUserReachThePurchaseDialogAndTheBuyIsRefused()
        {
            Ask(Unpaid, "LiuYaoPaiPan", "事业");
            Assert.Equal("您现在占卜的是：事业", Text(L + "/TitleBar/title"));
            int[] lines = CastSix();
            Assert.DoesNotContain(-1, lines);

            // For the unpaid user, the reading button opens the VIP dialog instead. Paying with
            // yuanbao is refused for lack of balance, and the page stays on LiuYaoPage.
            W.Click(L + "/JieGua(Clone)");
            W.Wait();
            Assert.Equal("本次占卜需支付元宝，开通会员可免费占卜", Text(L + "/VipDialog(Clone)/BG/Content"));
            W.Click(L + "/VipDialog(Clone)/BG/Function/YuanBao");
            W.Wait();
            Assert.Equal("元宝不足，请先充值", ToastText);
            Assert.Equal("LiuYaoPage", Current);
        }

        [Fact]
        public void SixLinesForAPaidUserGiveTheReadingOfTheLinesCastAndSaveIt()
        {
            Ask(Paid, "LiuYaoPaiPan", "财运");
            int[] lines = CastSix();
            W.Click(L + "/JieGua(Clone)");
            W.Wait();
            AssertReading(Primary(lines), Changed(lines));
            Assert.Equal("财运", Text(G + "/Top/zhanshi"));
            // The day's void and six spirits come from the day pillar of the casting time.
            string rgz = new ChineseDateTime(System.DateTime.Now).GetEraDay();
            Assert.Equal("日空：" + NativeData.kongwangcha(rgz), Text(G + "/Bottom/kongwang"));

            W.Click(G + "/Buttons/saveGua");
            W.Wait();
            Assert.Equal("保存成功", ToastText);
            // The save adds the last row of zhanbu: Kind 1 for cast lines, 2 for hand-picked
            // lines, and QGBM holds the primary code.
            var row = W.Server.Store.Table("zhanbu").Last();
            Assert.Equal(Paid, (int)row["UserId"]);
            Assert.Equal(1, (int)row["Kind"]);
            Assert.Equal(Primary(lines), (string)row["QGBM"]);
            Assert.Equal("财运", (string)row["SQSX"]);
        }

        [Fact]
        public void PlumBlossomForAnUnpaidUserAsksForPaymentOnItsOwnPage()
        {
            Ask(Unpaid, "MeiHuaYiShu", "出行");
            Assert.Equal("您现在占卜的是：出行", Text(M + "/TitleBar/title"));
            W.Click(MC + "/1/Sure");
            Assert.Equal("请完善信息", ToastText);
            PickTime("1");
            W.Click(MC + "/1/Sure");
            W.Wait();
            Assert.Equal("本次占卜需支付元宝，开通会员可免费占卜", Text(M + "/VipDialog(Clone)/BG/Content"));
            W.Click(M + "/VipDialog(Clone)/BG/Function/YuanBao");
            W.Wait();
            Assert.Equal("元宝不足，请先充值", ToastText);
            Assert.Equal("MeiHuaYiShu", Current);
        }

        [Fact]
        public void PlumBlossomSixLinesByHandGiveTheirReadingAndSaveIt()
        {
            Ask(Paid, "MeiHuaYiShu", "学业");
            string[] chosen = { "laoyang", "shaoyin", "shaoyang", "shaoyin", "laoyin", "shaoyang" };
            for (int i = 0; i < 6; i++)
            {
                W.Click(MC + "/3/yao" + (i + 1));
                W.Click(M + "/ChooseLiuYao/Yao/" + chosen[i]);
            }
            Assert.Equal("老阳", Text(MC + "/3/yao1"));
            PickTime("3");
            W.Click(MC + "/3/Sure");
            W.Wait();
            // The picks above, bottom first, as codes: primary 101001 and changed 001011.
            int[] lines = { 3, 0, 1, 0, 2, 1 };
            AssertReading(Primary(lines), Changed(lines));

            W.Click(G + "/Buttons/saveGua");
            W.Wait();
            var row = W.Server.Store.Table("zhanbu").Last();
            Assert.Equal(2, (int)row["Kind"]);
            Assert.Equal("101001", (string)row["QGBM"]);
        }

        [Fact]
        public void PlumBlossomNamedHexagramsComeFromTheNamePicker()
        {
            Ask(Paid, "MeiHuaYiShu", "求财");
            W.Click(MC + "/2/xuangua");
            Assert.Equal("卦名", Text(M + "/ChooseGuaMing(Clone)/Title/Text"));
            // Two names on: the wheels list the hexagrams by code from 111111 down.
            W.Drag(M + "/ChooseGuaMing(Clone)/GuaData/ScrollViewBian", -200, 0);
            W.Play(0.2f);
            W.Click(M + "/ChooseGuaMing(Clone)/Operation/GainData");
            // The main wheel stays on the first entry, 乾为天 (111111), while the drag puts 111101 on
            // the changed wheel.
            Assert.Equal("乾为天", Text(MC + "/2/xuangua/zhugua"));
            Assert.Equal(Name("111101"), Text(MC + "/2/xuangua/biangua"));

            // Switches this method to the time option before the time is picked.
            W.Toggle(MC + "/2/type/shijian", true);
            PickTime("2");
            W.Click(MC + "/2/Sure");
            W.Wait();
            AssertReading("111111", "111101");
        }

        [Fact]
        public void PlumBlossomTimeMethodCountsTheLunarDateOfTheReply()
        {
            Ask(Paid, "MeiHuaYiShu", "家宅");
            PickTime("1");
            W.Click(MC + "/1/Sure");
            W.Wait();
            // Year stem + lunar month + lunar day: the upper trigram; with the hour branch: the lower and the moving line.
            var bean = LitJson.JsonMapper.ToObject<LiuYaoBean>(UserData.instance.LiuYaoBeanString);
            // Each index counts from 1 because slot 0 holds '#' or "#": a 甲 stem, the month 正 and
            // the day 初一 each give 1.
            int sum = "#甲乙丙丁戊己庚辛壬癸".IndexOf(bean.MLBZ.NGZ[0]) + "#正二三四五六七八九十冬腊".IndexOf(bean.QGNL.NLY)
                + System.Array.IndexOf(new[] { "#", "初一", "初二", "初三", "初四", "初五", "初六", "初七", "初八", "初九", "初十", "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十", "廿一", "廿二", "廿三", "廿四", "廿五", "廿六", "廿七", "廿八", "廿九", "三十" }, bean.QGNL.NLR);
            // Adds the hour branch, with 子 giving 1.
            int all = sum + "#子丑寅卯辰巳午未申酉戌亥".IndexOf(bean.QGNL.NLS);
            // A remainder of 0 stands for 8, so slot 8 repeats slot 0's bits.
            string[] trigrams = { "000", "111", "110", "101", "100", "011", "010", "001", "000" };
            // The lower trigram comes from all and the upper from sum, bottom line first. For
            // example, sum 10 and all 13 give trigrams[5] + trigrams[2] = 011110.
            string primary = trigrams[all % 8 == 0 ? 8 : all % 8] + trigrams[sum % 8 == 0 ? 8 : sum % 8];
            // The zero-based index of the moving line is all mod 6 minus one, with remainder 0
            // meaning the top line: all 13 gives 0, the bottom line.
            int moving = all % 6 == 0 ? 5 : all % 6 - 1;
            string changed = primary.Substring(0, moving) + (primary[moving] == '1' ? "0" : "1") + primary.Substring(moving + 1);
            AssertReading(primary, changed);
        }

        [Fact]
        public void PlumBlossomTrigramsGiveTheirHexagram()
        {
            Ask(Paid, "MeiHuaYiShu", "健康");
            W.Click(MC + "/4/guashu");
            Assert.Equal("上下卦", Text(M + "/ChooseGuaMing(Clone)/Title/Text"));
            W.Drag(M + "/ChooseGuaMing(Clone)/GuaData/ScrollViewBian", -700, 0);
            W.Play(0.2f);
            W.Click(M + "/ChooseGuaMing(Clone)/Operation/GainData");
            Assert.Equal("坤8", Text(MC + "/4/guashu/xiagua"));
            PickTime("4");
            W.Click(MC + "/4/Sure");
            W.Wait();
            // Lower 坤 and upper 乾; with no moving line chosen the top one moves.
            AssertReading("000111", "000110");
        }

        [Fact]
        public void QiMenChartsTheMomentOfTheTapAndMovesByADay()
        {
            Ask(Unpaid, "QiMenDunJia", "气运");
            // The time read just before the tap is the moment the chart's date and day pillar are
            // compared with.
            var now = System.DateTime.Now;
            W.Click("UIRoot/Bottom/QiMenDunJia/Info/cesuan");
            W.Wait();
            Assert.Equal("QiMenDunJiaPaiPang", Current);
            Assert.StartsWith($"<color=red>{now.Year}</color>年<color=red>{now:MM}</color>月<color=red>{now:dd}</color>日", Text(PP + "/Info/gongli/Text"));
            Assert.Contains($"<color=red>{new ChineseDateTime(now).GetEraDay()}</color>日", Text(PP + "/Info/ganzhi/Text"));
            Assert.Equal("拆补法_转盘", Text(PP + "/Info/fangshi/Text"));

            W.Click(PP + "/ChangeTime/RiJia");
            W.Wait();
            Assert.StartsWith($"<color=red>{now.AddDays(1):yyyy}</color>年<color=red>{now.AddDays(1):MM}</color>月<color=red>{now.AddDays(1):dd}</color>日", Text(PP + "/Info/gongli/Text"));
            Assert.Contains($"<color=red>{new ChineseDateTime(now.AddDays(1)).GetEraDay()}</color>日", Text(PP + "/Info/ganzhi/Text"));
            W.Click(PP + "/ChangeTime/ShiJian");
            W.Wait();
            // After ShiJian, the hour shown is two hours before the day-shifted time, so that step
            // moves the chart back two hours.
            Assert.Contains($"<color=red>{now.AddDays(1).AddHours(-2):HH}</color>时", Text(PP + "/Info/gongli/Text"));

            // 2021-01-21 10:10 is in 大寒 (阳遁), its day 己巳 a 符头 of 中元: 阳遁九局, 戊 in 离九.
            HttpHelper.instance.RequestPost("qg/GetQiMenDunJiaData", "Uid=" + Unpaid + "&year=2021&month=1&day=21&hour=10&minute=10&second=0&DJLX=2");
            W.Wait();
            Assert.Equal("<color=green>阳遁9局 甲子戊</color>", Text(PP + "/Info/qiju/Text"));
            Assert.Equal("<color=red>庚子</color>年<color=red>己丑</color>月<color=red>己巳</color>日<color=red>己巳</color>时", Text(PP + "/Info/ganzhi/Text"));
            Assert.Equal("故本局从离九宫顺转", Text(PP + "/BuZhou/zhedie/text6"));
            Assert.Equal("<color=#ea25d5>天英星</color>落坎一宫，值使<color=#ea25d5>景门</color>落坤二宫", Text(PP + "/Info/zhifu/Text"));
        }

        [Fact]
        public void QiMenInSummerIsAYinChartAndTheFlyingPlateFlies()
        {
            Ask(Unpaid, "QiMenDunJia", "气运");
            W.Click("UIRoot/Bottom/QiMenDunJia/Info/cesuan");
            W.Wait();
            // The page's own request, for a day after 夏至; the flying plate below redraws the stored (first) chart, of the tap.
            HttpHelper.instance.RequestPost("qg/GetQiMenDunJiaData", "Uid=" + Unpaid + "&year=2021&month=7&day=1&hour=10&minute=10&second=0&DJLX=2");
            W.Wait();
            // 夏至's 上元 (the day 庚戌, its 符头 己酉): 阴遁九局; the hour 辛巳 is in the 甲戌 xun.
            Assert.Equal("<color=green>阴遁9局 甲戌己</color>", Text(PP + "/Info/qiju/Text"));
            Assert.Equal("故本局从离九宫逆转", Text(PP + "/BuZhou/zhedie/text6"));

            // Takes the reply stored for the request and switches PaiPan to 2. It then redraws the
            // page directly, without a new request.
            var result = NetMessage.GetDataManager<QMDJWebResult>("qg/GetQiMenDunJiaData");
            result.PaiPan = 2;
            Window_QiMenDunJiaPaiPang._thisPage.XuanRanDunJiaData(result);
            // With the flying plate, the last step ends in 顺飞 or 逆飞, following 阳遁 or 阴遁 in the
            // redrawn chart's ju text.
            Assert.Equal("拆补法_飞盘", Text(PP + "/Info/fangshi/Text"));
            Assert.EndsWith((Text(PP + "/Info/qiju/Text").Contains("阳遁") ? "顺" : "逆") + "飞", Text(PP + "/BuZhou/zhedie/text6"));
        }
    }
}
