// Stand-in of the app's servers: the calendar tools' actions (the twelve signs' daily fortune).
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Server.Api
{
    public static class CalendarToolsApi
    {
        public static void Register(StandInServer server)
        {
            server.Register("jc/GetShiErXingZuoData", GetShiErXingZuoData);
        }

        /// <summary>
        /// XingZuoYunShi for sign Astroid (1..12) today: wealth, career, love and health as "1.0".."5.0"
        /// from a hash of sign, date and aspect; the overall one is their mean.
        /// </summary>
        static ApiReply GetShiErXingZuoData(ApiRequest request)
        {
            int sign;
            if (!request.Params.TryGetValue("Astroid", out var text) || !int.TryParse(text, out sign) || sign < 1 || sign > 12)
            {
                return ApiReply.Fail(1, "星座不存在");
            }
            string day = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            var result = new JObject();
            double sum = 0;
            foreach (string aspect in new[] { "CFYS", "SYYS", "AQYS", "JKYS" })
            {
                byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(sign + "|" + day + "|" + aspect));
                double score = (10 + BitConverter.ToUInt16(hash, 0) % 41) / 10.0;
                sum += score;
                result[aspect] = score.ToString("0.0", CultureInfo.InvariantCulture);
            }
            result["ZHYS"] = Math.Round(sum / 4, 1).ToString("0.0", CultureInfo.InvariantCulture);
            return ApiReply.Ok(result);
        }
    }
}
