// Stand-in for the Unity player's built scenes: each Scenes/<name>.json beside the player describes the GameObjects of scene <name>, their components and the values of the components' serialized fields (the engine's Descriptions form).
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Scenes"); } }

        // Registers every described scene with the engine, which builds it when SceneManager loads it by name.
        public static void RegisterAll()
        {
            foreach (string file in Directory.GetFiles(Folder, "*.json"))
            {
                string f = file;
                PlayerLoop.RegisterScene(Path.GetFileNameWithoutExtension(file), () => PlayerLoop.BuildScene(File.ReadAllText(f)));
            }
        }
    }
}
