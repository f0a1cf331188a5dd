// Stand-in of the app's servers: the account actions of the main page (profile, sign-in, wallet, referral).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    /// <summary>
    /// Accounts are rows of the table "accounts" (seed "users"); sign-ins go to "integral"
    /// {UserId, Integral, IsAdd, Remarks, CreateTime, Kind}; commission income is read from "balance"
    /// {UserId, Commission, IsAdd, Remarks, CreateTime}. An unknown user gets 998 (log in again).
    /// </summary>
    public static class UserApi
    {
        public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public static void Register(StandInServer server)
        {
            server.Register("GetUserInfo", GetUserInfo);
            server.Register("UserSign", UserSign);
            server.Register("GetMyMoney", GetMyMoney);
            server.Register("tg/GetSpreadInfo", GetSpreadInfo);
        }

        /// <summary>The account of the request's UId, or null.</summary>
        public static JObject Account(ApiRequest request)
        {
            int id;
            return request.Params.TryGetValue("UId", out var text) && int.TryParse(text, out id) ? request.Store.Account(id) : null;
        }

        public static ApiReply NoUser()
        {
            return ApiReply.Fail(998, "用户不存在，请重新登录");
        }

        /// <summary>UserInfoBean: the profile, balances, flags, and whether the user signed in today.</summary>
        static ApiReply GetUserInfo(ApiRequest request)
        {
            JObject a = Account(request);
            if (a == null)
            {
                return NoUser();
            }
            int id = (int)a["UserId"];
            List<JObject> team = Team(request.Store, id, false);
            return ApiReply.Ok(new JObject
            {
                ["UserId"] = id,
                ["NickName"] = a["NickName"],
                ["Telephone"] = a["Telephone"],
                ["HeadIcon"] = a["HeadIcon"],
                ["Gender"] = (int?)a["Gender"] ?? 0,
                ["Yuanbao"] = (int?)a["Yuanbao"] ?? 0,
                ["Commission"] = Num(a, "Commission"),
                ["MemberNumber1"] = team.Count,
                ["MemberNumber2"] = team.Count(m => ((int?)m["Grade"] ?? 0) > 0),
                ["IsVip"] = Flag(a["IsVip"]) || request.Store.IsPaid(id),
                ["IsSign"] = SignedOn(request.Store, id, DateTime.Now.Date),
                ["IsMaster"] = (int?)a["IsMaster"] ?? 0,
                ["Grade"] = (int?)a["Grade"] ?? 0,
                ["MasterId"] = (int?)a["MasterId"] ?? 0,
                ["IsBindQQ"] = Flag(a["IsBindQQ"]),
                ["IsBindWx"] = Flag(a["IsBindWx"]),
                ["IsOrderTakingHd"] = Flag(a["IsOrderTakingHd"]),
                ["IsOrderTakingJs"] = Flag(a["IsOrderTakingJs"]),
            });
        }

        /// <summary>
        /// The day's first sign-in adds 5 元宝 plus one per consecutive day before it (at most 5) to
        /// Yuanbao, records an "integral" row and answers the amount; a second one is refused.
        /// </summary>
        static ApiReply UserSign(ApiRequest request)
        {
            JObject a = Account(request);
            if (a == null)
            {
                return NoUser();
            }
            int id = (int)a["UserId"];
            DateTime now = DateTime.Now;
            if (SignedOn(request.Store, id, now.Date))
            {
                return ApiReply.Fail(1, "今日已签到");
            }
            int streak = 0;
            while (streak < 5 && SignedOn(request.Store, id, now.Date.AddDays(-streak - 1)))
            {
                streak++;
            }
            int reward = 5 + streak;
            a["Yuanbao"] = ((int?)a["Yuanbao"] ?? 0) + reward;
            request.Store.Table("integral").Add(new JObject
            {
                ["UserId"] = id,
                ["Integral"] = reward,
                ["IsAdd"] = true,
                ["Remarks"] = "每日签到",
                ["CreateTime"] = now.ToString(TimeFormat, CultureInfo.InvariantCulture),
                ["Kind"] = "sign",
            });
            return ApiReply.Ok(reward.ToString());
        }

        /// <summary>UserMyMoney: the account's balances and sharer grade.</summary>
        static ApiReply GetMyMoney(ApiRequest request)
        {
            JObject a = Account(request);
            return a == null ? NoUser() : ApiReply.Ok(Money(a));
        }

        /// <summary>
        /// UserMyMoney plus the invite code, the counts of referred users (direct and whole team,
        /// all and sharers only) and today's and yesterday's commission income.
        /// </summary>
        static ApiReply GetSpreadInfo(ApiRequest request)
        {
            JObject a = Account(request);
            if (a == null)
            {
                return NoUser();
            }
            int id = (int)a["UserId"];
            List<JObject> direct = Team(request.Store, id, false);
            List<JObject> all = Team(request.Store, id, true);
            JObject info = Money(a);
            info["InviteCode"] = (string)a["InviteCode"] ?? id.ToString();
            info["MyRegisterCount"] = direct.Count;
            info["MySpreadCount"] = direct.Count(m => ((int?)m["Grade"] ?? 0) > 0);
            info["AllSpreadCount"] = all.Count(m => ((int?)m["Grade"] ?? 0) > 0);
            info["AllMembersCount"] = all.Count;
            info["TodayProfit"] = Income(request.Store, id, DateTime.Now.Date);
            info["YesterdayProfit"] = Income(request.Store, id, DateTime.Now.Date.AddDays(-1));
            return ApiReply.Ok(info);
        }

        /// <summary>
        /// AllMoney is Commission; CanNotMoney (top-ups) cannot be withdrawn, FrozenMoney waits to be
        /// paid out (a withdrawal asked for), the rest (CanMoney) can be withdrawn.
        /// ExpireTime is the sharer grade's end, the registration time when there is none.
        /// </summary>
        public static JObject Money(JObject a)
        {
            decimal all = Num(a, "Commission");
            decimal canNot = Num(a, "CanNotMoney");
            return new JObject
            {
                ["AllMoney"] = all,
                ["CanMoney"] = Math.Max(0m, all - canNot - Num(a, "FrozenMoney")),
                ["CanNotMoney"] = canNot,
                ["FrozenMoney"] = Num(a, "FrozenMoney"),
                ["LimitMoney"] = Num(a, "LimitMoney"),
                ["TeamReward"] = Num(a, "TeamReward"),
                ["TeamSpend"] = Num(a, "TeamSpend"),
                ["TotalTackMoney"] = Num(a, "TotalTackMoney"),
                ["FrozenTeamMoney"] = Num(a, "FrozenTeamMoney"),
                ["Grade"] = (int?)a["Grade"] ?? 0,
                ["ExpireTime"] = (string)a["GradeExpireTime"] ?? (string)a["RegisterDate"] ?? DateTime.Now.ToString(TimeFormat, CultureInfo.InvariantCulture),
                ["IsFirstGrade"] = Flag(a["IsFirstGrade"]),
            };
        }

        /// <summary>The accounts whose FatherId is the user (whole=false) or in the user's tree.</summary>
        static List<JObject> Team(Store store, int userId, bool whole)
        {
            var result = new List<JObject>();
            var seen = new HashSet<int> { userId };
            var fathers = new Queue<int>();
            fathers.Enqueue(userId);
            while (fathers.Count > 0)
            {
                int father = fathers.Dequeue();
                foreach (JObject m in store.Table("accounts").Where(m => (int?)m["FatherId"] == father))
                {
                    if (seen.Add((int)m["UserId"]))
                    {
                        result.Add(m);
                        if (whole)
                        {
                            fathers.Enqueue((int)m["UserId"]);
                        }
                    }
                }
            }
            return result;
        }

        static bool SignedOn(Store store, int userId, DateTime day)
        {
            return store.Table("integral").Any(r => (int)r["UserId"] == userId && (string)r["Kind"] == "sign" && OnDay(r, day));
        }

        static decimal Income(Store store, int userId, DateTime day)
        {
            return store.Table("balance").Where(r => (int)r["UserId"] == userId && Flag(r["IsAdd"]) && OnDay(r, day)).Sum(r => Num(r, "Commission"));
        }

        static bool OnDay(JObject row, DateTime day)
        {
            DateTime time;
            return DateTime.TryParse((string)row["CreateTime"], CultureInfo.InvariantCulture, DateTimeStyles.None, out time) && time.Date == day;
        }

        public static decimal Num(JObject row, string key)
        {
            return (decimal?)row[key] ?? 0m;
        }

        /// <summary>A flag stored as true/false or 1/0.</summary>
        public static bool Flag(JToken value)
        {
            return value != null && value.Type != JTokenType.Null && (bool)value;
        }
    }
}
