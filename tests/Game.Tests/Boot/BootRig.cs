using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using FairyGUI;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests.Boot
{
    // The engine, the game's singletons and the UI root are process-wide, so the boots run one at a time.
    [CollectionDefinition("Boot", DisableParallelization = true)]
    public class BootCollection
    {
    }

    /// <summary>
    /// One start of the game as the player makes it: a copy of the shipped data whose addresses point at a free
    /// 127.0.0.1 port, the server stand-in's HTTP part serving that copy there and its socket side on another free
    /// port, and the engine reset and pointed at the copy with the start scene opened.
    /// </summary>
    internal sealed class BootRig : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "boot-test-" + Guid.NewGuid().ToString("N"));
        public readonly string Data;
        public readonly HttpPart Server;
        public readonly TcpPart Tcp;

        public BootRig()
        {
            Data = Path.Combine(Root, "Data");
            int port = FreePort();
            string shipped = global::Player.Program.FindData();
            foreach (string file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(Data, Path.GetRelativePath(shipped, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.WriteAllBytes(copy, File.ReadAllBytes(file));
                if (file.EndsWith(".json")) File.WriteAllText(copy, File.ReadAllText(file).Replace("127.0.0.1:8650", "127.0.0.1:" + port));
            }
            Server = new HttpPart(Data, port);
            Server.Start();
            Tcp = GameServer.Program.Tcp(Data, 0);
            Tcp.Start();
            Restart();
        }

        /// <summary>Ends the game and starts it again, keeping what it wrote under persistentDataPath.</summary>
        public void Restart()
        {
            Reset();
            global::Player.Program.Open(Data, Path.Combine(Root, "persistent"));
            // The game fixes its patch folder, persistentDataPath + "/Patches", once a process.
            ElsaNo.BundleUtility.LocalAssetBundlePath = Path.Combine(Root, "persistent", "Patches");
        }

        /// <summary>Runs frames of 1/30 s until done() holds, clicking each frame the named objects that are on screen; false after 10 s.</summary>
        public bool RunUntil(Func<bool> done, params string[] clicks)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 10000)
            {
                PlayerLoop.RunFrame(1f / 30);
                foreach (string name in clicks) Input("click " + name);
                if (done()) return true;
                System.Threading.Thread.Sleep(1);
            }
            return false;
        }

        /// <summary>Boots to the start panel, points GameMain's game port (8651 in the start scene) at the socket side and clicks Enter; runs until done() holds.</summary>
        public bool EnterGame(Func<bool> done)
        {
            if (!RunUntil(EnterShown, "BtnOK")) return false;
            GameMain.Instance.ServerPort = Tcp.Port.ToString();
            return RunUntil(done, "BtnEnterGame");
        }

        public string Input(string line) { return global::Player.Commands.Run(line); }

        public static GObject OnScreen(string name) { return global::Player.Commands.FindOnScreen(GRoot.inst, name); }

        /// <summary>The boot's end: the start panel offers to enter the game.</summary>
        public static bool EnterShown() { return OnScreen("BtnEnterGame") != null; }

        public void Dispose()
        {
            Server.Dispose();
            Tcp.Dispose();
            Reset();
            Directory.Delete(Root, true);
        }

        // A new process as far as the game can tell: no objects, no singletons, no UI.
        static void Reset()
        {
            // A socket left open would hand its messages and reconnects to the next game's network manager.
            GameFramework.NetworkManager net = MonoBehaviourSingleton<GameFramework.NetworkManager>.Instance;
            if (net != null) net.CloseSocket();
            PlayerLoop.Reset();
            // The game's singletons: every static field of a class (or of its generic base) that holds that class.
            foreach (Type t in typeof(GameMgr).Assembly.GetTypes())
                for (Type b = t; b != null && !b.ContainsGenericParameters; b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.FieldType == t && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
            // Pooled load queues hold the resource manager they were made with.
            ((System.Collections.IList)typeof(ElsaNo.ResLoadQueuePool).GetField("queues", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            // The battle's map unit, read once from the basic table.
            typeof(BattleDef).GetField("s2cDicUnit", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0f);
            while (GRoot.inst.numChildren > 0) GRoot.inst.GetChildAt(0).Dispose();
            UIPackage.RemovePackage("Start");
            LuaMgr.Inited = false;
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
