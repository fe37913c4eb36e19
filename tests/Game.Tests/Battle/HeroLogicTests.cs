/*
 * These tests replay a hero battle the way the battle stage starts it. Start resets the engine and
 * the Lua event log, reloads configs, and creates a main camera and the timer and resource
 * singletons. It builds a BattleVo with a single report round and scene 2001, then initializes
 * ServerLogic and HeroLogic on that vo in that order. Record and Hero build report entries from
 * (property type, value) pairs. Run drives the engine frame and then the battle entities in 0.1 s
 * steps, and the assertions read hero states and the texts the Lua UI received.
 */
using System.Collections.Generic;
using System.Linq;
using Client2server;
using game.main;
using UnityEngine;
using Xunit;

namespace Game.Tests.Battle
{
    /// <summary>The hero battle replay as BattleStage starts it: ServerLogic and HeroLogic on a report.</summary>
    [Collection("BattleScene")]
    public class HeroLogicTests
    {
        static HeroLogic Start(List<FightRecord> records, List<FightEntity> entities = null)
        {
            // Prepare must come before Init, because it resets the engine and the folders the
            // config manager reads the DataTable files from.
            BattleData.Prepare();
            Singleton<ConfigManager>.Instance.Init();
            // The camera carries the tag that Unity's Camera.main lookup matches.
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            MonoBehaviourSingleton<TimeScaleMgr>.CreateInstance();
            MonoBehaviourSingleton<ModelTimerMgr>.CreateInstance();
            MonoBehaviourSingleton<ElsaNo.ResMgr>.CreateInstance();
            // Files from the data folder, as in the editor: models and effects stay unloaded.
            ElsaNo.ResMgr.IS_AB_MODE = false;
            var vo = ScriptableObject.CreateInstance<BattleVo>();
            // The report has exactly one round; without entities that round starts with no heroes.
            vo.HeroReport = new List<HeroFightReport> { new HeroFightReport { Entitys = entities ?? new List<FightEntity>(), Records = records } };
            // Scene 2001 is the single row of the scene table, with its map origin at (0, 0, 0).
            vo.SceneVo = Singleton<ConfigManager>.Instance.DicScene[2001];
            // ServerLogic is created and initialized on the same vo before HeroLogic.
            MonoBehaviourSingleton<ServerLogic>.CreateInstance().Init(vo);
            HeroLogic hero = MonoBehaviourSingleton<HeroLogic>.CreateInstance();
            hero.Init(vo);
            return hero;
        }

        /// <summary>
        /// Each (key, value) pair becomes one IntProperty in the given order; the array properties
        /// and entities are left as empty lists.
        /// </summary>
        static FightRecord Record(int frame, int behaviour, long sender, long receiver, params (int key, long value)[] properties) =>
            new FightRecord
            {
                Frame = frame, SenderId = sender, ReceiverId = receiver,
                Request = new FightRequest
                {
                    BehaviorType = behaviour,
                    IntPropertys = properties.Select(p => new IntProperty { PropertyType = p.key, PropertyValue = p.value }).ToList(),
                    ArrayPropertys = new List<ArrayProperty>(),
                    Entitys = new List<FightEntity>(),
                },
            };

        /// <summary>A hero (unit type 1, unit 1001) of a side at a server position.</summary>
        static FightEntity Hero(long id, int side, int x, int hp) => new FightEntity
        {
            Id = id,
            IntPropertys = new[] { (22, 1), (20, 1001), (24, side), (52, x), (53, 100), (50, hp), (10, hp), (51, 0), (25, 1000), (26, 1), (35, 1) }
                .Select(p => new IntProperty { PropertyType = p.Item1, PropertyValue = p.Item2 }).ToList(),
        };

