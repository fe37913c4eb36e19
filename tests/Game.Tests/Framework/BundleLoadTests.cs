/*
 * Checks that Lua scripts and config tables load from asset bundles. The first test downloads each
 * bundle through BundleUpdate from a folder that plays the patch server. Each file is saved in the
 * Patches folder under its MD5, and the test builds a version list of name, MD5 and size. It then
 * starts ResMgr and LuaMgr and reads values back from Lua and from a config table. The second test
 * writes the list and the hashed files directly, and checks that a failed table lookup does not
 * stop the next table in the same bundle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElsaNo;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    [Collection("Framework")]
    public class BundleLoadTests : EngineTest
    {
        /// <summary>
        /// This test's Patches folder, set by UsePatches for the test's lifetime; the hashed bundle
        /// files and the version list go here.
        /// </summary>
        readonly string patches;

        public BundleLoadTests()
        {
            patches = UsePatches();
        }


        [Fact]
        public void Scripts_and_config_tables_come_from_the_bundles_of_their_folders_and_updates_are_saved_under_their_md5()
        {
            // The patch server (a folder here) holds the bundles by name; the hot update saves them by MD5.
            string server = Path.Combine(Root, "server") + "/";
            // Each bundle is a zip of its assets by path. The manifest bundle "Linux" lists the
            // other bundles one per line. The gamestart script requires a module from lua/game and
            // calls into C#, so the test needs both bundles and the bindings.
            var bundles = new Dictionary<string, byte[]>
            {
                { "Linux", Zip("AssetBundleManifest", "lua/external\nlua/game\nlua/datatable\n") },
                { "lua/external", Zip("assets/lua/gamestart.lua", "answer = require('Game.Util').value\n"
                    + "gamePath = CS.ResFunc.AssetBundleName2FilePath('lua/game')\ntextType = CS.ResExtType.__CastFrom('Text')") },
                { "lua/game", Zip("assets/lua/game/util.lua", "return { value = 42 }") },
                { "lua/datatable", Zip("assets/lua/datatable/sequence.lua", "return {\nfields={\"id\",},\n{5,},\nindex={[9]=1,},\n}\n") },
            };
            // The version list starts with its version line; one tab-separated line per bundle is
            // appended in the loop.
            var version = new StringBuilder("1.0.0.1\n");
            ResMgr res = MonoBehaviourSingleton<ResMgr>.CreateInstance();
            BundleUpdate.Init("file://" + server);
            foreach (var b in bundles)
            {
                // Lowercase hex MD5 of the bundle's bytes; the download is checked against it and
                // its saved file is named by it.
                string md5 = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(b.Value)).ToLowerInvariant();
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(server, "Resources", b.Key)));
                File.WriteAllBytes(Path.Combine(server, "Resources", b.Key), b.Value);
                version.Append(b.Key).Append('\t').Append(md5).Append('\t').Append(b.Value.Length).Append('\n');
                // A sentinel: the callback replaces it, with null when the download succeeded (as
                // asserted below), so the wait ends once the callback has run.
                string error = "not run";
                var download = BundleUpdate.DownloadFile(b.Key, md5, (name, size, e) => error = e, "Resources/", FileMode.Create, b.Value.Length, default(DateTime), 0);
                // The download is a coroutine, so it needs a MonoBehaviour to run on; the ResMgr
                // instance serves.
                res.StartCoroutine(download);
                FramesUntil(() => error != "not run");
                Assert.Null(error);
                // The file saved under the MD5 name must itself hash to that MD5.
                Assert.Equal(md5, BundleUtility.GetMD5HashFromFile(Path.Combine(patches, md5)));
            }
            // The list is written only after every download, so InitMgr reads it complete.
            File.WriteAllText(Path.Combine(patches, "version"), version.ToString());

            // InitMgr reads the version list and manifest; LuaMgr.Init then runs gamestart.lua,
            // which sets the globals read below.
            res.InitMgr();
            LuaMgr lua = Singleton<LuaMgr>.Instance;
            lua.Init();
            Assert.Equal(42, lua.GetFuncByName<int>("answer"));
            // Lua reaches C# through the generated wraps.
            Assert.Equal(res.AssetBundleName2FilePath("lua/game"), lua.GetFuncByName<string>("gamePath"));
            Assert.Equal(ResExtType.Text, lua.GetFuncByName<ResExtType>("textType"));
            // Reads table sequence from lua/datatable. Its index {[9]=1} keys row 1 (id 5) by 9.
            var rows = (Dictionary<int, FormRow>)LuaConfigParser.Parse(typeof(Dictionary<int, FormRow>), "sequence", "id", null);
            Assert.Equal(5, rows[9].id);
        }

        [Fact]
        public void A_table_missing_from_its_bundle_leaves_the_bundle_free_for_the_next_table()
        {
            // Bundles go straight in under their listed names h0 and h1, with no download step.
            File.WriteAllText(Path.Combine(patches, "version"), "1.0.0.1\nLinux\th0\t1\nlua/datatable\th1\t1\n");
            File.WriteAllBytes(Path.Combine(patches, "h0"), Zip("AssetBundleManifest", "lua/datatable\n"));
            File.WriteAllBytes(Path.Combine(patches, "h1"), Zip("assets/lua/datatable/sequence.lua", "return {\nfields={\"id\",},\n{5,},\nindex={[9]=1,},\n}\n"));
            MonoBehaviourSingleton<ResMgr>.CreateInstance().InitMgr();

            // An absent table gives null; the Parse of sequence right after, from the same bundle,
            // must still succeed.
            Assert.Null(LuaConfigParser.Parse(typeof(Dictionary<int, FormRow>), "nosuchtable", "id", null));
            var rows = (Dictionary<int, FormRow>)LuaConfigParser.Parse(typeof(Dictionary<int, FormRow>), "sequence", "id", null);
            Assert.Equal(5, rows[9].id);
        }
    }
}
