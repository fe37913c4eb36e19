/*
 * Moves server traffic between a socket client and the main thread. Received messages, network
 * events and reconnect requests are put on three queues under one static lock, then drained in
 * Update. Each message is decoded once and passed to the C# handlers registered in ServerMsgMgr,
 * and to Lua when no C# handler exists or the id is one of four fixed ids. A Disconnect event
 * either reconnects at once when the device reports carrier or LAN reachability, or shows a
 * confirm dialog through Lua. Queued reconnect requests are retried one at a time, 1.5 s apart.
 * Going to the background closes a logged-in socket.
 */
using System;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Collections;
using System.Reflection;
using MiniJSON;
using GameFramework;
using System.Collections.Generic;
using GameFramework.Network;
using GameFramework.EventSystem;
using UnityEngine;
using UnityEngine.Profiling;

namespace GameFramework
{
    public class NetworkManager : MonoBehaviourSingleton<NetworkManager>
    {
        // Variable
        private SocketClient _socket = null;
        private NetworkPing _ping = null;

        /// <summary>
        /// True while a DelayTryConnect coroutine is pending, so Update never starts a second one
        /// before the first has taken its request.
        /// </summary>
        private bool _delayConnect = false;

        private string _connectURL = null;

        /// <summary>
        /// Each entry is one reconnect request from AddConnectEvent; only the exception object is
        /// handed on to ExecuteReConnect.
        /// </summary>
        private readonly Queue<Exception> _queueReConnect = new Queue<Exception>();
        /// <summary>
        /// Received server messages wait here for Update, which dispatches them in arrival order.
        /// </summary>
        private readonly Queue<RecvMsgData> _queueSCMassage = new Queue<RecvMsgData>();
        private readonly Queue<KeyValuePair<NetworkEventType, object>> _queueNetworkEvents = new Queue<KeyValuePair<NetworkEventType, object>>();
        /// <summary>
        /// Static and shared by all three queues, so one lock covers producers on any thread and
        /// the main-thread drains.
        /// </summary>
        private static readonly object m_lockObject = new object();

        /// <summary>
        /// Once true, AddConnectEvent drops new requests and the foreground handler does not
        /// reconnect.
        /// </summary>
        private static bool _remoteLogin = false;

        /// <summary>
        /// In this file, creating a socket resets it to 0. OnBackgrondSwitch treats 3 or more as
        /// logged in for the background close, and needs exactly 0 to reconnect on return.
        /// </summary>
        public static int LoginState;
        public static bool IsConnect;
        public static bool IsLoggedIn;
        public static bool Connecting;
        public static bool AppBackgrond;

        public const bool Encrypt = false;
        private const int NetMsgBoxDisconnect = 0;
        private const int NetMsgBoxKicked = 1;

        private SocketClient NetSocketClient
        {
            get
            {
                // Creating a socket resets the static login flags, so a new client never starts
                // out marked as connected or logged in.
                if (_socket == null)
                {
                    NetworkManager.LoginState = 0;
                    NetworkManager.IsConnect = false;
                    NetworkManager.IsLoggedIn = false;
                    _remoteLogin = false;
                    _socket = new SocketClient();
                }

                return _socket;
            }
        }

        private NetworkPing NetPing
        {
            get
            {
                if (_ping == null)
                {
                    _ping = new NetworkPing();
                }

                return _ping;
            }
        }

        // Unity method

        /// <summary>
        /// 初始化
        /// </summary>
        void Awake()
        {
            // The socket getter runs here first, so the login flags are reset before anything else
            // uses the socket.
            NetSocketClient.OnRegister();
            NetPing.OnRegister();
        }

        public void CloseSocket()
        {
            _socket.Close();
        }

