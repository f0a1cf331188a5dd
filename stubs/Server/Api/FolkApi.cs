// Stand-in of the app's servers: the folk tools' actions (bone weight, number reading, dream lookup, naming pages).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    /// <summary>
    /// The bone-weight and number readings and the naming pages past the first are paid: unpaid
    /// users are asked to pay, buying with yuanbao is refused and a cash payment gets a payment page
    /// that never reports success. Dreams are the table "dreams" (seed "dreams", each with a Browse
    /// count); their pages are served under "jiemeng/".
    /// </summary>
    public static class FolkApi
    {
        const int DreamPageSize = 10;

        public static void Register(StandInServer server)
        {
            server.Register("jc/GetIsBuyChengGu", GetIsBuyChengGu);
            server.Register("jc/UserBuyChengGu", r => Refuse(r, "Uid"));
            server.Register("jc/GetHaoMaCeSuanData", GetHaoMaCeSuanData);
            server.Register("jc/UserBuyHaoMaCeSuan", r => Refuse(r, "Uid"));
            server.Register("jc/GetHotJieMeng", GetHotJieMeng);
            server.Register("jc/SearchJieMeng", r => DreamPage(r, d => Has(d, "JMMC", r, "Keyword") || Has(d, "Text", r, "Keyword")));
            server.Register("jc/GetSonClassify", r => DreamPage(r, d => (string)d["Class"] == Param(r, "Class")));
            server.Register("jc/Browse", Browse);
            server.Register("qm/GetQiMing", GetQiMing);
            server.Register("qm/BuyQiMing", BuyQiMing);

            var dreams = server.Store.Table("dreams");
            dreams.AddRange((server.Store.Seed["dreams"] as JArray ?? new JArray()).Select(d => (JObject)d.DeepClone()));
            string pages = (string)server.Store.Seed["dreamPageUrl"];
            foreach (var d in dreams)
            {
                d["WYLJ"] = pages + d["ID"] + ".html";
            }
            server.RegisterFile("jiemeng/", path =>
            {
                var dream = dreams.FirstOrDefault(d => "jiemeng/" + d["ID"] + ".html" == path);
                return dream == null ? null : Encoding.UTF8.GetBytes("<html><body><h1>" + dream["JMMC"] + "</h1><p>" + dream["Text"] + "</p></body></html>");
            });
        }

        static string Param(ApiRequest r, string key)
        {
            return r.Params.TryGetValue(key, out var v) ? v : "";
        }

        /// <summary>The account of the user named by the key, or null.</summary>
        static JObject User(ApiRequest r, string key)
        {
            return r.Store.Account(MasterApi.Int(r, key));
        }

        /// <summary>A yuanbao purchase: always refused.</summary>
        static ApiReply Refuse(ApiRequest r, string userKey)
        {
            return User(r, userKey) == null ? UserApi.NoUser() : ApiReply.Fail(2, "暂不支持元宝购买，请开通会员");
        }

        /// <summary>
        /// ChengGuWebResult {BZSJ: the four pillars, NLSJ: the lunar date} of the solar birth time,
        /// for paid users; code 1 asks for payment.
        /// </summary>
        static ApiReply GetIsBuyChengGu(ApiRequest r)
        {
            JObject user = User(r, "Uid");
            if (user == null)
            {
                return UserApi.NoUser();
            }
            ChineseDateTime gz;
            GongNongLiZhuanHuan nl;
            try
            {
                var birth = new DateTime(MasterApi.Int(r, "year"), MasterApi.Int(r, "month"), MasterApi.Int(r, "day"), MasterApi.Int(r, "hour"), MasterApi.Int(r, "minute"), 0);
                nl = new GongNongLiZhuanHuan(birth);
                gz = new ChineseDateTime(birth);
            }
            catch (Exception e) when (e is ArgumentException || e is ChineseCalendarException)
            {
                return ApiReply.Fail(2, "请选择正确的出生时间");
            }
            if (!r.Store.IsPaid((int)user["UserId"]))
            {
                return ApiReply.Fail(1, "称骨算命为付费项目，购买后即可查看详细解读");
            }
            string month = gz.ToChineseString("M");
            return ApiReply.Ok(new JObject
            {
                ["BZSJ"] = new JObject { ["NGZ"] = gz.GetEraYear(), ["YGZ"] = gz.GetEraMonth(), ["RGZ"] = gz.GetEraDay(), ["SGZ"] = gz.GetEraHour() },
                ["NLSJ"] = new JObject
                {
                    ["NLN"] = nl.ChineseYear.ToString(CultureInfo.InvariantCulture),
                    ["NLY"] = month.TrimStart('闰').TrimEnd('月'),
                    ["NLR"] = gz.ToChineseString("d"),
                    ["NLS"] = gz.GetEraHour().Substring(1),
                    ["RYZT"] = nl.IsChineseLeapMonth
                }
            });
        }

        /// <summary>
        /// The 81-number index of a number, for paid users: its last four digits divided by 80, the
        /// remainder (80 for none).
        /// </summary>
        static ApiReply GetHaoMaCeSuanData(ApiRequest r)
        {
            JObject user = User(r, "Uid");
            if (user == null)
            {
                return UserApi.NoUser();
            }
            string digits = new string(Param(r, "Number").Where(char.IsAsciiDigit).ToArray());
            if (digits.Length == 0)
            {
                return ApiReply.Fail(2, "请输入正确的号码");
            }
            if (!r.Store.IsPaid((int)user["UserId"]))
            {
                return ApiReply.Fail(1, "号码测算为付费项目，购买后即可查看详细解读");
            }
            int index = int.Parse(digits.Substring(Math.Max(0, digits.Length - 4)), CultureInfo.InvariantCulture) % 80;
            return ApiReply.Ok((index == 0 ? 80 : index).ToString(CultureInfo.InvariantCulture));
        }

        static JObject Entry(JObject d)
        {
            return new JObject { ["ID"] = d["ID"], ["JMMC"] = d["JMMC"], ["WYLJ"] = d["WYLJ"] };
        }

        /// <summary>The most browsed dreams, ten of them.</summary>
        static ApiReply GetHotJieMeng(ApiRequest r)
        {
            var hot = r.Store.Table("dreams").OrderByDescending(d => (int?)d["Browse"] ?? 0).ThenBy(d => (int)d["ID"]).Take(10);
            return ApiReply.Ok(new JArray(hot.Select(Entry)));
        }

        static bool Has(JObject d, string field, ApiRequest r, string key)
        {
            string word = Param(r, key);
            return word.Length > 0 && ((string)d[field] ?? "").Contains(word);
        }

        /// <summary>One page (Page, from 1) of the matching dreams; the ReturnCode is the page count, as the list page reads it.</summary>
        static ApiReply DreamPage(ApiRequest r, Func<JObject, bool> match)
        {
            var found = r.Store.Table("dreams").Where(match).ToList();
            int pages = (found.Count + DreamPageSize - 1) / DreamPageSize;
            var page = found.Skip((Math.Max(1, MasterApi.Int(r, "Page")) - 1) * DreamPageSize).Take(DreamPageSize);
            return new ApiReply(pages, "成功", new JArray(page.Select(Entry)));
        }

        /// <summary>Counts a reading of a dream; the count orders the hot list.</summary>
        static ApiReply Browse(ApiRequest r)
        {
            var dream = r.Store.Table("dreams").FirstOrDefault(d => (int)d["ID"] == MasterApi.Int(r, "ID"));
            if (dream == null)
            {
                return ApiReply.Fail(2, "词条不存在");
            }
            dream["Browse"] = ((int?)dream["Browse"] ?? 0) + 1;
            return ApiReply.Ok(dream["Browse"].ToString());
        }

        /// <summary>The next naming page: open to paid users; otherwise code 1 with the offer as ReturnData, which the page shows.</summary>
        static ApiReply GetQiMing(ApiRequest r)
        {
            JObject user = User(r, "UId");
            if (user == null)
            {
                return UserApi.NoUser();
            }
            if (!r.Store.IsPaid((int)user["UserId"]))
            {
                return new ApiReply(1, "需要付费", "免费名字已看完，解锁本姓氏全部名字后可继续查看");
            }
            return ApiReply.Ok("");
        }

        /// <summary>Buying the naming pages: by balance (zfType 1) refused, by cash (2) a payment page (code -1, PayBean).</summary>
        static ApiReply BuyQiMing(ApiRequest r)
        {
            if (User(r, "UId") == null)
            {
                return UserApi.NoUser();
            }
            if (Param(r, "zfType") != "2")
            {
                return ApiReply.Fail(2, "暂不支持余额购买，请选择现金支付");
            }
            string url = r.Store.Seed["payPageUrl"] + "qiming?Id=" + MasterApi.Int(r, "Id") + "&UId=" + MasterApi.Int(r, "UId") + "&Equipment=" + MasterApi.Int(r, "Equipment");
            return new ApiReply(-1, "请完成支付", new JObject { ["url"] = url });
        }
    }
}
