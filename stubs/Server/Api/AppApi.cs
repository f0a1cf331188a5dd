// Stand-in of the app's servers: the app's own actions (version check).
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    public static class AppApi
    {
        public static void Register(StandInServer server)
        {
            server.Register("CheckVersion", CheckVersion);
        }

        /// <summary>
        /// Code 0 with the update (explanations, forced or not, download address) when the client's
        /// version code is older than the released one; code 1 when it is the latest.
        /// </summary>
        static ApiReply CheckVersion(ApiRequest request)
        {
            var release = (JObject)request.Store.Seed["release"];
            int code;
            int.TryParse(request.Params.TryGetValue("Code", out var c) ? c : "0", out code);
            if (code >= (int)release["Code"])
            {
                return ApiReply.Fail(1, "已是最新版本");
            }
            return ApiReply.Ok(new JObject
            {
                ["Explain"] = release["Explain"],
                ["IsCompel"] = release["IsCompel"],
                ["Download"] = release["Download"],
            });
        }
    }
}
