/*
 * Keeps one long-lived socket connection to the game server and bridges it to the Unity main
 * thread. Server addresses come either from a '#'-separated ip.txt list fetched over HTTP or from
 * ServerIP, and StartConnect builds a new SocketHelp for the chosen address. SetConnectStateLock
 * and AddMsg only set flags and queue data under locks. Update later reads those flags, starts or
 * stops the ping loop, and hands queued messages to MsgCallBack or to the "NetData" listener
 * service. PingConnect, a background pause timer and a receive-time check in OnOperationRequest
 * call Dispose(false) to drop a stale link, and OnApplicationFocus reconnects after a pause.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;
using System;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using Sodao.FastSocket.SocketBase;
using Sodao.FastSocket.Server;
using Sodao.FastSocket.Server.Command;
using Sodao.FastSocket.Server.Protocol;
using Sodao.FastSocket.Client;
using Sodao.FastSocket.Client.Protocol;
using Sodao.FastSocket.Client.Command;
using BDFramework.ResourceMgr;
using BDFramework;
using System.Diagnostics;

/// <summary>
/// socket长链接
/// </summary>
public class ConnecteManager : MonoBehaviour
{

    public Action<bool> AgadinLink;
    /// <summary>
    /// 当前服务器IP地地址  
    /// </summary>
    public string ServerIP = "";
    /// <summary>
    /// When true, server addresses are fetched from ip.txt under the project's asset URL; when
    /// false, ServerIP is used directly.
    /// </summary>
    public bool IsAliYun = true;
    private static ConnecteManager ins;
    //连接状态
    [HideInInspector]
    public bool connected = false;
    /// <summary>
    /// Replaced on every StartConnect. Its PublicIpAddress keeps the last address used, which
    /// reconnect paths reuse.
    /// </summary>
    public static SocketHelp socketHelp;
    ServerType serverType;
    //版本号
    public GameObject Version;
    public static GameObject OffLineNotice;
    /// <summary>
    /// Process-wide key-value stores shared by every caller. Values are stored as object, so a
    /// reader must ask for the type that was stored.
    /// </summary>
    public static Dictionary<string, object> DataManagerUser = new Dictionary<string, object>();
    public static Dictionary<string, object> DataManagerGame = new Dictionary<string, object>();
    /// <summary>
    /// Last ping round-trip in milliseconds. PingConnect writes 460 for a timeout or a negative
    /// result.
    /// </summary>
    public static int PingTime = 0;
    private static object lock_object = new object();
    private static object lock_focus = new object();
    private static System.Timers.Timer Changetimer = null;
    public static bool IsPause = false;
    /// <summary>
    /// Set by Dispose. True after a deliberate disconnect, which stops OnApplicationFocus from
    /// reconnecting; Dispose(false) leaves it false so a reconnect is still allowed.
    /// </summary>
    public static bool IsActive = false;
    public static bool IsStopTime = false;
    /// <summary>
    /// While true on a mobile device, the pause and focus handling below is skipped.
    /// </summary>
    public static bool IsPay = false;
    public Action<OperationResponse> MsgCallBack;
    public Action<bool> ConnectCallBack;

    /// <summary>
    /// 全局数据管理
    /// </summary>
    /// <param name="Key"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T GetDataManagerUser<T>(string Key)
    {
        object value = null;
        if (DataManagerUser.TryGetValue(Key,out value))
        {
            return (T)value;
        }
        return default(T);
    }
    /// <summary>
    /// Inserts or overwrites, so a second call with the same key replaces the earlier value.
    /// </summary>
    public static void AddDataManagerUser(string Key, object Value)
    {
        if (DataManagerUser.ContainsKey(Key))
        {
            DataManagerUser[Key] = Value;
        }
        else
        {
            DataManagerUser.Add(Key, Value);
        }
    }
    /// <summary>
    /// Same lookup rules as GetDataManagerUser, applied to the game store.
    /// </summary>
    public static T GetDataManagerGame<T>(string Key)
    {
        object value = null;
        if (DataManagerGame.TryGetValue(Key, out value))
        {
            return (T)value;
        }
        return default(T);
    }
    public static void AddDataManagerGame(string Key, object Value)
    {
        if (DataManagerGame.ContainsKey(Key))
        {
            DataManagerGame[Key] = Value;
        }
        else
        {
            DataManagerGame.Add(Key, Value);
        }
    }





    /// <summary>
    /// 单例
    /// </summary>
    public static ConnecteManager instance
    {
        get
        {
            if (ins == null)
            {
                ins = FindObjectOfType<ConnecteManager>();
            }
            return ins;
        }
    }

    bool IsCancel;
    /// <summary>
    /// Each call replaces the previous SocketHelp with a new one. The address is stored afterwards
    /// so PingConnect and the reconnect paths can reuse it.
    /// </summary>
    public void StartConnect(string ip)
    {
        socketHelp = new SocketHelp();
        socketHelp.ClientConnection(ip);
        socketHelp.PublicIpAddress = ip;
    }


    /// <summary>
    /// Takes the first child of the scene object named "Top" as the offline notice and hides it.
    /// </summary>
    public void InitOffLineNoticePrefab()
    {
        OffLineNotice = GameObject.Find("Top").transform.GetChild(0).gameObject;
        OffLineNotice.SetActive(false);
    }


    int doneTime = 0;
    // Use this for initialization
    void Start()
    {
        Application.runInBackground = true;
        //显示版本号
        if (Version != null)
        {
            Version.GetComponent<Text>().text = "当前版本号:" + Application.version;
        }
        // 初始化Notice
        InitOffLineNoticePrefab();

        //网络检查
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Transform tip = GameObject.Find("UILoadAssest").transform.GetChild(2);
            tip.gameObject.SetActive(true);
            //按钮的回调事件
            tip.Find("sure").GetComponent<UIMessageButton>().onClick.RemoveAllListeners();
            tip.Find("sure").GetComponent<UIMessageButton>().onClick.AddListener(delegate ()
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    IsAgain = true;
                    if (IsAliYun)
                    {
                        MonoSingleton<HttpHelper>.instance.RequestData(MonoSingleton<ProjectSetting>.instance.assetLoadUrl + "ip.txt", RequestCallBack);
                    }
                    else
                    {
                        instance.StartConnect(ServerIP);
                    }
                    tip.gameObject.SetActive(false);
                }
            });
            return;
        }
        if (IsAliYun)
        {
            MonoSingleton<HttpHelper>.instance.RequestData(MonoSingleton<ProjectSetting>.instance.assetLoadUrl + "ip.txt", RequestCallBack);
        }
        else
        {
            instance.StartConnect(ServerIP);
        }
    }
    /// <summary>
    /// Restarts the ping loop, and is called from Update each time the state flag reports a live
    /// connection.
    /// </summary>
    void CheckResServerNetWorkReady()
    {
        lock ("CheckResServerNetWorkReady")
        {
            StopCoroutine(PingConnect());
            StartCoroutine(PingConnect());
        }
    }
    /// <summary>
    /// ping连接
    /// </summary>
    /// <returns></returns>
    IEnumerator PingConnect()
    {
        int nTime = 0;
        while (connected)
        {
            Ping ping = new Ping(socketHelp.PublicIpAddress.Split(':')[0]);
            while (!ping.isDone)
            {
                yield return new WaitForSeconds(0.2f);
                // doneTime is a field, so the poll count carries across loop runs until a ping
                // completes or the limit resets it.
                if (doneTime >= 30)
                {
                    PingTime = 460;
                    doneTime = 0;
                   
                    Dispose(false);
                    StopCoroutine(PingConnect());
                    yield break;
                }
                doneTime++;
            }

            if (ping != null)
            {
                if (ping.isDone)
                {
                    doneTime = 0;
                    PingTime = ping.time < 0 ? 460 : ping.time;
                    if (PingTime >= 460)
                    {
                        nTime++;
                        ping.DestroyPing();
                        ping = null;
                        if (nTime >= 5)
                        {
                            nTime = 0;
                            Dispose(false);
                            StopCoroutine(PingConnect());
                            yield break;
                        }
                        yield return new WaitForSeconds(0.3f);
                    }
                    else
                    {
                        nTime = 0;
                        ping.DestroyPing();
                        ping = null;
                        yield return new WaitForSeconds(new System.Random().Next(1, 7));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 断线 换另一个ip连接
    /// </summary>
    public void CancelSend()
    {
        IsCancel = true;
        if (IsAliYun)
        {
            MonoSingleton<HttpHelper>.instance.RequestData(MonoSingleton<ProjectSetting>.instance.assetLoadUrl + "ip.txt", RequestCallBack);
        }
        else
        {
            instance.StartConnect(ServerIP);
        }
    }
    private bool  IsAgain;
    /// <summary>
    /// Handles the ip.txt response. "a:1#b:2" splits into two entries; when switching, an entry
    /// equal to the current ServerIP is removed first, and one entry is then picked at random and
    /// trimmed. A single entry is used as is, and a null or empty response keeps the previous
    /// ServerIP. In every case IsCancel is cleared and a connection is started.
    /// </summary>
    void RequestCallBack(object obj)
    {
        var str = (string)obj;
        if (IsAgain)
        {
            MonoSingleton<DllLoader>.instance.StartDllLoader();
            IsAgain = false;
        }

        if (!string.IsNullOrEmpty(str))
        {
            string[] arr = str.Split('#');
            if (arr.Length > 1)
            {
                ArrayList ListPort = new ArrayList(arr);
                if (IsCancel)
                {
                    ListPort.Remove(ServerIP);
                }
                ServerIP = ListPort[new System.Random().Next(0, ListPort.Count)].ToString().Trim();
            }
            else
            {
                ServerIP = arr[0].Trim();
            }
        }
        IsCancel = false;
        instance.StartConnect(ServerIP);
    }



    /// <summary>
    /// 隐藏提示
    /// </summary>
    public static void HideNotice()
    {
        OffLineNotice.gameObject.SetActive(false);
    }

    #region 不能删除 影响android ios 切换出现游戏卡顿
    /// <summary>
    /// True only on Android and iOS players, so the pause and focus handlers below do nothing on
    /// desktop or in the editor.
    /// </summary>
    private bool IsApp = ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && !(Application.platform == RuntimePlatform.WindowsEditor));
    /// <summary>
    /// On pause, resets the count and starts a one-second System.Timers.Timer, created on first use
    /// and reused later, so Mytimer_tick counts seconds spent in the background.
    /// </summary>
    protected void OnApplicationPause(bool pause)
    {
        if (IsApp && IsPay || !IsApp)
        {
            return;
        }

        lock (lock_focus)
        {
            UnityEngine.Application.runInBackground = true;
            if (pause)
            {
                IsPause = true;
                ChangeTimeCount = 0;
                if (Changetimer == null)
                {
                    Changetimer = new System.Timers.Timer(1000);
                    Changetimer.Elapsed += new System.Timers.ElapsedEventHandler(Mytimer_tick);
                }
                Changetimer.Start();
            }
        }
    }
    /// <summary>
    /// Stops the background timer if it has ticked. On regaining focus after a pause, it refreshes
    /// ReceIveTime so the 7 s receive check in OnOperationRequest starts from now. If the link
    /// dropped and IsStopTime is false, it reconnects to the last address unless the disconnect was
    /// deliberate, and publishes the current connected value.
    /// </summary>
    protected void OnApplicationFocus(bool focus)
    {
        lock (lock_focus)
        {
            if (ChangeTimeCount > 0)
            {
                Changetimer.Stop();
            }
            if ((IsApp && IsPay) || !IsApp)
            {
                return;
            }

            if (focus)
            {
                UnityEngine.Application.runInBackground = false;
                if (IsPause)
                {
                    socketHelp.ReceIveTime = DateTime.Now;
                    IsPause = false;
                    if (!connected)
                    {
                        if (!IsStopTime)
                        {
                            if (!IsActive)
                            {
                                StartConnect(socketHelp.PublicIpAddress);
                            }
                            dd.SetData("ReceiveConnectStatic" + BDLauncher.LoadDllExtraPath, connected, true);
                        }
                    }
                }
            }
            else
            {
                UnityEngine.Application.runInBackground = false;
            }
        }
    }
    /// <summary>
    /// Seconds counted by Mytimer_tick during the current pause, reset to 0 at each pause.
    /// </summary>
    private static long ChangeTimeCount = 0;
    #region pc停留
    /// <summary>
    /// Runs on a thread-pool thread from System.Timers.Timer, not on the Unity main thread. On the
    /// fifth tick, about five seconds in the background, it stops the timer and calls
    /// Dispose(false), which leaves IsActive false so regaining focus can reconnect.
    /// </summary>
    private void Mytimer_tick(object sender, System.Timers.ElapsedEventArgs e)
    {
        if (!IsPause)
        {
            Changetimer.Stop();
            return;
        }
        ChangeTimeCount++;
        if (ChangeTimeCount == 5)
        {
            Changetimer.Stop();
            Dispose(false);
        }
    }
    #endregion
    #endregion
    /// <summary>
    /// Filled by AddMsg and drained by Update, both under a lock on the queue itself.
    /// </summary>
    public Queue<OperationResponse> _msg = new Queue<OperationResponse>();
    /// <summary>
    /// 每帧更新 
    /// </summary>
    void Update()
    {
        if (statelock)
        {
            lock (lock_object)
            {
                statelock = false;
                if (connected)
                {
                    CheckResServerNetWorkReady();
                }
                else
                {
                    StopCoroutine(PingConnect());
                }
                if (ConnectCallBack != null&& connected)
                {
                    IsActive = false;
                    ConnectCallBack(connected);
                }
                else
                {
                    dd.SetData("ReceiveConnectStatic" + BDLauncher.LoadDllExtraPath, connected, true);
                }
            }
        }
        #region 优化后大厅消息读取
        if (_msg.Count != 0 && islock)
        {
            lock (_msg)
            {
                var mg = _msg.Dequeue();
                BDebug.Log("数据分发" + BDLauncher.LoadDllExtraPath, "#00EEEE");
                if (MsgCallBack != null)
                {
                    MsgCallBack(mg);
                }
                else
                {
                    dd.SetData("ReceiveMsg" + BDLauncher.LoadDllExtraPath, mg, true);
                }
                if (_msg.Count==0)
                {
                    islock = false;
                }
            }
        }
        #endregion
    }


    /// <summary>
    /// 断开连接
    /// </summary>
    public bool Dispose(bool NowIsActive = true)
    {
        IsActive = NowIsActive;
        if (socketHelp == null)
        {
            return false;
        }
        socketHelp.ReceIveTime = DateTime.Now;
        socketHelp.Stop();
        return true;
    }

    private int nextSendTickCount = Environment.TickCount;




    /// <summary>
    /// Stops the socket when this component is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (socketHelp != null)
        {
            socketHelp.Stop();
        }
    }

    /// <summary>
    /// 发送socket消息
    /// </summary>
    /// <param name="MainCode"></param>
    /// <param name="ChildCode"></param>
    /// <param name="parameters"></param>
    public void OnOperationRequest(int MainCode, int ChildCode, Dictionary<int, object> parameters = null)
    {
        // Started here and stopped in AddMsg, which logs its elapsed milliseconds.
        watch.Start();
        OperationRequest operationRequest = new OperationRequest();
        operationRequest.MainCode = MainCode;
        operationRequest.ChildCode = ChildCode;
        operationRequest.ReturnData = parameters;
        var da = JsonConvert.SerializeObject(operationRequest);
        BDebug.Log(da, "yellow");
        if (connected)
        {
            if (socketHelp.IsXinTiao) {
                var ReceiveTime = (DateTime.Now - socketHelp.ReceIveTime).TotalSeconds;
                if (ReceiveTime > 7)
                {
                    Dispose(false);
                }
            }
            if (!socketHelp.Send(da))
            {
                Dispose(false);
            } 
        }
        else
        {
            ConnectCallBack = (s) =>
            {
                ConnectCallBack = null;
                socketHelp.Send(da);
            };
            if (socketHelp == null|| string.IsNullOrEmpty(socketHelp.PublicIpAddress))
            {
                StartConnect(ServerIP);
                return;
            }
            StartConnect(socketHelp.PublicIpAddress);
        }
    }
    /// <summary>
    /// 弹出提示框
    /// </summary>
    public static void ShowNotice(string notice = "正在加载......")
    {
        if (OffLineNotice != null)
        {
            OffLineNotice.transform.SetParent(GameObject.Find("Top").transform);
            OffLineNotice.transform.localPosition = Vector3.zero;
            OffLineNotice.transform.localScale = Vector3.one;
            OffLineNotice.transform.GetChild(1).GetComponent<Text>().text = notice;
            OffLineNotice.transform.SetAsLastSibling();
            OffLineNotice.gameObject.SetActive(true);
        }

    }



    /// <summary>
    /// Listener channel "NetData". Update publishes connection state to it, and messages when no
    /// MsgCallBack is set, under keys suffixed with the DLL path.
    /// </summary>
    private DataListenerService dd = DataListenerServer.Create("NetData");
    System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
    /// <summary>
    /// 接收服务器返回消息
    /// </summary>
    /// <param name="data"></param>
    public void AddMsg(OperationResponse data)
    {
        watch.Stop();
        BDebug.Log("收到消息所有時間：" + watch.ElapsedMilliseconds + "ms", "orange");
        lock (_msg)
        {
            _msg.Enqueue(data);
            islock = true;
        }
    }
    private bool islock;
    private bool statelock;
    /// <summary>
    /// 设置连接状态
    /// </summary>
    /// <param name="isconnect"></param>
    public void SetConnectStateLock(bool isconnect)
    {
        lock (lock_object)
        {
            BDebug.Log("connected："+ isconnect, "green");
            connected = isconnect;
            statelock = true;
        }
    }
}
