using System.Collections.Generic;
using System.IO;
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

        // Prefab/CityScene: the city's build positions, its camera (with the touch camera's bounds), its ground, and the
        // covers of the locked areas.
        static void CityScene(GameObject prefab)
        {
            GameObject city = Child(prefab, "City");
            GameObject positions = Child(city, "BuildPositions");
            Child(positions, "1").transform.localPosition = new Vector3(2, 1, 0);
            Child(positions, "2").transform.localPosition = new Vector3(-3, -1, 0);
            GameObject camera = Child(city, "CityCamera");
            camera.transform.localPosition = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>().orthographic = true;
            BitBenderGames.MobileTouchCamera touch = camera.AddComponent<BitBenderGames.MobileTouchCamera>();
            touch.BoundaryMin = new Vector2(-20, -20);
            touch.BoundaryMax = new Vector2(20, 20);
            BoxCollider ground = Child(city, "citybg").AddComponent<BoxCollider>();
            ground.size = new Vector3(40, 40, 1);
            GameObject areas = Child(city, "UnlockArea");
            for (int i = 1; i <= 6; i++)
                Child(Child(areas, "Area" + i), "Cover").AddComponent<BoxCollider2D>().transform.localPosition = new Vector3(-8 + 3 * i, -6, 0);
        }

        // A tap at a point of the world, as the city camera sees it.
        static void Tap(BootRig rig, Camera camera, Vector3 world)
        {
            Vector3 screen = camera.WorldToScreenPoint(world);
            PlayerLoop.SetMousePosition(screen);
            PlayerLoop.SetTouches(new Touch { position = screen, phase = TouchPhase.Began });
            PlayerLoop.RunFrame(1f / 30);
            PlayerLoop.SetTouches(new Touch { position = screen, phase = TouchPhase.Ended });
            PlayerLoop.RunFrame(1f / 30);
            PlayerLoop.SetTouches();
        }

        // Entering the game out of the guide: CityStage loads the city prefab (under the start scene's VirtualScene), its colliders and atlas, and InnerCityMgr
        // takes the scene; Lua builds through InnerCityLuaInterface (buildings, icons, locked areas, the camera), and a tap
        // on a building, an area or nothing reaches Lua's click handlers.
        [Fact]
        public void LuaBuildsTheCityAndATapReachesIt()
        {
            using (BootRig rig = new BootRig())
            {
                Directory.CreateDirectory(Path.Combine(rig.Data, "Bundles", "prefab", "cityscene"));
                File.WriteAllText(Path.Combine(rig.Data, "Bundles", "prefab", "cityscene", "CityScene.prefab"), "");
                File.AppendAllText(Path.Combine(rig.Data, "Bundles", "Linux", "AssetBundleManifest"), "prefab/cityscene\n");
                PlayerLoop.RegisterPrefab("CityScene", CityScene);
                Assert.True(rig.RunUntil(BootRig.EnterShown, "BtnOK"));
                // The start scene's root of the stages' prefabs (start.json leaves it out).
                new GameObject("VirtualScene");
                Assert.True(rig.EnterGame(() => Singleton<GameStageMachine>.Instance.GetCurStage() is CityStage stage && stage.IsLoadSceneDone));

                rig.Lua("I = CS.InnerCityLuaInterface; V = CS.UnityEngine.Vector3; I.SetModel(1, 'castle_1', false); I.SetModel(2, 'barracks_1', true)");
                rig.Lua("I.SetIcon(7, 'icon_upgrade', 2, V(0, 1, -1), V.zero, V.one); I.SetIcon(100001, 'icon_upgrade', 2, V(0, 2, -1), V.zero, V.one)");
                GameObject castle = GameObject.Find("VirtualScene/CityScene/City/BuildPositions/1/Build_castle_1");
                Assert.Equal("castle_1", castle.GetComponent<SpriteRenderer>().sprite.name);
                Assert.Equal(Color.grey, GameObject.Find("VirtualScene/CityScene/City/BuildPositions/2/Build_barracks_1").GetComponent<SpriteRenderer>().color);
                rig.Lua("I.ClearModel(2); I.UnlockArea(3, true)");
                Transform second = GameObject.Find("VirtualScene/CityScene/City/BuildPositions/2").transform;
                Assert.Equal(new[] { "Icon_icon_upgrade" }, Names(second));
                Assert.Null(GameObject.Find("UnlockArea/Area3"));

                Camera camera = GameObject.Find("VirtualScene/CityScene/City/CityCamera").GetComponent<Camera>();
                Tap(rig, camera, castle.transform.position);
                Tap(rig, camera, new Vector3(10, 10, 0));
                Tap(rig, camera, GameObject.Find("UnlockArea/Area4/Cover").transform.position);
                Assert.Equal("1,-1", rig.Lua("table.concat(InnerCityLuaMgr.taps, ',')"));
                Assert.Equal("4", rig.Lua("InnerCityLuaMgr.area"));

                rig.Lua("moved = false; I.ChangeMainCameraPosition(V(3, 2, -10), function() moved = true end)");
                rig.UntilLua("moved");
                Assert.Equal(new Vector3(3, 2, -10), camera.transform.localPosition);
            }
        }

        static string[] Names(Transform t)
        {
            List<string> names = new List<string>();
            foreach (Transform child in t) names.Add(child.name);
            return names.ToArray();
        }
    }
}
