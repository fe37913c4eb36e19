// Stand-in for UnityEngine.AssetBundle. Bundle file format: a zip archive whose entries are the assets, by their path
// (e.g. "assets/res/ui/start.bytes"); an asset's type follows its extension (.prefab GameObject, .png/.jpg Texture2D
// or Sprite, .mat Material, .shader Shader, .mp3/.ogg/.wav AudioClip, .anim AnimationClip, .mp4 VideoClip,
// .asset ScriptableObject, anything else TextAsset). A TextAsset is the entry's bytes; a ScriptableObject is JSON of its
// serialized fields with "m_Script" naming its class; a prefab is built from its description (Descriptions); every other
// asset is a blank placeholder named after the entry's file name. The manifest bundle holds an entry named "AssetBundleManifest": UTF-8 text, one line per
// bundle, the bundle's name followed by the names of the bundles it depends on directly, separated by spaces or tabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Reads every file entry of the zip into memory when the bundle is loaded, and keeps one asset
    /// per entry and requested type, reused while it is alive, until Unload. Each loaded full path
    /// is remembered, so the same file can't be loaded again until Unload removes it. The
    /// asynchronous calls finish on the next frame, through PlayerLoop.NextFrame.
    /// </summary>
    public sealed class AssetBundle : Object
    {
        static readonly Dictionary<string, AssetBundle> s_Loaded = new Dictionary<string, AssetBundle>();
        readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>();
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
        string m_Path;

        AssetBundle() { }

        public static AssetBundle LoadFromFile(string path)
        {
            string full = Path.GetFullPath(path);
            if (s_Loaded.ContainsKey(full))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            if (!File.Exists(full))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle b = new AssetBundle { m_Path = full, name = Path.GetFileName(path) };
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(full))
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using (Stream s = e.Open())
                        using (MemoryStream ms = new MemoryStream())
                        {
                            s.CopyTo(ms);
                            b.m_Entries[e.FullName] = ms.ToArray();
                        }
                    }
            }
            catch (InvalidDataException)
            {
                Debug.LogError("Failed to read data for the AssetBundle '" + path + "'.");
                return null;
            }
            s_Loaded[full] = b;
            return b;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest r = new AssetBundleCreateRequest();
            PlayerLoop.NextFrame(() => { r.assetBundle = LoadFromFile(path); r.SetDone(); });
            return r;
        }

        // Bundles of this format name no main asset: callers look the asset up by name.
        public Object mainAsset { get { return null; } }

        public string[] GetAllAssetNames()
        {
            List<string> names = new List<string>();
            foreach (string e in m_Entries.Keys) names.Add(e.ToLowerInvariant());
            return names.ToArray();
        }

        // An asset by full path, file name or file name without extension, case-insensitive.
        string Entry(string name)
        {
            foreach (string e in m_Entries.Keys)
                if (string.Equals(e, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileNameWithoutExtension(e), name, StringComparison.OrdinalIgnoreCase))
                    return e;
            return null;
        }

        Object Load(string entry, Type type)
        {
            string key = entry + "|" + (type ?? typeof(Object)).FullName;
            Object o;
            if (m_Assets.TryGetValue(key, out o) && Alive(o)) return o;
            if (entry == "AssetBundleManifest" && (type == null || type.IsAssignableFrom(typeof(AssetBundleManifest))))
                o = new AssetBundleManifest(Encoding.UTF8.GetString(m_Entries[entry])) { name = entry };
            else
                o = Assets.Create(Path.GetFileNameWithoutExtension(entry), Path.GetExtension(entry), () => m_Entries[entry], type);
            if (o != null) m_Assets[key] = o;
            return o;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
        public Object LoadAsset(string name, Type type)
        {
            string e = Entry(name);
            return e == null ? null : Load(e, type);
        }

        public Object[] LoadAllAssets() { return LoadAllAssets(typeof(Object)); }
        public T[] LoadAllAssets<T>() where T : Object { return Array.ConvertAll(LoadAllAssets(typeof(T)), o => (T)o); }
        public Object[] LoadAllAssets(Type type)
        {
            List<Object> all = new List<Object>();
            foreach (string e in m_Entries.Keys)
            {
                Object o = Load(e, type);
                if (o != null) all.Add(o);
            }
            return all.ToArray();
        }

        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            PlayerLoop.NextFrame(() => { Object o = LoadAsset(name, type); r.allAssets = o != null ? new[] { o } : new Object[0]; r.SetDone(); });
            return r;
        }
        public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object { return LoadAllAssetsAsync(typeof(T)); }
        public AssetBundleRequest LoadAllAssetsAsync(Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            PlayerLoop.NextFrame(() => { r.allAssets = LoadAllAssets(type); r.SetDone(); });
            return r;
        }

        // unloadAllLoadedObjects destroys what was loaded from the bundle.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in m_Assets.Values) if (Alive(o)) PlayerLoop.DestroyNow(o);
            m_Assets.Clear();
            m_Entries.Clear();
            s_Loaded.Remove(m_Path);
            m_Destroyed = true;
        }

        internal static void Reset() { s_Loaded.Clear(); }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get { return allAssets != null && allAssets.Length > 0 ? allAssets[0] : null; } }
        public Object[] allAssets { get; internal set; }
    }

    public sealed class AssetBundleManifest : Object
    {
        readonly Dictionary<string, string[]> m_Deps = new Dictionary<string, string[]>();

        internal AssetBundleManifest(string text)
        {
            foreach (string line in text.Split('\n'))
            {
                string[] parts = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                string[] deps = new string[parts.Length - 1];
                Array.Copy(parts, 1, deps, 0, deps.Length);
                m_Deps[parts[0]] = deps;
            }
        }

        /// <summary>
        /// Private in this stub, unlike Unity, where AssetBundleManifest.GetDirectDependencies is
        /// public.
        /// </summary>
        string[] GetDirectDependencies(string assetBundleName)
        {
            string[] d;
            return m_Deps.TryGetValue(assetBundleName, out d) ? (string[])d.Clone() : new string[0];
        }
        public string[] GetAllDependencies(string assetBundleName)
        {
            List<string> all = new List<string>();
            Stack<string> todo = new Stack<string>(GetDirectDependencies(assetBundleName));
            while (todo.Count > 0)
            {
                string d = todo.Pop();
                if (d == assetBundleName || all.Contains(d)) continue;
                all.Add(d);
                foreach (string n in GetDirectDependencies(d)) todo.Push(n);
            }
            return all.ToArray();
        }
    }
}
