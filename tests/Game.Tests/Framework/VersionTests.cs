/*
 * Checks BundleUtility's version list handling. ResolveDecryptedVersionData parses a version line,
 * then tab-separated name, MD5 and size lines, into AssetInfo entries by name.
 * CheckLocalAssetBundles compares the Patches folder with the list found there. It collects the
 * entries that need a download, and it deletes files that no entry names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ElsaNo;
using Xunit;

namespace Game.Tests.Framework
{
    [Collection("Framework")]
    public class VersionTests : EngineTest
    {
        /// <summary>
        /// Lowercase hex MD5 of the UTF-8 text, the form used for the file names.
        /// </summary>
        static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

        [Fact]
        public void The_version_list_names_each_bundles_file_and_the_check_finds_missing_and_changed_ones()
        {
            string patches = UsePatches();
            string good = Md5("good"), changed = Md5("new"), missing = Md5("missing");
            // The line without tabs is skipped, as infos.Keys shows; res.zip's hash names no file.
            string list = "1.0.2.0\nui/main\t" + good + "\t4\nui/atlas\t" + changed + "\t3\nnot a bundle line\n"
                + "lua/external\t" + missing + "\t7\nres.zip\tz1\t10\n";
            Write("persistent/Patches/version", list);
            Write("persistent/Patches/" + good, "good");
            // The file named by changed holds "old", so its content no longer hashes to its name.
            Write("persistent/Patches/" + changed, "old");
            Write("persistent/Patches/stray", "left from an older version");

            var infos = new Dictionary<string, AssetInfo>();
            Assert.True(BundleUtility.ResolveDecryptedVersionData(Encoding.UTF8.GetBytes(list), ref infos, out string version, out string error));
            Assert.Equal("1.0.2.0", version);
            Assert.Equal(new[] { "ui/main", "ui/atlas", "lua/external", "res.zip" }, infos.Keys);
            Assert.Equal((changed, 3), (infos["ui/atlas"].MD5, infos["ui/atlas"].Size));

            var errors = new Dictionary<string, AssetInfo>();
            int checkedCount = 0;
            // Without the MD5 check only a missing file needs a download; a zip entry is not checked; a
            // file that no entry names is deleted.
            Assert.False(BundleUtility.CheckLocalAssetBundles(false, ref errors, (done, total) => checkedCount++));
            Assert.Equal(new[] { "lua/external" }, errors.Keys);
            // Three progress calls: one for each bundle entry, leaving out res.zip.
            Assert.Equal(3, checkedCount);
            Assert.False(File.Exists(Path.Combine(patches, "stray")));

            // With it, changed content needs one too, and its file goes.
            Assert.False(BundleUtility.CheckLocalAssetBundles(true, ref errors, null));
            // ui/atlas is added ahead of lua/external, the order of the version list.
            Assert.Equal(new[] { "ui/atlas", "lua/external" }, errors.Keys);
            Assert.False(File.Exists(Path.Combine(patches, changed)));
            Assert.True(File.Exists(Path.Combine(patches, good)));
        }
    }
}
