using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    // The framework tests use singletons and the engine stand-in's process-wide state, so they run one at a time.
    [CollectionDefinition("Framework", DisableParallelization = true)]
    public class FrameworkCollection
    {
    }

    // A fresh engine and fresh game singletons, with the data and persistent folders in a temporary directory, removed afterwards.
    public abstract class EngineTest : IDisposable
    {
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "fwtest-" + Guid.NewGuid().ToString("N"));
        readonly string savedPatches = ElsaNo.BundleUtility.LocalAssetBundlePath;

        protected EngineTest()
        {
            ForgetSingletons();
            PlayerLoop.Reset();
            Directory.CreateDirectory(Path.Combine(Root, "persistent"));
            PlayerLoop.SetFolders(Path.Combine(Root, "data"), Path.Combine(Root, "persistent"));
        }

        // Points the downloaded bundles' folder at this test's persistent Patches folder until Dispose.
        protected string UsePatches()
        {
            string patches = Path.Combine(Root, "persistent", "Patches");
            Directory.CreateDirectory(patches);
            ElsaNo.BundleUtility.LocalAssetBundlePath = patches;
            return patches;
        }

        protected string Write(string relativePath, string text)
        {
            string path = Path.Combine(Root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        // A bundle: a zip of its assets by path.
        protected static byte[] Zip(params string[] entryAndText)
        {
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                for (int i = 0; i < entryAndText.Length; i += 2)
                    using (Stream s = zip.CreateEntry(entryAndText[i]).Open())
                        s.Write(Encoding.UTF8.GetBytes(entryAndText[i + 1]));
            return ms.ToArray();
        }

        // Runs frames until the condition holds; fails after ten seconds of real time.
        protected static void FramesUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10), "timed out");
                PlayerLoop.RunFrame(0.02f);
                Thread.Sleep(2);
            }
        }

        // Drops the instances of the game's singletons, so that the next use makes new ones, and the pooled load queues,
        // which are bound to the resource manager that made them.
        static void ForgetSingletons()
        {
            var kinds = new[] { typeof(Singleton<>), typeof(AESingleton<>), typeof(MonoBehaviourSingleton<>) };
            foreach (Type t in typeof(GameMgr).Assembly.GetTypes())
                for (Type b = t.BaseType; b != null; b = b.BaseType)
                    if (b.IsGenericType && !b.ContainsGenericParameters && Array.IndexOf(kinds, b.GetGenericTypeDefinition()) >= 0)
                        foreach (FieldInfo f in b.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                            if (f.FieldType == b.GetGenericArguments()[0])
                                f.SetValue(null, null);
            LuaMgr.Inited = false;
            ((System.Collections.IList)typeof(ElsaNo.ResLoadQueuePool).GetField("queues", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        }

        public virtual void Dispose()
        {
            ElsaNo.BundleUtility.LocalAssetBundlePath = savedPatches;
            ForgetSingletons();
            PlayerLoop.Reset();
            PlayerLoop.SetFolders(null, null);
            Directory.Delete(Root, true);
        }
    }
}
