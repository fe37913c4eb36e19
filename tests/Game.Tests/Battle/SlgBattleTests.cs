using System.Collections.Generic;
using System.Linq;
using game.main;
using UnityEngine;
using Xunit;

namespace Game.Tests.Battle
{
    /// <summary>
    /// The SLG replay as BattleStage starts it: SlgLogic.Init with a report, on a scene holding the
    /// camera parent and the wall, then the troops' own calls.
    /// </summary>
    [Collection("BattleScene")]
    public class SlgBattleTests
    {
        static ReportSoliderForce Force(int side, int protoId, int before, int after) =>
            new ReportSoliderForce { leftOrRight = side, protoId = protoId, bingliBeforeFight = before, bingliAfterFight = after };

        static SlgLogic Start(int fightResult, params ReportSoliderForce[] forces)
        {
            BattleData.Prepare();
            new GameObject("CameraParent");
            new GameObject("Wall");
            MonoBehaviourSingleton<TimeScaleMgr>.CreateInstance();
            MonoBehaviourSingleton<ModelTimerMgr>.CreateInstance();
            MonoBehaviourSingleton<ElsaNo.ResMgr>.CreateInstance();
            // Files from the data folder, as in the editor: models and effects stay unloaded.
            ElsaNo.ResMgr.IS_AB_MODE = false;
            var report = new SlgFightReport
            {
                fightResult = fightResult,
                atkFightPlayerInfo = new ReportFightPlayerInfo { playerName = "a", allianceName = "A" },
                defFightPlayerInfo = new ReportFightPlayerInfo { playerName = "d", allianceName = "D" },
                soliderForceInfo = new List<ReportSoliderForce>(forces),
                heroForceInfo = new List<ReportHeroForce>
                {
                    new ReportHeroForce { leftOrRight = 0, protoId = 1001, king = true },
                    new ReportHeroForce { leftOrRight = 1, protoId = 1001, king = true },
                },
            };
            var vo = ScriptableObject.CreateInstance<BattleVo>();
            vo.SceneVo = new SceneSt();
            SlgLogic slg = MonoBehaviourSingleton<SlgLogic>.CreateInstance();
            slg.Init(report, vo);
            return slg;
        }

        static string Last(string prefix) => BattleData.Events.Last(e => e.StartsWith(prefix));

        /// <summary>Lets soldiers of the side and type fall, as the troops do, while the budget allows; returns how many fell.</summary>
        static int Spend(SlgLogic slg, bool left, int armyType)
        {
            int n = 0;
            for (; slg.TryDead(left, armyType); n++)
            {
                slg.DoDead(left, armyType);
            }
            return n;
        }

        [Fact]
        public void Casualties_are_planned_from_the_report_and_spent_one_model_at_a_time()
        {
            // Left, 1200 men (multiplier 1.5): infantry lose a quarter, archers nothing. Right, 600 men: the cavalry all fall.
            SlgLogic slg = Start(2, Force(0, 11, 800, 600), Force(0, 21, 400, 400), Force(1, 31, 600, 0));
            Assert.True(slg.LeftWin);
            Assert.False(slg.HaveWall);

            // ceil(200 / 800 x 6 models x 1.5) = 3 infantry; DoDead answers the budget before it.
            Assert.Equal(3, slg.DoDead(true, 1));
            // The counter falls in proportion: a third of the 200 lost, rounded up.
            Assert.Equal("4_1_1133", Last("4_1_"));
            Assert.Equal(2, Spend(slg, true, 1));
            Assert.False(slg.TryDead(true, 2));
            Assert.Equal(0, slg.DoDead(true, 2));
            Assert.Equal("4_1_1000", Last("4_1_"));

            Assert.Equal(6, Spend(slg, false, 3));
            Assert.Equal("4_0_0", Last("4_0_"));
            // The loser's morale bar empties with its planned deaths.
            Assert.Equal("5_0_0", Last("5_0_"));
        }

        [Fact]
        public void With_a_wall_the_wall_phase_spends_its_share_and_the_rest_follows()
        {
            // The defender fields a crossbow cart (type 5): a wall. Left, 1000 men: 6 infantry and 3 archers fall, 40 % of each at the wall.
            SlgLogic slg = Start(2, Force(0, 11, 600, 0), Force(0, 21, 400, 200), Force(1, 31, 500, 500), Force(1, 51, 100, 100));
            Assert.True(slg.HaveWall);
            Assert.IsType<EntityWall>(slg.GetSameYAliveTroop(slg.GetTroopByIndex(true, 0)));
            // The defender loses nothing: its bar stays full.
            Assert.Equal("5_0_1", Last("5_0_"));

            Assert.Equal(2, Spend(slg, true, 1));
            Assert.Equal(4, slg.RemainDeadNum(true, 1));
            Assert.Equal(2, slg.RemainDeadNum(true, 2));

            // The wall falls: the archers' unspent wall share joins the rest.
            slg.InAtkWall = false;
            Assert.Equal(3, slg.RemainDeadNum(true, 2));
            Assert.Equal(4, Spend(slg, true, 1));
            Assert.Equal(3, Spend(slg, true, 2));
            // All planned deaths played: the counter shows the report's after-fight number.
            Assert.Equal("4_1_200", Last("4_1_"));
        }

