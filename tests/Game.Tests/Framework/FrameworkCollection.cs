using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests.Framework
{
    // The framework tests use singletons and the engine stand-in's process-wide state, so they run one at a time.
    [CollectionDefinition("Framework", DisableParallelization = true)]
    public class FrameworkCollection
    {
    }

    // A fresh engine with the data and persistent folders in a temporary directory, removed afterwards.
    public abstract class EngineTest : IDisposable
    {
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "fwtest-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            PlayerLoop.Reset();
            Directory.CreateDirectory(Path.Combine(Root, "persistent"));
            PlayerLoop.SetFolders(Path.Combine(Root, "data"), Path.Combine(Root, "persistent"));
        }

        protected string Write(string relativePath, string text)
        {
            string path = Path.Combine(Root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public virtual void Dispose()
        {
            PlayerLoop.Reset();
            PlayerLoop.SetFolders(null, null);
            Directory.Delete(Root, true);
        }
    }
}
