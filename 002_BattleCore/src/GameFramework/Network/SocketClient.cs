/*
 * Keeps a TCP connection to the game server, frames outgoing messages and cuts the incoming byte
 * stream into messages for NetworkManager. SendConnect starts an asynchronous connect through
 * ConnectServer, and OnConnect starts a read loop in which OnRead passes each chunk to OnReceive,
 * which buffers bytes until whole frames can be handed to OnReceivedMessage. WriteMessage builds a
 * length, type and sequence-number frame and begins an asynchronous write. Failures go through
 * AddReConnect to NetworkManager, and ExecuteReConnect retries while the _autoConnectTime budget
 * lasts. OnRegister must run before data arrives, and _lockObj serializes the callbacks with
 * connect and close.
 */
using GameFramework.EventSystem;
using GameFramework.Security;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

namespace GameFramework.Network
{
    /// <summary>
    /// Passed as the async state of each read, so OnRead ends and restarts the read on the client
    /// and stream that began it, even if _client has since been replaced.
    /// </summary>
    public class SocketState
    {
        public TcpClient NetTcpClient;

        public NetworkStream NetSstream;

        public SocketState(TcpClient clien, NetworkStream stream)
        {
            NetTcpClient = clien;
            NetSstream = stream;
        }
    }

    /// <summary>
    /// A Client for connecting to a TCP Server<br></br>
    /// </summary>
    public class SocketClient
    {
        /// <summary>
        /// SocketClient mTcpClient
        /// </summary>
        private TcpClient _client;

        /// <summary> 
        /// NetworkStream(_client.Client返回的是一个Socket包括GetStream)比较方便，
        /// 这里采用了NetworkStream
        /// </summary>
        private NetworkStream _socketStream;

        /// <summary> 
        /// BinaryReader二进制编码器
        /// </summary>
        private BinaryReader _binReader;

        /// <summary>
        /// Holds received bytes across reads until a whole frame is present; a partial frame stays
        /// here between OnReceive calls.
        /// </summary>
        private MemoryStream _memStream;

        /// <summary>
        /// One receive buffer of MaxRead bytes, reused by every BeginRead and cleared after each
        /// chunk is processed.
        /// </summary>
        private readonly byte[] _byteBuffer;

        /// <summary>
        /// 流水号
        /// </summary>
        private int _msgIndex;

        /// <summary>
        /// 每次读取字节数
        /// </summary>
        private const int MaxRead = 8192;

        /// <summary>
        /// 消息最小长
        /// </summary>
        private const int MinMessageLen = 10;

        /// <summary>
        /// Guards _client, the streams and the receive buffer between WriteMessage, ConnectServer
        /// and the socket callbacks, which may run on other threads.
        /// </summary>
        private readonly object _lockObj;

        //自动重连次数
        private int _autoConnectTime = 3;

        public SocketClient()
        {
            _client = null;
            _socketStream = null;
            _binReader = null;
            _memStream = null;
            _byteBuffer = new byte[MaxRead];
            _msgIndex = 0;
            _lockObj = new object();
        }

        /// <summary>
        /// Must run before any data is received, since OnReceive writes to _memStream and reads
        /// through _binReader.
        /// </summary>
        public void OnRegister()
        {
            _memStream = new MemoryStream();
            _binReader = new BinaryReader(_memStream);
        }

        /// <summary>
        /// Closes the connection, then disposes the receive buffer and reader; OnRegister must run
        /// again before the client can receive after this.
        /// </summary>
        public void OnRemove()
        {
            Close();

            if (_binReader != null)
            {
                _binReader.Close();
            }

            if (_memStream != null)
            {
                _memStream.Close();
            }
        }

        /// <summary>
        /// Manual reconnect: shows the loading UI, restores the full budget of 3 automatic retries
        /// and drops the current connection before connecting again.
        /// </summary>
        public void ReConnectServer()
        {
            Debug.Log("重新连接");
            Singleton<LoadingMgr>.Instance.ShowUILoading(true);

            _autoConnectTime = 3;
            Close();
            SendConnect();
        }

