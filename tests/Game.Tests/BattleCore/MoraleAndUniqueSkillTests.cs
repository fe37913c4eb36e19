/*
 * Checks how morale is gained and how the unique skill's morale cost and targeting work. The
 * constructor gives unit 1 a morale gain of 50 per hit and unit 2 2000 Hp. It also registers
 * unique skill 70, which costs 100 morale and hits the attack target. That skill deals three times
 * the normal hurt, 300 with these stats.
 */
using System.Linq;
using BattleCore.Constg;
using BattleCore.FightLogic;
using Xunit;
using Logic = BattleCore.LogicMgr.LogicMgr;

namespace Game.Tests.Battle
{
    [Collection("Battle")]
    public class MoraleAndUniqueSkillTests
    {
        private readonly Arena arena = new Arena();

        public MoraleAndUniqueSkillTests()
        {
            arena.Unit(1, 100, 1000).AttackAddMorale = 50;
            arena.Unit(2, 100, 2000);
            var effect = arena.Skill(70, (int)SkillBigTypeEnum.UniqueSkill, (int)SkillSmallTypeEnum.SKILL_SHUNJIANSHANGHAI, costMorale: 100);
            (effect.PutRange, effect.Faction, effect.SkillEffBasePoint) = (2, 2, 30000);
        }

        [Fact]
        public void MoraleGrowsByHitAndKillUpToItsLimit()
        {
            (arena.Basic.HeroMoraleLimit, arena.Basic.KillHeroAddMorale, arena.Basic.HeroBattleDefaultMoraleWithEnemy) = (180, 100, 300);
            var manager = new EntityManager(90, 1);
            var atk = Entity.CreateEntityByHeroData(manager, Arena.Hero(1, 20), FightSideEnum.ATK_SIDE, EntityTypeEnum.Hero);
            var def = Entity.CreateEntityByHeroData(manager, Arena.Hero(1, 20), FightSideEnum.DEF_SIDE, EntityTypeEnum.Hero);
            // The attacking side starts from its own 20 and the defending side from
            // HeroBattleDefaultMoraleWithEnemy 300.
            Assert.Equal((20, 300), (atk.GetIntProperty(51), def.GetIntProperty(51)));

            NormalAttack.TakeNormalAtk(atk, 0, def);
            NormalAttack.TakeNormalAtk(atk, 0, def);
            // 20 + 50 + 50 = 120.
            Assert.Equal(120, atk.GetIntProperty(51));
            // The killing hit adds 50 and the kill bonus 100, capped at 180.
            def.IntPropertyMap[50] = 10;
            NormalAttack.TakeNormalAtk(atk, 0, def);
            // 120 + 50 + 100 = 270, cut to the limit of 180.
            Assert.Equal(180, atk.GetIntProperty(51));
        }

        [Fact]
        public void UniqueSkillNeedsMoraleAndATargetInRange()
        {
            var manager = new EntityManager(90, 1);
            var logic = new Logic(manager, Arena.Side(Arena.Hero(1, 50, 70)), Arena.Side(Arena.Hero(2)));
            logic.InitLogic(false);
            logic.BeforeFight();
            // Morale 50 is under the cost of 100, so the launch fails with a record and no
            // operation is stored.
            logic.LaunchUniqueSkill(1);
            Assert.Single(Arena.Records(manager, RecordIdEnum.LogLaunchUniqueSkillFailed));
            Assert.Empty(manager.OperateRecordList);

            arena.Units[1].IsRigid = arena.Units[2].IsRigid = true;
            manager = new EntityManager(90, 1);
            logic = new Logic(manager, Arena.Side(Arena.Hero(1, 150, 70)), Arena.Side(Arena.Hero(2)));
            logic.InitLogic(false);
            // Morale 150 now covers the cost, but BeforeFight is skipped and the rigid heroes stay
            // apart. With no target in range, the launch fails again.
            logic.LaunchUniqueSkill(1);
            Assert.Single(Arena.Records(manager, RecordIdEnum.LogLaunchUniqueSkillFailed));

            // Launched by itself once the morale is there: 3 x 100 on the target, the cost paid.
            arena.Units[1].IsRigid = arena.Units[2].IsRigid = false;
            manager = new EntityManager(90, 1);
            var hero = Arena.Hero(1, 150, 70);
            Arena.Fight(new Logic(manager, Arena.Side(hero), Arena.Side(Arena.Hero(2))));
            var effect = Arena.Records(manager, RecordIdEnum.LogSkillEffect).First();
            Assert.Equal((1, 2, 300), (effect.SenderId, effect.ReceiverId, effect.IntParaMap[200]));
        }

        [Fact]
        public void ManualLaunchIsRecordedAndReplayedFromTheOperations()
        {
            var manager = new EntityManager(90, 5);
            var hero = Arena.Hero(1, 150, 70);
            var logic = new Logic(manager, Arena.Side(hero), Arena.Side(Arena.Hero(2)));
            logic.InitLogic(false);
            logic.BeforeFight();
            for (int i = 0; i < 4; i++)
            {
                logic.Update();
            }
            // Launched after four Updates, so the operation is stamped frame 4 and morale drops
            // from 150 to 50.
            logic.LaunchUniqueSkill(1);
            var operation = manager.OperateRecordList.Single();
            Assert.Equal((4, 1, (int)OperateTypeEnum.LaunchUniqueSkill), (operation.Frame, operation.EntityId, operation.OperateType));
            Assert.Equal(50, manager.EntityMap[1].GetIntProperty(51));
            while (logic.Update() == FightResultEnum.FIGHT_RESULT_ING)
            {
            }

            // The replay manager gets the recorded operations keyed by frame, the same seed 5 and
            // the same heroes, with no manual call, and its dump must match. ToDictionary would
            // throw if two operations shared a frame.
            var replay = new EntityManager(90, 5, manager.OperateRecordList.ToDictionary(o => o.Frame));
            logic = new Logic(replay, Arena.Side(Arena.Hero(1, 150, 70)), Arena.Side(Arena.Hero(2)));
            logic.InitLogic(false);
            logic.BeforeFight();
            while (logic.Update() == FightResultEnum.FIGHT_RESULT_ING)
            {
            }
            Assert.Equal(Arena.Dump(manager), Arena.Dump(replay));
            // The launch at frame 4 in the replay comes only from the replayed operation.
            Assert.Single(Arena.Records(replay, RecordIdEnum.LogLaunchSkill), r => r.Frame == 4);
        }
    }
}
