// Stand-in of the app's servers: what an API handler answers.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    /// <summary>
    /// The answer of an API handler; the server sends it as ApiResult
    /// {HandleCode, ReturnCode, ReturnMessage, ReturnData}.
    /// </summary>
    public class ApiReply
    {
        /// <summary>ReturnCode: 0 is success.</summary>
        public int Code { get; set; }

        /// <summary>ReturnMessage.</summary>
        public string Message { get; set; }

        /// <summary>ReturnData: a string is sent as it is, anything else as its JSON text.</summary>
        public object Data { get; set; }

        public ApiReply(int code, string message, object data)
        {
            Code = code;
            Message = message;
            Data = data;
        }

        /// <summary>Success (ReturnCode 0) with the given data.</summary>
        public static ApiReply Ok(object data)
        {
            return new ApiReply(0, "成功", data);
        }

        /// <summary>A refusal with its code and message and no data.</summary>
        public static ApiReply Fail(int code, string message)
        {
            return new ApiReply(code, message, null);
        }

        /// <summary>
        /// The reply's JSON text as the client reads it.
        /// </summary>
        public string ToJson(string action)
        {
            string data = Data == null ? null : Data as string ?? JsonConvert.SerializeObject(Data);
            var result = new JObject
            {
                ["HandleCode"] = action,
                ["ReturnCode"] = Code,
                ["ReturnMessage"] = Message,
                ["ReturnData"] = data
            };
            return result.ToString(Formatting.None);
        }
    }
}
