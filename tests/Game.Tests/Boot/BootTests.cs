using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElsaNo;
using FairyGUI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Boot
{
    [Collection("Boot")]
    public class BootTests
    {
        static string[] VersionLines() { return File.ReadAllLines(Path.Combine(BundleUtility.LocalAssetBundlePath, BundleUtility.VersionFileName)); }

        static string Text(string name) { return BootRig.OnScreen(name).text; }

        // GameMain.Start -> GameMgr.StartUp -> StartPanel -> the version check and update -> StartGameInit (Lua, caches,
        // modules, config tables, network) -> GameInitComplete: the start panel's Enter button.
        [Fact]
        public void TheGameBootsToTheStartPanelsEnterButton()
        {
            using (BootRig rig = new BootRig())
            {
                List<GameState> states = new List<GameState>();
                Assert.True(rig.RunUntil(() =>
                {
                    GameState state = Singleton<GameMgr>.Instance.CurGameState;
                    if (states.Count == 0 || states[states.Count - 1] != state) states.Add(state);
                    return BootRig.EnterShown();
                }, "BtnOK"));
                Assert.Equal(new[] { GameState.None, GameState.UpdateVersion, GameState.Init }, states);
                Assert.Equal("App:v1.0.0.0", Text("TxtAppVer"));
                Assert.True(LuaMgr.Inited);
            }
        }

        // A server ahead of the local version: the changed bundles come into Patches/<md5>, pass the MD5 check, and the
        // version is written; what did not change stays.
        [Fact]
        public void TheUpdateDownloadsWhatChangedAndWritesTheVersion()
        {
            using (BootRig rig = new BootRig())
            {
                Assert.True(rig.RunUntil(BootRig.EnterShown, "BtnOK"));
                string[] first = VersionLines();
                Assert.Equal("1.0.0.1", first[0]);
                Assert.Equal("Res:v1.0.0.1", Text("TxtResVer"));
                foreach (string[] bundle in first.Skip(1).Select(l => l.Split('\t')))
                    Assert.Equal(bundle[1], BundleUtility.GetMD5HashFromFile(Path.Combine(BundleUtility.LocalAssetBundlePath, bundle[1])));
                string Md5(string[] lines, string bundle) { return lines.Single(l => l.StartsWith(bundle + "\t")).Split('\t')[1]; }
                string music = Path.Combine(BundleUtility.LocalAssetBundlePath, Md5(first, "music/login"));
                System.DateTime musicWritten = File.GetLastWriteTimeUtc(music);

                File.AppendAllText(Path.Combine(rig.Data, "Bundles", "lua", "external", "GameStart.lua"), "\nprint(\"patched\")\n");
                string list = Path.Combine(rig.Data, "Server", "serverlist.json");
                File.WriteAllText(list, File.ReadAllText(list).Replace("\"resVer\": \"1.0.0.1\"", "\"resVer\": \"1.0.0.2\""));
                rig.Restart();
                Assert.True(rig.RunUntil(BootRig.EnterShown, "BtnOK"));

                string[] second = VersionLines();
                Assert.Equal("1.0.0.2", second[0]);
                Assert.NotEqual(Md5(first, "lua/external"), Md5(second, "lua/external"));
                Assert.False(File.Exists(Path.Combine(BundleUtility.LocalAssetBundlePath, Md5(first, "lua/external"))));
                Assert.Equal(musicWritten, File.GetLastWriteTimeUtc(music));
            }
        }

        // No network: the message box offers retry and quit, and retry goes on with the boot. No server: the version
        // check shows the error, whose only button quits.
        [Fact]
        public void NoNetworkOffersRetryAndAnUnreachableServerQuits()
        {
            using (BootRig rig = new BootRig())
            {
                PlayerLoop.SetReachability(NetworkReachability.NotReachable);
                Assert.True(rig.RunUntil(() => BootRig.OnScreen("BtnCancel") != null));
                Assert.Equal(Singleton<InitLang>.Instance.Lang(LangStr.NetNotReachable), Text("TxtInfo"));
                PlayerLoop.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
                rig.Input("click BtnOK");
                Assert.True(rig.RunUntil(BootRig.EnterShown, "BtnOK"));
            }
            using (BootRig rig = new BootRig())
            {
                rig.Server.Dispose();
                Assert.True(rig.RunUntil(() => BootRig.OnScreen("BtnOK") != null));
                Assert.Equal(Singleton<InitLang>.Instance.Lang(LangStr.NetError), Text("TxtTiltle"));
                Assert.Null(BootRig.OnScreen("BtnCancel"));
                Assert.Equal("[player] clicked BtnOK", rig.Input("click BtnOK"));
                Assert.True(PlayerLoop.QuitRequested);
            }
        }

        // The version list cannot be fetched from the patch address: the boot stops at the failure and writes no version
        // file, so the next start checks again.
        [Fact]
        public void AVersionListThatCannotBeFetchedIsNotWrittenAsTheLocalVersion()
        {
            using (BootRig rig = new BootRig())
            {
                string list = Path.Combine(rig.Data, "Server", "serverlist.json");
                File.WriteAllText(list, File.ReadAllText(list).Replace("127.0.0.1:" + rig.Server.Port + "/patch/", "127.0.0.1:1/patch/"));
                string version = Path.Combine(BundleUtility.LocalAssetBundlePath, BundleUtility.VersionFileName);
                Assert.True(rig.RunUntil(() => File.Exists(version)
                    || BootRig.OnScreen("TxtUncompress") is GObject progress && progress.text == Singleton<InitLang>.Instance.Lang(LangStr.GetRemoteConfigFail)));
                for (int i = 0; i < 90; i++) PlayerLoop.RunFrame(1f / 30);
                Assert.False(File.Exists(version));
                Assert.False(BootRig.EnterShown());
            }
        }

        // The server list address answers with a page that is not the list (a portal's sign-in page): the message box
        // says the server information could not be had, and its only button quits.
        [Fact]
        public void AServerListThatIsNotJsonShowsTheErrorAndQuits()
        {
            using (BootRig rig = new BootRig())
            {
                File.WriteAllText(Path.Combine(rig.Data, "Server", "portal.html"), "<html><body>Sign in</body></html>");
                string config = Path.Combine(rig.Data, "Resources", "appConfig.json");
                File.WriteAllText(config, File.ReadAllText(config).Replace("/serverlist.json", "/portal.html"));
                Assert.True(rig.RunUntil(() => BootRig.OnScreen("BtnOK") != null));
                Assert.Equal(Singleton<InitLang>.Instance.Lang(LangStr.NetError), Text("TxtTiltle"));
                Assert.Equal(Singleton<InitLang>.Instance.Lang(LangStr.GetServerInfoError), Text("TxtInfo"));
                Assert.Null(BootRig.OnScreen("BtnCancel"));
                Assert.Equal("[player] clicked BtnOK", rig.Input("click BtnOK"));
                Assert.True(PlayerLoop.QuitRequested);
            }
        }

        // The config tables in their St classes through ConfigManager; C# reaching the Lua side through LuaMgr, and typed Lua
        // lines reaching C# through the generated wraps and CS.*.
        [Fact]
        public void ConfigTablesAndTheLuaBridge()
        {
            using (BootRig rig = new BootRig())
            {
                Assert.True(rig.RunUntil(BootRig.EnterShown, "BtnOK"));
                ConfigManager config = Singleton<ConfigManager>.Instance;
                MusicSt login = config.DicMusic[1003];
                Assert.Equal("Music/login", login.address);
                Assert.Equal(AudioType.MP3, login.audioType);
                Assert.Equal(ClipType.BGM, login.clipType);
                Assert.Equal(2, config.GetHeroSkill(102).level);
                Assert.Same(config.DicHeroSkill[1], config.GetHeroSkillMain(102));

                Assert.Equal("20", config.BasicLoader.GetValue("mapGridx"));
                Assert.Equal("[lua] 1,234,567", rig.Input("lua CS.ComLuaCaller.ChangeComma(1234567)"));
                Assert.Equal("[lua] Init", rig.Input("lua CS.GameMgr.Instance.CurGameState"));
                // The language's texts reach Lua (SetLanguage) once their bundles are read.
                Assert.True(rig.RunUntil(() => rig.Input("lua Language and Language[1001]") == "[lua] 进入游戏"));
            }
        }
    }
}
