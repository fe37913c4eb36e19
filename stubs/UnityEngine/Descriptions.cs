// Engine side of the Unity stand-in (not a Unity API): builds the GameObjects of a scene or a prefab asset from its plain description, as Unity loads the file.
// An object: {"name":"Camera","tag":"MainCamera","active":true,"position":{"x":0,"y":0,"z":-10},
//   "components":[{"type":"UnityEngine.Camera, UnityEngine","fields":{"orthographic":true}}],"children":[object, ...]}.
// "fields" sets each named field or property of the component; a value of an asset type (a material, an animator
// controller, a clip) is a blank asset with the members given. A scene is {"objects":[object, ...]}; a prefab asset's
// file is its root object (its name is the asset's); an empty file is a blank GameObject.
using System;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class Descriptions
    {
        // As Unity loads a scene: each root object is built inactive, then activated (Awake, OnEnable down its tree).
        internal static void BuildScene(string json)
        {
            foreach (JToken desc in JObject.Parse(json)["objects"])
            {
                GameObject go = new GameObject((string)desc["name"]);
                go.SetActive(false);
                Fill(go, desc, false);
                go.SetActive((bool?)desc["active"] ?? true);
            }
        }

        internal static GameObject BuildPrefab(GameObject asset, byte[] file)
        {
            string json = Encoding.UTF8.GetString(file).Trim();
            if (json.Length > 0) Fill(asset, JObject.Parse(json), true);
            return asset;
        }

        static void Fill(GameObject go, JToken desc, bool asset)
        {
            if (desc["tag"] != null) go.tag = (string)desc["tag"];
            if (desc["position"] != null) go.transform.localPosition = desc["position"].ToObject<Vector3>();
            foreach (JToken c in desc["components"] ?? new JArray())
            {
                Component component = go.AddComponent(Type.GetType((string)c["type"], true));
                if (c["fields"] is JObject fields) Set(component, fields);
            }
            foreach (JToken childDesc in desc["children"] ?? new JArray())
            {
                GameObject child = new GameObject((string)childDesc["name"], asset);
                child.transform.SetParentRaw(go.transform);
                Fill(child, childDesc, asset);
                child.SetActive((bool?)childDesc["active"] ?? true);
            }
        }

        static void Set(object target, JObject values)
        {
            const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (JProperty p in values.Properties())
            {
                FieldInfo f = null;
                PropertyInfo prop = null;
                for (Type t = target.GetType(); t != null && f == null && prop == null; t = t.BaseType)
                {
                    f = t.GetField(p.Name, Members | BindingFlags.DeclaredOnly);
                    prop = f == null ? t.GetProperty(p.Name, Members | BindingFlags.DeclaredOnly) : null;
                }
                if (f != null) f.SetValue(target, Value(p.Value, f.FieldType));
                else if (prop != null && prop.CanWrite) prop.SetValue(target, Value(p.Value, prop.PropertyType));
                else throw new MissingMemberException(target.GetType().FullName, p.Name);
            }
        }

        static object Value(JToken value, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type) && value is JObject members)
            {
                Object asset = Assets.Blank(type, "", () => new byte[0]);
                Set(asset, members);
                return asset;
            }
            if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()) && value is JArray items)
            {
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) array.SetValue(Value(items[i], type.GetElementType()), i);
                return array;
            }
            return value.ToObject(type);
        }
    }
}