        public void Init()
        {
            // 游戏登录
            Singleton<LuaMgr>.Instance.CallFunc("CsCallGame.NetworkStart");
            // OnBackgrondSwitch decides whether to close the socket or reconnect when the app
            // changes focus.
            Singleton<GameEventMgr>.Instance.AddEvent<bool>(GameEventType.BackgroundSwitch, OnBackgrondSwitch);
        }

        public void Unload()
        {
            Singleton<LuaMgr>.Instance.CallFunc("NetworkUnload");
        }

        /// <summary>
        /// 添加消息到队列
        /// </summary>
        public void AddMessage(ushort msgId, int msgIndex, byte[] message)
        {
            if (message == null)
            {
                Debugger.LogError("Message Error ->" + message);
                return;
            }

            // Enqueued under the shared lock because Update dequeues from the same queue.
            lock (m_lockObject)
            {
                _queueSCMassage.Enqueue(new RecvMsgData(msgId, msgIndex, message));
            }
        }

        /// <summary>
        /// 添加事件队列
        /// </summary>
        public void AddEvent(NetworkEventType id, object args)
        {
            lock (m_lockObject)
            {
                _queueNetworkEvents.Enqueue(new KeyValuePair<NetworkEventType, object>(id, args));
            }
        }

        public void AddConnectEvent(Exception ex)
        {
            // This drop also covers the kicked case: after a remote login, no further retries are
            // queued.
            if (AppBackgrond || _remoteLogin) // 后台情况不去尝试重连
            { return; }

            lock (m_lockObject)
            {
                _queueReConnect.Enqueue(ex);
            }
        }

        public void SetRemoteLogin(bool login)
        {
            _remoteLogin = login;
            if (_remoteLogin) // 顶号清理重连队列
            {
                lock (m_lockObject) _queueReConnect.Clear();
            }
            // These two calls run whether login is true or false. The loading UI is hidden and the
            // kicked dialog (NetMsgBoxKicked) is shown either way.
            Singleton<LoadingMgr>.Instance.ShowUILoading(false);
            Singleton<LuaMgr>.Instance.VoidCallFunc("ShowNetworkConfirm", NetMsgBoxKicked);
        }
        /// <summary>
        /// update队列消息
        /// </summary>
        void Update()
        {
            Profiler.BeginSample("[Debug]DispatchMessage");
            // Each item is taken under m_lockObject, which the socket thread enqueues under, and
            // handled outside it.
            RecvMsgData recvMsgData;
            // The loop drains the whole queue in one frame, including messages that arrive while
            // it runs.
            while (TryTake(_queueSCMassage, out recvMsgData))
            {
                DispatchMessage(recvMsgData.MsgId, recvMsgData.MsgIndex, recvMsgData.MsgBody);
            }
            Profiler.EndSample();

            KeyValuePair<NetworkEventType, object> arg;
            {
                // Events are drained after messages. A Disconnect queued in the same frame is
                // therefore handled after every message already waiting.
                while (TryTake(_queueNetworkEvents, out arg))
                {
                    switch (arg.Key)
                    {
                        case NetworkEventType.EventTrigger:
                            Singleton<GameEventMgr>.Instance.TriggerEvent((GameEventType)arg.Value);
                            break;
                        case NetworkEventType.Message:
                            Debugger.LogError(Convert.ToString(arg.Value));
                            break;
                        case NetworkEventType.Exception: // 包逻辑等异常不走此处
                        case NetworkEventType.Disconnect:
                            Debugger.LogWarning(Convert.ToString(arg.Value));
                            if (arg.Key == NetworkEventType.Disconnect)
                            {
                                // Only carrier-data or LAN reachability triggers an immediate
                                // reconnect. The break here leaves the switch, so the dialog below
                                // is skipped.
                                if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork ||
                                    Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
                                {
                                    NetSocketClient.ReConnectServer();
                                    break;
                                }
                            }

                            // Reached by every Exception event, and by a Disconnect when the
                            // device reports NotReachable.
                            Singleton<LoadingMgr>.Instance.ShowUILoading(false);
                            Singleton<LuaMgr>.Instance.VoidCallFunc("ShowNetworkConfirm", NetMsgBoxDisconnect);
                            // Stops any scheduled CheckNetworkState calls while the disconnect
                            // dialog is up.
                            CancelInvoke("CheckNetworkState");
                            break;
                        default:
                            break;
                    }
                }
            }

            // The lock covers only this if statement. Example: three requests queued give retries
            // at about 1.5 s, 3 s and 4.5 s. Each coroutine takes one request, and the next Update
            // sees the remaining count and starts another.
            lock (m_lockObject)
            if (!_delayConnect && _queueReConnect.Count > 0)
            {
                _delayConnect = true;
                StartCoroutine(DelayTryConnect());
            }
        }