        /// <summary>Frames of the entity loop as GameMgr runs it: the engine frame, then the battle entities.</summary>
        static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += 0.1f)
            {
                PlayerLoop.RunFrame(0.1f);
                Singleton<BattleEntityFactory>.Instance.OnUpdate(0.1f);
            }
        }

        [Fact]
        public void A_defending_troop_walks_its_soldiers_20_units_and_they_stand_on_arrival()
        {
            SlgLogic slg = Start(2, Force(0, 11, 600, 300), Force(1, 31, 600, 300));
            EntityTroop troop = slg.GetTroopByIndex(true, 0);
            List<EntitySoldier> soldiers = troop.GetAliveChild();
            float[] startX = soldiers.Select(s => s.Pos.x).ToArray();

            troop.ChangeState(TroopState.Defense);
            Assert.Equal(TroopState.Defense, troop.CurState);
            Assert.All(soldiers, s => Assert.Equal(SoldierState.MovePoint, s.CurState));

            // Steered toward the point at 2 to 4 units a second, they arrive within the arrival radius and switch state.
            Run(20f);
            for (int i = 0; i < soldiers.Count; i++)
            {
                Assert.Equal(SoldierState.Defense, soldiers[i].CurState);
                Assert.InRange(Mathf.Abs(soldiers[i].Pos.x - startX[i]), 19f, 21f);
            }
        }

        [Fact]
        public void Separation_pushes_a_hero_off_a_soldier_it_overlaps()
        {
            SlgLogic slg = Start(2, Force(0, 11, 600, 300), Force(1, 31, 600, 300));
            EntityHero hero = slg.GetUnit<EntityHero>(true, EntityUnit.EmUnitType.Hero)[0];
            // Just behind the first infantry soldier at (-10, 0, 0).
            hero.GoRoot.transform.position = new Vector3(-10.3f, 0, 0);
            hero.Veh.SetSteerState(SteerName.NameSteerSeparation, true);

            hero.OnUpdate(0.1f);
            Assert.True(hero.GetPos().x < -10.3f);
            Assert.Equal(0f, hero.GetPos().z, 3);
        }

        [Fact]
        public void Troops_are_built_by_army_type_placed_by_the_formation_and_target_their_lane()
        {
            // Left infantry of two steps (the higher is used), five archers; right cavalry that all fall, and slings.
            SlgLogic slg = Start(2, Force(0, 11, 300, 300), Force(0, 12, 200, 100), Force(0, 21, 5, 5), Force(1, 31, 600, 0), Force(1, 41, 600, 600));

            // Squads of a type take consecutive indices, by type in the order 1, 3, 2, 4; models are dealt round the squads.
            EntityTroop inf0 = slg.GetTroopByIndex(true, 0);
            Assert.Equal(1, inf0.ArmyType);
            Assert.Equal(12, ((SoldierSt)inf0["soldierConfig"].ObjectVal).soliderID);
            Assert.Equal(500, slg.GetBeforeSoldierNum(true, 1));
            Assert.Equal(2, slg.GetTroopByIndex(true, 4).ArmyType);
            Assert.Equal(3, slg.GetTroopByIndex(true, 4).GetAliveChild().Count);
            Assert.Equal(2, slg.GetTroopByIndex(true, 5).GetAliveChild().Count);
            Assert.Null(slg.GetTroopByIndex(true, 2));
            Assert.Equal(3, slg.GetTroopByIndex(false, 2).ArmyType);
            Assert.Equal(4, slg.GetTroopByIndex(false, 6).ArmyType);

            // Formation 2 (no wall) places the squads; the soldiers' offsets are mirrored on the right.
            Assert.Equal(new[] { new Vector3(-10, 0, 0), new Vector3(-9, 0, 0), new Vector3(-10, 0, 1) }, inf0.GetAliveChildPos());
            Assert.Equal(new[] { new Vector3(14, 0, 5), new Vector3(13, 0, 5), new Vector3(14, 0, 6) }, slg.GetTroopByIndex(false, 3).GetAliveChildPos());

            // A squad aims at the nearest live enemy squad of its lane (the first of each type), cavalry before slings.
            EntityTroop cav0 = slg.GetTroopByIndex(false, 2);
            Assert.Same(cav0, slg.GetSameYAliveTroop(inf0));
            // The first cavalry squad falls.
            foreach (EntitySoldier soldier in cav0.GetAliveChild().ToArray())
            {
                soldier.Alive = false;
            }
            Assert.Same(slg.GetTroopByIndex(false, 6), slg.GetSameYAliveTroop(inf0));

            var troops = new List<EntityUnit.EmUnitType> { EntityUnit.EmUnitType.Troop };
            EntityTroop arch0 = slg.GetTroopByIndex(true, 4);
            Assert.Same(slg.GetTroopByIndex(false, 3), slg.FindCloseTroop(arch0, true, troops));
            Assert.Same(cav0, slg.FindCloseTroop(arch0, false, troops));
        }
    }
}
