// Stand-in of the app's servers: the calendar tab's actions (month grids of the solar, lunar and solar-term
// calendars, a day's details, conversions, dynasties and era names, the calendar purchases) and the per-year
// files NongLiData/{y}.wnl and JieQiLiData/{y}.wnl, computed with the project's calendar classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    public static class CalendarApi
    {
        /// <summary>The years anyone may look at; the others are for members (ReturnCode 3).</summary>
        const int FreeFrom = 1901, FreeTo = 2100;
        const string YUE = "正二三四五六七八九十冬腊", SHU = "一二三四五六七八九",
            ZHI = ChineseDateTime.DI_ZHI, SHENG_XIAO = "鼠牛虎兔龙蛇马羊猴鸡狗猪";

        /// <summary>七十二候, three for each term in the order of ChineseDateTime.JieQiNames (小寒 first).</summary>
        static readonly string[] WU_HOU =
        {
            "雁北乡", "鹊始巢", "雉始雊", "鸡始乳", "征鸟厉疾", "水泽腹坚", "东风解冻", "蛰虫始振", "鱼陟负冰",
            "獭祭鱼", "鸿雁来", "草木萌动", "桃始华", "仓庚鸣", "鹰化为鸠", "玄鸟至", "雷乃发声", "始电",
            "桐始华", "田鼠化为鴽", "虹始见", "萍始生", "鸣鸠拂其羽", "戴胜降于桑", "蝼蝈鸣", "蚯蚓出", "王瓜生",
            "苦菜秀", "靡草死", "麦秋至", "螳螂生", "鵙始鸣", "反舌无声", "鹿角解", "蜩始鸣", "半夏生",
            "温风至", "蟋蟀居壁", "鹰始挚", "腐草为萤", "土润溽暑", "大雨时行", "凉风至", "白露降", "寒蝉鸣",
            "鹰乃祭鸟", "天地始肃", "禾乃登", "鸿雁来", "玄鸟归", "群鸟养羞", "雷始收声", "蛰虫坯户", "水始涸",
            "鸿雁来宾", "雀入大水为蛤", "菊有黄华", "豺乃祭兽", "草木黄落", "蛰虫咸俯", "水始冰", "地始冻", "雉入大水为蜃",
            "虹藏不见", "天气上升地气下降", "闭塞而成冬", "鹖鴠不鸣", "虎始交", "荔挺出", "蚯蚓结", "麋角解", "水泉动"
        };

        /// <summary>奇门 局 of the upper, middle and lower 元 of each term, same order; 冬至 to 芒种 are 阳遁.</summary>
        static readonly string[] JU =
        {
            "258", "396", "852", "963", "174", "396", "417", "528", "417", "528", "639", "936",
            "825", "714", "258", "147", "936", "714", "693", "582", "693", "582", "471", "174"
        };

        static readonly Dictionary<int, string> NONG_LI_JIE_RI = new Dictionary<int, string>
        {
            { 101, "春节" }, { 115, "元宵节" }, { 505, "端午节" }, { 707, "七夕" }, { 715, "中元节" }, { 815, "中秋节" },
            { 909, "重阳节" }, { 1208, "腊八节" }
        };

        static readonly Dictionary<int, string> GONG_LI_JIE_RI = new Dictionary<int, string>
        {
            { 101, "元旦" }, { 214, "情人节" }, { 308, "妇女节" }, { 312, "植树节" }, { 501, "劳动节" }, { 504, "青年节" },
            { 601, "儿童节" }, { 701, "建党节" }, { 801, "建军节" }, { 910, "教师节" }, { 1001, "国庆节" }, { 1225, "圣诞节" }
        };

        static StandInServer host;

        public static void Register(StandInServer server)
        {
            host = server;
            server.Register("rl/GetGongRiLiData", Safe(GetGongRiLiData));
            server.Register("rl/GetNongRiLiData", Safe(GetNongRiLiData));
            server.Register("rl/GetJieQiLiData", Safe(GetJieQiLiData));
            server.Register("rl/GetRiLiInfoByRiQi", Safe(GetRiLiInfoByRiQi));
            server.Register("rl/GetSanLiHuZhuan", Safe(GetSanLiHuZhuan));
            server.Register("rl/UserGouMaiRiLi", Refuse);
            server.Register("jc/GetAllChaoDai", GetAllChaoDai);
            server.Register("jc/GetNianHaoByChaoDai", GetNianHaoByChaoDai);
            server.Register("jc/GouMaiChaNianHao", Refuse);
            server.RegisterFile("NongLiData/", path => YearFile(path, NongLiYear));
            server.RegisterFile("JieQiLiData/", path => YearFile(path, JieQiLiYear));
        }

        /// <summary>A missing or bad parameter, or a date the calendars cannot reach, is refused with code 2.</summary>
        static Func<ApiRequest, ApiReply> Safe(Func<ApiRequest, ApiReply> handler)
        {
            return request =>
            {
                try
                {
                    return handler(request);
                }
                catch (ChineseCalendarException e)
                {
                    return ApiReply.Fail(2, e.Message);
                }
                catch (Exception e) when (e is KeyNotFoundException || e is FormatException || e is ArgumentOutOfRangeException)
                {
                    return ApiReply.Fail(2, "日期有误或超出可查范围");
                }
            };
        }

        /// <summary>Null when the user may look at the year, else the members-only refusal.</summary>
        static ApiReply Gate(ApiRequest request, int year)
        {
            int uid;
            if (year >= FreeFrom && year <= FreeTo || request.Params.TryGetValue("uid", out var text) && int.TryParse(text, out uid) && request.Store.IsPaid(uid))
            {
                return null;
            }
            return ApiReply.Fail(3, "查看1901年以前或2100年以后的日历需要开通会员");
        }

        static int Int(ApiRequest request, string key)
        {
            return int.Parse(request.Params[key]);
        }

        /// <summary>GlData: the whole weeks of a solar month with lunar day, festival or term of each day.</summary>
        static ApiReply GetGongRiLiData(ApiRequest request)
        {
            int year = Int(request, "year"), month = Int(request, "month");
            var refused = Gate(request, year);
            if (refused != null)
            {
                return refused;
            }
            var first = new DateTime(year, month, 1);
            var terms = Terms(Math.Max(1, year - 1), year + 1);
            var data = Grid(first, first.AddMonths(1).AddDays(-1), d => Day(d, d.Month == month, terms));
            return ApiReply.Ok(new JObject { ["ThisY"] = year, ["ThisM"] = month, ["Data"] = data });
        }

        /// <summary>NlData: the whole weeks of lunar month (year, month, IsRun).</summary>
        static ApiReply GetNongRiLiData(ApiRequest request)
        {
            int year = Int(request, "year"), month = Int(request, "month");
            bool run = bool.Parse(request.Params["IsRun"]);
            var refused = Gate(request, year);
            if (refused != null)
            {
                return refused;
            }
            DateTime start = new GongNongLiZhuanHuan(year, month, 1, run).Date, end = start.AddDays(LunarDays(year, month, run) - 1);
            var terms = Terms(start.Year - 1, start.Year + 1);
            var data = Grid(start, end, d => Day(d, d >= start && d <= end, terms));
            return ApiReply.Ok(new JObject { ["ThisY"] = year, ["ThisM"] = month, ["IsRun"] = run, ["Data"] = data });
        }

        /// <summary>JieQiLiShuJuBean: the whole weeks of solar-term month (year, month), month 1 from 立春.</summary>
        static ApiReply GetJieQiLiData(ApiRequest request)
        {
            int year = Int(request, "year"), month = Int(request, "month");
            if (month < 1 || month > 12)
            {
                throw new FormatException();
            }
            var refused = Gate(request, year);
            if (refused != null)
            {
                return refused;
            }
            DateTime start = JqStart(year, month), end = JqStart(year, month + 1).AddDays(-1);
            var terms = Terms(year, year + 1);
            var data = Grid(start, end, d => new JObject
            {
                ["GLRQ"] = d, ["SFBY"] = d >= start && d <= end, ["XQ"] = (int)d.DayOfWeek,
                ["JQMC"] = terms.TryGetValue(d, out var term) ? term : "", ["GZJN"] = Pillars(d)
            });
            return ApiReply.Ok(new JObject { ["ThisY"] = year, ["ThisM"] = month, ["Data"] = data });
        }

        /// <summary>MeiRiInfoModel: the eras, the solar, lunar and solar-term panels of one day (the client sends no
        /// user, so the details are not gated; the month grids are).</summary>
        static ApiReply GetRiLiInfoByRiQi(ApiRequest request)
        {
            var d = new DateTime(Int(request, "year"), Int(request, "month"), Int(request, "day"));
            var moments = Moments(d.Year - 7, d.Year + 6);
            int cur = moments.FindLastIndex(m => m.Key.Date <= d);
            int term = moments[cur].Value, sinceTerm = (d - moments[cur].Key.Date).Days;
            var gongLi = new JObject
            {
                ["GLRQ"] = d, ["DQJQ"] = Term(moments[cur], d), ["SGJQ"] = Term(moments[cur - 1], d), ["XGJQ"] = Term(moments[cur + 1], d),
                ["QSEWH"] = WU_HOU[term * 3 + Math.Min(2, sinceTerm / 5)], ["XZ"] = XingZuo(d)
            };
            var pillars = Pillars(d);
            var nongLi = Lunar(d);
            JObject nongLiInfo = null;
            if (nongLi != null)
            {
                int days = LunarDays(nongLi.ChineseYear, nongLi.ChineseMonth, nongLi.IsChineseLeapMonth);
                string[] yiJi = YiJi(pillars["YGZ"].ToString().Substring(1), pillars["RGZ"].ToString());
                nongLiInfo = new JObject
                {
                    ["NLRQ"] = NongLiRiQi(nongLi), ["DXY"] = days == 30 ? "大月" : "小月", ["YTS"] = days, ["GZJN"] = pillars,
                    ["JRY"] = yiJi[0].Replace(',', ' '), ["JRJ"] = yiJi[1].Replace(',', ' '), ["SJSF"] = SanJiuSanFu(d)
                };
            }
            return ApiReply.Ok(new JObject
            {
                ["CDXX"] = Eras(request, d.Year), ["GLSJ"] = gongLi, ["NLSJ"] = nongLiInfo, ["JQLSJ"] = JieQiLiInfo(d, moments, term, sinceTerm, pillars)
            });
        }

        /// <summary>
        /// DateBean: zhtype 5 turns a solar-term date into the lunar one (month and day as names), zhtype 6 a
        /// lunar date (isrun for the leap month) into the solar-term one (numbers).
        /// </summary>
        static ApiReply GetSanLiHuZhuan(ApiRequest request)
        {
            int year = Int(request, "year"), month = Int(request, "month"), day = Int(request, "day"), type = Int(request, "zhtype");
            var refused = Gate(request, year);
            if (refused != null)
            {
                return refused;
            }
            if (type == 5)
            {
                if (month < 1 || month > 12 || day < 1 || JqStart(year, month).AddDays(day - 1) >= JqStart(year, month + 1))
                {
                    return ApiReply.Fail(2, string.Format("节气历{0}年{1}月没有{2}日", year, month, day));
                }
                var nongLi = new GongNongLiZhuanHuan(JqStart(year, month).AddDays(day - 1));
                return ApiReply.Ok(new JObject
                {
                    ["Year"] = nongLi.ChineseYear.ToString(), ["Month"] = YUE[nongLi.ChineseMonth - 1].ToString(),
                    ["Day"] = RiName(nongLi.ChineseDay), ["RYZT"] = nongLi.IsChineseLeapMonth
                });
            }
            if (type == 6)
            {
                int[] jq = JqDate(new GongNongLiZhuanHuan(year, month, day, bool.Parse(request.Params["isrun"])).Date);
                return ApiReply.Ok(new JObject { ["Year"] = jq[0].ToString(), ["Month"] = jq[1].ToString(), ["Day"] = jq[2].ToString(), ["RYZT"] = false });
            }
            return ApiReply.Fail(2, "转换类型有误");
        }

        /// <summary>Buying with the in-app currency is refused and nothing is spent.</summary>
        static ApiReply Refuse(ApiRequest request)
        {
            return ApiReply.Fail(2, "购买未成功，元宝未扣除");
        }

        /// <summary>The dynasties of the era table, in order.</summary>
        static ApiReply GetAllChaoDai(ApiRequest request)
        {
            return ApiReply.Ok(new JArray(request.Store.Seed["eras"].Select(e => e["CD"].ToString()).Distinct()));
        }

        /// <summary>The era names of a dynasty with each of their years; a paid lookup (ReturnCode 3 until paid).</summary>
        static ApiReply GetNianHaoByChaoDai(ApiRequest request)
        {
            int uid;
            if (!(request.Params.TryGetValue("Uid", out var text) && int.TryParse(text, out uid) && request.Store.IsPaid(uid)))
            {
                return ApiReply.Fail(3, "查年号需要先购买");
            }
            request.Params.TryGetValue("CD", out var dynasty);
            var eras = new JArray(request.Store.Seed["eras"].Where(e => e["CD"].ToString() == dynasty).Select(e => new JObject
            {
                ["NH"] = e["NH"], ["CD"] = e["CD"], ["CH"] = e["CH"], ["HD"] = e["HD"],
                ["NC"] = new JArray(Enumerable.Range((int)e["From"], (int)e["To"] - (int)e["From"] + 1)
                    .Select(y => new JObject { ["NC"] = Nian(y - (int)e["From"] + 1), ["GLN"] = y }))
            }));
            return eras.Count == 0 ? ApiReply.Fail(2, "没有这个朝代的年号") : ApiReply.Ok(eras);
        }

        /// <summary>The file of a year (path "Folder/{y}.wnl") as JSON, or null (404) for a year out of reach.</summary>
        static byte[] YearFile(string path, Func<int, JArray> build)
        {
            string name = path.Substring(path.IndexOf('/') + 1);
            int year;
            if (!name.EndsWith(".wnl", StringComparison.Ordinal) || !int.TryParse(name.Substring(0, name.Length - 4), out year))
            {
                return null;
            }
            try
            {
                JArray months = build(year);
                return months.Count == 0 ? null : Encoding.UTF8.GetBytes(months.ToString(Formatting.None));
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }

        /// <summary>List&lt;NongLiInitData&gt;: every lunar month with a day in the solar year.</summary>
        static JArray NongLiYear(int year)
        {
            var months = new JArray();
            for (var d = new DateTime(year, 1, 1); d.Year == year; d = d.AddDays(1))
            {
                var nongLi = Lunar(d);
                if (nongLi == null)
                {
                    continue;
                }
                DateTime start = d.AddDays(1 - nongLi.ChineseDay), end = start.AddDays(LunarDays(nongLi.ChineseYear, nongLi.ChineseMonth, nongLi.IsChineseLeapMonth) - 1);
                var days = new JArray();
                for (var x = start; x <= end; x = x.AddDays(1))
                {
                    days.Add(new JObject { ["GLRQ"] = x, ["NLRQ"] = NongLiRiQi(Lunar(x)) });
                }
                months.Add(new JObject { ["KSSJ"] = start, ["JSSJ"] = end, ["BYRLSJ"] = days });
                d = end;
            }
            return months;
        }

        /// <summary>List&lt;JieQiLiInitData&gt;: every solar-term month with a day in the solar year.</summary>
        static JArray JieQiLiYear(int year)
        {
            var months = new JArray();
            for (int y = year - 1, m = 10; JqStart(y, m).Year <= year; m = m % 12 + 1, y += m == 1 ? 1 : 0)
            {
                DateTime start = JqStart(y, m), end = JqStart(y, m + 1).AddDays(-1);
                if (end.Year < year)
                {
                    continue;
                }
                var days = new JArray();
                for (var x = start; x <= end; x = x.AddDays(1))
                {
                    var date = new JObject { ["JQN"] = y.ToString(), ["JQY"] = m.ToString(), ["JQR"] = ((x - start).Days + 1).ToString() };
                    days.Add(new JObject { ["GLRQ"] = x, ["JQLSJ"] = date });
                }
                months.Add(new JObject { ["KSSJ"] = start, ["JSSJ"] = end, ["BYRLSJ"] = days });
            }
            return months;
        }

        /// <summary>The whole weeks (Sunday first) that hold the days first..last, one cell a day.</summary>
        static JArray Grid(DateTime first, DateTime last, Func<DateTime, JObject> cell)
        {
            var cells = new JArray();
            for (var d = first.AddDays(-(int)first.DayOfWeek); d <= last.AddDays(6 - (int)last.DayOfWeek); d = d.AddDays(1))
            {
                cells.Add(cell(d));
            }
            return cells;
        }

        /// <summary>RiLiRiQiShuJu: a day of the solar or lunar grid.</summary>
        static JObject Day(DateTime d, bool inMonth, Dictionary<DateTime, string> terms)
        {
            var nongLi = Lunar(d);
            return new JObject
            {
                ["GLRQ"] = d, ["SFBY"] = inMonth, ["XQ"] = (int)d.DayOfWeek, ["JR"] = Festival(d, nongLi, terms), ["NLRQ"] = NongLiRiQi(nongLi)
            };
        }

        /// <summary>A lunar festival, else a solar one, else the term of the day, else "".</summary>
        static string Festival(DateTime d, GongNongLiZhuanHuan nongLi, Dictionary<DateTime, string> terms)
        {
            string name;
            if (nongLi != null && nongLi.ChineseMonth == 12 && Lunar(d.AddDays(1))?.ChineseDay == 1 && Lunar(d.AddDays(1)).ChineseMonth == 1)
            {
                return "除夕";
            }
            if (nongLi != null && !nongLi.IsChineseLeapMonth && NONG_LI_JIE_RI.TryGetValue(nongLi.ChineseMonth * 100 + nongLi.ChineseDay, out name)
                || GONG_LI_JIE_RI.TryGetValue(d.Month * 100 + d.Day, out name) || terms.TryGetValue(d, out name))
            {
                return name;
            }
            return "";
        }

        /// <summary>The lunar date of a day, or null outside the lunar calendar's range.</summary>
        static GongNongLiZhuanHuan Lunar(DateTime d)
        {
            try
            {
                return new GongNongLiZhuanHuan(d);
            }
            catch (ChineseCalendarException)
            {
                return null;
            }
        }

        static int LunarDays(int year, int month, bool run)
        {
            try
            {
                new GongNongLiZhuanHuan(year, month, 30, run);
                return 30;
            }
            catch (ChineseCalendarException)
            {
                return 29;
            }
        }

        /// <summary>NongLiRiQi: year as digits, month and day as names; empty fields outside the range.</summary>
        static JObject NongLiRiQi(GongNongLiZhuanHuan nongLi)
        {
            if (nongLi == null)
            {
                return new JObject { ["NLN"] = "", ["NLY"] = "", ["NLR"] = "", ["RYZT"] = false };
            }
            return new JObject
            {
                ["NLN"] = nongLi.ChineseYear.ToString(), ["NLY"] = YUE[nongLi.ChineseMonth - 1].ToString(),
                ["NLR"] = RiName(nongLi.ChineseDay), ["RYZT"] = nongLi.IsChineseLeapMonth
            };
        }

        static string RiName(int day)
        {
            return day % 10 == 0 ? new[] { "初十", "二十", "三十" }[day / 10 - 1] : "初十廿"[day / 10] + SHU[day % 10 - 1].ToString();
        }

        /// <summary>Chinese numbers 1..99.</summary>
        static string Num(int n)
        {
            return n < 10 ? SHU[n - 1].ToString() : (n >= 20 ? SHU[n / 10 - 1].ToString() : "") + "十" + (n % 10 > 0 ? SHU[n % 10 - 1].ToString() : "");
        }

        static string Nian(int n)
        {
            return n == 1 ? "元年" : Num(n) + "年";
        }

        /// <summary>The date of each term of the years from..to (Beijing time) with its name.</summary>
        static Dictionary<DateTime, string> Terms(int from, int to)
        {
            return Moments(from, to).ToDictionary(m => m.Key.Date, m => ChineseDateTime.JieQiNames[m.Value]);
        }

        /// <summary>The moment of each term of the years from..to, with its index in JieQiNames, in order.</summary>
        static List<KeyValuePair<DateTime, int>> Moments(int from, int to)
        {
            var moments = new List<KeyValuePair<DateTime, int>>();
            for (int y = Math.Max(1, from); y <= Math.Min(9999, to); y++)
            {
                for (int i = 0; i < 24; i++)
                {
                    moments.Add(new KeyValuePair<DateTime, int>(ChineseDateTime.GetJieQiTime(y, i), i));
                }
            }
            return moments;
        }

        /// <summary>The first day of solar-term month m (1 is 寅月, from 立春) of year y; m = 13 is month 1 of y + 1.</summary>
        static DateTime JqStart(int y, int m)
        {
            return m == 13 ? JqStart(y + 1, 1) : ChineseDateTime.GetJieQiTime(m == 12 ? y + 1 : y, m == 12 ? 0 : 2 * m).Date;
        }

        /// <summary>The solar-term year, month and day of a day.</summary>
        static int[] JqDate(DateTime d)
        {
            int y = d < JqStart(d.Year, 1) ? d.Year - 1 : d.Year, m = 1;
            while (m < 12 && JqStart(y, m + 1) <= d)
            {
                m++;
            }
            return new[] { y, m, (d - JqStart(y, m)).Days + 1 };
        }

        /// <summary>BaZiShuJuModel of a day as at its end, so that a term's day has the month the term begins.</summary>
        static JObject Pillars(DateTime d)
        {
            var c = new ChineseDateTime(d.Date.AddDays(1).AddTicks(-1));
            return new JObject { ["NGZ"] = c.GetEraYear(), ["YGZ"] = c.GetEraMonth(), ["RGZ"] = c.GetEraDay() };
        }

        /// <summary>The place of a day in the sixty-day cycle (甲子 is 0).</summary>
        internal static int Sexagenary(DateTime d)
        {
            return BaZiRules.JiaZi(new ChineseDateTime(d).GetEraDay());
        }

        /// <summary>JieQiShuJu: a term's name and moment, its day and how many days the day is past it (1 on the day).</summary>
        static JObject Term(KeyValuePair<DateTime, int> moment, DateTime d)
        {
            DateTime t = moment.Key;
            return new JObject
            {
                ["JQMC"] = ChineseDateTime.JieQiNames[moment.Value],
                ["JJSJ"] = new JObject { ["Year"] = t.Year, ["Month"] = t.Month, ["Day"] = t.Day, ["Hour"] = t.Hour, ["Minute"] = t.Minute, ["Second"] = t.Second },
                ["SLJJ"] = new JObject { ["Year"] = t.Year, ["Month"] = t.Month, ["Day"] = t.Day },
                ["SLTS"] = (d - t.Date).Days + 1
            };
        }

        internal static string XingZuo(DateTime d)
        {
            int[] starts = { 120, 219, 321, 420, 521, 622, 723, 823, 923, 1024, 1123, 1222 };
            string[] names = { "水瓶座", "双鱼座", "白羊座", "金牛座", "双子座", "巨蟹座", "狮子座", "处女座", "天秤座", "天蝎座", "射手座", "摩羯座" };
            int i = Array.FindLastIndex(starts, s => s <= d.Month * 100 + d.Day);
            return names[i < 0 ? 11 : i];
        }

        /// <summary>The era years of the year (e.g. "清 光绪三年"), or the plain year when no era of the table has it.</summary>
        static JArray Eras(ApiRequest request, int year)
        {
            var lines = new JArray(request.Store.Seed["eras"].Where(e => (int)e["From"] <= year && year <= (int)e["To"])
                .Select(e => e["CD"] + " " + e["NH"] + Nian(year - (int)e["From"] + 1)));
            if (lines.Count == 0)
            {
                lines.Add("公元" + year + "年");
            }
            return lines;
        }

        /// <summary>宜 and 忌 of a month branch and day pillar, from the database's almanac table.</summary>
        static string[] YiJi(string monthBranch, string dayPillar)
        {
            var builder = new SqliteConnectionStringBuilder { DataSource = host.DatabasePath, Mode = SqliteOpenMode.ReadOnly, Pooling = false };
            using (var connection = new SqliteConnection(builder.ToString()))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT YS, JS FROM LC_T_RL_YiJiNeiRong WHERE YDZ = $month AND RGZ = $day";
                    command.Parameters.AddWithValue("$month", monthBranch);
                    command.Parameters.AddWithValue("$day", dayPillar);
                    using (SqliteDataReader reader = command.ExecuteReader())
                    {
                        return reader.Read() ? new[] { reader.GetString(0), reader.GetString(1) } : new[] { "", "" };
                    }
                }
            }
        }

        /// <summary>三九 (nine nines from 冬至) or 三伏 (初伏 from the third 庚 day from 夏至, 末伏 from the first after 立秋), else "".</summary>
        internal static string SanJiuSanFu(DateTime d)
        {
            for (int y = d.Year - 1; y <= d.Year; y++)
            {
                int n = (d - ChineseDateTime.GetJieQiTime(y, 23).Date).Days;
                if (n >= 0 && n < 81)
                {
                    return SHU[n / 9] + "九第" + (n % 9 + 1) + "天";
                }
            }
            DateTime chuFu = Geng(ChineseDateTime.GetJieQiTime(d.Year, 11).Date).AddDays(20), moFu = Geng(ChineseDateTime.GetJieQiTime(d.Year, 14).Date);
            if (d >= chuFu && d < moFu.AddDays(10))
            {
                return d < chuFu.AddDays(10) ? "初伏第" + ((d - chuFu).Days + 1) + "天"
                    : d < moFu ? "中伏第" + ((d - chuFu).Days - 9) + "天" : "末伏第" + ((d - moFu).Days + 1) + "天";
            }
            return "";
        }

        /// <summary>The first 庚 day on or after d.</summary>
        static DateTime Geng(DateTime d)
        {
            return d.AddDays((16 - Sexagenary(d) % 10) % 10);
        }

        /// <summary>
        /// MeiRiJieQiLiShuJu: the solar-term date, sign, month branch and pillars, and the 奇门 局 of the day by the
        /// three methods. 置闰法: the 上元 符头 days (甲子, 己卯, 甲午, 己酉) start blocks of 15 days that take the terms in
        /// turn; a block starting before its term 超神, after it 接气, on it 正授; when the block of 芒种 or 大雪 is more
        /// than 9 days ahead of the term, that term's block is repeated (置闰). The blocks are run from 6 years
        /// before, starting on the nearest term, which settles on the true order after one 置闰. 拆补法: the term of the
        /// date and the 元 of the day's 符头. 茅山法: the term of the date and 5 days a 元 from the term's day.
        /// </summary>
        static JObject JieQiLiInfo(DateTime d, List<KeyValuePair<DateTime, int>> moments, int term, int sinceTerm, JObject pillars)
        {
            int[] jq = JqDate(d);
            var blocks = new List<(DateTime start, int term, int ahead, bool leap)>();
            DateTime b = d.AddDays(-6 * 365);
            b = b.AddDays((15 - Sexagenary(b) % 15) % 15);
            int j = Enumerable.Range(0, moments.Count).OrderBy(i => Math.Abs((moments[i].Key.Date - b).Days)).First();
            for (bool leap = false; b <= d.AddDays(5 * 365); b = b.AddDays(15))
            {
                int ahead = (moments[j].Key.Date - b).Days, name = moments[j].Value;
                blocks.Add((b, name, ahead, leap));
                leap = !leap && (name == 10 || name == 22) && ahead > 9;
                j += leap ? 0 : 1;
            }
            var block = blocks.Last(x => x.start <= d);
            var before = blocks.LastOrDefault(x => x.start <= d && x.ahead == 0 && !x.leap);
            var after = blocks.FirstOrDefault(x => x.start > d && x.ahead == 0 && !x.leap);
            Func<(DateTime start, int term, int ahead, bool leap), string> zhengShou = x => x.start == default(DateTime) ? "" : x.start.ToString("yyyy年MM月dd日") + " " + ChineseDateTime.JieQiNames[x.term];
            string ygz = pillars["YGZ"].ToString(), ngz = pillars["NGZ"].ToString();
            return new JObject
            {
                ["JQLSJ"] = new JObject { ["JQN"] = jq[0].ToString(), ["JQY"] = jq[1].ToString(), ["JQR"] = jq[2].ToString() },
                ["SX"] = SHENG_XIAO[ZHI.IndexOf(ngz[1])].ToString(), ["YJ"] = ygz.Substring(1) + "月", ["GZJN"] = pillars,
                ["SGZS"] = zhengShou(before), ["XGZS"] = zhengShou(after),
                ["SFZR"] = blocks.Any(x => x.leap && x.start > before.start && x.start < after.start),
                ["JGTS"] = before.start == default(DateTime) || after.start == default(DateTime) ? 0 : (after.start - before.start).Days,
                ["ZRF"] = Ju(block.term, (d - block.start).Days / 5),
                ["CSJQ"] = (block.leap ? "置闰 " : "") + (block.ahead > 0 ? "超神" + block.ahead + "天" : block.ahead < 0 ? "接气" + -block.ahead + "天" : "正授"),
                ["CBF"] = Ju(term, Sexagenary(d) % 15 / 5),
                ["MSF"] = Ju(term, Math.Min(2, sinceTerm / 5))
            };
        }

        /// <summary>"{term}{上|中|下}元 {阳|阴}遁{n}局".</summary>
        internal static string Ju(int term, int yuan)
        {
            return ChineseDateTime.JieQiNames[term] + "上中下"[yuan] + "元 " + (term <= 10 || term == 23 ? "阳" : "阴") + "遁" + SHU[JU[term][yuan] - '1'] + "局";
        }
    }
}
