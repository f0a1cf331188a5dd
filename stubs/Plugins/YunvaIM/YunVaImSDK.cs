// Stand-in of the YunvaIM voice SDK: no voice service is reached; init and login answer failure, nothing is recorded or played.
using System;
using UnityEngine;

namespace YunvaIM
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T ins;
        public static T instance { get { return ins != null ? ins : (ins = new GameObject(typeof(T).Name).AddComponent<T>()); } }
    }

    public class ImThirdLoginResp { public int result; public string msg; public string nickName; public string userId; }
    public class ImRecordStopResp { public string strfilepath; public uint time; }
    public class ImUploadFileResp { public string fileurl; }
    public class ImSpeechStopResp { public string text; }
    public class ImRecordFinishPlayResp { public int result; }

    public class YunVaImSDK : MonoBehaviour
    {
        const int NoService = -1;

        public int YunVa_Init(int context, int appId, string path, bool isTest, bool oversea) { return NoService; }

        public void YunVaOnLogin(string userInfo, string serverId, string[] channelIds, int wildCard, Action<ImThirdLoginResp> callback)
        {
            callback(new ImThirdLoginResp { result = NoService, msg = "语音服务不可用" });
        }

        public void RecordStartRequest(string filePath, int speech, string ext) { }

        /// <summary>
        /// None of the three callbacks is called, so a recording never gives a file, an upload or
        /// text.
        /// </summary>
        public void RecordStopRequest(Action<ImRecordStopResp> stop, Action<ImUploadFileResp> upload, Action<ImSpeechStopResp> speech) { }

        public void RecordStartPlayRequest(string url, string filePath, string ext, Action<ImRecordFinishPlayResp> finished)
        {
            finished(new ImRecordFinishPlayResp { result = NoService });
        }
    }
}