        /// <summary>
        /// Returns false once the queue is empty, which ends the drain loops in Update.
        /// </summary>
        static bool TryTake<T>(Queue<T> queue, out T item)
        {
            lock (m_lockObject)
            {
                return queue.TryDequeue(out item);
            }
        }

        IEnumerator DelayTryConnect()
        {
            // WaitForSecondsRealtime ignores Time.timeScale, so the delay holds even while the
            // game is paused or slowed.
            yield return new WaitForSecondsRealtime(1.5f);

            // The flag is cleared before the dequeue so the following Update can schedule the next
            // queued request. Only the oldest request is used in each round.
            _delayConnect = false;
            // A remote login meanwhile has emptied the queue: no retry then.
            Exception e;
            if (TryTake(_queueReConnect, out e)) NetSocketClient.ExecuteReConnect(e);
        }

        private void OnBackgrondSwitch(bool inBackground)
        {
            UnityEngine.Debug.LogFormat("[OnBackgrondSwitch]inBackground:{0}, LoginState:{1}, connected:{2}", inBackground, LoginState, NetSocketClient.Connected());
            if (inBackground)
            {
                if (LoginState >= 3 && NetSocketClient.Connected()) // 游戏客户端登录成功
                {
                    // Set before Close so that AddConnectEvent drops reconnect requests while the
                    // app is away.
                    AppBackgrond = true;
                    NetSocketClient.Close();
                }
            }
            else
            {
                // AppBackgrond is cleared here only when the player was not kicked and LoginState
                // is 0. Otherwise it keeps its value.
                if (!_remoteLogin && LoginState == 0)
                {
                    AppBackgrond = false;
                    // Both address and port must be non-empty strings, as stored by SendConnect.
                    // Without them there is nothing to reconnect to.
                    if (GameMain.Instance.ServerAddress.Length > 0 && GameMain.Instance.ServerPort.Length > 0)
                    {
                        if (!NetSocketClient.Connected())
                        {
                            CheckNetworkState();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 检测网络状态，尝试重连
        /// 对应于lua调用
        /// </summary>
        public void CheckNetworkState()
        {
            Debug.Log("检测网络状态，尝试重新连接网络");

            // When reachability is NotReachable, nothing happens, and any pending Invoke of this
            // method stays scheduled.
            Debugger.Log("CheckNetworkState:" + Application.internetReachability);
            // 检测是否有网络
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // 关闭弹框
                Singleton<LuaMgr>.Instance.CallFunc("CloseNetworkConfirm");
                // 尝试重连
                NetSocketClient.ReConnectServer();
                // 关闭定时检测
                CancelInvoke("CheckNetworkState");
            }
        }

        /// <summary>
        /// 分发消息 
        /// </summary>
        private void DispatchMessage(ushort msgId, int msgIndex, byte[] msgBytes)
        {
            // Lua may receive the message as well as, or instead of, the C# handlers; the
            // condition at the end decides which.
            Profiler.BeginSample("[Debug]" + "C# dispath");
            bool isHandle = false;
            // A null result means no handler was ever registered for this id, so the message goes
            // to Lua only.
            List<MsgMethod> temp = Singleton<ServerMsgMgr>.Instance.GetMsg(msgId);

            if (temp != null)
            {
                isHandle = true;
                object protoObj = null;
                foreach (MsgMethod item in temp)
                {
                    // The bytes are decoded once, with the first handler's Deserialize, and that
                    // object is shared by every handler in list order. If the result is null, the
                    // next handler decodes again.
                    if (protoObj == null)
                    {
                        try
                        {
                            Profiler.BeginSample("[Debug]" + "C# dispath Deserialize");
                            protoObj = item.Deserialize(msgBytes);
                            Profiler.EndSample();
                        }
                        catch (Exception)
                        {
                            Debug.Log("[消息] 消息：" + msgId + ", protobuf反序列化失败");
                            // A failed decode ends dispatch for this message, and Lua does not
                            // receive it.
                            return;
                        }
                    }
                    Profiler.BeginSample("[Debug]" + "C# dispath 1");
                    // Invoked through reflection on GetMethodObj's object, not on the delegate's
                    // own target. An exception thrown by a handler comes out wrapped in
                    // TargetInvocationException and stops the remaining handlers.
                    MethodInfo mi = item.GetCallback().Method;
                    mi.Invoke(item.GetMethodObj(), new object[] { protoObj });
                    Profiler.EndSample();
                }
            }
            Profiler.EndSample();

            Profiler.BeginSample("[Debug]" + "Lua dispath" + msgId);
            // Example: id 104 with C# handlers runs both C# and Lua. Any other handled id runs C#
            // only. An id with no registered list runs Lua only.
            if (!isHandle || msgId == 1471 || msgId == 104 || msgId == 720 || msgId == 450) //服协商定，lua中优先注册的消息，走C#消息分发会被屏蔽掉。
            {
                Singleton<LuaMgr>.Instance.HandleServerMsg(msgId, msgIndex, msgBytes);
            }
            Profiler.EndSample();
        }

        public void StartSendPing()
        {
            if (IsLoggedIn)
            {
                // Cancelling first keeps a single schedule when this is called again. The first
                // ping goes out at once, then one every 10 s.
                CancelInvoke("OnSendPing");
                InvokeRepeating("OnSendPing", 0, 10.0f);
            }
        }
        private void OnSendPing()
        {
            NetPing.OnSendPing();
        }

        public void SendByteMessage(int msgId, byte[] buffer)
        {
            if (IsConnect)
            {
                NetSocketClient.WriteMessage(msgId, buffer, false);
            }
            else
            {
                // Nothing is sent. The queued Disconnect event becomes a reconnect or a dialog on
                // the next Update.
                AddEvent(NetworkEventType.Disconnect, "SendByteMessage->Network Disconnect!");
            }
        }

        public bool Send(int msgId, object msgData)
        {
            if (IsConnect)
            {
                // With null msgData and a live connection, nothing is written but true is still
                // returned.
                if (msgData != null)
                {
                    MemoryStream memStream = new MemoryStream();
                    // 序列化
                    try
                    {
                        Type t = msgData.GetType();
                        // The lookup needs a public Serialize(Stream, T) on the message's runtime
                        // type. If it is missing, m is null and the resulting exception lands in
                        // the catch, giving false.
                        MethodInfo m = t.GetMethod("Serialize", new Type[] { typeof(Stream), t });
                        m.Invoke(t, new object[] { memStream, msgData });
                    }
                    catch (Exception)
                    {
                        UnityEngine.Debug.LogError("[消息] protobuf序列化失败:" + msgId);
                        return false;
                    }
                    NetSocketClient.WriteMessage(msgId, memStream.ToArray(), false);
                }

                return true;
            }
            else
            {
                AddEvent(NetworkEventType.Disconnect, "SendProtoBufMessage->Network Disconnect!");
                return false;
            }
        }

        public int SendBytes(int msgId, byte[] msgBytes)
        {
            if (IsConnect)
            {
                if (msgBytes != null)
                {
                    // Returns WriteMessage's own value. Not being connected, or null bytes, gives
                    // -1.
                    return NetSocketClient.WriteMessage(msgId, msgBytes, false);
                }
            }
            else
            {
                AddEvent(NetworkEventType.Disconnect, "SendProtoBufMessage->Network Disconnect!");
            }

            return -1;
        }

        void OnDestroy()
        {
            NetSocketClient.OnRemove();

            Debugger.Log("~NetworkManager is destroy!!");
        }

        public void SendConnect(string ip, int port)
        {
            // Stored on GameMain so that OnBackgrondSwitch's address and port check can pass
            // later.
            GameMain.Instance.ServerAddress = ip;
            GameMain.Instance.ServerPort = port.ToString();
            NetSocketClient.SendConnect();
        }

        public void StartConnectServer(string userData)
        {
            if (GameMain.Instance.IsMSDK)
            {

            }
            else
            {

            }
        }

        IEnumerator OnConnectServer(string userData)
        {
            WWW www = null;
            if (GameMain.Instance.IsMSDK)
            {
                // With MSDK, userData is posted as the request body, encoded with
                // Encoding.Default. Otherwise a plain GET is made.
                www = new WWW(_connectURL, Encoding.Default.GetBytes(userData));
                Debugger.Log("游戏登录地址->" + www.url);
            }
            else
            {
                www = new WWW(_connectURL);
                Debugger.Log("游戏登录地址->" + www.url);
            }
            yield return www;
            // On a transport error the coroutine logs it and ends, and the response is not parsed.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debugger.LogError(www.error);

                yield return null;
                yield break;
            }

            Debugger.Log("游戏登录返回->" + www.text);

            if (!string.IsNullOrEmpty(www.text))
            {
                var responseNode = Json.Deserialize(www.text) as Dictionary<string, object>;
                // Convert.ToInt32 is used because MiniJSON returns JSON integers as long, not int.
                int status = Convert.ToInt32(responseNode["status"]);
                if (status == 0)
                {
                    Dictionary<string, object> data = null;
                    if (GameMain.Instance.IsMSDK)
                    {
                    }
                    else
                    {
                    }
                }
                else
                {
                    var event_name = string.Empty;
                    // Each nonzero status is given a message text. Any status other than 1–10 and
                    // 100 falls to the generic failure text at the end.
                    if (status == 1)
                    {
                        event_name = "前往维斯特洛失败，请稍后再试";
                    }
                    else if (status == 2)
                    {
                        event_name = "前往维斯特洛失败，请稍后再试";
                    }
                    else if (status == 3)
                    {
                        event_name = "授权已失效，请重新登录";
                    }
                    else if (status == 4)
                    {
                        event_name = "服务器繁忙，请稍后重试";
                    }
                    else if (status == 5)
                    {
                        event_name = "服务器维护中";
                    }
                    else if (status == 6)
                    {
                        event_name = "您的账号已被封停，请联系客服";
                    }
                    else if (status == 7)
                    {
                        event_name = "前往维斯特洛失败，请稍后再试";
                    }
                    else if (status == 8)
                    {
                        event_name = "前往维斯特洛失败，请稍后再试";
                    }
                    else if (status == 9)
                    {
                        event_name = "未找到该领主的相关情报";
                    }
                    else if (status == 10)
                    {
                        event_name = "账号平台和登录平台不一致";
                    }
                    else if (status == 100)
                    {
                        event_name = "前往维斯特洛失败，请稍后再试";
                    }
                    else
                    {
                        event_name = "账号登录失败，请稍后再试";
                    }
                }
            }
        }

        public void StartQueryFriendServer()
        {
            StartCoroutine(OnQueryFriendServer());
        }

        IEnumerator OnQueryFriendServer()
        {
            yield return null;
        }
    }
}
