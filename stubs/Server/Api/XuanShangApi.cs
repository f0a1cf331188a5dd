// Stand-in of the app's servers: the reward posts' (悬赏) actions.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    /// <summary>
    /// Kept: "people" (CeShiDuiXiang, the people a post is about) and "posts". The categories are the
    /// seed's question types, the reward tiers its "rewardTiers". A post pledges its reward: nothing
    /// is charged.
    /// </summary>
    public static class XuanShangApi
    {
        public static void Register(StandInServer server)
        {
            server.Register("xs/GetCeShiDuiXiangList", GetPeople);
            server.Register("xs/AddCeShiDuiXiang", AddPerson);
            server.Register("xs/DeleteCeShiDuiXiang", DeletePerson);
            server.Register("xs/GetZiXunLeiBieList", r => ApiReply.Ok(new JArray(((JArray)r.Store.Seed["questionTypes"])
                .Select(t => new JObject { ["ID"] = t["Id"], ["TB"] = t["Icon"], ["MC"] = t["Name"] }))));
            server.Register("xs/GetJinBiJiBieList", r => ApiReply.Ok(r.Store.Seed["rewardTiers"]));
            server.Register("xs/AddTieZiWenTi", AddPost);
            server.Register("xs/GetTieZiList", GetPosts);
        }

        /// <summary>List&lt;CeShiDuiXiang&gt; of the user.</summary>
        static ApiReply GetPeople(ApiRequest r)
        {
            return ApiReply.Ok(new JArray(r.Store.Table("people").Where(p => (int)p["UID"] == MasterApi.Int(r, "UId"))));
        }

        static ApiReply AddPerson(ApiRequest r)
        {
            if (UserApi.Account(r) == null || MasterApi.Str(r, "XM").Length == 0)
            {
                return ApiReply.Fail(1, "添加失败");
            }
            var people = r.Store.Table("people");
            var person = new JObject { ["ID"] = people.Select(p => (int)p["ID"]).DefaultIfEmpty(0).Max() + 1 };
            foreach (string key in new[] { "UID", "XB", "SFNL" })
            {
                person[key] = MasterApi.Int(r, key);
            }
            foreach (string key in new[] { "XM", "CSRQ", "CSDD1BM", "CSDD2BM", "CSDD3BM", "CSDD1MC", "CSDD2MC", "CSDD3MC" })
            {
                person[key] = MasterApi.Str(r, key);
            }
            people.Add(person);
            return new ApiReply(0, "添加成功", null);
        }

        static ApiReply DeletePerson(ApiRequest r)
        {
            int removed = r.Store.Table("people").RemoveAll(p => (int)p["ID"] == MasterApi.Int(r, "ID") && (int)p["UID"] == MasterApi.Int(r, "UID"));
            return removed == 0 ? ApiReply.Fail(1, "删除失败") : new ApiReply(0, "删除成功", null);
        }

        /// <summary>
        /// A post about one of the user's people, in a category, with a reward tier; private (SFYS
        /// 1) only where the tier allows it.
        /// </summary>
        static ApiReply AddPost(ApiRequest r)
        {
            JObject person = r.Store.Table("people").FirstOrDefault(p => (int)p["ID"] == MasterApi.Int(r, "CSDXID") && (int)p["UID"] == MasterApi.Int(r, "UId"));
            JObject type = ((JArray)r.Store.Seed["questionTypes"]).OfType<JObject>().FirstOrDefault(t => (int)t["Id"] == MasterApi.Int(r, "ZXLB"));
            JObject tier = ((JArray)r.Store.Seed["rewardTiers"]).OfType<JObject>().FirstOrDefault(t => (int)t["ID"] == MasterApi.Int(r, "JBLBID"));
            if (person == null || type == null || tier == null || MasterApi.Str(r, "NR").Length == 0)
            {
                return ApiReply.Fail(1, "请完善帖子内容");
            }
            if (MasterApi.Int(r, "SFYS") == 1 && (int)tier["SFYS"] != 1)
            {
                return ApiReply.Fail(1, "该悬赏的金额不支持隐私设置");
            }
            var posts = r.Store.Table("posts");
            posts.Add(new JObject
            {
                ["ID"] = posts.Count + 1,
                ["UId"] = MasterApi.Int(r, "UId"),
                ["CSDXID"] = person["ID"],
                ["XM"] = person["XM"],
                ["ZXLB"] = type["Id"],
                ["MC"] = type["Name"],
                ["NR"] = MasterApi.Str(r, "NR"),
                ["TP"] = MasterApi.Str(r, "TP"),
                ["SFYS"] = MasterApi.Int(r, "SFYS"),
                ["JBLBID"] = tier["ID"],
                ["JBS"] = tier["JBS"],
                ["Equipment"] = MasterApi.Int(r, "Equipment"),
                ["CreateTime"] = MasterApi.Now(),
            });
            return new ApiReply(0, "发布成功", null);
        }

        /// <summary>The board, newest first: page Page (from 0) of Key posts; Type 0 all posts, else the user's.</summary>
        static ApiReply GetPosts(ApiRequest r)
        {
            int size = MasterApi.Int(r, "Key") > 0 ? MasterApi.Int(r, "Key") : 10;
            return ApiReply.Ok(new JArray(r.Store.Table("posts").Where(p => MasterApi.Int(r, "Type") == 0 || (int)p["UId"] == MasterApi.Int(r, "UId"))
                .Reverse().Skip(MasterApi.Int(r, "Page") * size).Take(size)));
        }
    }
}
