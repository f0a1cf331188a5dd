// Stand-in of the app's servers: the wallet (元宝, balance, commission withdrawal, membership, sharer grades) and its payment pages, which are never paid.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    /// <summary>
    /// A purchase is an unpaid order in "payorders" {OrderNo, UserId, Kind, ItemId, Money, CreateTime}
    /// and answers ReturnCode -1 with its payment page pay/{OrderNo}; nothing is paid there, and
    /// paying with the balance is refused. Histories: "integral" (元宝), "balance" {UserId,
    /// Commission, IsAdd, Remarks, CreateTime}, "limitedmoney" {UserId, Title, AllMoney, RemainMoney,
    /// CreateTime, ExpireTime} (amounts not yet withdrawable), "takes" {UserId, Money, T, Status,
    /// HandleTime} (withdrawals, Status 0 asked for, 3 settled).
    /// </summary>
    public static class WalletApi
    {
        const int PageSize = 10;

        public static void Register(StandInServer server)
        {
            server.Register("GetIntegralDetailed", GetIntegralDetailed);
            server.Register("GetYuanBaoList", r => ApiReply.Ok(new JArray(Items(r, "Yuanbao").Select(i => new JObject
            {
                ["Id"] = i["Id"], ["Title"] = i["Title"], ["Number"] = i["Yuanbao"], ["Price"] = i["Price"],
                ["Remarks"] = "到账" + i["Yuanbao"] + "元宝", ["Icon"] = "",
            }))));
            server.Register("GetVipList", r => ApiReply.Ok(new JArray(Items(r, "Vip").Select(i => new JObject
            {
                ["Id"] = i["Id"], ["Title"] = i["Title"], ["Price"] = i["Price"],
            }))));
            server.Register("tg/GetSpreadGrade", r => ApiReply.Ok(r.Store.Seed["spreadGrades"]));
            server.Register("BuyYuanBao", r => BuyItem(r, server.BaseUrl, "Yuanbao"));
            server.Register("BuyVip", r => BuyItem(r, server.BaseUrl, "Vip"));
            server.Register("RechargeMoney", r => RechargeMoney(r, server.BaseUrl));
            server.Register("tg/SpreadGradeRenew", r => SpreadGradeRenew(r, server.BaseUrl));
            server.Register("GetMyBalanceInfo", GetMyBalanceInfo);
            server.Register("GetMyNoBalanceInfo", r => Rows(r, "limitedmoney", "CreateTime", "Title", "AllMoney", "RemainMoney", "CreateTime", "ExpireTime"));
            server.Register("tg/GetCommissionTakeRecord", r => Rows(r, "takes", "HandleTime", "Status", "Money", "HandleTime"));
            server.Register("tg/CommissionTake", CommissionTake);
            server.RegisterFile("pay/", path =>
            {
                JObject order = server.Store.Table("payorders").FirstOrDefault(o => "pay/" + o["OrderNo"] == path);
                return order == null ? null : System.Text.Encoding.UTF8.GetBytes("<html><body><h1>订单 " + order["OrderNo"] + "</h1><p>应付 ￥" + order["Money"] + "，等待支付</p></body></html>");
            });
        }

        /// <summary>The seed's shop items that carry the field (Yuanbao or Vip).</summary>
        static JObject[] Items(ApiRequest request, string field)
        {
            return ((JArray)request.Store.Seed["shopItems"]).OfType<JObject>().Where(i => i[field] != null).ToArray();
        }

        /// <summary>The user's rows of a table, newest first, with the named fields.</summary>
        static ApiReply Rows(ApiRequest request, string table, string time, params string[] fields)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return UserApi.NoUser();
            }
            return ApiReply.Ok(new JArray(request.Store.Table(table).Where(r => (int)r["UserId"] == (int)a["UserId"])
                .OrderByDescending(r => (string)r[time]).Select(r => new JObject(fields.Select(f => new JProperty(f, r[f]))))));
        }

        /// <summary>List&lt;YuanBaoMingXiBean&gt;: the user's 元宝 in and out.</summary>
        static ApiReply GetIntegralDetailed(ApiRequest request)
        {
            return Rows(request, "integral", "CreateTime", "Remarks", "CreateTime", "IsAdd", "Integral");
        }

        /// <summary>List&lt;CommissionDetailed&gt;, a page of ten; ReturnCode is the number of pages, as the page reads it.</summary>
        static ApiReply GetMyBalanceInfo(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return UserApi.NoUser();
            }
            var rows = request.Store.Table("balance").Where(r => (int)r["UserId"] == (int)a["UserId"]).OrderByDescending(r => (string)r["CreateTime"]).ToList();
            int page;
            int.TryParse(AccountApi.Param(request, "Page"), out page);
            var shown = rows.Skip((Math.Max(page, 1) - 1) * PageSize).Take(PageSize).Select(r => new JObject
            {
                ["Remarks"] = r["Remarks"], ["CreateTime"] = r["CreateTime"], ["IsAdd"] = UserApi.Flag(r["IsAdd"]), ["Commission"] = UserApi.Num(r, "Commission"),
            });
            return new ApiReply((rows.Count + PageSize - 1) / PageSize, "成功", new JArray(shown));
        }

        /// <summary>An unpaid order of the user, answered with its payment page (ReturnCode -1, PayBean).</summary>
        static ApiReply Order(ApiRequest request, string baseUrl, JObject account, string kind, int itemId, decimal money)
        {
            string orderNo = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + (request.Store.Table("payorders").Count + 1).ToString("D4");
            request.Store.Table("payorders").Add(new JObject
            {
                ["OrderNo"] = orderNo, ["UserId"] = account["UserId"], ["Kind"] = kind, ["ItemId"] = itemId, ["Money"] = money,
                ["CreateTime"] = DateTime.Now.ToString(UserApi.TimeFormat, CultureInfo.InvariantCulture),
            });
            return new ApiReply(-1, "请完成支付", new JObject { ["url"] = baseUrl + "pay/" + orderNo });
        }

        /// <summary>
        /// A 元宝 package or a membership: Equipment 0 (pay with the balance) is refused, 1 and 2 get
        /// a payment page.
        /// </summary>
        static ApiReply BuyItem(ApiRequest request, string baseUrl, string field)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return UserApi.NoUser();
            }
            JObject item = Items(request, field).FirstOrDefault(i => i["Id"].ToString() == AccountApi.Param(request, "Id"));
            if (item == null)
            {
                return ApiReply.Fail(1, "套餐不存在");
            }
            if (AccountApi.Param(request, "Equipment") == "0")
            {
                return ApiReply.Fail(1, "余额支付未开通，请选择现金支付");
            }
            return Order(request, baseUrl, a, field, (int)item["Id"], (decimal)item["Price"]);
        }

        /// <summary>A balance top-up of 10, 50, 100, 300, 500 or 1000 yuan gets a payment page.</summary>
        static ApiReply RechargeMoney(ApiRequest request, string baseUrl)
        {
            JObject a = UserApi.Account(request);
            decimal money;
            if (a == null)
            {
                return UserApi.NoUser();
            }
            if (!decimal.TryParse(AccountApi.Param(request, "Money"), NumberStyles.Number, CultureInfo.InvariantCulture, out money) || !new[] { 10m, 50m, 100m, 300m, 500m, 1000m }.Contains(money))
            {
                return ApiReply.Fail(1, "充值金额不正确");
            }
            return Order(request, baseUrl, a, "Recharge", 0, money);
        }

        /// <summary>
        /// A sharer grade: a higher one (or the first) costs its FirstPrice, less the value of the
        /// days left of the current one; the same grade is renewed for its SecondPrice within 30 days
        /// of its end; a lower one, or a renewal before then, is refused with code 2.
        /// </summary>
        static ApiReply SpreadGradeRenew(ApiRequest request, string baseUrl)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return UserApi.NoUser();
            }
            var grades = ((JArray)request.Store.Seed["spreadGrades"]).OfType<JObject>().ToList();
            JObject wanted = grades.FirstOrDefault(g => g["Id"].ToString() == AccountApi.Param(request, "Id"));
            if (wanted == null)
            {
                return ApiReply.Fail(1, "等级不存在");
            }
            int current = (int?)a["Grade"] ?? 0;
            DateTime end = DateTime.Parse((string)UserApi.Money(a)["ExpireTime"], CultureInfo.InvariantCulture);
            if ((int)wanted["Grade"] < current)
            {
                return ApiReply.Fail(2, "不能降低分享客等级");
            }
            if ((int)wanted["Grade"] == current)
            {
                return end.AddDays(-30) > DateTime.Now
                    ? ApiReply.Fail(2, "请您于" + end.AddDays(-30).ToString("yyyy/MM/dd HH:mm") + " 至 " + end.ToString("yyyy/MM/dd HH:mm") + " 期间续费")
                    : Order(request, baseUrl, a, "SpreadGrade", (int)wanted["Id"], (decimal)wanted["SecondPrice"]);
            }
            decimal left = 0m;
            JObject held = grades.FirstOrDefault(g => (int)g["Grade"] == current);
            if (held != null && end > DateTime.Now)
            {
                left = Math.Round((decimal)held["FirstPrice"] / 365 * ((end - DateTime.Now).Days + 1));
            }
            return Order(request, baseUrl, a, "SpreadGrade", (int)wanted["Id"], Math.Max(0m, (decimal)wanted["FirstPrice"] - left));
        }

        /// <summary>
        /// T=0: at least 100 and at most CanMoney of the balance is frozen until paid out; answers
        /// the new CanMoney. T=2: the team reward, 20000 a whole 500000 of team spend, is frozen and
        /// that spend used; answers code 2 with the spend left. Each is recorded in "takes".
        /// </summary>
        static ApiReply CommissionTake(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            decimal money;
            if (a == null)
            {
                return UserApi.NoUser();
            }
            if (!decimal.TryParse(AccountApi.Param(request, "Money"), NumberStyles.Number, CultureInfo.InvariantCulture, out money))
            {
                return ApiReply.Fail(1, "请输入金额");
            }
            bool team = AccountApi.Param(request, "T") == "2";
            if (team)
            {
                decimal blocks = Math.Floor(UserApi.Num(a, "TeamSpend") / 500000);
                if (blocks == 0 || money != blocks * 20000)
                {
                    return ApiReply.Fail(1, "当前没有可提现的团队奖励");
                }
                a["TeamSpend"] = UserApi.Num(a, "TeamSpend") - blocks * 500000;
                a["FrozenTeamMoney"] = UserApi.Num(a, "FrozenTeamMoney") + money;
            }
            else
            {
                if (money < 100)
                {
                    return ApiReply.Fail(1, "每次提现不可小于100");
                }
                if (money > (decimal)UserApi.Money(a)["CanMoney"])
                {
                    return ApiReply.Fail(1, "您的余额不足，不可提现");
                }
                a["FrozenMoney"] = UserApi.Num(a, "FrozenMoney") + money;
            }
            request.Store.Table("takes").Add(new JObject
            {
                ["UserId"] = a["UserId"], ["Money"] = money, ["T"] = team ? 2 : 0, ["Status"] = 0,
                ["HandleTime"] = DateTime.Now.ToString(UserApi.TimeFormat, CultureInfo.InvariantCulture),
            });
            return team
                ? new ApiReply(2, "团队奖励提现已申请", UserApi.Num(a, "TeamSpend").ToString(CultureInfo.InvariantCulture))
                : new ApiReply(0, "提现已申请，请等待审核", ((decimal)UserApi.Money(a)["CanMoney"]).ToString(CultureInfo.InvariantCulture));
        }
    }
}
