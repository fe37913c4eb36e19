using System.Collections.Generic;
using FairyGUI;
using Game.Tests.Boot;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rest
{
    // The jobs whose objects only an engine scene or prefab holds (their files are not written): each test makes those
    // objects as the scene or prefab holds them, and the game's code runs on them.
    [Collection("Boot")]
    public class SceneJobTests
    {
        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // Story/Prefab/StoryScene_Auto: the story's UI panel, camera, background and hero slots, and its effect root.
        static void StoryScene(GameObject prefab)
        {
            Child(prefab, "StoryUI").AddComponent<UIPanel>();
            Child(prefab, "StorySceneCamera").AddComponent<Camera>();
            GameObject scene = Child(prefab, "StoryScene");
            Child(scene, "Background").AddComponent<SpriteRenderer>();
            GameObject heroes = Child(scene, "Hero");
            foreach (string slot in new[] { "HeroLeft", "HeroCenter", "HeroRight" }) Child(heroes, slot);
            Child(scene, "Effect");
        }

        // GameLuaCaller.PlayTalk -> NormalStoryMgr: the Story package's talk widget shows the talk's title, then its lines
        // one by one (a tap finishes the typing, the next tap goes on), and the end calls Lua QuitStoryTalk.
        [Fact]
        public void ATalkPlaysItsLinesAndEndsInLua()
        {
            using (BootRig rig = RestRig.Boot())
            {
                PlayerLoop.RegisterPrefab("StoryScene_Auto", StoryScene);
                rig.Lua("CS.GameLuaCaller.PlayTalk(3)");
                StoryWidgetTalk talk = null;
                Assert.True(rig.RunUntil(() => (talk = Object.FindObjectOfType<UIPanel>()?.ui.GetChildAt(0) as StoryWidgetTalk) != null));
                Assert.True(rig.RunUntil(() => talk.GetChild("TxtInTitle").text == "序章"));

                List<string> lines = new List<string>();
                GTextField text = talk.GetChild("WidgetTalk").asCom.GetChild("TxtTalk").asTextField;
                Assert.True(rig.RunUntil(() =>
                {
                    if (rig.Lua("StoriesEnded") == "1") return true;
                    if (!string.IsNullOrEmpty(text.text) && (lines.Count == 0 || lines[lines.Count - 1] != text.text)) lines.Add(text.text);
                    talk.GetChild("BtnChangeCb").onClick.Call();
                    return false;
                }));
                Assert.Equal(new[] { "敌军已经到了城下！", "……" }, lines);
                Assert.Null(GameObject.Find("[Story]"));
            }
        }
    }
}
