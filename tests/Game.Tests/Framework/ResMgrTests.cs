using System.IO;
using ElsaNo;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    [Collection("Framework")]
    public class ResMgrTests : EngineTest
    {
        readonly string patches;

        public ResMgrTests()
        {
            patches = UsePatches();
        }

        void Bundle(string hash, string entry, string content)
        {
            File.WriteAllBytes(Path.Combine(patches, hash), Zip(entry, content));
        }

        static TextAsset Read(ResMgr res, object holder, string bundle, string asset)
        {
            TextAsset got = null;
            res.ReadSync<TextAsset>(holder, bundle, asset, (a, id) => got = a, false);
            return got;
        }

        [Fact]
        public void A_read_loads_the_dependencies_too_and_bundles_go_once_no_holder_lives_and_three_seconds_passed()
        {
            File.WriteAllText(Path.Combine(patches, "version"), "1.0.0.1\nLinux\th0\t1\nui/main\th1\t1\ncommon/atlas\th2\t1\n");
            Bundle("h0", "AssetBundleManifest", "ui/main common/atlas\ncommon/atlas\n");
            Bundle("h1", "assets/ui/main/panel.bytes", "panel");
            Bundle("h2", "assets/common/atlas/atlas.bytes", "atlas");

            ResMgr res = MonoBehaviourSingleton<ResMgr>.CreateInstance();
            var panelHolder = new GameObject("panel holder");
            var atlasHolder = new GameObject("atlas holder");
            // No manifest yet: nothing is read.
            Assert.Null(Read(res, panelHolder, "ui/main", "panel"));
            res.InitMgr();

            TextAsset panel = Read(res, panelHolder, "ui/main", "panel");
            Assert.Equal("panel", panel.text);
            // The dependency is loaded with it (a second load of its file is refused) and the holder holds both.
            Assert.Null(AssetBundle.LoadFromFile(Path.Combine(patches, "h2")));
            TextAsset atlas = Read(res, atlasHolder, "common/atlas", "atlas");

            PlayerLoop.RunFrame(4f);
            res.ImmediatelyUnload();
            Assert.True(panel != null && atlas != null);

            // The panel's holder goes: within three seconds of the last read both stay; later the panel's
            // bundle is unloaded (its assets with it), the atlas stays for its own holder.
            Assert.Same(panel, Read(res, panelHolder, "ui/main", "panel"));
            Object.Destroy(panelHolder);
            PlayerLoop.RunFrame(0.1f);
            res.ImmediatelyUnload();
            Assert.True(panel != null && atlas != null);
            PlayerLoop.RunFrame(4f);
            res.ImmediatelyUnload();
            Assert.True(panel == null);
            Assert.True(atlas != null);

            Object.Destroy(atlasHolder);
            PlayerLoop.RunFrame(0.1f);
            res.ImmediatelyUnload();
            Assert.True(atlas == null);
            Assert.NotNull(Read(res, null, "ui/main", "panel"));
        }

        [Fact]
        public void After_an_update_changes_the_dependencies_InitMgr_loads_the_new_ones()
        {
            File.WriteAllText(Path.Combine(patches, "version"), "1.0.0.1\nLinux\th0\t1\nui/main\th1\t1\ncommon/atlas\th2\t1\n");
            Bundle("h0", "AssetBundleManifest", "ui/main\ncommon/atlas\n");
            Bundle("h1", "assets/ui/main/panel.bytes", "panel");
            Bundle("h2", "assets/common/atlas/atlas.bytes", "atlas");
            ResMgr res = MonoBehaviourSingleton<ResMgr>.CreateInstance();
            res.InitMgr();
            Assert.Equal("panel", Read(res, null, "ui/main", "panel").text);

            // The update: the panel's bundle now needs the atlas.
            File.WriteAllText(Path.Combine(patches, "version"), "1.0.0.2\nLinux\th3\t1\nui/main\th1\t1\ncommon/atlas\th2\t1\n");
            Bundle("h3", "AssetBundleManifest", "ui/main common/atlas\ncommon/atlas\n");
            res.InitMgr();
            Assert.Equal("panel", Read(res, null, "ui/main", "panel").text);
            // The atlas is loaded with it: a second load of its file is refused.
            Assert.Null(AssetBundle.LoadFromFile(Path.Combine(patches, "h2")));
        }
    }
}