        /// <summary>
        /// 连接服务器
        /// </summary>
        /// <param name="host">IP地址</param>
        /// <param name="port">端口</param>
        private void ConnectServer(string host, int port)
        {
            lock (_lockObj)
            {
                // Only one client is live at a time; Close also resets the NetworkManager
                // connection and login flags.
                if (_client != null)
                {
                    Close();
                }

            try
                {
                    //解决真机上创建tcpClient异常问题，IOS上Xcode创建真机包安装到手机上之后第一次安装会弹出询问是否允许创建通信弹窗
                    if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        // On iOS the socket family follows the local host's addresses: if any is
                        // IPv6 an IPv6 client is created, otherwise IPv4; other platforms always
                        // use IPv4.
                        IPAddress[] ips = Dns.GetHostAddresses(Dns.GetHostName());
                        bool bFind = false;
                        foreach (IPAddress ip in ips)
                        {
                            if (AddressFamily.InterNetworkV6.Equals(ip.AddressFamily))
                            {
                                bFind = true;
                            }
                        }

                        if (bFind)
                        {
                            _client = new TcpClient(AddressFamily.InterNetworkV6);
                        }
                        else
                        {
                            _client = new TcpClient(AddressFamily.InterNetwork);
                        }
                    }
                    else
                    {
                        _client = new TcpClient(AddressFamily.InterNetwork);
                    }
                    // NoDelay turns off Nagle batching so small game messages are sent at once;
                    // the sequence number restarts at 0 for every new connection.
                    _client.SendTimeout = 1000;
                    _client.ReceiveTimeout = 1000;
                    _client.NoDelay = true;
                    _msgIndex = 0;

                    NetworkManager.Connecting = true;
                    NetworkManager.IsConnect = false;
                    // this method doesn't block
                    _client.BeginConnect(host, port, OnConnect, _client);
                }
                catch (Exception e)
                {
                    // Failures while creating the client or starting the connect are reported as a
                    // connect event rather than thrown to the caller.
                    AddReConnect(e);
                }
            }
        }

        private void OnConnect(IAsyncResult asr)
        {
            lock (_lockObj)
            {
                TcpClient tcpClient = (TcpClient) asr.AsyncState;
                // If _client was closed or replaced after BeginConnect, this result is stale: the
                // connect is still ended with its errors ignored, the old client is closed, and
                // shared state is left alone.
                bool closed = tcpClient != _client;
                try
                {
                    if (closed)
                    {
                        try
                        {
                            tcpClient.EndConnect(asr);
                        }
                        catch (Exception)
                        {
                        }

                        tcpClient.Close();
                        return;
                    }

                    _client.EndConnect(asr);

                    if (_client.Connected)
                    {
                        // Starts the read loop that OnRead keeps alive by issuing the next read
                        // after each chunk.
                        _socketStream = _client.GetStream();
                        _client.GetStream().BeginRead(_byteBuffer, 0, MaxRead, OnRead,
                            new SocketState(_client, _client.GetStream()));

                        NetworkManager.IsConnect = true;
                        NetworkManager.Connecting = false;
                        // A successful connect restores the retry budget used by ExecuteReConnect.
                        _autoConnectTime = 3;

                        //连接成功 判断是否登陆中
                        if (NetworkManager.LoginState == 1)
                        {
                            // LoginState is 1 when the connect came from SendConnect, so a
                            // successful connect, including a reconnect, triggers the login event.
                            MonoBehaviourSingleton<NetworkManager>.Instance.AddEvent(NetworkEventType.EventTrigger,
                                GameEventType.StartGameLogin);
                        }
                    }
                    else
                    {
                        // EndConnect returned but the client is not connected, which is treated
                        // like a failure.
                        AddReConnect();
                    }
                }
                catch (Exception e)
                {
                    //异常重连
                    AddReConnect(e);
                }
            }
        }

        /// <summary>
        /// 写数据
        /// </summary>
        /// <param name="message">消息体</param>
        /// <param name="msgId">消息协议类型</param>
        /// <param name="encrypt">是否加密消息体</param>
        /// <returns></returns>
        public int WriteMessage(int msgId, byte[] message, bool encrypt = false)
        {
            // The sequence number before the increment is the one written into the frame and
            // returned to the caller.
            int index = _msgIndex;
            MemoryStream ms = null;
            using (ms = new MemoryStream())
            {
                ms.Position = 0;
                BinaryWriter writer = new BinaryWriter(ms);

                //是否进行加密处理对于敏感数据还是要进行加密传出
                if (encrypt)
                {
                    // The body is prefixed by a 6-byte header: the 2-byte message type, then the
                    // 4-byte sequence number.
                    byte[] data = new byte[message.Length + 2 + 4];
                    // Encrypted layout: type at bytes 0–1, sequence at 2–5, body from 6; the whole
                    // block is encrypted and prefixed with a 2-byte ciphertext length.
                    Array.Copy(message, 0, data, 6, message.Length);
                    Array.Copy(BitConverter.GetBytes(Converter.GetBigEndian((ushort) msgId)), 0, data, 0, 2);
                    Array.Copy(BitConverter.GetBytes(Converter.GetBigEndian(index)), 0, data, 2, 4);

                    //加密数据体
                    var encryptData = EncryptAES.AESEncrypt(data);

                    // If encryption fails the message is not sent, -1 is returned and the sequence
                    // number is not advanced.
                    if (encryptData != null && encryptData.Length > 0)
                    {
                        writer.Write(Converter.GetBigEndian((ushort) (encryptData.Length)));
                        writer.Write(encryptData);
                    }
                    else
                    {
                        MonoBehaviourSingleton<NetworkManager>.Instance.AddEvent(NetworkEventType.Message,
                            "Security.EncryptAES.AESEncrypt Error!");
                        return -1;
                    }
                }
                else
                {
                    // The length counts the whole frame including itself: a 20-byte body gives 20
                    // + 10 = 30, followed by 26 more bytes.
                    writer.Write(Converter.GetBigEndian(message.Length + MinMessageLen)); //消息体长度4bit
                    writer.Write(Converter.GetBigEndian((ushort) msgId)); //消息类型2bit
                    writer.Write(Converter.GetBigEndian(index)); //消息序号4bit
                    writer.Write(message); //消息体n bit
                }

                writer.Flush();

                // Wraps to 0 after Int32.MaxValue; the number advances even if the write below
                // does not happen.
                _msgIndex = _msgIndex == Int32.MaxValue ? 0 : _msgIndex += 1;

                lock (_lockObj)
                {
                    try
                    {
                        // Without a live client nothing is written and a reconnect event is
                        // raised, but the sequence number is still returned.
                        if (_client != null && _client.Connected)
                        {
                            // ToArray returns a copy, so the buffer passed to BeginWrite outlives
                            // the disposal of ms.
                            byte[] _bytes = ms.ToArray();
                            _client.GetStream().BeginWrite(_bytes, 0, _bytes.Length, OnWrite, _client.GetStream());
                        }
                        else
                        {
                            AddReConnect();
                        }
                    }
                    catch (Exception e)
                    {
                        //异常重连
                        AddReConnect(e);
                    }
                }
            }

            return index;
        }

