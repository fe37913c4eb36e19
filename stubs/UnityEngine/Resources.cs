// Stand-in for UnityEngine.Resources: assets are the files <dataPath>/Resources/<path>.<any extension>; text is the file's bytes, a prefab is built from its description (Descriptions), art a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Load scans the folder for a file whose name without extension matches, skipping .meta files.
    /// It caches what Assets.Create makes per file and requested type until that object dies or
    /// Reset clears the cache.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string root = Path.Combine(Application.dataPath, "Resources");
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string stem = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir))
            {
                if (file.EndsWith(".meta") || !string.Equals(Path.GetFileNameWithoutExtension(file), stem, StringComparison.OrdinalIgnoreCase)) continue;
                string key = file + "|" + systemTypeInstance.FullName;
                Object cached;
                if (s_Cache.TryGetValue(key, out cached) && Object.Alive(cached)) return cached;
                string f = file;
                Object asset = Assets.Create(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), () => File.ReadAllBytes(f), systemTypeInstance);
                if (asset == null) continue;
                s_Cache[key] = asset;
                return asset;
            }
            return null;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            PlayerLoop.NextFrame(() => { r.asset = Load(path, type); r.SetDone(); });
            return r;
        }

        /// <summary>
        /// Only forgets the cache entry, so the object stays usable and the next Load makes a new
        /// one. Unity frees the asset's memory instead.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(s_Cache))
                if (ReferenceEquals(p.Value, assetToUnload)) s_Cache.Remove(p.Key);
        }

        /// <summary>
        /// Frees nothing and only completes on the next frame. Unity unloads assets that are no
        /// longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            PlayerLoop.NextFrame(op.SetDone);
            return op;
        }

        internal static void Reset() { s_Cache.Clear(); }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    // Makes the object an asset file stands for, from its extension and the type asked for (null when it holds no such object).
    internal static class Assets
    {
        static readonly Dictionary<string, Type> s_Natural = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { ".prefab", typeof(GameObject) }, { ".fbx", typeof(GameObject) },
            { ".png", typeof(Texture2D) }, { ".jpg", typeof(Texture2D) }, { ".jpeg", typeof(Texture2D) }, { ".tga", typeof(Texture2D) }, { ".psd", typeof(Texture2D) },
            { ".mat", typeof(Material) }, { ".shader", typeof(Shader) }, { ".shadervariants", typeof(ShaderVariantCollection) },
            { ".mp3", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) }, { ".wav", typeof(AudioClip) },
            { ".anim", typeof(AnimationClip) }, { ".controller", typeof(RuntimeAnimatorController) },
            { ".mp4", typeof(Video.VideoClip) }, { ".asset", typeof(ScriptableObject) },
        };

        internal static Object Create(string name, string extension, Func<byte[]> bytes, Type requested)
        {
            Type natural;
            if (!s_Natural.TryGetValue(extension, out natural)) natural = typeof(TextAsset);
            if (requested == null || requested == typeof(Object)) requested = natural;
            Object o;
            if (requested.IsAssignableFrom(natural) && natural != typeof(ScriptableObject)) o = Blank(natural, name, bytes);
            else if (natural == typeof(GameObject) && typeof(Component).IsAssignableFrom(requested))
            {
                GameObject go = Descriptions.BuildPrefab(new GameObject(name, true), bytes());
                return requested == typeof(Transform) ? go.transform : go.GetComponent(requested) ?? go.CreateComponent(requested);
            }
            else if (natural == typeof(Texture2D) && requested == typeof(Sprite))
                return Sprite.Create(new Texture2D(2, 2) { name = name }, new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
            else if (natural == typeof(ScriptableObject)) return Scriptable(name, bytes(), requested);
            else return null;
            o.name = name;
            return o;
        }

        // A scriptable object asset is JSON: its serialized fields, and "m_Script" naming its class unless the caller asks for one.
        static Object Scriptable(string name, byte[] data, Type requested)
        {
            string json = Encoding.UTF8.GetString(data).Trim();
            bool isJson = json.StartsWith("{");
            Type type = typeof(ScriptableObject).IsAssignableFrom(requested) && requested != typeof(ScriptableObject) ? requested : null;
            string script = isJson && type == null ? (string)JObject.Parse(json)["m_Script"] : null;
            if (script != null)
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (Type t in a.GetTypes())
                        if ((t.FullName == script || t.Name == script) && typeof(ScriptableObject).IsAssignableFrom(t)) type = t;
            type = type ?? typeof(ScriptableObject);
            if (!requested.IsAssignableFrom(type) || type.IsAbstract) return null;
            ScriptableObject o = ScriptableObject.CreateInstance(type);
            if (isJson) JsonUtility.FromJsonOverwrite(json, o);
            o.name = name;
            return o;
        }

        internal static Object Blank(Type type, string name, Func<byte[]> bytes)
        {
            if (type == typeof(TextAsset)) return new TextAsset(bytes(), name);
            if (type == typeof(GameObject)) return Descriptions.BuildPrefab(new GameObject(name, true), bytes());
            // Image files give a blank 2×2 texture with none of the file's pixels. Unity loads the
            // image itself.
            if (type == typeof(Texture2D)) return new Texture2D(2, 2);
            if (type == typeof(Material)) return new Material((Shader)null);
            try { return (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return (Object)RuntimeHelpers.GetUninitializedObject(type); }
        }
    }

    public sealed class ShaderVariantCollection : Object
    {
        public bool isWarmedUp { get; private set; }
        /// <summary>
        /// Only sets the flag. Unity compiles the collection's shader variants.
        /// </summary>
        public void WarmUp() { isWarmedUp = true; }
    }
}
