// Stand-in of the app's servers: sign-in (image code, SMS code, login and registration), the profile, referred users, followed masters, feedback and ratings.
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    /// <summary>
    /// Image codes are kept a device (Mac) in "captchas" {Mac, Code}; SMS codes a phone in "smscodes"
    /// {Telephone, Code, Time}, written to the console as the SMS gateway would send them; avatars
    /// are served as head/{UserId}.jpg; "follows" {UserId, MasterId} starts from the seed's
    /// "follows", "feedback" {PhoneNum, Content, CreateTime, Reply, ReplyTime} from its "feedback"
    /// (and the balance history "balance" from its "balance");
    /// ratings go to "comments" and mark the user's order in "orders".
    /// </summary>
    public static class AccountApi
    {
        const int PageSize = 10;
        static readonly Random random = new Random();

        public static void Register(StandInServer server)
        {
            foreach (string table in new[] { "follows", "feedback", "balance" })
            {
                server.Store.Table(table).AddRange((server.Store.Seed[table] as JArray ?? new JArray()).Select(r => (JObject)r.DeepClone()));
            }
            server.Register("GetVerifyCode", GetVerifyCode);
            server.Register("GetSmsCode", GetSmsCode);
            server.Register("Login", Login);
            server.Register("ChangeTelePhone", ChangeTelePhone);
            server.Register("ReviseNickname", ReviseNickname);
            server.Register("ReviseHeadIcon", r => ReviseHeadIcon(r, server.BaseUrl));
            server.Register("RelieveBindQQWx", RelieveBindQQWx);
            server.Register("GetMyMambers", GetMyMambers);
            server.Register("GetUserFanKuiList", GetUserFanKuiList);
            server.Register("AddUserFanKui", AddUserFanKui);
            server.Register("ds/MasterComment", MasterComment);
            server.RegisterFile("head/", path =>
            {
                int id;
                JObject a = int.TryParse(path.Substring(5).Replace(".jpg", ""), out id) ? server.Store.Account(id) : null;
                return a == null || a["HeadIconData"] == null ? null : Convert.FromBase64String((string)a["HeadIconData"]);
            });
        }

        internal static string Param(ApiRequest request, string key)
        {
            string value;
            return request.Params.TryGetValue(key, out value) ? value.Trim() : "";
        }

        /// <summary>A new four-digit image code for the device, as a PNG in base64.</summary>
        static ApiReply GetVerifyCode(ApiRequest request)
        {
            string mac = Param(request, "Mac");
            string code = random.Next(0, 10000).ToString("D4");
            request.Store.Table("captchas").RemoveAll(c => (string)c["Mac"] == mac);
            request.Store.Table("captchas").Add(new JObject { ["Mac"] = mac, ["Code"] = code });
            Console.WriteLine("图形验证码 " + code);
            return ApiReply.Ok(Convert.ToBase64String(Captcha.Draw(code)));
        }

        /// <summary>
        /// An eleven-digit phone and the device's image code send a six-digit SMS code (the last one
        /// for the phone counts); the image code is used up.
        /// </summary>
        static ApiReply GetSmsCode(ApiRequest request)
        {
            string phone = Param(request, "Telephone");
            string mac = Param(request, "MAC");
            if (!IsPhone(phone))
            {
                return ApiReply.Fail(1, "手机号格式不正确");
            }
            JObject captcha = request.Store.Table("captchas").FirstOrDefault(c => (string)c["Mac"] == mac);
            if (captcha == null || (string)captcha["Code"] != Param(request, "VerifyCode"))
            {
                return ApiReply.Fail(1, "图形验证码错误");
            }
            request.Store.Table("captchas").Remove(captcha);
            string code = random.Next(0, 1000000).ToString("D6");
            request.Store.Table("smscodes").RemoveAll(c => (string)c["Telephone"] == phone);
            request.Store.Table("smscodes").Add(new JObject { ["Telephone"] = phone, ["Code"] = code, ["Time"] = MasterApi.Now() });
            Console.WriteLine("短信验证码 " + (Param(request, "QuHao").Length > 0 ? Param(request, "QuHao") + " " : "") + phone + ": " + code);
            return new ApiReply(0, "验证码已发送", null);
        }

        static bool IsPhone(string phone)
        {
            return phone.Length == 11 && phone[0] == '1' && phone.All(char.IsDigit);
        }

        /// <summary>Whether the pin is the phone's SMS code of the last ten minutes; a right one is used up.</summary>
        static bool TakePin(ApiRequest request, string phone, string pin)
        {
            JObject sms = request.Store.Table("smscodes").FirstOrDefault(c => (string)c["Telephone"] == phone);
            if (sms == null || pin.Length == 0 || (string)sms["Code"] != pin || DateTime.Parse((string)sms["Time"], CultureInfo.InvariantCulture) < DateTime.Now.AddMinutes(-10))
            {
                return false;
            }
            request.Store.Table("smscodes").Remove(sms);
            return true;
        }

        /// <summary>
        /// Phone login (LoginType 3) with its SMS code logs in, or registers a new phone (the invite
        /// code names the father); WeChat (1) and QQ (2) log in by OpenId, and an OpenId with no
        /// account asks for a phone (code 2), which then binds it. ReturnData is the user id.
        /// </summary>
        static ApiReply Login(ApiRequest request)
        {
            string phone = Param(request, "Telephone");
            string type = Param(request, "LoginType");
            string openId = Param(request, "Openid");
            string key = type == "1" ? "WxOpenId" : "QqOpenId";
            if (type != "3")
            {
                if (openId.Length == 0)
                {
                    return ApiReply.Fail(1, "授权失败");
                }
                JObject bound = request.Store.Table("accounts").FirstOrDefault(a => (string)a[key] == openId);
                if (bound != null)
                {
                    return ApiReply.Ok(((int)bound["UserId"]).ToString());
                }
                if (phone.Length == 0)
                {
                    return ApiReply.Fail(2, "首次登录请绑定手机号");
                }
            }
            if (!TakePin(request, phone, Param(request, "Pin")))
            {
                return ApiReply.Fail(1, "验证码错误或已过期");
            }
            JObject account = request.Store.Table("accounts").FirstOrDefault(a => (string)a["Telephone"] == phone);
            if (account == null)
            {
                int id = request.Store.Table("accounts").Max(a => (int)a["UserId"]) + 1;
                string invite = Param(request, "FatherId");
                JObject father = request.Store.Table("accounts").FirstOrDefault(a => invite.Length > 0 && ((string)a["InviteCode"] == invite || a["UserId"].ToString() == invite));
                string headUrl = Param(request, "HeadIcon");
                account = new JObject
                {
                    ["UserId"] = id, ["Telephone"] = phone,
                    ["NickName"] = type == "3" || Param(request, "NickName").Length == 0 ? "用户" + phone.Substring(7) : Param(request, "NickName"),
                    ["Gender"] = Param(request, "Gender") == "1" ? 1 : 2,
                    ["HeadIcon"] = headUrl.Length == 0 ? "" : StandInServer.Decode(headUrl),
                    ["Yuanbao"] = 0, ["Commission"] = 0m, ["IsVip"] = 0, ["Grade"] = 0, ["IsMaster"] = 0, ["MasterId"] = 0,
                    ["IsBindQQ"] = 0, ["IsBindWx"] = 0, ["InviteCode"] = "A" + id,
                    ["FatherId"] = father == null ? 0 : (int)father["UserId"], ["RegisterDate"] = MasterApi.Now(),
                };
                request.Store.Table("accounts").Add(account);
            }
            if (type != "3")
            {
                account[key] = openId;
                account[type == "1" ? "IsBindWx" : "IsBindQQ"] = 1;
            }
            return ApiReply.Ok(((int)account["UserId"]).ToString());
        }

        /// <summary>A new phone, with its SMS code, not used by another account.</summary>
        static ApiReply ChangeTelePhone(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            string phone = Param(request, "Telephone");
            if (a == null)
            {
                return UserApi.NoUser();
            }
            if (request.Store.Table("accounts").Any(o => o != a && (string)o["Telephone"] == phone))
            {
                return ApiReply.Fail(1, "该手机号已注册");
            }
            if (!TakePin(request, phone, Param(request, "Pin")))
            {
                return ApiReply.Fail(1, "验证码错误或已过期");
            }
            a["Telephone"] = phone;
            return new ApiReply(0, "手机号更换成功", null);
        }

        /// <summary>The new nickname (at most 16 characters) is kept and answered.</summary>
        static ApiReply ReviseNickname(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            string name = Param(request, "NickName");
            if (a == null)
            {
                return UserApi.NoUser();
            }
            if (name.Length == 0 || name.Length > 16)
            {
                return ApiReply.Fail(1, "昵称需为1到16个字");
            }
            a["NickName"] = name;
            return new ApiReply(0, "昵称修改成功", name);
        }

        /// <summary>The base64 image is kept and served; HeadIcon becomes its address.</summary>
        static ApiReply ReviseHeadIcon(ApiRequest request, string baseUrl)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return UserApi.NoUser();
            }
            byte[] image;
            try
            {
                image = Convert.FromBase64String(Param(request, "HeadIcon"));
            }
            catch (FormatException)
            {
                image = new byte[0];
            }
            if (image.Length == 0)
            {
                return ApiReply.Fail(1, "头像上传失败");
            }
            a["HeadIconData"] = Convert.ToBase64String(image);
            a["HeadIcon"] = baseUrl + "head/" + a["UserId"] + ".jpg";
            return new ApiReply(0, "头像修改成功", (string)a["HeadIcon"]);
        }

        /// <summary>RelieveType 2 unbinds QQ, 1 WeChat; a phone account keeps its phone.</summary>
        static ApiReply RelieveBindQQWx(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return UserApi.NoUser();
            }
            string flag = Param(request, "RelieveType") == "2" ? "IsBindQQ" : "IsBindWx";
            if (!UserApi.Flag(a[flag]))
            {
                return ApiReply.Fail(1, "未绑定");
            }
            a[flag] = 0;
            a.Remove(flag == "IsBindQQ" ? "QqOpenId" : "WxOpenId");
            return new ApiReply(0, "解绑成功", null);
        }

        /// <summary>
        /// The users the user invited (IsFx true: those who are sharers), newest first, a page of
        /// ten; ReturnCode is the number of pages, as the page reads it.
        /// </summary>
        static ApiReply GetMyMambers(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return UserApi.NoUser();
            }
            bool sharers = Param(request, "IsFx").Equals("true", StringComparison.OrdinalIgnoreCase);
            var members = request.Store.Table("accounts")
                .Where(m => (int?)m["FatherId"] == (int)a["UserId"] && (!sharers || ((int?)m["Grade"] ?? 0) > 0))
                .OrderByDescending(m => (string)m["RegisterDate"]).ToList();
            int page;
            int.TryParse(Param(request, "Page"), out page);
            var rows = members.Skip((Math.Max(page, 1) - 1) * PageSize).Take(PageSize).Select(m => new JObject
            {
                ["Id"] = m["UserId"], ["NickName"] = m["NickName"], ["HeadIcon"] = m["HeadIcon"],
                ["Telephone"] = m["Telephone"], ["RegisterDate"] = m["RegisterDate"],
            });
            return new ApiReply((members.Count + PageSize - 1) / PageSize, "成功", new JArray(rows));
        }

        /// <summary>
        /// All feedback, newest first, a page of ten: {FKSJ: rows, ZYS: pages}; GSD is the carrier
        /// of the phone's number range.
        /// </summary>
        static ApiReply GetUserFanKuiList(ApiRequest request)
        {
            var all = request.Store.Table("feedback").OrderByDescending(f => (string)f["CreateTime"]).ToList();
            int page;
            int.TryParse(Param(request, "Page"), out page);
            var rows = all.Skip((Math.Max(page, 1) - 1) * PageSize).Take(PageSize).Select(f => new JObject
            {
                ["GSD"] = Carrier((string)f["PhoneNum"]), ["FKSJ"] = f["CreateTime"], ["FKNR"] = f["Content"],
                ["HFNR"] = f["Reply"] ?? "", ["HFSJ"] = f["ReplyTime"] ?? "",
            });
            return ApiReply.Ok(new JObject { ["FKSJ"] = new JArray(rows), ["ZYS"] = (all.Count + PageSize - 1) / PageSize });
        }

        static string Carrier(string phone)
        {
            string head = phone.Substring(0, 3);
            if ("134 135 136 137 138 139 147 150 151 152 157 158 159 172 178 182 183 184 187 188 195 197 198".Contains(head))
            {
                return "中国移动用户";
            }
            return "130 131 132 145 155 156 166 167 171 175 176 185 186 196".Contains(head) ? "中国联通用户" : "中国电信用户";
        }

        /// <summary>An eleven-digit phone and 1 to 140 characters are kept.</summary>
        static ApiReply AddUserFanKui(ApiRequest request)
        {
            string phone = Param(request, "PhoneNum");
            string content = Param(request, "Content");
            if (!IsPhone(phone))
            {
                return ApiReply.Fail(1, "请输入正确手机号");
            }
            if (content.Length == 0 || content.Length > 140)
            {
                return ApiReply.Fail(1, "反馈内容需为1到140个字");
            }
            request.Store.Table("feedback").Add(new JObject { ["PhoneNum"] = phone, ["Content"] = content, ["CreateTime"] = MasterApi.Now() });
            return new ApiReply(0, "感谢您的反馈", null);
        }

        /// <summary>
        /// The user rates an order of theirs in "orders" once, three scores of 1 to 5 and a comment;
        /// the order is marked IsComment.
        /// </summary>
        static ApiReply MasterComment(ApiRequest request)
        {
            JObject a = UserApi.Account(request);
            if (a == null)
            {
                return UserApi.NoUser();
            }
            JObject order = request.Store.Table("orders").FirstOrDefault(o => (string)o["OrderNumber"] == Param(request, "OrderNumber") && (int?)o["UserId"] == (int)a["UserId"]);
            if (order == null)
            {
                return ApiReply.Fail(1, "订单不存在");
            }
            if (UserApi.Flag(order["IsComment"]))
            {
                return ApiReply.Fail(1, "该订单已评价");
            }
            var comment = new JObject { ["UserId"] = a["UserId"], ["NickName"] = a["NickName"], ["HeadIcon"] = a["HeadIcon"], ["MasterId"] = order["MasterId"], ["MasterUserId"] = order["MasterUserId"], ["QuestionType"] = MasterApi.TypeName(request, (int)order["QTypeId"]), ["OrderNumber"] = order["OrderNumber"], ["Comment"] = Param(request, "Comment"), ["CreateTime"] = MasterApi.Now() };
            foreach (string score in new[] { "ScoreAttitude", "ScoreReply", "ScoreQuality" })
            {
                int value;
                if (!int.TryParse(Param(request, score), out value) || value < 1 || value > 5)
                {
                    return ApiReply.Fail(1, "评分需为1到5星");
                }
                comment[score] = value;
            }
            request.Store.Table("comments").Add(comment);
            order["IsComment"] = true;
            return new ApiReply(0, "评价成功", null);
        }
    }
}