        /// <summary>
        /// Each step runs one engine frame and then updates the battle entities with the same 0.1
        /// s.
        /// </summary>
        static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += 0.1f)
            {
                PlayerLoop.RunFrame(0.1f);
                Singleton<BattleEntityFactory>.Instance.OnUpdate(0.1f);
            }
        }

        [Fact]
        public void A_round_walks_in_then_plays_its_records_by_frame()
        {
            // At frame 5 the defender drops to 700 HP; at frame 20 it dies.
            var records = new List<FightRecord>
            {
                Record(5, BattleDef.BehProperty, 2, 2, (50, 700)),
                Record(20, BattleDef.BehDie, 2, 2),
            };
            // Heroes 1 and 2 stand on sides 0 and 1 at server x 300 and 900, each with 1000 HP.
            HeroLogic logic = Start(records, new List<FightEntity> { Hero(1, 0, 300, 1000), Hero(2, 1, 900, 1000) });
            // The records do not play until the walk-in ends, so DoActioning is still false here.
            logic.OnAllResOver();
            Assert.False(logic.DoActioning);

            // Both walk 7 units in, stand, and the start callback lets the records play.
            Run(1.5f);
            Assert.True(logic.DoActioning);
            Assert.Equal(ActorState.Idle, logic.GetHeroEntity(2).CurState);
            Run(1f);
            // The HP change of entity 2 to 700 reaches the Lua UI as the text 6_2_700.
            Assert.Contains("6_2_700", BattleData.Events);
            Assert.Equal(ActorState.Idle, logic.GetHeroEntity(2).CurState);
            Run(1.5f);
            Assert.Equal(ActorState.Die, logic.GetHeroEntity(2).CurState);
        }

        [Fact]
        public void An_ultimate_cast_that_is_the_last_record_due_in_its_frame_plays_and_the_replay_goes_on()
        {
            // Side 1 casts the ultimate at frame 30 (no skill video for that side); at frame 40 the caster drops to 700 HP.
            var records = new List<FightRecord>
            {
                Record(30, BattleDef.BehSingSkill, 2, 1, (BattleDef.BehArgSkillId, 101)),
                Record(40, BattleDef.BehProperty, 1, 1, (50, 700)),
            };
            var heroes = new List<FightEntity> { Hero(1, 0, 300, 1000), Hero(2, 1, 900, 1000) };
            // Speed 1, which the ultimate's ghosts copy.
            heroes.ForEach(h => h.IntPropertys.Add(new IntProperty { PropertyType = 9, PropertyValue = 1 }));
            HeroLogic logic = Start(records, heroes);
            logic.OnAllResOver();
            Run(1.5f);
            // The extra 6 s carry the replay past the cast at frame 30 to the property record at
            // frame 40.
            Run(6f);
            Assert.Contains("6_1_700", BattleData.Events);
        }

        [Fact]
        public void An_ultimate_is_retimed_to_its_hit_and_the_records_resorted()
        {
            FightRecord sing = Record(50, BattleDef.BehSingSkill, 1, 2, (BattleDef.BehArgSkillId, 101));
            FightRecord launch = Record(50, BattleDef.BehLaunchSkillEffect, 1, 1, (BattleDef.BehArgSkillEffId, 7));
            FightRecord hit = Record(51, BattleDef.BehSkillEffect, 1, 2, (BattleDef.BehArgSkillEffId, 7), (BattleDef.BehArgCostHp, 30));
            FightRecord buff = Record(52, BattleDef.BehAttachBuff, 1, 2, (BattleDef.BehArgSkillEffId, 8));
            FightRecord move = Record(55, BattleDef.BehMove, 2, 2);
            var records = new List<FightRecord> { sing, launch, hit, buff, move };

            // The logic is started with no records of its own; RefactorBigSkillFrame changes the
            // frames of the list passed in and reorders that list in place.
            Start(new List<FightRecord>()).RefactorBigSkillFrame(records);

            // Cast at 5.0 s, hit 800 ms later (frame 58); the instant effect lands 200 ms after that (frame 60).
            Assert.Equal(58, launch.Frame);
            Assert.Equal(60, hit.Frame);
            // The buff record keeps its frame of 52 even though it names a skill effect.
            Assert.Equal(52, buff.Frame);
            // The new order follows the new frames: sing at 50, buff at 52, move at 55, launch at
            // 58 and hit at 60.
            Assert.Equal(new[] { sing, buff, move, launch, hit }, records);
        }
    }
}
