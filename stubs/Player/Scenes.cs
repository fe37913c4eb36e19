// Stand-in for the Unity player's built scenes: each Scenes/<name>.json beside the player describes the GameObjects of scene <name>, their components and the values of the components' serialized fields.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Player
{
    // {"objects":[{"name":"GameMain","tag":"Untagged","components":[{"type":"GameMain, Game","fields":{"ServerAddress":"127.0.0.1"}}]}]}
    public static class Scenes
    {
        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Scenes"); } }

        // Registers every described scene with the engine, which builds it when SceneManager loads it by name.
        public static void RegisterAll()
        {
            foreach (string file in Directory.GetFiles(Folder, "*.json"))
            {
                string f = file;
                PlayerLoop.RegisterScene(Path.GetFileNameWithoutExtension(file), () => Build(f));
            }
        }

        // As Unity loads a scene: each object is made inactive, its components added and their fields set, then it is activated (Awake, OnEnable).
        static void Build(string file)
        {
            foreach (JToken desc in JObject.Parse(File.ReadAllText(file))["objects"])
            {
                GameObject go = new GameObject((string)desc["name"]);
                if (desc["tag"] != null) go.tag = (string)desc["tag"];
                go.SetActive(false);
                foreach (JToken c in desc["components"] ?? new JArray())
                {
                    Component component = go.AddComponent(Type.GetType((string)c["type"], true));
                    if (c["fields"] != null) JsonUtility.FromJsonOverwrite(c["fields"].ToString(), component);
                }
                go.SetActive(true);
            }
        }
    }
}
