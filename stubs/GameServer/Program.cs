// Stand-in for the game's server: the start. GameServer [--http-port P] [--tcp-port P] [--data DIR]; the HTTP port defaults to the one of the server list URL in the data's appConfig, the TCP port to the one the start scene gives GameMain.
using System;
using System.IO;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        // The game port of the player's start scene (GameMain.ServerPort).
        const int DefaultTcpPort = 8651;

        public static int Main(string[] args)
        {
            string data = null;
            int port = 0, tcpPort = DefaultTcpPort;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--data") data = Path.GetFullPath(args[i + 1]);
                else if (args[i] == "--http-port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--tcp-port") tcpPort = int.Parse(args[i + 1]);
                else { Console.WriteLine("usage: GameServer [--http-port P] [--tcp-port P] [--data DIR]"); return 2; }
            }
            data = data ?? FindData();
            if (data == null) { Console.WriteLine("[server] no data folder (002_BattleCore/Data) found; give --data DIR"); return 1; }
            if (port == 0) port = AppConfigPort(data);
            using (HttpPart http = new HttpPart(data, port))
            using (TcpPart tcp = Tcp(data, tcpPort))
            {
                http.Start();
                tcp.Start();
                Console.WriteLine("[server] HTTP on http://127.0.0.1:" + port + "/ from " + data);
                Console.WriteLine("[server] game socket on 127.0.0.1:" + tcp.Port + "; type a command (" + tcp.Run("?").Substring(10) + ")");
                ManualResetEventSlim stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                new Thread(() => { string l; while ((l = Console.ReadLine()) != null) Console.WriteLine("[server] " + tcp.Run(l)); }) { IsBackground = true }.Start();
                stop.Wait();
            }
            return 0;
        }

        /// <summary>The socket side with every part's handlers and commands registered (one line a part); Start opens it.</summary>
        public static TcpPart Tcp(string data, int port)
        {
            TcpPart tcp = new TcpPart(data, port);
            LoginPart.Register(tcp);
            ReportPart.Register(tcp, data);
            MapPart.Register(tcp);
            return tcp;
        }

        // The port of the server list URL ("json") in <data>/Resources/appConfig.json: the one the game asks.
        public static int AppConfigPort(string data)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllBytes(Path.Combine(data, "Resources", "appConfig.json"))))
                return new Uri(doc.RootElement.GetProperty("json").GetString()).Port;
        }

        // 002_BattleCore/Data above the working folder or above this program.
        public static string FindData()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string candidate = Path.Combine(d.FullName, "002_BattleCore", "Data");
                    if (Directory.Exists(candidate)) return candidate;
                }
            return null;
        }
    }
}
