// Stand-in of the app's servers: the blessing tower's (祈福台) actions: altars, offerings, shop, wishes, merit log, lamps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    /// <summary>
    /// Kept per user: altars in "qftGods" {Id, UId, GodCode, Desk, Screen, AllDay, SustainDay, LastDay,
    /// Sincerity, KowtowDay, PleaseGodTime, TributeList {type: {Key, Value, Day}}, IsPray, LeftLamp,
    /// RigthLamp}; owned offerings in "qftStock" {UId, Code, Stock}; wishes in "qftWishes"; the merit
    /// log in "qftLog"; bought lamps in "qftLamps" {UId, LampCode, PleaseGodId, LampLeftOrRight,
    /// ExpireTime}. The catalogue is the seed's "blessShop" (Price 0: free, unlimited), the lamp prices
    /// its "lampPrices". Flowers, fruit and incense (types 1-3) stand for the day they are offered; the
    /// day all three stand counts as a day of blessing (AllDay, SustainDay when days follow). Buying with
    /// 元宝 or money answers unpaid unless a test marked the user paid. An unknown user gets 998.
    /// </summary>
    public static class BlessTowerApi
    {
        const int BowSincerity = 10;

        public static void Register(StandInServer server)
        {
            server.Register("qft/GetPleaseGods", GetPleaseGods);
            server.Register("qft/PleaseGod", PleaseGod);
            server.Register("qft/GetShoppingMall", GetShoppingMall);
            server.Register("qft/UpTribute", UpTribute);
            server.Register("qft/ExchangeShop", ExchangeShop);
            server.Register("qft/Kowtow", Kowtow);
            server.Register("qft/FarewellGod", FarewellGod);
            server.Register("qft/Pray", Pray);
            server.Register("qft/GetPrayRecords", GetPrayRecords);
            server.Register("qft/Votive", Votive);
            server.Register("qft/GetTributeRecord", GetTributeRecord);
            server.Register("qft/GetLampPrice", GetLampPrice);
            server.Register("qft/BuyLamp", BuyLamp);
            server.Register("qft/GetLamps", GetLamps);
            server.Register("qft/TributeLamp", TributeLamp);
        }

        static ApiReply NoUser() { return ApiReply.Fail(998, "请先登录"); }
        static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); } }
        static string Yesterday { get { return DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); } }
        static string Now { get { return DateTime.Now.ToString(UserApi.TimeFormat, CultureInfo.InvariantCulture); } }

        static string Text(ApiRequest request, string key)
        {
            return request.Params.TryGetValue(key, out var text) ? text : "";
        }

        static int NextId(List<JObject> table)
        {
            return table.Count == 0 ? 1 : table.Max(r => (int)r["Id"]) + 1;
        }

        /// <summary>The user's altar named by PleaseGodId, or null.</summary>
        static JObject God(ApiRequest request, int userId)
        {
            int id = MasterApi.Int(request, "PleaseGodId");
            return request.Store.Table("qftGods").FirstOrDefault(g => (int)g["Id"] == id && (int)g["UId"] == userId);
        }

        static JObject Item(Store store, int code)
        {
            return ((JArray)store.Seed["blessShop"]).OfType<JObject>().FirstOrDefault(i => (int)i["Code"] == code);
        }

        /// <summary>How many of an item the user holds: -1 for a free item.</summary>
        static int Stock(Store store, int userId, JObject item)
        {
            if ((int)item["Price"] == 0)
            {
                return -1;
            }
            var row = store.Table("qftStock").FirstOrDefault(r => (int)r["UId"] == userId && (int)r["Code"] == (int)item["Code"]);
            return row == null ? 0 : (int)row["Stock"];
        }

        static void SetStock(Store store, int userId, int code, int stock)
        {
            var rows = store.Table("qftStock");
            var row = rows.FirstOrDefault(r => (int)r["UId"] == userId && (int)r["Code"] == code);
            if (row == null)
            {
                rows.Add(row = new JObject { ["UId"] = userId, ["Code"] = code });
            }
            row["Stock"] = stock;
        }

        /// <summary>Pays price 元宝 from the account: only for a paid user with the balance.</summary>
        static bool PayYuanbao(ApiRequest request, JObject account, int price)
        {
            int yuanbao = (int?)account["Yuanbao"] ?? 0;
            if (!request.Store.IsPaid((int)account["UserId"]) || yuanbao < price)
            {
                return false;
            }
            account["Yuanbao"] = yuanbao - price;
            return true;
        }

        /// <summary>Drops the day's offerings of earlier days, and the run of days when one was missed.</summary>
        static void Fresh(JObject god)
        {
            var list = (JObject)god["TributeList"];
            foreach (var p in list.Properties().ToList())
            {
                if (int.Parse(p.Name) <= 3 && (string)p.Value["Day"] != Today)
                {
                    p.Remove();
                }
            }
            if ((string)god["LastDay"] != Today && (string)god["LastDay"] != Yesterday)
            {
                god["SustainDay"] = 0;
            }
        }

        /// <summary>PleaseGodsRecord as the client reads it.</summary>
        static JObject Record(JObject god)
        {
            Fresh(god);
            var list = new JObject();
            foreach (var p in ((JObject)god["TributeList"]).Properties())
            {
                list[p.Name] = new JObject { ["Key"] = p.Value["Key"], ["Value"] = p.Value["Value"] };
            }
            return new JObject
            {
                ["Id"] = god["Id"], ["GodCode"] = god["GodCode"], ["Desk"] = god["Desk"], ["Screen"] = god["Screen"],
                ["AllDay"] = god["AllDay"], ["SustainDay"] = god["SustainDay"], ["Sincerity"] = god["Sincerity"],
                ["PleaseGodTime"] = god["PleaseGodTime"], ["TributeList"] = list, ["IsPray"] = god["IsPray"],
                ["IsKowtow"] = (string)god["KowtowDay"] == Today, ["LeftLamp"] = god["LeftLamp"], ["RigthLamp"] = god["RigthLamp"],
            };
        }

        /// <summary>A row of the merit log: what was done, and the offerings named.</summary>
        static void Log(Store store, JObject god, string what, JObject offerings)
        {
            var log = store.Table("qftLog");
            log.Add(new JObject
            {
                ["Id"] = NextId(log), ["UId"] = god["UId"], ["PleaseGodId"] = god["Id"],
                ["BlessTowerData"] = Now + " " + what, ["TributeList"] = offerings ?? new JObject(),
            });
        }

        /// <summary>The user's bought lamps (expired ones are put out and dropped), as BlessTowerLampBuyRecord.</summary>
        static List<JObject> Lamps(Store store, int userId)
        {
            var lamps = store.Table("qftLamps");
            foreach (var lamp in lamps.Where(l => (int)l["UId"] == userId && (DateTime)l["ExpireTime"] < DateTime.Now).ToList())
            {
                PutOut(store, lamp);
                lamps.Remove(lamp);
            }
            return lamps.Where(l => (int)l["UId"] == userId).ToList();
        }

        /// <summary>Takes a lamp off the altar side it stands on.</summary>
        static void PutOut(Store store, JObject lamp)
        {
            var god = store.Table("qftGods").FirstOrDefault(g => (int)g["Id"] == (int)lamp["PleaseGodId"]);
            if (god != null)
            {
                god[(int)lamp["LampLeftOrRight"] == 1 ? "LeftLamp" : "RigthLamp"] = 0;
            }
            lamp["PleaseGodId"] = 0;
            lamp["LampLeftOrRight"] = 0;
        }

        static JObject LampRecord(JObject lamp)
        {
            return new JObject
            {
                ["LampCode"] = lamp["LampCode"], ["PleaseGodId"] = lamp["PleaseGodId"],
                ["LampLeftOrRight"] = lamp["LampLeftOrRight"],
                ["ExpireTime"] = ((DateTime)lamp["ExpireTime"]).ToString(UserApi.TimeFormat, CultureInfo.InvariantCulture),
            };
        }

        /// <summary>QFTGetPleaseGodsModel: the user's altars and bought lamps.</summary>
        static ApiReply GetPleaseGods(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return NoUser();
            }
            int id = (int)a["UserId"];
            var lamps = Lamps(request.Store, id);
            return ApiReply.Ok(new JObject
            {
                ["BlessTower_Pleases"] = new JArray(request.Store.Table("qftGods").Where(g => (int)g["UId"] == id).Select(Record)),
                ["blessTowerLampBuys"] = new JArray(lamps.Select(LampRecord)),
            });
        }

        /// <summary>Enshrines a god (TributeCode 4001-4044) once per user: the new PleaseGodsRecord.</summary>
        static ApiReply PleaseGod(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return NoUser();
            }
            int id = (int)a["UserId"], code = MasterApi.Int(request, "TributeCode");
            var gods = request.Store.Table("qftGods");
            if (code < 4001 || code > 4044)
            {
                return ApiReply.Fail(1, "神明不存在");
            }
            if (gods.Any(g => (int)g["UId"] == id && (int)g["GodCode"] == code))
            {
                return ApiReply.Fail(1, "已供奉该神明");
            }
            var god = new JObject
            {
                ["Id"] = NextId(gods), ["UId"] = id, ["GodCode"] = code, ["Desk"] = 1001, ["Screen"] = 7000,
                ["AllDay"] = 0, ["SustainDay"] = 0, ["LastDay"] = "", ["Sincerity"] = 0, ["KowtowDay"] = "",
                ["PleaseGodTime"] = Now, ["TributeList"] = new JObject(), ["IsPray"] = false, ["LeftLamp"] = 0, ["RigthLamp"] = 0,
            };
            gods.Add(god);
            Log(request.Store, god, "请神供奉", null);
            return ApiReply.Ok(Record(god));
        }

        /// <summary>
        /// List&lt;BlessTowerMyGods&gt;: the whole catalogue with the user's stock (a guest holds none).
        /// The ReturnCode is the ShopType asked for, as the altar's picker reads it (0 for the shop).
        /// </summary>
        static ApiReply GetShoppingMall(ApiRequest request)
        {
            int id = MasterApi.Int(request, "UId");
            if (id != 0 && request.Store.Account(id) == null)
            {
                return NoUser();
            }
            var items = new JArray(((JArray)request.Store.Seed["blessShop"]).OfType<JObject>().Select(i => new JObject
            {
                ["Code"] = i["Code"], ["GoodType"] = i["GoodType"], ["Name"] = i["Name"], ["Price"] = i["Price"],
                ["Stock"] = Stock(request.Store, id, i), ["Number"] = i["Number"], ["Label"] = i["Label"],
            }));
            return new ApiReply(MasterApi.Int(request, "ShopType"), "成功", items);
        }

        /// <summary>
        /// Places an offering: types 1-3 once a day each, incense after flowers; an item held is used
        /// up one at a time; one held none of is bought first with IsExChange (code 3 when unpaid).
        /// Answers {IsEnd, SustainDay, AllDay, PleaseGodId, TributeType, TributeCode, Number (stock left)}.
        /// </summary>
        static ApiReply UpTribute(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return NoUser();
            }
            int id = (int)a["UserId"], type = MasterApi.Int(request, "TributeType"), code = MasterApi.Int(request, "TributeCode");
            JObject god = God(request, id), item = Item(request.Store, code);
            if (god == null || item == null || (int)item["GoodType"] != type)
            {
                return ApiReply.Fail(1, "供品不存在");
            }
            Fresh(god);
            var list = (JObject)god["TributeList"];
            if (type <= 3 && list[type.ToString()] != null)
            {
                return ApiReply.Fail(1, "已供奉，请勿重复更换!");
            }
            if (type == 3 && list["1"] == null)
            {
                return ApiReply.Fail(1, "请先供奉鲜花");
            }
            int stock = Stock(request.Store, id, item);
            if (stock == 0)
            {
                if (Text(request, "IsExChange") != "True" || !PayYuanbao(request, a, (int)item["Price"]))
                {
                    return ApiReply.Fail(3, "元宝不足,请充值");
                }
                stock = (int)item["Number"];
            }
            if (stock > 0)
            {
                SetStock(request.Store, id, code, --stock);
            }
            if (type == 7 || type == 10)
            {
                god[type == 7 ? "Screen" : "Desk"] = code;
            }
            else
            {
                list[type.ToString()] = new JObject { ["Key"] = code, ["Value"] = item["Name"], ["Day"] = Today };
            }
            bool isEnd = type <= 3 && list["1"] != null && list["2"] != null && list["3"] != null;
            if (isEnd)
            {
                god["SustainDay"] = (string)god["LastDay"] == Yesterday ? (int)god["SustainDay"] + 1 : 1;
                god["AllDay"] = (int)god["AllDay"] + 1;
                god["LastDay"] = Today;
            }
            Log(request.Store, god, "上供", new JObject { [type.ToString()] = new JObject { ["Key"] = code, ["Value"] = item["Name"] } });
            return ApiReply.Ok(new JObject
            {
                ["IsEnd"] = isEnd, ["SustainDay"] = god["SustainDay"], ["AllDay"] = god["AllDay"], ["PleaseGodId"] = god["Id"],
                ["TributeType"] = type, ["TributeCode"] = code, ["Number"] = stock,
            });
        }

        /// <summary>Buys Number of an offering for its Price in 元宝: {TributeCode, Stock}; code 3 when unpaid.</summary>
        static ApiReply ExchangeShop(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return NoUser();
            }
            int id = (int)a["UserId"], code = MasterApi.Int(request, "TributeCode");
            JObject item = Item(request.Store, code);
            if (item == null || (int)item["Price"] == 0)
            {
                return ApiReply.Fail(1, "供品不存在");
            }
            if (!PayYuanbao(request, a, (int)item["Price"]))
            {
                return ApiReply.Fail(3, "元宝不足,请充值");
            }
            int stock = Stock(request.Store, id, item) + (int)item["Number"];
            SetStock(request.Store, id, code, stock);
            return ApiReply.Ok(new JObject { ["TributeCode"] = code, ["Stock"] = stock });
        }

        /// <summary>The day's first bow adds to Sincerity: {PleaseGodId, Sincerity (the amount added)}.</summary>
        static ApiReply Kowtow(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return NoUser();
            }
            JObject god = God(request, (int)a["UserId"]);
            if (god == null)
            {
                return ApiReply.Fail(1, "神明不存在");
            }
            int added = 0;
            if ((string)god["KowtowDay"] != Today)
            {
                added = BowSincerity;
                god["KowtowDay"] = Today;
                god["Sincerity"] = (int)god["Sincerity"] + added;
                Log(request.Store, god, "拜神，诚心+" + added, null);
            }
            return ApiReply.Ok(new JObject { ["PleaseGodId"] = god["Id"], ["Sincerity"] = added });
        }

        /// <summary>Dismisses a god, putting out its lamps: the altar's Id.</summary>
        static ApiReply FarewellGod(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return NoUser();
            }
            JObject god = God(request, (int)a["UserId"]);
            if (god == null)
            {
                return ApiReply.Fail(1, "神明不存在");
            }
            foreach (var lamp in request.Store.Table("qftLamps").Where(l => (int)l["PleaseGodId"] == (int)god["Id"]))
            {
                PutOut(request.Store, lamp);
            }
            request.Store.Table("qftGods").Remove(god);
            return ApiReply.Ok(god["Id"].ToString());
        }

        static JObject Wish(JObject w)
        {
            return new JObject
            {
                ["Id"] = w["Id"], ["PleaseGodId"] = w["PleaseGodId"], ["Desire"] = w["Desire"],
                ["EdgeMaster"] = w["EdgeMaster"], ["PrayDate"] = w["PrayDate"],
            };
        }

        /// <summary>Makes a wish before an altar: the BlessTower_PrayRecord; the altar is prayed at.</summary>
        static ApiReply Pray(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return NoUser();
            }
            JObject god = God(request, (int)a["UserId"]);
            string desire = Text(request, "Desire"), master = Text(request, "EdgeMaster");
            if (god == null || desire.Length == 0 || master.Length == 0)
            {
                return ApiReply.Fail(1, god == null ? "神明不存在" : "请输入愿望和缘主");
            }
            var wishes = request.Store.Table("qftWishes");
            var wish = new JObject
            {
                ["Id"] = NextId(wishes), ["PleaseGodId"] = god["Id"], ["Desire"] = desire, ["EdgeMaster"] = master,
                ["PrayDate"] = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), ["Achieved"] = false,
            };
            wishes.Add(wish);
            god["IsPray"] = true;
            Log(request.Store, god, "许愿", null);
            return ApiReply.Ok(Wish(wish));
        }

        /// <summary>QFTPrayRecord: an altar's wishes, open (NowPray) and fulfilled (AchievePray).</summary>
        static ApiReply GetPrayRecords(ApiRequest request)
        {
            int id = MasterApi.Int(request, "PleaseGodId");
            var wishes = request.Store.Table("qftWishes").Where(w => (int)w["PleaseGodId"] == id).ToList();
            return ApiReply.Ok(new JObject
            {
                ["PleaseGodId"] = id,
                ["NowPray"] = new JArray(wishes.Where(w => !(bool)w["Achieved"]).Select(Wish)),
                ["AchievePray"] = new JArray(wishes.Where(w => (bool)w["Achieved"]).Select(Wish)),
            });
        }

        /// <summary>Marks a wish fulfilled (还愿).</summary>
        static ApiReply Votive(ApiRequest request)
        {
            int id = MasterApi.Int(request, "PrayId");
            var wish = request.Store.Table("qftWishes").FirstOrDefault(w => (int)w["Id"] == id && !(bool)w["Achieved"]);
            if (wish == null)
            {
                return ApiReply.Fail(1, "愿望不存在");
            }
            wish["Achieved"] = true;
            return ApiReply.Ok(id.ToString());
        }

        /// <summary>The altar's merit log, newest first: {BlessTowerData, TributeList} rows.</summary>
        static ApiReply GetTributeRecord(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return NoUser();
            }
            int id = (int)a["UserId"], godId = MasterApi.Int(request, "PleaseGodId");
            return ApiReply.Ok(new JArray(request.Store.Table("qftLog")
                .Where(r => (int)r["UId"] == id && (int)r["PleaseGodId"] == godId)
                .OrderByDescending(r => (int)r["Id"])
                .Select(r => new JObject { ["BlessTowerData"] = r["BlessTowerData"], ["TributeList"] = r["TributeList"] })));
        }

        /// <summary>List&lt;BlessTowerLampPrice&gt;: a lamp's durations and prices, as the seed lists them.</summary>
        static ApiReply GetLampPrice(ApiRequest request)
        {
            int code = MasterApi.Int(request, "TributeCode");
            return ApiReply.Ok(new JArray(((JArray)request.Store.Seed["lampPrices"]).Where(p => (int)p["Code"] == code)));
        }

        /// <summary>
        /// Buys a lamp's duration (LampId), from the balance (Equipment 0) or online: unpaid, it is
        /// refused; for a paid user the lamp is bought, or its time lengthened.
        /// </summary>
        static ApiReply BuyLamp(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return NoUser();
            }
            int id = (int)a["UserId"], priceId = MasterApi.Int(request, "LampId");
            var price = ((JArray)request.Store.Seed["lampPrices"]).OfType<JObject>().FirstOrDefault(p => (int)p["Id"] == priceId);
            if (price == null)
            {
                return ApiReply.Fail(1, "灯不存在");
            }
            if (!request.Store.IsPaid(id))
            {
                return MasterApi.Int(request, "Equipment") == 0 ? ApiReply.Fail(3, "余额不足") : ApiReply.Fail(2, "支付未完成");
            }
            var lamp = Lamps(request.Store, id).FirstOrDefault(l => (int)l["LampCode"] == (int)price["Code"]);
            if (lamp == null)
            {
                request.Store.Table("qftLamps").Add(lamp = new JObject
                {
                    ["UId"] = id, ["LampCode"] = price["Code"], ["PleaseGodId"] = 0, ["LampLeftOrRight"] = 0, ["ExpireTime"] = DateTime.Now,
                });
            }
            lamp["ExpireTime"] = ((DateTime)lamp["ExpireTime"]).AddDays((int)price["Duration"]);
            return ApiReply.Ok("点灯成功");
        }

        /// <summary>List&lt;BlessTowerLampBuyRecord&gt;: the user's bought lamps.</summary>
        static ApiReply GetLamps(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            return a == null ? NoUser() : ApiReply.Ok(new JArray(Lamps(request.Store, (int)a["UserId"]).Select(LampRecord)));
        }

        /// <summary>
        /// Shows a bought lamp (TributeCode) on an altar's side (LeftOrRight 1/2), or hides it when it
        /// stands there already (code 1: {LeftOrRight, TributeCode, PleaseGodId}). Shown, it answers
        /// QFTLampModel: the lamp it put out on that side (OldLampCode), the altar it came from
        /// (OldPleaseGodId), and the lamp's record.
        /// </summary>
        static ApiReply TributeLamp(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return NoUser();
            }
            int id = (int)a["UserId"], side = MasterApi.Int(request, "LeftOrRight"), code = MasterApi.Int(request, "TributeCode");
            JObject god = God(request, id);
            var lamps = Lamps(request.Store, id);
            var lamp = lamps.FirstOrDefault(l => (int)l["LampCode"] == code);
            if (god == null || lamp == null || (side != 1 && side != 2))
            {
                return ApiReply.Fail(2, "请先点灯");
            }
            if ((int)lamp["PleaseGodId"] == (int)god["Id"] && (int)lamp["LampLeftOrRight"] == side)
            {
                PutOut(request.Store, lamp);
                return new ApiReply(1, "已隐藏", new JObject { ["LeftOrRight"] = side, ["TributeCode"] = code, ["PleaseGodId"] = god["Id"] });
            }
            string slot = side == 1 ? "LeftLamp" : "RigthLamp";
            int oldCode = (int)god[slot], oldGodId = (int)lamp["PleaseGodId"];
            var old = lamps.FirstOrDefault(l => (int)l["LampCode"] == oldCode);
            if (old != null)
            {
                PutOut(request.Store, old);
            }
            PutOut(request.Store, lamp);
            god[slot] = code;
            lamp["PleaseGodId"] = god["Id"];
            lamp["LampLeftOrRight"] = side;
            return ApiReply.Ok(new JObject { ["OldLampCode"] = oldCode, ["OldPleaseGodId"] = oldGodId, ["LampBuyRecord"] = LampRecord(lamp) });
        }
    }
}
