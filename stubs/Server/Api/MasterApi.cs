// Stand-in of the app's servers: the masters' (问大师) actions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    /// <summary>
    /// Masters and question types come from the seed; prices start from the seed's "priceLists" in
    /// the table "prices" {Id, MasterId, QTypeId, ZxPrice, HdPrice}. Kept: "follows" {Id, UserId,
    /// MasterId}, "orders" (the order's fields and IsPay), "applications"; a profile's comments are
    /// read from "comments" (LC_V_Master_Comment with MasterId), which the rating keeps. Every
    /// payment answers unpaid (-1 with a pay page that never reports success; balances are
    /// refused) unless a test marked the user paid.
    /// </summary>
    public static class MasterApi
    {
        const int PageSize = 10;

        public static void Register(StandInServer server)
        {
            server.Store.Table("prices").AddRange(((JArray)server.Store.Seed["priceLists"]).Select(p => (JObject)p.DeepClone()));
            server.Register("ds/GetQuestionTypes", GetQuestionTypes);
            server.Register("ds/SelectMaster", SelectMaster);
            server.Register("ds/GetMasterFollow", GetMasterFollow);
            server.Register("ds/GetMasterDetail", GetMasterDetail);
            server.Register("ds/FollowMaster", FollowMaster);
            server.Register("ds/Reward", Reward);
            server.Register("ds/BuyImmediate", BuyImmediate);
            server.Register("ds/BuyImmediatePay", r => PayOrder(r, Str(r, "OrderNumber"), Int(r, "DeviceType") == 0));
            server.Register("ds/PayOrders", r => PayOrder(r, Str(r, "OId"), false));
            server.Register("ds/ImmediateWrite", ImmediateWrite);
            server.Register("ds/GetOrders", GetOrders);
            server.Register("ds/GetHotQuestions", GetHotQuestions);
            server.Register("ds/GetQuestions", GetQuestions);
            server.Register("ds/BuyInteract", BuyInteract);
            server.Register("ds/MasterStatement", MasterStatement);
            server.Register("ds/MasterApply", MasterApply);
            server.Register("ds/GetMasterOrders", GetMasterOrders);
            server.Register("ds/MasterEditOrderTaking", MasterEditOrderTaking);
            server.Register("ds/MasterSetPriceList", MasterSetPriceList);
            server.Register("ds/MasterAddPrice", MasterAddPrice);
            server.Register("ds/MasterEditPrice", MasterEditPrice);
            server.Register("ds/MasterDeletePrice", MasterDeletePrice);
        }

        /// <summary>
        /// List&lt;LC_T_Master_QuestionType&gt;{Id, Name, Icon, Intro, QBigId} from the seed's
        /// "questionTypes": tid=1 the hot ones (IsHot), tid=0 or none all of them; other tids fail.
        /// </summary>
        static ApiReply GetQuestionTypes(ApiRequest request)
        {
            string tid;
            request.Params.TryGetValue("tid", out tid);
            if (!string.IsNullOrEmpty(tid) && tid != "0" && tid != "1")
            {
                return ApiReply.Fail(1, "问题分类不存在");
            }
            bool hot = tid == "1";
            var types = new JArray(Seed(request, "questionTypes")
                .Where(t => !hot || UserApi.Flag(t["IsHot"]))
                .OrderBy(t => (int)t["Id"])
                .Select(t => new JObject
                {
                    ["Id"] = t["Id"],
                    ["Name"] = t["Name"],
                    ["Icon"] = t["Icon"],
                    ["Intro"] = t["Intro"],
                    ["QBigId"] = t["QBigId"],
                }));
            return ApiReply.Ok(types);
        }

        /// <summary>A page of LC_V_Master_QTypePrice of the masters pricing QTypeId; ReturnCode is the page count.</summary>
        static ApiReply SelectMaster(ApiRequest r)
        {
            var rows = Prices(r.Store).Where(p => (int)p["QTypeId"] == Int(r, "QTypeId")).OrderBy(p => (int)p["MasterId"])
                .Select(p => QTypePrice(r.Store, Master(r, (int)p["MasterId"]), p)).ToList();
            return Page(rows, Math.Max(1, Int(r, "Page")));
        }

        /// <summary>The masters the user follows, as LC_V_Master_QTypePrice.</summary>
        static ApiReply GetMasterFollow(ApiRequest r)
        {
            int uid = Int(r, "UId");
            return ApiReply.Ok(new JArray(r.Store.Table("follows").Where(f => (int)f["UserId"] == uid)
                .Select(f => QTypePrice(r.Store, Master(r, (int)f["MasterId"]), null))));
        }

        /// <summary>DaShiDetailModel: the profile, the user's follow, the latest comments and the prices.</summary>
        static ApiReply GetMasterDetail(ApiRequest r)
        {
            JObject m = Master(r, Int(r, "MId"));
            if (m == null)
            {
                return ApiReply.Fail(1, "老师不存在");
            }
            int mid = (int)m["MasterId"];
            JObject follow = r.Store.Table("follows").FirstOrDefault(f => (int)f["UserId"] == Int(r, "UId") && (int)f["MasterId"] == mid);
            JObject detail = QTypePrice(r.Store, m, null);
            detail["MasterPhoto"] = m["MasterIcon"];
            detail["MasterIntro"] = m["Intro"];
            detail["CreateTime"] = m["CreateTime"];
            detail["WorkYear"] = m["WorkYear"];
            detail["FollowId"] = follow == null ? 0 : (int)follow["Id"];
            var comments = r.Store.Table("comments").Where(c => (int?)c["MasterId"] == mid).ToList();
            detail["CommentNumber"] = comments.Count;
            detail["ScoreQuality"] = detail["ScoreAttitude"] = detail["ScoreReply"] = m["Score"];
            detail["lC_V_Master_Comments"] = new JArray(comments.AsEnumerable().Reverse().Take(3));
            detail["lC_V_Master_Prices"] = new JArray(Prices(r.Store).Where(p => (int)p["MasterId"] == mid).Select(p => Price(r, p, (int)p["Id"], mid)));
            return ApiReply.Ok(detail);
        }

        /// <summary>FollowId 0 follows (ReturnData: the new FollowId), another unfollows (ReturnData 0).</summary>
        static ApiReply FollowMaster(ApiRequest r)
        {
            if (UserApi.Account(r) == null || Master(r, Int(r, "MId")) == null)
            {
                return ApiReply.Fail(1, "关注失败");
            }
            var follows = r.Store.Table("follows");
            if (Int(r, "FollowId") > 0)
            {
                follows.RemoveAll(f => (int)f["Id"] == Int(r, "FollowId") && (int)f["UserId"] == Int(r, "UId"));
                return new ApiReply(0, "已取消关注", "0");
            }
            int id = follows.Select(f => (int)f["Id"]).DefaultIfEmpty(0).Max() + 1;
            follows.Add(new JObject { ["Id"] = id, ["UserId"] = Int(r, "UId"), ["MasterId"] = Int(r, "MId") });
            return new ApiReply(0, "关注成功", id.ToString());
        }

        /// <summary>打赏: at least 10, paid on the pay page.</summary>
        static ApiReply Reward(ApiRequest r)
        {
            if (UserApi.Account(r) == null || r.Store.Account(Int(r, "MUId")) == null || Int(r, "Money") < 10)
            {
                return ApiReply.Fail(1, "打赏失败");
            }
            return r.Store.IsPaid(Int(r, "UId")) ? new ApiReply(0, "打赏成功", null) : PayPage("reward/" + Int(r, "MUId"));
        }

        /// <summary>即时咨询: a new unpaid order of a price, as MasterOrder.</summary>
        static ApiReply BuyImmediate(ApiRequest r)
        {
            JObject price = Prices(r.Store).FirstOrDefault(p => (int)p["Id"] == Int(r, "PriceId"));
            JObject account = UserApi.Account(r);
            if (price == null || account == null)
            {
                return ApiReply.Fail(1, "请选择测算项目");
            }
            JObject m = Master(r, (int)price["MasterId"]);
            if ((int)m["MasterUserId"] == (int)account["UserId"])
            {
                return ApiReply.Fail(1, "不可给自己下订单！");
            }
            if (UserApi.Flag(r.Store.Account((int)m["MasterUserId"])?["IsOrderTakingJs"]))
            {
                return ApiReply.Fail(1, m["MasterName"] + "今日订单已满");
            }
            JObject order = NewOrder(r, 2, price, false);
            return ApiReply.Ok(OrderView(r, order, false));
        }

        /// <summary>Pays one of the user's unpaid orders; a balance is refused.</summary>
        static ApiReply PayOrder(ApiRequest r, string number, bool balance)
        {
            JObject order = r.Store.Table("orders").FirstOrDefault(o => (string)o["OrderNumber"] == number && (int)o["UserId"] == Int(r, "UId"));
            if (order == null || UserApi.Flag(order["IsPay"]))
            {
                return ApiReply.Fail(1, "订单不存在或已支付");
            }
            return Pay(r, new List<JObject> { order }, balance);
        }

        /// <summary>即时咨询: the client's details of a paid order; ReturnData is the order number.</summary>
        static ApiReply ImmediateWrite(ApiRequest r)
        {
            JObject order = r.Store.Table("orders").FirstOrDefault(o => (string)o["OrderNumber"] == Str(r, "Onum") && (int)o["UserId"] == Int(r, "UId"));
            if (order == null || !UserApi.Flag(order["IsPay"]))
            {
                return ApiReply.Fail(1, "订单未支付");
            }
            if (UserApi.Flag(order["IsDataIntact"]))
            {
                return ApiReply.Fail(1, "资料已填写");
            }
            foreach (string key in new[] { "Qname", "Qsex", "Qbirthdate", "Qaddress", "Question" })
            {
                order[key] = Str(r, key);
            }
            order["IsDataIntact"] = true;
            return new ApiReply(0, "提交成功", (string)order["OrderNumber"]);
        }

        /// <summary>The user's orders of OTypeId: {UnpaidOrders: [MasterOrder], Orders: [LC_T_Master_Order]}.</summary>
        static ApiReply GetOrders(ApiRequest r)
        {
            var orders = r.Store.Table("orders").Where(o => (int)o["UserId"] == Int(r, "UId") && (int)o["OrderType"] == Int(r, "OTypeId")).Reverse().ToList();
            return ApiReply.Ok(new JObject
            {
                ["UnpaidOrders"] = new JArray(orders.Where(o => !UserApi.Flag(o["IsPay"])).Select(o => OrderView(r, o, false))),
                ["Orders"] = new JArray(orders.Where(o => UserApi.Flag(o["IsPay"])).Select(o => OrderView(r, o, true))),
            });
        }

        /// <summary>A page (2 a page) of the hot LC_T_Master_Question; ReturnCode is the page count.</summary>
        static ApiReply GetHotQuestions(ApiRequest r)
        {
            var hot = Seed(r, "masterQuestions").Where(q => UserApi.Flag(q["IsHot"])).Select(Question).ToList();
            int pages = (hot.Count + 1) / 2;
            return new ApiReply(pages, "成功", new JArray(hot.Skip((Math.Max(1, Int(r, "Page")) - 1) * 2).Take(2)));
        }

        /// <summary>The LC_T_Master_Question of a category (QTypeId 1 婚恋, 2 事业, 3 生活).</summary>
        static ApiReply GetQuestions(ApiRequest r)
        {
            return ApiReply.Ok(new JArray(Seed(r, "masterQuestions").Where(q => (int)q["Category"] == Int(r, "QTypeId")).Select(Question)));
        }

        /// <summary>互动问答: one order a chosen master's price, with the client's details, paid at once.</summary>
        static ApiReply BuyInteract(ApiRequest r)
        {
            var prices = Str(r, "PriceIds").Split(',', StringSplitOptions.RemoveEmptyEntries)
                .Select(id => Prices(r.Store).FirstOrDefault(p => ((int)p["Id"]).ToString() == id)).ToList();
            if (UserApi.Account(r) == null || prices.Count == 0 || prices.Contains(null))
            {
                return ApiReply.Fail(1, "请选择老师！");
            }
            JObject full = prices.Select(p => Master(r, (int)p["MasterId"])).FirstOrDefault(m => UserApi.Flag(r.Store.Account((int)m["MasterUserId"])?["IsOrderTakingHd"]));
            if (full != null)
            {
                return ApiReply.Fail(1, full["MasterName"] + "今日订单已满");
            }
            if (Int(r, "PayWay") == 1 && !r.Store.IsPaid(Int(r, "UId")))
            {
                return ApiReply.Fail(1, "佣金余额不足");
            }
            JObject asked = Seed(r, "masterQuestions").FirstOrDefault(q => (int)q["Id"] == Int(r, "QId"));
            var orders = prices.Select(p =>
            {
                JObject order = NewOrder(r, 1, p, true);
                foreach (string key in new[] { "Qaddress", "Qbirthdate", "Qrandom", "Qsex" })
                {
                    order[key] = Str(r, key);
                }
                order["Question"] = asked == null ? Str(r, "Question") : (string)asked["Title"];
                return order;
            }).ToList();
            return Pay(r, orders, false);
        }

        /// <summary>结单: the client or the master ends a paid order.</summary>
        static ApiReply MasterStatement(ApiRequest r)
        {
            int uid = Int(r, "UId");
            JObject order = r.Store.Table("orders").FirstOrDefault(o => (string)o["OrderNumber"] == Str(r, "orderid"));
            if (order == null || !UserApi.Flag(order["IsPay"]) || ((int)order["UserId"] != uid && (int)order["MasterUserId"] != uid))
            {
                return ApiReply.Fail(1, "订单不存在");
            }
            order["IsEnd"] = order["IsStatement"] = true;
            return new ApiReply(0, "订单已结束", null);
        }

        /// <summary>老师入驻: the application is kept and the user is under review (IsMaster 1).</summary>
        static ApiReply MasterApply(ApiRequest r)
        {
            JObject account = UserApi.Account(r);
            if (account == null || ((int?)account["IsMaster"] ?? 0) != 0)
            {
                return ApiReply.Fail(1, "已提交过申请");
            }
            var application = new JObject { ["CreateTime"] = Now() };
            foreach (var pair in r.Params)
            {
                application[pair.Key] = pair.Value;
            }
            r.Store.Table("applications").Add(application);
            account["IsMaster"] = 1;
            return new ApiReply(0, "申请已提交，请等待审核", null);
        }

        /// <summary>A page of the master's paid orders, Zt 0 in progress, 1 ended; ReturnCode is the page count.</summary>
        static ApiReply GetMasterOrders(ApiRequest r)
        {
            var orders = r.Store.Table("orders").Where(o => (int)o["MasterId"] == Int(r, "MId") && UserApi.Flag(o["IsPay"])
                && UserApi.Flag(o["IsEnd"]) == (Int(r, "Zt") == 1)).Reverse().Select(o => OrderView(r, o, true)).ToList();
            return Page(orders, Math.Max(1, Int(r, "PageIndex")));
        }

        /// <summary>接单开关: switches whether the master's orders are full (IsOrderTakingJs and Hd).</summary>
        static ApiReply MasterEditOrderTaking(ApiRequest r)
        {
            JObject account = r.Store.Table("accounts").FirstOrDefault(a => Int(r, "MId") > 0 && (int?)a["MasterId"] == Int(r, "MId"));
            if (account == null)
            {
                return ApiReply.Fail(1, "老师不存在");
            }
            bool full = !UserApi.Flag(account["IsOrderTakingJs"]);
            account["IsOrderTakingJs"] = account["IsOrderTakingHd"] = full;
            return new ApiReply(0, full ? "已暂停接单" : "已开始接单", null);
        }

        /// <summary>Every question type as LC_V_Master_Price with Id = QTypeId; MasterId 0 where the master offers none.</summary>
        static ApiReply MasterSetPriceList(ApiRequest r)
        {
            int mid = Int(r, "MId");
            return ApiReply.Ok(new JArray(Seed(r, "questionTypes").Select(t =>
            {
                JObject p = MasterPrice(r, mid, (int)t["Id"]);
                return Price(r, p ?? new JObject { ["QTypeId"] = t["Id"], ["ZxPrice"] = 0, ["HdPrice"] = 0 }, (int)t["Id"], p == null ? 0 : mid);
            })));
        }

        static ApiReply MasterAddPrice(ApiRequest r)
        {
            int mid = Int(r, "MasterId"), type = Int(r, "QTypeId");
            if (Master(r, mid) == null || !Seed(r, "questionTypes").Any(t => (int)t["Id"] == type) || MasterPrice(r, mid, type) != null)
            {
                return ApiReply.Fail(1, "添加失败");
            }
            var prices = Prices(r.Store);
            prices.Add(new JObject
            {
                ["Id"] = prices.Max(p => (int)p["Id"]) + 1,
                ["MasterId"] = mid,
                ["QTypeId"] = type,
                ["ZxPrice"] = Int(r, "ZxPrice"),
                ["HdPrice"] = Int(r, "HdPrice"),
            });
            return new ApiReply(0, "添加成功", null);
        }

        /// <summary>ReturnData {ZxPrice, HdPrice}, the prices kept.</summary>
        static ApiReply MasterEditPrice(ApiRequest r)
        {
            JObject p = MasterPrice(r, Int(r, "MasterId"), Int(r, "QTypeId"));
            if (p == null)
            {
                return ApiReply.Fail(1, "修改失败");
            }
            p["ZxPrice"] = Int(r, "ZxPrice");
            p["HdPrice"] = Int(r, "HdPrice");
            return new ApiReply(0, "修改成功", new JObject { ["ZxPrice"] = p["ZxPrice"], ["HdPrice"] = p["HdPrice"] });
        }

        /// <summary>ReturnData: the QTypeId removed.</summary>
        static ApiReply MasterDeletePrice(ApiRequest r)
        {
            JObject p = MasterPrice(r, Int(r, "MasterId"), Int(r, "QTypeId"));
            if (p == null)
            {
                return ApiReply.Fail(1, "删除失败");
            }
            Prices(r.Store).Remove(p);
            return new ApiReply(0, "删除成功", Int(r, "QTypeId").ToString());
        }

        /// <summary>A test's paid user pays at once (ReturnCode 0); a balance is refused; else -1 and the pay page.</summary>
        static ApiReply Pay(ApiRequest r, List<JObject> orders, bool balance)
        {
            if (r.Store.IsPaid(Int(r, "UId")))
            {
                orders.ForEach(o => o["IsPay"] = true);
                return new ApiReply(0, "支付成功", null);
            }
            return balance ? ApiReply.Fail(1, "佣金余额不足") : PayPage("order/" + orders[0]["OrderNumber"]);
        }

        /// <summary>-1: PayBean{url}, a payment page that never reports success.</summary>
        static ApiReply PayPage(string what)
        {
            return new ApiReply(-1, "请完成支付", new JObject { ["url"] = "https://pay.almanac.example/" + what });
        }

        static JObject NewOrder(ApiRequest r, int type, JObject price, bool intact)
        {
            var orders = r.Store.Table("orders");
            JObject m = Master(r, (int)price["MasterId"]);
            var order = new JObject
            {
                ["OrderNumber"] = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + (orders.Count + 1).ToString("D4", CultureInfo.InvariantCulture),
                ["OrderType"] = type,
                ["UserId"] = Int(r, "UId"),
                ["MasterId"] = m["MasterId"],
                ["MasterUserId"] = m["MasterUserId"],
                ["QTypeId"] = price["QTypeId"],
                ["Price"] = (double)(type == 1 ? price["HdPrice"] : price["ZxPrice"]),
                ["CreateTime"] = Now(),
                ["IsPay"] = false,
                ["IsDataIntact"] = intact,
                ["IsEnd"] = false,
                ["IsComment"] = false,
                ["IsStatement"] = false,
            };
            orders.Add(order);
            return order;
        }

        /// <summary>An order as LC_T_Master_Order (with the client), or as MasterOrder.</summary>
        static JObject OrderView(ApiRequest r, JObject o, bool paid)
        {
            JObject m = Master(r, (int)o["MasterId"]);
            JObject client = r.Store.Account((int)o["UserId"]);
            var view = new JObject
            {
                ["OrderNumber"] = o["OrderNumber"],
                ["OrderType"] = o["OrderType"],
                ["CreateTime"] = o["CreateTime"],
                ["Price"] = o["Price"],
                ["MasterUserId"] = m["MasterUserId"],
                [paid ? "MasterName" : "MasterUserName"] = m["MasterName"],
                ["MasterIcon"] = m["MasterIcon"],
                ["Score"] = m["Score"],
                ["QTypeName"] = TypeName(r, (int)o["QTypeId"]),
            };
            foreach (string key in new[] { "Question", "Qname", "Qsex", "Qbirthdate", "Qaddress", "Qrandom" })
            {
                view[key] = (string)o[key] ?? "";
            }
            if (paid)
            {
                view["UserId"] = o["UserId"];
                view["NickName"] = client?["NickName"];
                view["HeadIcon"] = client?["HeadIcon"];
                foreach (string key in new[] { "IsDataIntact", "IsEnd", "IsComment", "IsStatement" })
                {
                    view[key] = o[key];
                }
            }
            return view;
        }

        /// <summary>LC_V_Master_QTypePrice of a master, with a price's HdPrice and Id when there is one.</summary>
        static JObject QTypePrice(Store store, JObject m, JObject price)
        {
            int mid = (int)m["MasterId"];
            JObject account = store.Account((int)m["MasterUserId"]);
            return new JObject
            {
                ["PriceId"] = price == null ? 0 : (int)price["Id"],
                ["MasterId"] = mid,
                ["MasterUserId"] = m["MasterUserId"],
                ["MasterName"] = m["MasterName"],
                ["MasterIcon"] = m["MasterIcon"],
                ["MasterIdentity"] = m["MasterIdentity"],
                ["Score"] = m["Score"],
                ["Skill"] = m["Skill"],
                ["Comment"] = m["Comment"],
                ["OrderNumber"] = store.Table("orders").Count(o => (int)o["MasterId"] == mid && UserApi.Flag(o["IsPay"])),
                ["FollowNumber"] = store.Table("follows").Count(f => (int)f["MasterId"] == mid),
                ["ReplySpeed"] = 0,
                ["HdPrice"] = price == null ? 0 : (int)price["HdPrice"],
                ["IsOrderTakingHd"] = UserApi.Flag(account?["IsOrderTakingHd"]),
                ["IsOrderTakingJs"] = UserApi.Flag(account?["IsOrderTakingJs"]),
            };
        }

        /// <summary>LC_V_Master_Price of a price row, with the Id and MasterId given.</summary>
        static JObject Price(ApiRequest r, JObject p, int id, int masterId)
        {
            JObject type = Seed(r, "questionTypes").First(t => (int)t["Id"] == (int)p["QTypeId"]);
            return new JObject
            {
                ["Id"] = id,
                ["QTypeId"] = type["Id"],
                ["QTypeName"] = type["Name"],
                ["Icon"] = type["Icon"],
                ["Detail"] = type["Intro"],
                ["ZxPrice"] = p["ZxPrice"],
                ["HdPrice"] = p["HdPrice"],
                ["MasterId"] = masterId,
            };
        }

        static JObject Question(JObject q)
        {
            return new JObject { ["Id"] = q["Id"], ["Title"] = q["Title"], ["Icon"] = q["Icon"], ["Heat"] = q["Heat"], ["QTypeId"] = q["QTypeId"] };
        }

        /// <summary>A page of rows; ReturnCode is the page count.</summary>
        static ApiReply Page(List<JObject> rows, int page)
        {
            return new ApiReply((rows.Count + PageSize - 1) / PageSize, "成功", new JArray(rows.Skip((page - 1) * PageSize).Take(PageSize)));
        }

        static List<JObject> Prices(Store store)
        {
            return store.Table("prices");
        }

        static JObject MasterPrice(ApiRequest r, int masterId, int type)
        {
            return Prices(r.Store).FirstOrDefault(p => (int)p["MasterId"] == masterId && (int)p["QTypeId"] == type);
        }

        static JObject Master(ApiRequest r, int masterId)
        {
            return Seed(r, "masters").FirstOrDefault(m => (int)m["MasterId"] == masterId);
        }

        internal static string TypeName(ApiRequest r, int type)
        {
            return (string)Seed(r, "questionTypes").FirstOrDefault(t => (int)t["Id"] == type)?["Name"] ?? "";
        }

        static IEnumerable<JObject> Seed(ApiRequest r, string name)
        {
            return ((JArray)r.Store.Seed[name] ?? new JArray()).OfType<JObject>();
        }

        public static int Int(ApiRequest r, string key)
        {
            int value;
            return r.Params.TryGetValue(key, out var text) && int.TryParse(text, out value) ? value : 0;
        }

        public static string Str(ApiRequest r, string key)
        {
            return r.Params.TryGetValue(key, out var text) ? text : "";
        }

        public static string Now()
        {
            return DateTime.Now.ToString(UserApi.TimeFormat, CultureInfo.InvariantCulture);
        }
    }
}
