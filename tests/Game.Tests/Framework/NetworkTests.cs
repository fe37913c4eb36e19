using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Client2server;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    [Collection("Framework")]
    public class NetworkTests : EngineTest
    {
        readonly List<string> handled = new List<string>();
        readonly List<object> messages = new List<object>();

        const string GameStart = @"
local got = {}
function HandleRecvNetworkMsg(id, index, bytes)
    got[#got + 1] = id .. ':' .. index .. ':' .. #bytes
    if id == 999 then CS.ComLuaCaller.SendMsg(1000, bytes) end
end
function Received() return table.concat(got, ',') end
";

        // A frame as the server sends it: length of the whole frame, message id, sequence, body.
        static byte[] Frame(int id, int seq, params byte[] body)
        {
            var frame = new byte[10 + body.Length];
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(frame.Length)).CopyTo(frame, 0);
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short)id)).CopyTo(frame, 4);
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(seq)).CopyTo(frame, 6);
            body.CopyTo(frame, 10);
            return frame;
        }

        static byte[] Join(params byte[][] parts)
        {
            var all = new List<byte>();
            foreach (byte[] p in parts) all.AddRange(p);
            return all.ToArray();
        }

        // Runs frames until the condition holds (or fails after five seconds of real time).
        static void FramesUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(5), "timed out");
                PlayerLoop.RunFrame(0.02f);
                Thread.Sleep(5);
            }
        }

        void OnNormal(UpdateLandBelong msg) { handled.Add("normal"); messages.Add(msg); }
        void OnHigh(UpdateLandBelong msg) { handled.Add("high"); messages.Add(msg); }
        void OnReport(GetDetailFightInfoRt msg) { handled.Add("report"); }

        [Fact]
        public void Frames_split_or_joined_are_dispatched_to_CSharp_by_priority_and_to_Lua_otherwise_and_a_bad_length_reconnects()
        {
            Write("data/_LuaScripts/GameStart.lua", GameStart);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            GameMain main = new GameObject("GameMain").AddComponent<GameMain>();
            Assert.Same(main, GameMain.Instance);
            main.enabled = false;   // the game itself is not started here
            ElsaNo.ResMgr.IS_AB_MODE = false;
            Singleton<LuaMgr>.Instance.Init();
            NetworkManager net = MonoBehaviourSingleton<NetworkManager>.CreateInstance();
            var handlers = Singleton<ServerMsgMgr>.Instance;
            handlers.RegisterHandle<UpdateLandBelong>(3014, this, OnNormal, MsgMethod.HandlePriority.Normal);
            handlers.RegisterHandle<UpdateLandBelong>(3014, this, OnHigh, MsgMethod.HandlePriority.High);
            handlers.RegisterHandle<GetDetailFightInfoRt>(104, this, OnReport);
            Func<string> received = Singleton<LuaMgr>.Instance.GetFuncByName<Func<string>>("Received");
            TcpClient server = null;
            try
            {
                net.SendConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                Task<TcpClient> accept = listener.AcceptTcpClientAsync();
                FramesUntil(() => accept.IsCompleted && NetworkManager.IsConnect);
                server = accept.Result;
                NetworkStream stream = server.GetStream();
                stream.ReadTimeout = 5000;

                // One frame split inside its header, then its rest joined with two more.
                byte[] land = Frame(3014, 5);
                stream.Write(land, 0, 6);
                for (int i = 0; i < 5; i++) { PlayerLoop.RunFrame(0.02f); Thread.Sleep(5); }
                Assert.Empty(handled);
                stream.Write(Join(land[6..], Frame(999, 6, 1, 2, 3), Frame(104, 7)));
                FramesUntil(() => received() == "999:6:3,104:7:0");
                Assert.Equal(new[] { "high", "normal", "report" }, handled);
                Assert.Same(messages[0], messages[1]);

                // Lua's answer goes out in the same framing, numbered from 0 on this connection.
                var reply = new byte[13];
                for (int got = 0; got < reply.Length;)
                    got += stream.Read(reply, got, reply.Length - got);
                Assert.Equal(Frame(1000, 0, 1, 2, 3), reply);

                // A length below the header drops what is buffered, the frame after it too; the client
                // connects again once the server has gone.
                stream.Write(Join(new byte[] { 0, 0, 0, 5, 9, 9, 9, 9, 9, 9 }, Frame(998, 8)));
                Thread.Sleep(100);
                server.Close();
                Task<TcpClient> again = listener.AcceptTcpClientAsync();
                FramesUntil(() => again.IsCompleted);
                again.Result.Close();
                Assert.Equal("999:6:3,104:7:0", received());
            }
            finally
            {
                handlers.UnRegisterHandle(3014);
                handlers.UnRegisterHandle(104);
                net.CloseSocket();
                server?.Close();
                listener.Stop();
            }
        }
    }
}
