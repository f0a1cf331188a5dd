// Stand-in of the app's servers: the divination actions (六爻, 梅花易数, 奇门遁甲): the purchase check, the casting time's calendar, the saved readings.
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    /// <summary>
    /// The casting time is answered from the request's date with the project's calendar classes
    /// (ChineseDateTime, GongNongLiZhuanHuan) and NativeData; the hexagram itself is the client's.
    /// Saved readings are rows of the table "zhanbu" {UserId, Kind (1 六爻, 2 梅花), QGSJ, QGBM,
    /// QGMC, SQSX, CreateTime}. An unknown user gets 998.
    /// </summary>
    public static class DivinationApi
    {
        static readonly string[] YUE_MING = { "", "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
        static readonly string[] RI_MING =
        {
            "", "初一", "初二", "初三", "初四", "初五", "初六", "初七", "初八", "初九", "初十",
            "十一", "十二", "十三", "十四", "十五", "十六", "十七", "十八", "十九", "二十",
            "廿一", "廿二", "廿三", "廿四", "廿五", "廿六", "廿七", "廿八", "廿九", "三十"
        };
        /// <summary>
        /// 拆补法 局数 of each solar term (ChineseDateTime.JieQiNames order, 小寒 first), for its
        /// 上、中、下元; 冬至 to 芒种 are 阳遁, 夏至 to 大雪 阴遁.
        /// </summary>
        static readonly string[] JU_SHU =
        {
            "285", "396", "852", "963", "174", "396", "417", "528", "417", "528", "639", "936",
            "825", "714", "258", "147", "936", "714", "693", "582", "693", "582", "471", "174"
        };

        public static void Register(StandInServer server)
        {
            server.Register("qg/GetIsBuyDivination", GetIsBuyDivination);
            server.Register("qg/UserGouMaiDivination", UserGouMaiDivination);
            server.Register("qg/GetLiuYaoZhanBuData", r => QiGuaShiJian(r, false));
            server.Register("qg/GetMeiHuaYiShuData", r => QiGuaShiJian(r, false));
            server.Register("qg/GetQiMenDunJiaData", r => QiGuaShiJian(r, true));
            server.Register("qg/SaveLiuYaoZhanBuData", r => Save(r, 1));
            server.Register("qg/SaveMeiHuaYiShuData", r => Save(r, 2));
        }

        /// <summary>0 for a paid user; otherwise 1, asking for payment (ZBLX 1 六爻, 2 梅花).</summary>
        static ApiReply GetIsBuyDivination(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return UserApi.NoUser();
            }
            if (request.Store.IsPaid((int)a["UserId"]))
            {
                return ApiReply.Ok("");
            }
            return ApiReply.Fail(1, "本次占卜需支付元宝，开通会员可免费占卜");
        }

        /// <summary>Buying with 元宝 is refused.</summary>
        static ApiReply UserGouMaiDivination(ApiRequest request)
        {
            return UserApi.Account(request) == null ? UserApi.NoUser() : ApiReply.Fail(1, "元宝不足，请先充值");
        }

        /// <summary>
        /// LiuYaoBean {QGGL, QGNL{NLN,NLY,NLR,NLS,RYZT}, SSJQ, XGJQ{JQMC,JJSJ}, MLBZ{NGZ,YGZ,RGZ,SGZ}} of
        /// the request's year..second; with qiMen the QMDJWebResult adds ZTYS (true solar time at
        /// 120°E), KWSJ (each pillar's void) and QJSJ {YYLX, JS} by 拆补法 (DJLX 2, the only one kept).
        /// </summary>
        static ApiReply QiGuaShiJian(ApiRequest request, bool qiMen)
        {
            if (UserApi.Account(request) == null)
            {
                return UserApi.NoUser();
            }
            DateTime time;
            int[] parts = new int[6];
            string[] keys = { "year", "month", "day", "hour", "minute", "second" };
            for (int i = 0; i < 6; i++)
            {
                if (!request.Params.TryGetValue(keys[i], out var text) || !int.TryParse(text, out parts[i]))
                {
                    return ApiReply.Fail(1, "起卦时间有误");
                }
            }
            try
            {
                time = new DateTime(parts[0], parts[1], parts[2], parts[3], parts[4], parts[5]);
            }
            catch (ArgumentOutOfRangeException)
            {
                return ApiReply.Fail(1, "起卦时间有误");
            }
            if (qiMen && (!request.Params.TryGetValue("DJLX", out var djlx) || djlx != "2"))
            {
                return ApiReply.Fail(1, "只支持拆补法起局");
            }
            GongNongLiZhuanHuan nongLi;
            try
            {
                nongLi = new GongNongLiZhuanHuan(time);
            }
            catch (ChineseCalendarException e)
            {
                return ApiReply.Fail(1, e.Message);
            }
            var bazi = new ChineseDateTime(time);
            string[] zhu = { bazi.GetEraYear(), bazi.GetEraMonth(), bazi.GetEraDay(), bazi.GetEraHour() };
            int jieQi = JieQiBefore(time, out DateTime jiao, out DateTime next);
            var result = new JObject
            {
                ["QGGL"] = time.ToString(UserApi.TimeFormat, CultureInfo.InvariantCulture),
                ["QGNL"] = new JObject
                {
                    ["NLN"] = nongLi.ChineseYear.ToString(CultureInfo.InvariantCulture),
                    ["NLY"] = YUE_MING[nongLi.ChineseMonth],
                    ["NLR"] = RI_MING[nongLi.ChineseDay],
                    ["NLS"] = zhu[3].Substring(1),
                    ["RYZT"] = nongLi.IsChineseLeapMonth,
                },
                ["SSJQ"] = JieQi(jieQi, jiao),
                ["XGJQ"] = JieQi((jieQi + 1) % 24, next),
                ["MLBZ"] = new JObject { ["NGZ"] = zhu[0], ["YGZ"] = zhu[1], ["RGZ"] = zhu[2], ["SGZ"] = zhu[3] },
            };
            if (qiMen)
            {
                // 均时差 (minutes), the usual approximation; 120°E keeps the clock's mean time.
                double b = 2 * Math.PI * (time.DayOfYear - 81) / 364;
                double eot = 9.87 * Math.Sin(2 * b) - 7.53 * Math.Cos(b) - 1.5 * Math.Sin(b);
                result["ZTYS"] = time.AddMinutes(eot).ToString(UserApi.TimeFormat, CultureInfo.InvariantCulture);
                result["KWSJ"] = new JObject
                {
                    ["N"] = NativeData.kongwangcha(zhu[0]), ["Y"] = NativeData.kongwangcha(zhu[1]),
                    ["R"] = NativeData.kongwangcha(zhu[2]), ["S"] = NativeData.kongwangcha(zhu[3]),
                };
                // 元 by the day's 符头 (the last 甲 or 己 day): its branch 子午卯酉 上元, 寅申巳亥 中元, 辰戌丑未 下元.
                int day = BaZiRules.JiaZi(zhu[2]);
                int fuTou = day - day % 10 % 5;
                int yuan = new[] { 0, 2, 1 }[fuTou % 12 % 3];
                result["QJSJ"] = new JObject
                {
                    ["YYLX"] = jieQi == 23 || jieQi <= 10 ? "阳" : "阴",
                    ["JS"] = JU_SHU[jieQi][yuan] - '0',
                };
            }
            return ApiReply.Ok(result);
        }

        /// <summary>The index (JieQiNames) of the solar term in force at time, its start and the next one's.</summary>
        static int JieQiBefore(DateTime time, out DateTime jiao, out DateTime next)
        {
            int year = time.Year, index = 0;
            // 小寒 falls about January 5th: before it the term in force is the previous year's 冬至.
            while (ChineseDateTime.GetJieQiTime(year, index) > time)
            {
                index--;
                if (index < 0)
                {
                    index = 23;
                    year--;
                }
            }
            for (; ; )
            {
                int y = index == 23 ? year + 1 : year, i = (index + 1) % 24;
                DateTime after = ChineseDateTime.GetJieQiTime(y, i);
                if (after > time)
                {
                    jiao = ChineseDateTime.GetJieQiTime(year, index);
                    next = after;
                    return index;
                }
                year = y;
                index = i;
            }
        }

        static JObject JieQi(int index, DateTime t)
        {
            return new JObject
            {
                ["JQMC"] = ChineseDateTime.JieQiNames[index],
                ["JJSJ"] = new JObject { ["Year"] = t.Year, ["Month"] = t.Month, ["Day"] = t.Day, ["Hour"] = t.Hour, ["Minute"] = t.Minute, ["Second"] = t.Second },
            };
        }

        /// <summary>Keeps the reading {year..second, QGBM, QGMC, SQSX} of the user.</summary>
        static ApiReply Save(ApiRequest request, int kind)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return UserApi.NoUser();
            }
            var p = request.Params;
            string Get(string key) { return p.TryGetValue(key, out var v) ? v : ""; }
            string time = string.Format("{0}-{1}-{2} {3}:{4}:{5}", Get("year"), Get("month"), Get("day"), Get("hour"), Get("minute"), Get("second"));
            request.Store.Table("zhanbu").Add(new JObject
            {
                ["UserId"] = a["UserId"],
                ["Kind"] = kind,
                ["QGSJ"] = time,
                ["QGBM"] = Get("QGBM"),
                ["QGMC"] = Get("QGMC"),
                ["SQSX"] = Get("SQSX"),
                ["CreateTime"] = DateTime.Now.ToString(UserApi.TimeFormat, CultureInfo.InvariantCulture),
            });
            return ApiReply.Ok("");
        }
    }
}
