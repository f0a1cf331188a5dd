using System;
using System.Collections.Generic;
using BDFramework.ScreenView;

/// <summary>
/// 网络消息: binds the handlers of the API's replies by action name on the "NetData" channel, and
/// keeps the data that one page loads for the next.
/// </summary>
public static class NetMessage
{
    static DataListenerService netData = DataListenerServer.Create("NetData");
    static Dictionary<string, object> dataManager = new Dictionary<string, object>();
    /// <summary>聊天室: the rooms the user is in, with their unread counts.</summary>
    public static List<ChatRoomMessageKey> chatRoomMessageKeys = new List<ChatRoomMessageKey>();
    /// <summary>The room being opened.</summary>
    public static ChatRoomMessageKey chatRoomMessageKey;
    /// <summary>悬赏: the people a reward post may be about.</summary>
    public const string CeShiDuiXiangList = "xs/GetCeShiDuiXiangList";
    public const string AddCeShiDuiXiang = "xs/AddCeShiDuiXiang";
    public const string DeleteCeShiDuiXiang = "xs/DeleteCeShiDuiXiang";

    /// <summary>
    /// 绑定: the handler receives the reply of the action; unless IsMany, it takes the place of the
    /// handlers already bound under the action.
    /// </summary>
    public static void BlindCode(string optname, Action<object> action, bool IsMany = false)
    {
        netData.AddData(optname);
        netData.AddListenerMany(optname, action, IsMany);
    }

    /// <summary>
    /// 分发: hands a reply to the handlers bound under its action.
    /// </summary>
    public static void Dispatch(string optname, object reply)
    {
        netData.SetData(optname, reply, true);
    }

    /// <summary>
    /// 预加载: the screen being bound opens only after this request is answered. The reply is kept
    /// under the action (GetDataManager), and the page opens when IsLoad is null or says true;
    /// then the handlers bound under the action get it too.
    /// </summary>
    public static void ExpectedLoad(string optname, string code, Func<object, bool> IsLoad = null)
    {
        ExpectedLoad(optname, () => code, IsLoad);
    }

    /// <summary>
    /// 预加载, with the request's parameters read each time the screen opens rather than once when
    /// it is bound.
    /// </summary>
    public static void ExpectedLoad(string optname, Func<string> code, Func<object, bool> IsLoad = null)
    {
        ScreenViewManager.instance.MainLayer.ExpectLoad(() =>
        {
            MonoSingleton<HttpHelper>.instance.RequestPost(optname, code());
        }, reply =>
        {
            AddDataManager(optname, reply);
            return IsLoad == null || IsLoad(reply) ? 0 : 1;
        }, reply =>
        {
            Dispatch(optname, reply);
        });
    }

    public static void AddDataManager(string key, object data)
    {
        dataManager[key] = data;
    }

    /// <summary>
    /// The data kept under the key (default when there is none); isRemove forgets it once read.
    /// </summary>
    public static T GetDataManager<T>(string key, bool isRemove = false)
    {
        object data;
        if (!dataManager.TryGetValue(key, out data))
        {
            return default(T);
        }
        if (isRemove)
        {
            dataManager.Remove(key);
        }
        return (T)data;
    }

    public static void ClearDataManager()
    {
        dataManager.Clear();
    }
}
