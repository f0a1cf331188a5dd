// Stand-in of the app's servers: the BaZi reading (pillars, ten gods, hidden stems, growth stages, luck) that the bz/ actions answer.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    /// <summary>
    /// One birth chart. The pillars, the lunar date and the solar terms come from the project's
    /// calendar classes at the true solar time of the birthplace (clock time + 4 min a degree east
    /// of 120°E + the equation of time); ten gods, hidden stems, 十二长生 (地势), 纳音 and 空亡
    /// (NativeData's tables), 胎元, 命宫 and the decade and annual luck follow by their rules.
    /// </summary>
    public class BaZiRules
    {
        public const string Gan = ChineseDateTime.TIAN_GAN, Zhi = ChineseDateTime.DI_ZHI;
        const string YueMing = "正二三四五六七八九十冬腊";
        static readonly string[] CangGan = { "癸", "己癸辛", "甲丙戊", "乙", "戊乙癸", "丙戊庚", "丁己", "己丁乙", "庚壬戊", "辛", "戊辛丁", "壬甲" };
        static readonly string[,] ShiShen = { { "比肩", "劫财" }, { "食神", "伤官" }, { "偏财", "正财" }, { "七杀", "正官" }, { "偏印", "正印" } };
        static readonly string[] ChangSheng = { "长生", "沐浴", "冠带", "临官", "帝旺", "衰", "病", "死", "墓", "绝", "胎", "养" };
        // The branch where each stem's 长生 falls: yang stems go forward from it, yin stems backward.
        static readonly int[] ChangShengStart = { 11, 6, 2, 9, 2, 9, 5, 0, 8, 3 };

        public DateTime Clock, Solar;
        public bool Male;
        public string[] Pillars;
        public GongNongLiZhuanHuan Lunar;

        /// <param name="clock">the birth time on the clock (Beijing time)</param>
        /// <param name="eastLongitude">degrees, east positive</param>
        /// <exception cref="ChineseCalendarException">outside the lunar calendar's range</exception>
        public BaZiRules(DateTime clock, double eastLongitude, bool male)
        {
            Clock = clock;
            Male = male;
            double b = 2 * Math.PI * (clock.DayOfYear - 81) / 364;
            double minutes = (eastLongitude - 120) * 4 + 9.87 * Math.Sin(2 * b) - 7.53 * Math.Cos(b) - 1.5 * Math.Sin(b);
            Solar = clock.AddSeconds(Math.Round(minutes * 60));
            Lunar = new GongNongLiZhuanHuan(Solar);
            var gz = new ChineseDateTime(Solar);
            Pillars = new[] { gz.GetEraYear(), gz.GetEraMonth(), gz.GetEraDay(), gz.GetEraHour() };
        }

        int DayGan { get { return Gan.IndexOf(Pillars[2][0]); } }

        /// <summary>The year in which the year pillar began (at 立春).</summary>
        public int PillarYear { get { return Clock.Year - (JiaZi(Pillars[0]) == Mod(Clock.Year - 4, 60) ? 0 : 1); } }

        public static int Mod(int x, int m) { return (x % m + m) % m; }
        public static int JiaZi(string gz) { return Mod(6 * Gan.IndexOf(gz[0]) - 5 * Zhi.IndexOf(gz[1]), 60); }
        public static string GanZhi(int i) { i = Mod(i, 60); return Gan[i % 10].ToString() + Zhi[i % 12]; }
        public static bool IsGanZhi(string gz)
        {
            return gz != null && gz.Length == 2 && Gan.IndexOf(gz[0]) >= 0 && Zhi.IndexOf(gz[1]) >= 0 && Gan.IndexOf(gz[0]) % 2 == Zhi.IndexOf(gz[1]) % 2;
        }

        /// <summary>The ten god of a stem seen from the day stem.</summary>
        public static string TenGod(int dayGan, char gan)
        {
            int g = Gan.IndexOf(gan);
            return ShiShen[Mod(g / 2 - dayGan / 2, 5), g % 2 == dayGan % 2 ? 0 : 1];
        }

        /// <summary>The growth stage (十二长生) of a stem in a branch.</summary>
        public static string Stage(int gan, char zhi)
        {
            int z = Zhi.IndexOf(zhi), s = ChangShengStart[gan];
            return ChangSheng[gan % 2 == 0 ? Mod(z - s, 12) : Mod(s - z, 12)];
        }

        public static JObject Entity(DateTime t)
        {
            return new JObject { ["Year"] = t.Year, ["Month"] = t.Month, ["Day"] = t.Day, ["Hour"] = t.Hour, ["Minute"] = t.Minute, ["Second"] = t.Second };
        }

        /// <summary>The 节 (the solar terms that begin the months) before and after the moment.</summary>
        public static KeyValuePair<int, DateTime>[] JieAround(DateTime t)
        {
            var jie = Enumerable.Range(t.Year - 1, 3).SelectMany(y => Enumerable.Range(0, 12).Select(i => new KeyValuePair<int, DateTime>(i * 2, ChineseDateTime.GetJieQiTime(y, i * 2))));
            return new[] { jie.Last(j => j.Value <= t), jie.First(j => j.Value > t) };
        }

        /// <summary>胎元: the month pillar's stem + 1, branch + 3.</summary>
        public string TaiYuan { get { int m = JiaZi(Pillars[1]); return Gan[(m + 1) % 10].ToString() + Zhi[(m + 3) % 12]; } }

        /// <summary>命宫: 14 (or 26) − (month number from 寅 + hour number from 子), counted from 寅; its stem by 五虎遁.</summary>
        public string MingGong
        {
            get
            {
                int sum = Mod(Zhi.IndexOf(Pillars[1][1]) - 2, 12) + 1 + Zhi.IndexOf(Pillars[3][1]) + 1;
                int k = sum < 14 ? 14 - sum : 26 - sum;
                int firstGan = (Gan.IndexOf(Pillars[0][0]) % 5 * 2 + 2) % 10;
                return Gan[(firstGan + k - 1) % 10].ToString() + Zhi[(k + 1) % 12];
            }
        }

        /// <summary>The annual luck of the years from..to-1 for a day stem and a birth year.</summary>
        public static JArray Years(int from, int to, int dayGan, int birthYear)
        {
            return new JArray(Enumerable.Range(from, Math.Max(0, to - from)).Select(y =>
            {
                string gz = GanZhi(y - 4);
                return new JObject
                {
                    ["LNSJ"] = ChineseDateTime.GetJieQiTime(y, 2), ["LNGZ"] = gz, ["LNNL"] = y - birthYear + 1,
                    ["LNSS"] = TenGod(dayGan, gz[0]), ["LNDS"] = Stage(dayGan, gz[1]),
                };
            }));
        }

        /// <summary>BaZiPaiPanData: the whole chart.</summary>
        public JObject Chart(string name)
        {
            int d = DayGan;
            Func<Func<string, JToken>, JObject> four = f => new JObject { ["N"] = f(Pillars[0]), ["Y"] = f(Pillars[1]), ["R"] = f(Pillars[2]), ["S"] = f(Pillars[3]) };
            var jie = JieAround(Solar);
            // 大运: forward for a man born in a yang year or a woman in a yin year; three days to the
            // next (or from the last) 节 make one year of the start.
            bool forward = Gan.IndexOf(Pillars[0][0]) % 2 == 0 == Male;
            TimeSpan gap = forward ? jie[1].Value - Solar : Solar - jie[0].Value;
            DateTime start = Solar.AddSeconds(Math.Round(gap.TotalSeconds * 120));
            double rest = gap.TotalDays % 3 * 4;
            var steps = new JArray(Enumerable.Range(0, 8).Select(i =>
            {
                string gz = GanZhi(JiaZi(Pillars[1]) + (forward ? i + 1 : -i - 1));
                return new JObject
                {
                    ["KSQY"] = start.AddYears(10 * i), ["JSQY"] = start.AddYears(10 * i + 10), ["SNGZ"] = gz,
                    ["SNSS"] = TenGod(d, gz[0]), ["SNDS"] = Stage(d, gz[1]),
                };
            }));
            var now = steps.FirstOrDefault(s => ((DateTime)s["KSQY"]).Year <= DateTime.Now.Year && ((DateTime)s["JSQY"]).Year > DateTime.Now.Year) ?? steps[0];
            string taiYuan = TaiYuan, mingGong = MingGong;
            return new JObject
            {
                ["XM"] = name, ["XB"] = Male ? "男" : "女", ["XZ"] = CalendarApi.XingZuo(Clock), ["SX"] = Lunar.AnimalString,
                ["GLSJ"] = Clock, ["ZTYS"] = Solar,
                ["NLSJ"] = new JObject
                {
                    ["NLN"] = Lunar.ChineseYear.ToString(), ["NLY"] = YueMing[Lunar.ChineseMonth - 1].ToString(),
                    ["NLR"] = new ChineseDateTime(Solar).ToChineseString("d"), ["NLS"] = Pillars[3][1].ToString(), ["RYZT"] = Lunar.IsChineseLeapMonth,
                },
                ["MLBZ"] = new JObject { ["NGZ"] = Pillars[0], ["YGZ"] = Pillars[1], ["RGZ"] = Pillars[2], ["SGZ"] = Pillars[3] },
                ["SSJQ"] = new JObject { ["JQMC"] = ChineseDateTime.JieQiNames[jie[0].Key], ["JJSJ"] = Entity(jie[0].Value) },
                ["XGJQ"] = new JObject { ["JQMC"] = ChineseDateTime.JieQiNames[jie[1].Key], ["JJSJ"] = Entity(jie[1].Value) },
                ["SNDY"] = new JObject
                {
                    ["DYSN"] = forward ? 1 : 2,
                    ["QYSC"] = new JObject { ["Year"] = 0, ["Month"] = 0, ["Day"] = gap.Days, ["Hour"] = gap.Hours, ["Minute"] = gap.Minutes, ["Second"] = gap.Seconds },
                    ["QYSJ"] = string.Format("出生后{0}年{1}个月{2}天起运", (int)(gap.TotalDays / 3), (int)rest, (int)((rest - (int)rest) * 30)),
                    ["JYSJ"] = Entity(start),
                    ["SNDY"] = steps,
                },
                ["SSSJ"] = new JObject { ["N"] = TenGod(d, Pillars[0][0]), ["Y"] = TenGod(d, Pillars[1][0]), ["R"] = Male ? "元男" : "元女", ["S"] = TenGod(d, Pillars[3][0]) },
                ["CGSJ"] = four(p => new JArray(CangGan[Zhi.IndexOf(p[1])].Select(c => c.ToString()))),
                ["ZSSJ"] = four(p => new JArray(CangGan[Zhi.IndexOf(p[1])].Select(c => TenGod(d, c)))),
                ["NYSJ"] = four(p => NativeData.GetJxwx(p)),
                ["DSSJ"] = four(p => Stage(d, p[1])),
                ["KWSJ"] = four(p => NativeData.kongwangcha(p)),
                ["TYSJ"] = new JObject { ["TYGZ"] = taiYuan, ["TYNY"] = NativeData.GetJxwx(taiYuan) },
                ["MGSJ"] = new JObject { ["MGGZ"] = mingGong, ["MGNY"] = NativeData.GetJxwx(mingGong) },
                ["LNDY"] = Years(((DateTime)now["KSQY"]).Year, ((DateTime)now["JSQY"]).Year, d, Clock.Year),
            };
        }
    }
}
