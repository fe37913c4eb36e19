using System.Collections.Generic;
using System.IO;
using FairyGUI;
using Game.Tests.Boot;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rest
{
    // The jobs that load a prefab (shipped as its description) or an engine scene (not written: the tutorial's "newbie",
    // which its test makes as the scene holds it), and the game's code runs on them.
    [Collection("Boot")]
    public class SceneJobTests
    {
        static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        // Taps the talk on until Lua has seen the given number of stories end; the lines it showed.
        static string[] PlayStory(BootRig rig, StoryWidgetTalk talk, int ended)
        {
            List<string> lines = new List<string>();
            GTextField text = talk.GetChild("WidgetTalk").asCom.GetChild("TxtTalk").asTextField;
            Assert.True(rig.RunUntil(() =>
            {
                if (rig.Lua("StoriesEnded") == ended.ToString()) return true;
                if (!string.IsNullOrEmpty(text.text) && (lines.Count == 0 || lines[lines.Count - 1] != text.text)) lines.Add(text.text);
                talk.GetChild("BtnChangeCb").onClick.Call();
                return false;
            }));
            return lines.ToArray();
        }

        // GameLuaCaller.PlayTalk -> NormalStoryMgr: with autoplay on, the Story package's talk widget shows the talk's
        // lines one after another by itself; the choice at the end of a part lists its options, and the one taken plays
        // its part; the end calls Lua QuitStoryTalk.
        [Fact]
        public void ATalkPlaysOnItsOwnBranchesOnAChoiceAndEndsInLua()
        {
            using (BootRig rig = RestRig.Boot())
            {
                rig.Lua("CS.GameLuaCaller.PlayTalk(9)");
                StoryWidgetTalk talk = null;
                Assert.True(rig.RunUntil(() => (talk = Object.FindObjectOfType<UIPanel>()?.ui.GetChildAt(0) as StoryWidgetTalk) != null));
                GTextField text = talk.GetChild("WidgetTalk").asCom.GetChild("TxtTalk").asTextField;
                Assert.True(rig.RunUntil(() => !string.IsNullOrEmpty(text.text)));
                // The player's taps: the story's panel is on screen.
                Assert.Equal("[player] clicked BtnAutoPlay", rig.Input("click BtnAutoPlay"));
                Assert.Equal("manualplay", talk.GetChild("GroupMenu").asCom.GetChild("BtnAutoPlay").asButton.title);

                List<string> lines = new List<string>();
                GList choices = talk.GetChild("ListSelect").asList;
                void Record() { if (lines.Count == 0 || lines[lines.Count - 1] != text.text) lines.Add(text.text); }
                Assert.True(rig.RunUntil(() => { Record(); return choices.numChildren > 0; }));
                Assert.Equal(new[] { "出城迎战", "坚守城池" }, new[] { choices.GetChildAt(0).asButton.title, choices.GetChildAt(1).asButton.title });
                Assert.Equal("[player] clicked 坚守城池", rig.Input("click 坚守城池"));
                Assert.True(rig.RunUntil(() =>
                {
                    if (rig.Lua("StoriesEnded") == "1") return true;
                    Record();
                    return false;
                }));
                Assert.Equal(new[] { "我们该怎么办？", "守住！" }, lines);
                Assert.Null(GameObject.Find("[Story]"));
            }
        }

        // Autoplay turned on during story 3's intro, before any line has been typed: the talk goes on by itself to its end.
        [Fact]
        public void AutoplayTurnedOnDuringTheIntroPlaysTheTalkToItsEnd()
        {
            using (BootRig rig = RestRig.Boot())
            {
                rig.Lua("CS.GameLuaCaller.PlayTalk(3)");
                StoryWidgetTalk talk = null;
                Assert.True(rig.RunUntil(() => (talk = Object.FindObjectOfType<UIPanel>()?.ui.GetChildAt(0) as StoryWidgetTalk) != null));
                Assert.True(rig.RunUntil(() => !string.IsNullOrEmpty(talk.GetChild("TxtInTitle").text)));
                talk.GetChild("GroupMenu").asCom.GetChild("BtnAutoPlay").onClick.Call();
                Assert.True(rig.RunUntil(() => rig.Lua("StoriesEnded") == "1"));
            }
        }

        // Talk 3's second line with a malformed number in the first of its step's effects: the step's other effect still runs
        // and counts, and the talk goes on to its end.
        [Fact]
        public void AMalformedEffectLeavesTheStepsOtherEffectsToFinish()
        {
            using (BootRig rig = RestRig.Boot())
            {
                TalkDetailSt line = Singleton<ConfigManager>.Instance.DicTalkDetail[302];
                System.Reflection.PropertyInfo effect = typeof(TalkDetailSt).GetProperty("talkEffect");
                effect.SetValue(line, "callLater@1:x&" + line.talkEffect);
                rig.Lua("CS.GameLuaCaller.PlayTalk(3)");
                StoryWidgetTalk talk = null;
                Assert.True(rig.RunUntil(() => (talk = Object.FindObjectOfType<UIPanel>()?.ui.GetChildAt(0) as StoryWidgetTalk) != null));
                talk.GetChild("GroupMenu").asCom.GetChild("BtnAutoPlay").onClick.Call();
                Assert.True(rig.RunUntil(() => rig.Lua("StoriesEnded") == "1"));
            }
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

        // Entering the game out of the guide: CityStage loads the city prefab (under the start scene's VirtualScene), its
        // colliders and atlas, and InnerCityMgr takes the scene; Lua builds through InnerCityLuaInterface (buildings,
        // icons, locked areas, the camera), and a tap on a building, an area or nothing reaches Lua's click handlers.
        [Fact]
        public void LuaBuildsTheCityAndATapReachesIt()
        {
            using (BootRig rig = new BootRig())
            {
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
                // A model in no atlas and with no outline configured is placed without a sprite, tinted all the same.
                Assert.Equal("ok", rig.Lua("I.SetModel(2, 'no_such_model', true)"));
                Assert.Equal(Color.grey, GameObject.Find("VirtualScene/CityScene/City/BuildPositions/2/Build_no_such_model").GetComponent<SpriteRenderer>().color);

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

        // The "newbie" scene: the tutorial map's root (the map, its screen effects and march line), the camera rig with
        // its path, and the intro video.
        static void NewbieScene()
        {
            GameObject map = new GameObject("map");
            Child(map, "NewbieMap");
            GameObject effects = Child(map, "ScreenEffect");
            Child(effects, "Fire");
            Child(effects, "ChgScreen").SetActive(false);
            GameObject line = Child(map, "MarchLine");
            line.AddComponent<MeshRenderer>();
            line.AddComponent<MeshFilter>();
            GameObject root = new GameObject("CameraRoot");
            root.SetActive(false);
            root.AddComponent<DG.Tweening.DOTweenPath>().autoPlay = false;
            root.AddComponent<DG.Tweening.DOTweenVisualManager>().enabled = false;
            GameObject camera = Child(root, "CameraMain");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographic = true;
            Child(root, "Cube").transform.localPosition = new Vector3(0, 0, 10);
            root.SetActive(true);
            new GameObject("Video").AddComponent<UnityEngine.Video.VideoPlayer>();
        }

        // A login still in the guide enters NewbieStage: the tutorial map is drawn and NewbieAutoModule's steps begin: the
        // intro video (its end brings the music back with the unlock sound), story 3, whose end goes on to the first hero
        // battle, whose end goes on to story 4; Lua FinishAllNewbie ends the tutorial and goes to the city.
        [Fact]
        public void TheTutorialRunsItsStepsAndFinishingItGoesToTheCity()
        {
            using (BootRig rig = new BootRig())
            {
                PlayerLoop.RegisterScene("newbie", NewbieScene);
                rig.Tcp.World["guideStep"] = 0;
                GameStageMachine stages = Singleton<GameStageMachine>.Instance;
                Assert.True(rig.EnterGame(() => stages.GetCurStage() is NewbieStage && !Singleton<ModuleMgr>.Instance.NewbieAuto.Finished));
                Assert.NotEmpty(GameObject.Find("map/MapObjectsRoot").GetComponentsInChildren<SpriteRenderer>());
                Assert.Equal("1", rig.Lua("GuideSkipShown"));

                StoryWidgetTalk talk = null;
                Assert.True(rig.RunUntil(() => (talk = Object.FindObjectOfType<UIPanel>()?.ui.GetChildAt(0) as StoryWidgetTalk) != null));
                Assert.Null(GameObject.Find("Video"));
                Assert.True(GameObject.Find("BGM_AudioSound").GetComponent<AudioSource>().enabled);
                // Story 3: its title, then its lines, each tapped to the end of its typing, then on.
                Assert.True(rig.RunUntil(() => talk.GetChild("TxtInTitle").text == "序章"));
                Assert.Equal(new[] { "敌军已经到了城下！", "……" }, PlayStory(rig, talk, 1));

                // The first hero battle (Text/heroFightFirst: the knight against the bandit chief) plays its one round to its
                // end: HeroLogic, at the round's finish record, closes the round (ServerLogic.NextRound, the only place that does)
                // and raises HEROFIGHT_OVER; story 4 goes on half a second later.
                float over = -1;
                int overs = 0;
                string atOver = null;
                Singleton<GameFramework.EventSystem.GameEventMgr>.Instance.AddEvent(GameFramework.EventSystem.GameEventType.HEROFIGHT_OVER, () =>
                {
                    overs++;
                    over = Time.time;
                    ServerLogic server = MonoBehaviourSingleton<ServerLogic>.Instance;
                    atOver = stages.GetCurStageType + " " + MonoBehaviourSingleton<HeroLogic>.Instance.DoActioning + " " + server.IsOver + " " + server.RoundFightResult;
                });
                Assert.True(rig.RunUntil(() => over >= 0));
                Assert.Equal("Battle False True 2", atOver);
                Assert.Equal(new long[] { 1001, 2002 }, Singleton<ModuleMgr>.Instance.BatReport.GetPlayingVO().HeroReport[0].Entitys.ConvertAll(e => e.IntPropertys.Find(p => p.PropertyType == 20).PropertyValue));
                Assert.True(rig.RunUntil(() => (talk = Object.FindObjectOfType<UIPanel>()?.ui.GetChildAt(0) as StoryWidgetTalk) != null));
                Assert.InRange(Time.time - over, 0.49f, 1f);
                Assert.Equal(new[] { "守住城门！" }, PlayStory(rig, talk, 2));
                Assert.Equal(1, overs);

                rig.Lua("CS.GameLuaCaller.FinishAllNewbie()");
                Assert.True(Singleton<ModuleMgr>.Instance.NewbieAuto.Finished);
                Assert.Equal("0", rig.Lua("GuideSkipShown"));
                Assert.True(rig.RunUntil(() => stages.GetCurStageType == GameStageType.City && UnityEngine.SceneManagement.SceneManager.GetSceneByName("newbie").IsValid() == false));
            }
        }

        // Entering the tutorial again while its unfinished scene is still the active one: no scene is loaded, and the stage
        // is loaded on the scene in place.
        [Fact]
        public void EnteringTheTutorialAgainOnItsOwnSceneLoadsTheStage()
        {
            using (BootRig rig = new BootRig())
            {
                PlayerLoop.RegisterScene("newbie", NewbieScene);
                rig.Tcp.World["guideStep"] = 0;
                GameStageMachine stages = Singleton<GameStageMachine>.Instance;
                Assert.True(rig.EnterGame(() => stages.GetCurStage() is NewbieStage stage && stage.IsLoadSceneDone && !Singleton<ModuleMgr>.Instance.NewbieAuto.Finished));

                rig.Lua("CS.GameLuaCaller.ChangeStage(CS.GameStageType.Newbie)");
                Assert.False(stages.GetCurStage().IsLoadSceneDone);
                Assert.True(rig.RunUntil(() => stages.GetCurStage().IsLoadSceneDone));
                Assert.Equal("newbie", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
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
