// Stand-in of the app's servers: the masters' (问大师) actions.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    public static class MasterApi
    {
        public static void Register(StandInServer server)
        {
            server.Register("ds/GetQuestionTypes", GetQuestionTypes);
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
            var types = new JArray(((JArray)request.Store.Seed["questionTypes"]).OfType<JObject>()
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
    }
}
