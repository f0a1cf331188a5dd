// Stand-in of the app's servers: one request to the HTTP API, as the client sent it.
using System;
using System.Collections.Generic;

namespace Server
{
    /// <summary>
    /// One API request: the action, its decoded "k=v&amp;k2=v2" parameters and the store.
    /// </summary>
    public class ApiRequest
    {
        /// <summary>The action, e.g. "rl/GetHuangLiInfo" or "GetUserInfo".</summary>
        public string Action { get; set; }

        /// <summary>The decoded parameter text, "k=v&amp;k2=v2" (empty when none was sent).</summary>
        public string Text { get; set; }

        /// <summary>The parameters, keys without case, values URL-unescaped.</summary>
        public Dictionary<string, string> Params { get; set; }

        /// <summary>The server's store.</summary>
        public Store Store { get; set; }

        /// <summary>
        /// Splits "k=v&amp;k2=v2" into a dictionary whose keys ignore case.
        /// </summary>
        public static Dictionary<string, string> ParseParams(string text)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(text))
            {
                return result;
            }
            foreach (string part in text.Split('&'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                int index = part.IndexOf('=');
                string key = index < 0 ? part : part.Substring(0, index);
                string value = index < 0 ? "" : part.Substring(index + 1);
                result[Uri.UnescapeDataString(key)] = Uri.UnescapeDataString(value);
            }
            return result;
        }
    }
}