        private void OnRead(IAsyncResult asr)
        {
            int bytesRead = 0;
            var state = (SocketState) asr.AsyncState;

            //記得要捕捉和處理SocketException
            if (state.NetTcpClient == null || state.NetTcpClient.Connected == false)
            {
                // A closed or cleared client ends the read loop without starting another read.
                return;
            }

            lock (_lockObj)
            {
                try
                {
                    lock (state.NetSstream)
                    {
                        bytesRead = state.NetSstream.EndRead(asr);
                    }

                    // A read of zero bytes means the peer closed the connection.
                    if (bytesRead < 1)
                    {
                        AddReConnect();
                        return;
                    }

                    // OnReceive can throw InvalidDataException on a bad length; the catch below
                    // turns it into a reconnect event.
                    OnReceive(_byteBuffer, bytesRead);
                    lock (state.NetSstream)
                    {
                        Array.Clear(_byteBuffer, 0, _byteBuffer.Length);
                        // The next read reuses the same state, so the loop stays on this
                        // connection.
                        state.NetSstream.BeginRead(_byteBuffer, 0, MaxRead, OnRead, state);
                    }
                }
                catch (Exception ex)
                {
                    //异常重连
                    AddReConnect(ex);
                }
            }
        }

        //异步写数据
        private void OnWrite(IAsyncResult r)
        {
            // Write errors become reconnect events instead of escaping the callback.
            lock (_lockObj)
            {
                try
                {
                    _socketStream.EndWrite(r);
                }
                catch (Exception ex)
                {
                    //异常重连
                    AddReConnect(ex);
                }
            }
        }

        /// <summary>
        /// 数据接收
        /// </summary>
        private void OnReceive(byte[] bytes, int length)
        {
            // New bytes are appended after any leftover partial frame, and parsing restarts from
            // the beginning, which is always a frame boundary.
            _memStream.Seek(0, SeekOrigin.End);
            _memStream.Write(bytes, 0, length);
            //Reset to beginning
            _memStream.Seek(0, SeekOrigin.Begin);

            // Loops while at least a full header of 10 bytes remains.
            while (RemainingBytes() >= MinMessageLen)
            {
                // Example: a 40-byte buffer holding a 30-byte frame and the first 10 bytes of a
                // 50-byte frame yields the first frame, then reads length 50, finds 6 < 46 bytes,
                // backs up 4 bytes and keeps those 10 bytes.
                int messageLen = Converter.GetBigEndian(_binReader.ReadInt32());
                if (messageLen < MinMessageLen)
                {
                    // A length below the header size means the stream has lost its framing, so all
                    // buffered bytes are dropped before throwing.
                    _memStream.SetLength(0);
                    throw new InvalidDataException("Invalid message length ->" + messageLen);
                }

                if (RemainingBytes() >= messageLen - 4)
                {
                    MemoryStream ms = null;
                    using (ms = new MemoryStream())
                    {
                        BinaryWriter writer = new BinaryWriter(ms);
                        // Copies the type, sequence and body, that is everything after the length
                        // field, into its own stream.
                        writer.Write(_binReader.ReadBytes(messageLen - 4));
                        ms.Seek(0, SeekOrigin.Begin);
                        OnReceivedMessage(ms);
                    }
                }
                else
                {
                    //Back up the position four bytes
                    _memStream.Position = _memStream.Position - 4;
                    break;
                }
            }

            //Create a new stream with any leftover bytes
            byte[] leftover = _binReader.ReadBytes((int) RemainingBytes());
            // Rebuilds the buffer with only the unparsed bytes, so the next OnReceive starts at a
            // frame boundary.
            _memStream.SetLength(0); //Clear
            _memStream.Write(leftover, 0, leftover.Length);
        }

