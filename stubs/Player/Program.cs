// Stand-in for the Unity player: the start. Player [--frames N] [--data DIR] [--persistent DIR] opens the start scene, runs frames on the real clock until Application.Quit (or N frames), prints the Debug output and takes typed input lines.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        // A typed line waits this long for its target (an object on screen, the Lua side) to come.
        const double InputWait = 10;

        public static int Main(string[] args)
        {
            int frames = -1;
            string data = null, persistent = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = Path.GetFullPath(args[i + 1]);
                else if (args[i] == "--persistent") persistent = Path.GetFullPath(args[i + 1]);
                else { Console.WriteLine("usage: Player [--frames N] [--data DIR] [--persistent DIR]"); return 2; }
            }
            data = data ?? FindData();
            if (data == null) { Console.WriteLine("[player] no data folder (002_BattleCore/Data) found; give --data DIR"); return 1; }
            Open(data, persistent);
            Console.WriteLine("[player] data " + Application.dataPath + ", persistent data " + Application.persistentDataPath);

            ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Enqueue(l); }) { IsBackground = true }.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double last = 0, pendingSince = 0;
            string pending = null, shown = "";
            for (int frame = 0; frames < 0 || frame < frames; frame++)
            {
                double now = clock.Elapsed.TotalSeconds;
                PlayerLoop.RunFrame((float)(now - last));
                last = now;
                if (PlayerLoop.QuitRequested) break;
                StringBuilder buttons = new StringBuilder(), texts = new StringBuilder();
                Commands.Screen(buttons, texts);
                if (buttons.ToString() != shown) Console.WriteLine("[player] on screen:" + ((shown = buttons.ToString()).Length == 0 ? " no buttons" : shown) + texts);
                if (pending == null && lines.TryDequeue(out pending)) pendingSince = now;
                if (pending != null)
                {
                    string done = Commands.Run(pending);
                    if (done != null || now - pendingSince > InputWait)
                    {
                        if (done != "") Console.WriteLine(done ?? "[player] gave up, its target did not come: " + pending);
                        pending = null;
                    }
                }
                int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
                double rest = now + 1.0 / fps - clock.Elapsed.TotalSeconds;
                if (rest > 0) Thread.Sleep(TimeSpan.FromSeconds(rest));
            }
            PlayerLoop.Shutdown();
            return 0;
        }

        // Points the engine at the game's folders and opens the start scene, which the next frame builds.
        public static void Open(string dataPath, string persistentDataPath)
        {
            PlayerLoop.SetFolders(dataPath, persistentDataPath);
            Scenes.RegisterAll();
            SceneManager.LoadScene("start");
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
