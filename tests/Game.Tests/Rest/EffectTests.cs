using Game.Tests.Boot;
using GameFramework.EventSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rest
{
    [Collection("Boot")]
    public class EffectTests
    {
        // EffectMgr from Lua: AddEffById loads the effects table's prefab under the parent (GetEffectConifg); RemoveEffect
        // finds it there by id; with autoDel it goes after the table's times, calling Lua back.
        [Fact]
        public void LuaAddsAndRemovesEffectsById()
        {
            using (BootRig rig = RestRig.Boot())
            {
                rig.Lua("parent = CS.UnityEngine.GameObject('parent'); loaded = {}; gone = 0");
                string add = "CS.GameLuaCaller.AddEffById('1', parent, CS.UnityEngine.Vector3(0, 1, 0), 2, {0}, 0, function() gone = gone + 1 end, nil, function(go) table.insert(loaded, go) end)";
                rig.Lua(string.Format(add, "false"));
                rig.UntilLua("#loaded == 1");
                Assert.Equal("fx_levelup\t1\t2", rig.Lua("loaded[1].name, loaded[1].transform.localPosition.y, loaded[1].transform.localScale.x"));
                rig.Lua("CS.GameLuaCaller.RemoveEffect('1', parent)");
                rig.UntilLua("parent.transform.childCount == 0");

                rig.Lua("start = CS.UnityEngine.Time.time; " + string.Format(add, "true"));
                rig.UntilLua("gone == 1");
                Assert.InRange(float.Parse(rig.Lua("CS.UnityEngine.Time.time - start")), 1.99f, 2.1f);
                rig.UntilLua("parent.transform.childCount == 0");
            }
        }

        // TweenUtils from Lua: a tween made there tells whether it is playing.
        [Fact]
        public void LuaAsksWhetherATweenIsPlaying()
        {
            using (BootRig rig = RestRig.Boot())
            {
                Assert.Equal("True", rig.Lua("t = CS.DG.Tweening.DOTween.To(function() return 0 end, function(v) end, 1, 5) return CS.TweenUtils.IsPlaying(t)"));
            }
        }

        // SpEffectMgr.CreateEffectObj from the heroEff table, as a hero battle makes them: the render comes from the
        // battle's pool, plays its sound, lives its duration on its time model's scale (which it follows on
        // TIMESCALE_CHANGE), goes back to the pool for the next one, and leaves its dead child behind.
        [Fact]
        public void HeroEffectsComeFromThePoolAndLiveTheirDurationOnTheirTimeScale()
        {
            using (BootRig rig = RestRig.Boot())
            {
                MonoBehaviourSingleton<PrefabPoolHelp>.CreateInstance();
                PrefabPoolHelp pools = MonoBehaviourSingleton<PrefabPoolHelp>.Instance;
                pools.Init("hero");
                pools.AddLoadRes("Effect/Prefabs/fx_hit", 1);
                bool pooled = false;
                Singleton<GameEventMgr>.Instance.AddEvent(GameEventType.POOL_FINISH, () => pooled = true);
                pools.StartLoadPool();
                try
                {
                    Assert.True(rig.RunUntil(() => pooled));
                    SpEffectMgr effects = Singleton<SpEffectMgr>.Instance;
                    Transform root = new GameObject("hero").transform;
                    SpEffectObject hit = effects.CreateEffectObj(9001, "hero", TimeModel.Hero, root);
                    GameObject render = hit.GoRender;
                    Assert.Equal("fx_hit001", render.name);
                    Assert.Same(root, hit.Go.transform.parent);
                    Assert.Equal(new Vector3(0, 1, 0), hit.Go.transform.localPosition);

                    MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.Hero, 2);
                    Assert.Equal(2f, hit.TScale);
                    float start = Time.time;
                    Assert.True(rig.RunUntil(() => !render.activeSelf));
                    Assert.InRange(Time.time - start, 0.49f, 0.6f);
                    Assert.Null(effects.GetEffectObj(hit.SpObjId));
                    SpEffectObject child = effects.GetEffectObj(hit.SpObjId + 1);
                    Assert.Equal(9002, child.Config.id);
                    Assert.True(rig.RunUntil(() => child.GoRender != null));
                    Assert.Equal("fx_hit_end", child.GoRender.name);

                    Assert.Same(render, effects.CreateEffectObj(9001, "hero", TimeModel.Hero, root).GoRender);
                }
                finally
                {
                    // The pools outlive the game's objects, as HeroLogic's end clears them.
                    pools.ClearPool();
                }
            }
        }
    }
}
