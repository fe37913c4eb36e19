using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ElsaNo;
using FairyGUI;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    [Collection("Framework")]
    public class BootTests : EngineTest
    {
        readonly string savedPath = BundleUtility.LocalAssetBundlePath;

        public override void Dispose()
        {
            BundleUtility.LocalAssetBundlePath = savedPath;
            base.Dispose();
        }

        const string StartPackage = @"{""name"":""Start"",""components"":[
{""name"":""StartPanel"",""controllers"":[{""name"":""CtrlCheckVersion"",""pages"":[""Init"",""EnterGame""]}],""children"":[
 {""name"":""TxtResVer"",""type"":""text""},{""name"":""TxtAppVer"",""type"":""text""},{""name"":""TxtUncompress"",""type"":""text""},
 {""name"":""ProgressValue"",""type"":""progressbar""},{""name"":""TxtProgress"",""type"":""text""},
 {""name"":""BtnEnterGame"",""type"":""button"",""controller"":""CtrlCheckVersion"",""pages"":[""EnterGame""]}]},
{""name"":""MessageBoxPanel"",""controllers"":[{""name"":""CtrlMsgBoxType"",""pages"":[""OkAndCancel"",""Ok""]}],""children"":[
 {""name"":""TxtTiltle"",""type"":""text""},{""name"":""TxtInfo"",""type"":""text""},{""name"":""BtnOK"",""type"":""button""},{""name"":""BtnCancel"",""type"":""button""}]}]}";

        const string GameStart = @"
CsCallGame = { NetworkStart = function() started = true end }
Game = { Start = function() entered = true end }
listeners = {}
function AddGameEventListener(id, handler) listeners[id] = handler end
";



        [Fact]
        public void The_game_starts_checks_its_version_downloads_the_changed_bundles_and_initialises()
        {
            string server = Path.Combine(Root, "server") + "/";
            BundleUtility.LocalAssetBundlePath = Path.Combine(Root, "persistent", "Patches");
            var bundles = new Dictionary<string, byte[]>
            {
                { "Linux", Zip("AssetBundleManifest", "lua/external\nlua/datatable\n") },
                { "lua/external", Zip("assets/lua/gamestart.lua", GameStart) },
                { "lua/datatable", Zip(
                    "assets/lua/datatable/music.lua", "return {\nfields={\"id\",\"address\",\"type\",},\n{1003,\"Music/login.mp3\",1,},\nindex={[1003]=1,},\n}\n",
                    "assets/lua/datatable/heroskill.lua", "return {\nfields={\"skillId\",},\n{1,},\nindex={[1]=1,},\nchildFields={\"level\",\"id\",},\nchild={\n{1,101,},\n},\nchildIndex={\n{1,},\n},\n}\n") },
            };
            var version = new StringBuilder("1.0.0.1\n");
            foreach (var b in bundles)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(server, "Resources", b.Key)));
                File.WriteAllBytes(Path.Combine(server, "Resources", b.Key), b.Value);
                version.Append(b.Key).Append('\t').Append(Convert.ToHexString(MD5.HashData(b.Value)).ToLowerInvariant()).Append('\t').Append(b.Value.Length).Append('\n');
            }
            Write("server/Resources/version", version.ToString());
            Write("server/list.json", "{\"linux\":[{\"download\":\"file://nowhere\",\"serverAddress\":[{\"name\":\"local\",\"ip\":\"127.0.0.1\"}],"
                + "\"appRange\":\"1.0.0.0-1.9.9.9\",\"patch\":\"file://" + server + "\",\"resVer\":\"1.0.0.1\",\"appVer\":\"1.0.0.0\"}]}");
            Write("data/Resources/appConfig.json", "{\"v\":\"1.0.0.0\",\"json\":\"file://" + Path.Combine(Root, "server", "list.json") + "\"}");
            Write("data/Resources/InitUI/Start_fui.bytes", StartPackage);

            new GameObject("start").AddComponent<GameMain>();
            // The download needs the player's yes.
            FramesUntil(() => GRoot.inst.GetChild("MessageBoxPanel") != null);
            ((GComponent)GRoot.inst.GetChild("MessageBoxPanel")).GetChild("BtnOK").onClick.Call();
            FramesUntil(() => Singleton<GameMgr>.Instance.CurGameState == GameState.Init);
            Assert.Equal(version.ToString(), File.ReadAllText(Path.Combine(BundleUtility.LocalAssetBundlePath, "version")));
            LuaMgr lua = Singleton<LuaMgr>.Instance;
            Assert.True(lua.GetFuncByName<bool>("started"));

            // The start panel offers to enter; entering closes it and hands on to Lua.
            var start = (GComponent)GRoot.inst.GetChild("StartPanel");
            Assert.Equal("App:v1.0.0.0", start.GetChild("TxtAppVer").text);
            Assert.Equal("EnterGame", start.GetController("CtrlCheckVersion").selectedPage);
            start.GetChild("BtnEnterGame").onClick.Call();
            Assert.True(lua.GetFuncByName<bool>("entered"));
            Assert.Null(GRoot.inst.GetChild("StartPanel"));
        }
    }
}
