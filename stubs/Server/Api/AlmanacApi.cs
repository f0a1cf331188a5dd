// Stand-in of the app's servers: the almanac actions (the day's almanac, the 24 solar terms table, the day selection's purchase check).
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    /// <summary>
    /// Answers computed with the project's calendar classes (ChineseDateTime, GongNongLiZhuanHuan),
    /// whose lunar dates reach from 1901-02-19 to 2101-01-28; a day outside that is answered code 2.
    /// The terms table of the current year is free, other years need the purchase, which, like the
    /// day selection, only a test's Store.MarkPaid grants.
    /// </summary>
    public static class AlmanacApi
    {
        const string ZHI = ChineseDateTime.DI_ZHI, SHENG_XIAO = "鼠牛虎兔龙蛇马羊猴鸡狗猪";
        const string YUE = "正二三四五六七八九十冬腊";

        /// <summary>七十二候, three a term, in the order of ChineseDateTime.JieQiNames (小寒 first).</summary>
        static readonly string[] HOU = ("雁北乡,鹊始巢,雉始雊,鸡始乳,征鸟厉疾,水泽腹坚,东风解冻,蛰虫始振,鱼陟负冰,"
            + "獭祭鱼,候雁北,草木萌动,桃始华,仓庚鸣,鹰化为鸠,玄鸟至,雷乃发声,始电,桐始华,田鼠化为鴽,虹始见,"
            + "萍始生,鸣鸠拂其羽,戴胜降于桑,蝼蝈鸣,蚯蚓出,王瓜生,苦菜秀,靡草死,麦秋至,螳螂生,鵙始鸣,反舌无声,"
            + "鹿角解,蜩始鸣,半夏生,温风至,蟋蟀居宇,鹰始挚,腐草为萤,土润溽暑,大雨时行,凉风至,白露降,寒蝉鸣,"
            + "鹰乃祭鸟,天地始肃,禾乃登,鸿雁来,玄鸟归,群鸟养羞,雷始收声,蛰虫坯户,水始涸,鸿雁来宾,雀入大水为蛤,菊有黄华,"
            + "豺乃祭兽,草木黄落,蛰虫咸俯,水始冰,地始冻,雉入大水为蜃,虹藏不见,天气上升地气下降,闭塞而成冬,"
            + "鹖鴠不鸣,虎始交,荔挺出,蚯蚓结,麋角解,水泉动").Split(',');

        public static void Register(StandInServer server)
        {
            server.Register("rl/GetHuangLiInfo", GetHuangLiInfo);
            server.Register("jc/GetErShiSiJieQi", GetErShiSiJieQi);
            server.Register("jc/UserBuyErShiSiJieQiBiao", Refuse);
            server.Register("jc/GetIsBuyZeRiChaXun", GetIsBuyZeRiChaXun);
            server.Register("jc/UserBuyZeRiChaXun", Refuse);
        }

        /// <summary>LaoHuangLiCalendar of the day year-month-day; the pillars are those of this clock time on that day.</summary>
        static ApiReply GetHuangLiInfo(ApiRequest request)
        {
            int y, m, d;
            if (!Int(request, "year", out y) || !Int(request, "month", out m) || !Int(request, "day", out d)
                || y < 1 || y > 9999 || m < 1 || m > 12 || d < 1 || d > DateTime.DaysInMonth(y, m))
            {
                return ApiReply.Fail(1, "日期不正确");
            }
            try
            {
                return ApiReply.Ok(HuangLi(new DateTime(y, m, d)));
            }
            catch (ChineseCalendarException)
            {
                return ApiReply.Fail(2, "只能查询1901年2月19日至2101年1月28日");
            }
        }

        static JObject HuangLi(DateTime day)
        {
            var lunar = new GongNongLiZhuanHuan(day);
            var now = new ChineseDateTime(day + DateTime.Now.TimeOfDay);
            // The terms of the year before, the year and the year after: position p is term p % 24 of year day.Year - 1 + p / 24.
            var terms = new List<DateTime>();
            for (int i = 0; i < 72; i++)
            {
                terms.Add(ChineseDateTime.GetJieQiTime(day.Year - 1 + i / 24, i % 24).Date);
            }
            int p = terms.FindLastIndex(t => t <= day), term = p % 24, n = (day - terms[p]).Days;
            var hours = new JObject();
            for (int h = 0; h < 12; h++)
            {
                hours[ZHI[h] + "时"] = new ChineseDateTime(day.AddHours(h * 2)).GetEraHour();
            }
            return new JObject
            {
                ["BZSJ"] = Pillars(now),
                ["SXN"] = SHENG_XIAO[ZHI.IndexOf(now.GetEraYear()[1])].ToString(),
                ["GLSJ"] = day,
                ["NLSJ"] = Lunar(lunar, now),
                ["XQ"] = (int)day.DayOfWeek,
                ["JQJR"] = Festival(lunar, day) ?? (n == 0 ? ChineseDateTime.JieQiNames[term] : ""),
                ["SJSF"] = CalendarApi.SanJiuSanFu(day),
                ["QSEWH"] = HOU[term * 3 + Math.Min(n / 5, 2)],
                ["JQTS"] = ChineseDateTime.JieQiNames[term] + "第" + (n + 1) + "天",
                ["ZRF"] = ZhiRun(day, terms),
                ["CBF"] = CalendarApi.Ju(term, CalendarApi.Sexagenary(day) / 5 % 3),
                ["MSF"] = CalendarApi.Ju(term, Math.Min(n / 5, 2)),
                ["QTJS"] = hours,
            };
        }

        /// <summary>
        /// List&lt;ErShiSiJieQiBiaoResult&gt;: the 24 terms of the year from 小寒, each with its exact time,
        /// pillars, lunar date and weekday. Years other than the current one need the purchase (code 1).
        /// </summary>
        static ApiReply GetErShiSiJieQi(ApiRequest request)
        {
            int year;
            if (!Int(request, "Year", out year) || year < 1 || year > 9999)
            {
                return ApiReply.Fail(2, "年份不正确");
            }
            if (year != DateTime.Now.Year && !Paid(request))
            {
                return ApiReply.Fail(1, "查看其他年份的二十四节气表需要购买");
            }
            var rows = new JArray();
            try
            {
                for (int i = 0; i < 24; i++)
                {
                    DateTime t = ChineseDateTime.GetJieQiTime(year, i);
                    var c = new ChineseDateTime(t);
                    rows.Add(new JObject
                    {
                        ["SSN"] = year,
                        ["JQMC"] = ChineseDateTime.JieQiNames[i],
                        ["BZSJ"] = Pillars(c),
                        ["NLSJ"] = Lunar(new GongNongLiZhuanHuan(t), c),
                        ["JQSJ"] = t,
                        ["XQ"] = (int)t.DayOfWeek,
                    });
                }
            }
            catch (ChineseCalendarException)
            {
                return ApiReply.Fail(2, "只能查询1902年至2100年的节气");
            }
            return ApiReply.Ok(rows);
        }

        /// <summary>Code 0 when the user may search auspicious days, else code 1 (buy it).</summary>
        static ApiReply GetIsBuyZeRiChaXun(ApiRequest request)
        {
            return Paid(request) ? ApiReply.Ok(null) : ApiReply.Fail(1, "择日查询为付费功能，请购买后使用");
        }

        /// <summary>Buying with 元宝 is refused.</summary>
        static ApiReply Refuse(ApiRequest request)
        {
            return ApiReply.Fail(2, "元宝余额不足，请先充值");
        }

        static bool Paid(ApiRequest request)
        {
            int id;
            return Int(request, "Uid", out id) && request.Store.IsPaid(id);
        }

        static bool Int(ApiRequest request, string key, out int value)
        {
            value = 0;
            return request.Params.TryGetValue(key, out var text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        static JObject Pillars(ChineseDateTime c)
        {
            return new JObject { ["NGZ"] = c.GetEraYear(), ["YGZ"] = c.GetEraMonth(), ["RGZ"] = c.GetEraDay(), ["SGZ"] = c.GetEraHour() };
        }

        /// <summary>NongLiRiQi: month and day as named in the almanac ("正", "初五"), the hour's branch.</summary>
        static JObject Lunar(GongNongLiZhuanHuan lunar, ChineseDateTime c)
        {
            return new JObject
            {
                ["NLN"] = lunar.ChineseYear.ToString(CultureInfo.InvariantCulture),
                ["NLY"] = YUE[lunar.ChineseMonth - 1].ToString(),
                ["NLR"] = new ChineseDateTime(lunar.Date.Date).ToChineseString("d"),
                ["NLS"] = c.GetEraHour().Substring(1),
                ["RYZT"] = lunar.IsChineseLeapMonth,
            };
        }

        /// <summary>The festival of the day by the solar or the lunar date, or null.</summary>
        static string Festival(GongNongLiZhuanHuan lunar, DateTime day)
        {
            switch (day.Month * 100 + day.Day)
            {
                case 101: return "元旦";
                case 501: return "劳动节";
                case 1001: return "国庆节";
            }
            if (!lunar.IsChineseLeapMonth)
            {
                switch (lunar.ChineseMonth * 100 + lunar.ChineseDay)
                {
                    case 101: return "春节";
                    case 115: return "元宵节";
                    case 202: return "二月二";
                    case 505: return "端午节";
                    case 707: return "七夕";
                    case 715: return "中元节";
                    case 815: return "中秋节";
                    case 909: return "重阳节";
                    case 1208: return "腊八节";
                    case 1223: return "小年";
                }
            }
            var next = new GongNongLiZhuanHuan(day.AddDays(1));
            return next.ChineseMonth == 1 && next.ChineseDay == 1 && !next.IsChineseLeapMonth ? "除夕" : null;
        }

        /// <summary>
        /// 置闰法: the 上元符头 (甲子, 己卯, 甲午, 己酉 day) of 冬至 and 夏至 lies at most 9 days before the
        /// term (超神) or less than 6 after it (接气); from it each 15 days are the next term's three 元,
        /// and the 15 days left before the next 冬至 or 夏至 repeat 大雪 or 芒种 (闰).
        /// </summary>
        static string ZhiRun(DateTime day, List<DateTime> terms)
        {
            DateTime anchor = day;
            int term = 0;
            foreach (int p in new[] { 11, 23, 35, 47, 59 })
            {
                DateTime f = terms[p].AddDays(-9);
                while (CalendarApi.Sexagenary(f) % 15 != 0)
                {
                    f = f.AddDays(1);
                }
                if (f <= day)
                {
                    anchor = f;
                    term = p % 24;
                }
            }
            int days = (day - anchor).Days, block = days / 15;
            return (block > 11 ? "闰" : "") + CalendarApi.Ju((term + Math.Min(block, 11)) % 24, days % 15 / 5);
        }
    }
}
