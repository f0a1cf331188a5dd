// Stand-in of the app's servers: the BaZi actions (bz/): purchase checks, the chart, its years, saved charts, pillars to dates, marriage match.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    /// <summary>
    /// Charts come from <see cref="BaZiRules"/>. A chart cast with isxbz=True is kept in the table
    /// "bazi" {JLID, UserId, SFZD, ZDXH (pin order), XM, XB, CSRQ, JD, WD, NGZ, YGZ, RGZ, SGZ}.
    /// The chart and the marriage match are unlocked only for users a test marked paid; buying with
    /// 元宝 is refused.
    /// </summary>
    public static class BaZiApi
    {
        const int PageSize = 10;

        public static void Register(StandInServer server)
        {
            server.Register("bz/GetIsBuyPuTongPan", r => IsBuy(r, "排八字需要开通会员，或用元宝购买普通盘"));
            server.Register("bz/UserGouMaiPuTongPan", Refuse);
            server.Register("bz/GetIsBuyBaZiHeHun", r => IsBuy(r, "八字合婚需要开通会员，或用元宝购买"));
            server.Register("bz/UserBuyBaZiHeHun", Refuse);
            server.Register("bz/GetBaZiPaiPan", GetBaZiPaiPan);
            server.Register("bz/GetLiuNianDaYun", GetLiuNianDaYun);
            server.Register("bz/GetUserAddBaZi", GetUserAddBaZi);
            server.Register("bz/StickieUserAddBaZi", r => Edit(r, (rows, row) => { row["SFZD"] = true; row["ZDXH"] = rows.Max(x => (int)x["ZDXH"]) + 1; }));
            server.Register("bz/CancelStickieUserAddBaZi", r => Edit(r, (rows, row) => row["SFZD"] = false));
            server.Register("bz/DeleteUserAddBaZi", r => Edit(r, (rows, row) => rows.Remove(row)));
            server.Register("bz/GetShengRiByBaZi", GetShengRiByBaZi);
            server.Register("bz/GetBaZiHeHun", GetBaZiHeHun);
        }

        static string P(ApiRequest r, string key)
        {
            return r.Params.TryGetValue(key, out var v) ? v : null;
        }

        static int I(ApiRequest r, string key)
        {
            return int.Parse(P(r, key) ?? "", CultureInfo.InvariantCulture);
        }

        static double D(ApiRequest r, string key)
        {
            return double.Parse(P(r, key) ?? "", CultureInfo.InvariantCulture);
        }

        static int? Uid(ApiRequest r)
        {
            int id;
            return int.TryParse(P(r, "Uid"), out id) && r.Store.Account(id) != null ? id : (int?)null;
        }

        /// <summary>0 for a paid user; 1 (the VIP dialog shows the message) for everyone else.</summary>
        static ApiReply IsBuy(ApiRequest r, string message)
        {
            int? uid = Uid(r);
            if (uid == null)
            {
                return UserApi.NoUser();
            }
            return r.Store.IsPaid(uid.Value) ? ApiReply.Ok("") : ApiReply.Fail(1, message);
        }

        static ApiReply Refuse(ApiRequest r)
        {
            return Uid(r) == null ? UserApi.NoUser() : ApiReply.Fail(2, "元宝支付暂未开通，请开通会员");
        }

        /// <summary>
        /// Runs a chart builder on the request's values; a date that does not exist or lies outside
        /// the calendar's years (1901-2100) is refused.
        /// </summary>
        static ApiReply Chart(Func<ApiReply> build)
        {
            try
            {
                return build();
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is ChineseCalendarException)
            {
                return ApiReply.Fail(1, "出生日期不正确，请选择1901年至2100年间的日期");
            }
        }

        /// <summary>
        /// BaZiPaiPanData for the birth time (srlx 2: a lunar date, isrun its leap flag) at the
        /// longitude jd (east negative, as the client sends it); isxbz=True keeps it for the user.
        /// </summary>
        static ApiReply GetBaZiPaiPan(ApiRequest r)
        {
            return Chart(() =>
            {
                var time = new TimeSpan(I(r, "hour"), I(r, "minute"), I(r, "second"));
                DateTime clock = I(r, "srlx") == 2
                    ? new GongNongLiZhuanHuan(I(r, "year"), I(r, "month"), I(r, "day"), bool.Parse(P(r, "isrun"))).Date + time
                    : new DateTime(I(r, "year"), I(r, "month"), I(r, "day")) + time;
                var chart = new BaZiRules(clock, -D(r, "jd"), I(r, "xb") == 1);
                int? uid = Uid(r);
                if (uid != null && bool.TryParse(P(r, "isxbz"), out bool keep) && keep)
                {
                    var rows = r.Store.Table("bazi");
                    rows.Add(new JObject
                    {
                        ["JLID"] = rows.Select(x => (int)x["JLID"]).DefaultIfEmpty(0).Max() + 1, ["UserId"] = uid.Value,
                        ["SFZD"] = false, ["ZDXH"] = 0, ["XM"] = P(r, "xm"), ["XB"] = I(r, "xb"), ["CSRQ"] = clock,
                        ["JD"] = D(r, "jd"), ["WD"] = D(r, "wd"), ["NGZ"] = chart.Pillars[0], ["YGZ"] = chart.Pillars[1],
                        ["RGZ"] = chart.Pillars[2], ["SGZ"] = chart.Pillars[3],
                    });
                }
                return ApiReply.Ok(chart.Chart(P(r, "xm")));
            });
        }

        /// <summary>LiuNianShuJu: the years year..jsn-1 of a decade, for the day stem rg and the birth year srn.</summary>
        static ApiReply GetLiuNianDaYun(ApiRequest r)
        {
            int from, to, birth;
            string rg = P(r, "rg");
            if (!int.TryParse(P(r, "year"), out from) || !int.TryParse(P(r, "jsn"), out to) || !int.TryParse(P(r, "srn"), out birth)
                || to <= from || to - from > 20 || string.IsNullOrEmpty(rg) || BaZiRules.Gan.IndexOf(rg[0]) < 0)
            {
                return ApiReply.Fail(1, "大运参数不正确");
            }
            return ApiReply.Ok(new JObject { ["KSLN"] = from, ["JSLN"] = to, ["SNDY"] = BaZiRules.Years(from, to, BaZiRules.Gan.IndexOf(rg[0]), birth) });
        }

        static IEnumerable<JObject> Saved(ApiRequest r, int uid)
        {
            return r.Store.Table("bazi").Where(x => (int)x["UserId"] == uid);
        }

        /// <summary>UserAddBaZiJiLu: page Page (from 1) of the user's charts, pinned ones first, newest first.</summary>
        static ApiReply GetUserAddBaZi(ApiRequest r)
        {
            int? uid = Uid(r);
            if (uid == null)
            {
                return UserApi.NoUser();
            }
            int page;
            int.TryParse(P(r, "Page"), out page);
            var rows = Saved(r, uid.Value).OrderByDescending(x => (bool)x["SFZD"]).ThenByDescending(x => (int)x["ZDXH"]).ThenByDescending(x => (int)x["JLID"]).ToList();
            var list = new JArray(rows.Skip((Math.Max(page, 1) - 1) * PageSize).Take(PageSize).Select(x =>
            {
                var item = (JObject)x.DeepClone();
                item.Remove("UserId");
                item.Remove("ZDXH");
                return item;
            }));
            return ApiReply.Ok(new JObject { ["BZSJ"] = list, ["ZYS"] = (rows.Count + PageSize - 1) / PageSize });
        }

        /// <summary>Pins, unpins or deletes the user's chart JLID.</summary>
        static ApiReply Edit(ApiRequest r, Action<List<JObject>, JObject> edit)
        {
            int? uid = Uid(r);
            if (uid == null)
            {
                return UserApi.NoUser();
            }
            int id;
            int.TryParse(P(r, "JLID"), out id);
            var row = Saved(r, uid.Value).FirstOrDefault(x => (int)x["JLID"] == id);
            if (row == null)
            {
                return ApiReply.Fail(1, "记录不存在");
            }
            edit(r.Store.Table("bazi"), row);
            return ApiReply.Ok("");
        }

        /// <summary>
        /// BaZiZalraRixShuJu: the times in 1901-2100 whose four pillars are NGZ YGZ RGZ SGZ, one a
        /// day, at the middle of the hour (子: 00:30 or 23:30), each with its era and lunar date.
        /// </summary>
        static ApiReply GetShengRiByBaZi(ApiRequest r)
        {
            string[] bz = { P(r, "NGZ"), P(r, "YGZ"), P(r, "RGZ"), P(r, "SGZ") };
            if (!bz.All(BaZiRules.IsGanZhi))
            {
                return ApiReply.Fail(1, "请选择完整的八字");
            }
            var found = new JArray();
            int k = BaZiRules.Mod(BaZiRules.Zhi.IndexOf(bz[1][1]) - 2, 12), hour = BaZiRules.Zhi.IndexOf(bz[3][1]);
            double[] hours = hour == 0 ? new[] { 0.5, 23.5 } : new[] { hour * 2.0, hour * 2 - 0.5, hour * 2 + 0.5 };
            for (int y = 1901; y <= 2099; y++)
            {
                if (BaZiRules.GanZhi(y - 4) != bz[0])
                {
                    continue;
                }
                // The month of branch k (寅 = 0) runs from its 节 to the next one.
                DateTime from = k < 11 ? ChineseDateTime.GetJieQiTime(y, 2 + 2 * k) : ChineseDateTime.GetJieQiTime(y + 1, 0);
                DateTime to = k < 10 ? ChineseDateTime.GetJieQiTime(y, 4 + 2 * k) : ChineseDateTime.GetJieQiTime(y + 1, 2 * (k - 10));
                for (DateTime day = from.Date; day <= to; day = day.AddDays(1))
                {
                    var t = hours.Select(h => day.AddHours(h)).FirstOrDefault(h =>
                    {
                        var gz = new ChineseDateTime(h);
                        return gz.GetEraYear() == bz[0] && gz.GetEraMonth() == bz[1] && gz.GetEraDay() == bz[2] && gz.GetEraHour() == bz[3];
                    });
                    if (t != default(DateTime))
                    {
                        found.Add(new JObject { ["CSRQ"] = t, ["CDXX"] = new JArray(Era(t), NongLi(t)) });
                    }
                }
            }
            if (found.Count == 0)
            {
                return ApiReply.Fail(1, "1901年至2100年间没有这个八字");
            }
            return ApiReply.Ok(new JObject { ["MLBZ"] = new JObject { ["NGZ"] = bz[0], ["YGZ"] = bz[1], ["RGZ"] = bz[2], ["SGZ"] = bz[3] }, ["SJLB"] = found });
        }

        static string Era(DateTime t)
        {
            int y = new GongNongLiZhuanHuan(t).ChineseYear;
            Func<string, int, string> nian = (name, n) => name + (n == 1 ? "元" : n.ToString()) + "年";
            if (y <= 1908) return nian("清 光绪", y - 1874);
            if (y <= 1911) return nian("清 宣统", y - 1908);
            return t < new DateTime(1949, 10, 1) ? nian("中华民国", t.Year - 1911) : "中华人民共和国";
        }

        static string NongLi(DateTime t)
        {
            var n = new GongNongLiZhuanHuan(t);
            return "农历" + n.ChineseYear + "年" + new ChineseDateTime(t).ToChineseString("Md");
        }

        /// <summary>
        /// BaZiHeHunResult for a man (N…) and a woman (V…). The client sends solar dates (it turns a
        /// lunar pick into its solar date itself; nsrlx/vsrlx only say how it was picked) and the
        /// longitudes east negative. Scores: 命宫 (same 东/西四命 group) 30, 年支同气 20, 月令合 15,
        /// 日干相合 15, 天干五合 10, 子女同步 (hour branches) 10.
        /// </summary>
        static ApiReply GetBaZiHeHun(ApiRequest r)
        {
            return Chart(() =>
            {
                Func<string, bool, BaZiRules> person = (p, male) => new BaZiRules(
                    new DateTime(I(r, p + "n"), I(r, p + "y"), I(r, p + "r"), I(r, p + "s"), I(r, p + "f"), I(r, p + "m")), -D(r, p + "jd"), male);
                BaZiRules n = person("N", true), v = person("V", false);
                string nGua = Gua(n), vGua = Gua(v);
                bool nEast = "离坎震巽".Contains(nGua), vEast = "离坎震巽".Contains(vGua);
                Func<BaZiRules, int, int> z = (p, i) => BaZiRules.Zhi.IndexOf(p.Pillars[i][1]);
                Func<BaZiRules, int, int> g = (p, i) => BaZiRules.Gan.IndexOf(p.Pillars[i][0]);
                int mg = nEast == vEast ? 30 : 15;
                int nian = Branches(z(n, 0), z(v, 0), 20, 15, 10, 5, 0);
                int yue = Branches(z(n, 1), z(v, 1), 15, 10, 5, 5, 0);
                int shi = Branches(z(n, 3), z(v, 3), 10, 8, 5, 5, 0);
                int rel = BaZiRules.Mod(g(v, 2) / 2 - g(n, 2) / 2, 5);
                int ri = Math.Abs(g(n, 2) - g(v, 2)) == 5 ? 15 : rel == 1 || rel == 4 ? 10 : rel == 0 ? 5 : 0;
                int he = Enumerable.Range(0, 4).Sum(i => Enumerable.Range(0, 4).Count(j => Math.Abs(g(n, i) - g(v, j)) == 5));
                int wuHe = Math.Min(10, he * 5);
                Func<BaZiRules, JObject> bz = p => new JObject { ["NGZ"] = p.Pillars[0], ["YGZ"] = p.Pillars[1], ["RGZ"] = p.Pillars[2], ["SGZ"] = p.Pillars[3] };
                return ApiReply.Ok(new JObject
                {
                    ["NBZ"] = bz(n), ["VBZ"] = bz(v), ["NSX"] = n.Lunar.AnimalString, ["VSX"] = v.Lunar.AnimalString,
                    ["NMG"] = n.MingGong, ["VMG"] = v.MingGong, ["NTT"] = n.TaiYuan, ["VTT"] = v.TaiYuan,
                    ["MGSJ"] = new JObject
                    {
                        ["FS"] = mg,
                        ["MGZZ"] = new JObject
                        {
                            ["NMG"] = nGua, ["NDXSM"] = nEast, ["NGWCZ"] = ZuoXiang(nGua),
                            ["VMG"] = vGua, ["VDXSM"] = vEast, ["VGWCZ"] = ZuoXiang(vGua),
                        },
                    },
                    ["NZTQFS"] = nian, ["YLHFS"] = yue, ["RGXHFS"] = ri, ["TGWHFS"] = wuHe, ["ZNTBFS"] = shi,
                    ["ZFS"] = mg + nian + yue + ri + wuHe + shi,
                });
            });
        }

        /// <summary>Two branches' score: 六合 or 三合, the same branch, neither, 六害, 六冲.</summary>
        static int Branches(int a, int b, int he, int same, int plain, int hai, int chong)
        {
            if ((a + b) % 12 == 1 || (a != b && a % 4 == b % 4)) return he;
            if (a == b) return same;
            if (Math.Abs(a - b) == 6) return chong;
            return (a + b) % 12 == 7 ? hai : plain;
        }

        /// <summary>The 命卦 (八宅) of the year the year pillar began, as NativeData.ChaXunMingGong counts it.</summary>
        static string Gua(BaZiRules p)
        {
            int y = p.PillarYear;
            int rest = y < 2000 ? (p.Male ? (100 - (y - 1900)) % 9 : (y - 1904) % 9) : (p.Male ? (99 - (y - 2000)) % 9 : (y - 2000 + 6) % 9);
            return NativeData.mingGongJieGuo(rest, p.Male ? "男" : "女");
        }

        /// <summary>The house that sits in the trigram's own direction (伏位).</summary>
        static string ZuoXiang(string gua)
        {
            int i = "坎艮震巽离坤兑乾".IndexOf(gua);
            string[] fang = { "北", "东北", "东", "东南", "南", "西南", "西", "西北" };
            return fang[i] + "朝" + fang[(i + 4) % 8];
        }
    }
}
