/*
 * Runs whole fights and checks the record log and what gets written back to the heroes. Fights run
 * through Arena.Fight, or through manager.Update when entities are placed by hand. Each test
 * builds its own Arena and EntityManager. The manager's second argument is the random seed, and
 * the first is the battle time in seconds, which ends a stalled fight at ten frames per second.
 */
using System.Linq;
using BattleCore.Constg;
using BattleCore.FightLogic;
using Xunit;
using Logic = BattleCore.LogicMgr.LogicMgr;

namespace Game.Tests.Battle
{
    [Collection("Battle")]
    public class FightJobTests
    {
        [Fact]
        public void OneVsOneRunsToWinAndWritesBackHpAndMorale()
        {
            var arena = new Arena();
            // The attacker gains 50 morale per hit, and with KillHeroAddMorale it gains 100 more
            // for the kill.
            arena.Unit(1, 100, 1000).AttackAddMorale = 50;
            arena.Unit(2, 100, 500);
            arena.Basic.KillHeroAddMorale = 100;
            var attacker = Arena.Hero(1);
            var defender = Arena.Hero(2);
            var manager = new EntityManager(90, 7);
            var logic = new Logic(manager, Arena.Side(attacker), Arena.Side(defender));

            Assert.Equal(FightResultEnum.FIGHT_RESULT_WIN, Arena.Fight(logic));

            // Five hits of 100 kill the defender; it lands four on the attacker first.
            var hits = Arena.Records(manager, RecordIdEnum.LogAttack);
            // Only hero 1 strikes the defender: 500 Hp against hits of 100 needs exactly five.
            Assert.Equal(new[] { 1, 1, 1, 1, 1 }, hits.Where(r => r.ReceiverId == 2).Select(r => r.SenderId).ToArray());
            Assert.Equal(4, hits.Count(r => r.ReceiverId == 1));
            Assert.All(hits, r => Assert.Equal(100, r.IntParaMap[(int)RecordPropertyEnum.CostHp]));
            Assert.Single(Arena.Records(manager, RecordIdEnum.LogDie), r => r.SenderId == 2);
            var finish = manager.FightRecordList.Last();
            Assert.Equal((int)RecordIdEnum.LogFightFinish, finish.BehaviorType);
            Assert.Equal((int)FightResultEnum.FIGHT_RESULT_WIN, finish.IntParaMap[(int)RecordPropertyEnum.FightResult]);

            // Hp and morale (5 hits x 50, then 100 for the kill) go back into the HeroData.
            Assert.Equal((600, 350), (attacker.Hp, attacker.InitMorale));
            Assert.Equal(0, defender.Hp);
            Assert.Equal(new[] { 1000, 600, 400, 0 }, new[] { 10, 11, 2, 1 }.Select(k => manager.Recorder.RecordMap[k]));
        }

        [Fact]
        public void SameSeedGivesSameRecords()
        {
            string Run(int seed)
            {
                var arena = new Arena();
                // AttackFloat, Crit and Dodge make every hit depend on random rolls, so a
                // different seed changes the record dump.
                arena.Basic.AttackFloat = 2000;
                arena.Unit(1, 100, 1000).Crit = 3000;
                arena.Unit(2, 100, 900).Dodge = 3000;
                var manager = new EntityManager(90, seed);
                Arena.Fight(new Logic(manager, Arena.Side(Arena.Hero(1)), Arena.Side(Arena.Hero(2))));
                return Arena.Dump(manager);
            }

            // Run builds a new Arena each time, so both runs start from identical protos.
            Assert.Equal(Run(11), Run(11));
            Assert.NotEqual(Run(11), Run(12));
        }

        [Fact]
        public void FightIsLostByWipeOrByTime()
        {
            var arena = new Arena();
            arena.Unit(1, 100, 300);
            arena.Unit(2, 100, 1000);
            var weak = Arena.Hero(1);
            var manager = new EntityManager(90, 1);
            // Hero 1 with 300 Hp loses to the 1000 Hp defender, and its HeroData Hp is written
            // back as 0.
            Assert.Equal(FightResultEnum.FIGHT_RESULT_LOSE, Arena.Fight(new Logic(manager, Arena.Side(weak), Arena.Side(Arena.Hero(2)))));
            Assert.Equal(0, weak.Hp);
            Assert.Equal(1, manager.Recorder.RecordMap[1]);
            Assert.Equal((int)FightResultEnum.FIGHT_RESULT_LOSE, manager.FightRecordList.Last().IntParaMap[(int)RecordPropertyEnum.FightResult]);

            // Neither side can move or reach: the clock runs out at battleTime seconds.
            arena.Units[1].IsRigid = arena.Units[2].IsRigid = true;
            var stuck = Arena.Hero(1);
            // Battle time 2 ends the fight at frame 20. The rigid heroes stand out of reach and
            // never hit, so the weak hero keeps its 300 Hp and the result is LOSE.
            manager = new EntityManager(2, 1);
            Assert.Equal(FightResultEnum.FIGHT_RESULT_LOSE, Arena.Fight(new Logic(manager, Arena.Side(stuck), Arena.Side(Arena.Hero(2)))));
            var finish = manager.FightRecordList.Last();
            Assert.Equal(((int)RecordIdEnum.LogFightFinish, 20), (finish.BehaviorType, finish.Frame));
            Assert.Equal(300, stuck.Hp);
        }

        [Fact]
        public void TheLastHpChangeIsLoggedBeforeTheFinish()
        {
            var arena = new Arena();
            arena.Unit(1, 100, 1000);
            arena.Unit(2, 10, 100);
            arena.Unit(3, 10, 1000).IsRigid = true;
            var manager = new EntityManager(90, 1);
            Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, 5, 2);
            var defender = Arena.Place(manager, 2, FightSideEnum.DEF_SIDE, 6, 2);
            // A hero that stays out of the fight, so the entity loop goes on after the defender is wiped out.
            Arena.Place(manager, 3, FightSideEnum.ATK_SIDE, 0, 5);
            manager.Init();
            FightResultEnum result;
            // Driven directly through the EntityManager after manager.Init, with no LogicMgr.
            while ((result = manager.Update()) == FightResultEnum.FIGHT_RESULT_ING)
            {
            }

            Assert.Equal(FightResultEnum.FIGHT_RESULT_WIN, result);
            // The killing blow's Hp change is logged in its tick, before the finish record.
            var hp = Arena.Records(manager, RecordIdEnum.LogProperty).Where(r => r.SenderId == defender.Id && r.IntParaMap.ContainsKey(50));
            // Exactly one Hp record for the defender, with value 0, because its 100 Hp falls to a
            // single 100 hit.
            Assert.Equal(new[] { 0 }, hp.Select(r => r.IntParaMap[50]));
            Assert.Equal((int)RecordIdEnum.LogFightFinish, manager.FightRecordList.Last().BehaviorType);
        }
    }
}