        /// <summary>
        /// 剩余的字节
        /// </summary>
        private long RemainingBytes()
        {
            return _memStream.Length - _memStream.Position;
        }

        /// <summary>
        /// 接收到消息
        /// </summary>
        private void OnReceivedMessage(MemoryStream ms)
        {
            // The payload holds a 2-byte type, a 4-byte sequence number, and the body in the
            // remaining bytes.
            BinaryReader br = new BinaryReader(ms);
            //消息类型  2字节
            ushort messageType = Converter.GetBigEndian(br.ReadUInt16());
            // Type 0 is not dispatched; it is reported as a message event instead.
            if (messageType > 0)
            {
                int packetId = Converter.GetBigEndian(br.ReadInt32());
                byte[] t_buffer = br.ReadBytes((int) (ms.Length - ms.Position));
                MonoBehaviourSingleton<NetworkManager>.Instance.AddMessage(messageType, packetId, t_buffer);
            }
            else
            {
                MonoBehaviourSingleton<NetworkManager>.Instance.AddEvent(NetworkEventType.Message,
                    "messageId error ->" + messageType);
            }
        }

        /// <summary>
        /// Setting _client to null makes pending connect results stale in OnConnect; the login and
        /// connection flags are cleared even if no client existed.
        /// </summary>
        public void Close()
        {
            Debug.Log("断开网络");
            if (_client != null)
            {
                if (_socketStream != null)
                {
                    _socketStream.Close();
                    _socketStream = null;
                }

                _client.Close();
                _client = null;
            }

            NetworkManager.LoginState = 0;
            NetworkManager.IsLoggedIn = false;
            NetworkManager.IsConnect = false;
            NetworkManager.Connecting = false;
        }

        public void SendConnect()
        {
            // LoginState 1 tells OnConnect to fire the login event once connected.
            NetworkManager.LoginState = 1;
            ConnectServer(GameMain.Instance.ServerAddress, Convert.ToInt32(GameMain.Instance.ServerPort));
        }

        /// <summary>
        /// TcpClient.Connected only reflects the last operation, so a connected client is probed: a
        /// zero-byte non-blocking send, then a 20-microsecond Poll that is readable with nothing
        /// available means the peer has closed.
        /// </summary>
        public bool Connected()
        {
            if (_client == null || !_client.Connected)
            {
                //未连接或者连接断开
                return false;
            }
            else
            {
                //已连接的话，此时可能出现客户端断开，服务器还有连接待处理的可能性
                bool _Connected = true;
                try
                {
                    Socket _Socket = _client.Client;
                    _Socket.Blocking = false;
                    _Socket.Send(new byte[1], 0, 0);
                    _Connected = true;
                    if (_client.Client.Poll(20, SelectMode.SelectRead) == true && _client.Client.Available == 0)
                    {
                        _Connected = false;
                    }
                }
                catch (SocketException e)
                {
                    // Error code 10035 still counts as connected; any other socket error counts as
                    // disconnected.
                    if (e.NativeErrorCode.Equals(10035))
                    {
                        _Connected = true;
                    }
                    else
                    {
                        _Connected = false;
                    }
                }

                return _Connected;
            }
        }

        /// <summary>
        /// Only queues a connect event with the optional exception on NetworkManager; it does not
        /// reconnect by itself.
        /// </summary>
        private void AddReConnect(Exception ex = null)
        {
            MonoBehaviourSingleton<NetworkManager>.Instance.AddConnectEvent(ex);
        }

        /// <summary>
        /// With budget left and the probe reporting disconnected, one retry is spent and a new
        /// connect started; a still-connected client leaves the budget unchanged. At 0 the inner
        /// exception's message, else the exception's, else a generic text is raised as an exception
        /// event.
        /// </summary>
        public void ExecuteReConnect(Exception ex)
        {
            if (_autoConnectTime > 0)
            {
                if (!Connected())
                {
                    Debugger.Log("AutoConnect Time->" + _autoConnectTime);
                    _autoConnectTime--;
                    Close();
                    SendConnect();
                }
            }
            else
            {
                var exMsg = "Network Exception!";
                if (ex != null)
                {
                    exMsg = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                }

                MonoBehaviourSingleton<NetworkManager>.Instance.AddEvent(NetworkEventType.Exception, exMsg);
            }
        }
    }
}
