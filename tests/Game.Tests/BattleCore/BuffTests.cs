/*
 * Tests BattleCore buffs: the Arena built per test holds unit and skill rows, and Idle starts a
 * fight of hero 1, holding the given skills, against hero 2, running InitLogic and then
 * BeforeFight. Tests cast skills with Arena.Cast, step the logic with Update, and read unit
 * properties and the logged attach, detach and effect records.
 */
using System.Linq;
using BattleCore.Constg;
using BattleCore.FightLogic;
using Xunit;
using Logic = BattleCore.LogicMgr.LogicMgr;

namespace Game.Tests.Battle
{
    [Collection("Battle")]
    public class BuffTests
    {
        /// <summary>
        /// The small skill type the stat skills use; it is also the key of the hero's buff list in
        /// BuffMap.
        /// </summary>
        private const int Stat = (int)SkillSmallTypeEnum.SKILL_SHUXINGBIANHUAN;
        /// <summary>
        /// xUnit makes a new test-class instance for each test, so skill rows a test adds never
        /// reach another test.
        /// </summary>
        private readonly Arena arena = new Arena();

        public BuffTests()
        {
            // Both units start rigid; the control test clears this for unit 1 alone before placing
            // it twice.
            arena.Unit(1, 100, 1000).IsRigid = true;
            arena.Unit(2, 100, 1000).IsRigid = true;
        }

        private (Logic, EntityManager) Idle(params int[] skills)
        {
            // A fresh manager for each fight, so records and properties start empty every time.
            var manager = new EntityManager(90, 1);
            var logic = new Logic(manager, Arena.Side(Arena.Hero(1, 0, skills)), Arena.Side(Arena.Hero(2)));
            logic.InitLogic();
            logic.BeforeFight();
            return (logic, manager);
        }

        [Fact]
        public void PassiveStatBuffsApplyAtTheStartAndNeverExpire()
        {
            var flat = arena.Skill(80, (int)SkillBigTypeEnum.PassiveSkill, Stat);
            (flat.SkillEffBaseType, flat.SkillEffBasePoint) = (1, 50);
            var percent = arena.Skill(81, (int)SkillBigTypeEnum.PassiveSkill, Stat);
            (percent.SkillEffBaseType, percent.IsPer, percent.SkillEffExtraPoint) = (1, 1, 1000);
            var (logic, manager) = Idle(80, 81);
            var hero = manager.EntityMap[1];

            // The base of 100, plus 50 flat, plus the 10 the percentage skill adds, gives 160;
            // hero 2 keeps its 100.
            Assert.Equal(160, hero.GetIntProperty(1));
            Assert.Equal(100, manager.EntityMap[2].GetIntProperty(1));
            for (int i = 0; i < 50; i++)
            {
                logic.Update();
            }
            Assert.Equal(160, hero.GetIntProperty(1));
            // No detach record even after 50 updates: passive buffs have no end.
            Assert.Empty(Arena.Records(manager, RecordIdEnum.LogDetachBuff));
        }

        [Fact]
        public void TimedBuffDetachesAfterItsTimeAndRunsItsDetachHandlers()
        {
            var maxHp = arena.Skill(82, (int)SkillBigTypeEnum.ActiveSkill, Stat);
            (maxHp.SkillEffBaseType, maxHp.SkillEffBasePoint, maxHp.AuraHandler) = (10, 500, 1000);
            var (logic, manager) = Idle();
            var hero = manager.EntityMap[1];
            Arena.Cast(hero, 82);

            // A beneficial max-Hp change fills the Hp up to the new limit; the change is logged as the skill's effect.
            Assert.Equal((1500, 1500), (hero.GetIntProperty(10), hero.GetIntProperty(50)));
            Assert.Equal(82, Arena.Records(manager, RecordIdEnum.LogSkillEffect).Single().IntParaMap[206]);
            // Attached at frame 0, the buff is still there after nine updates and gone after the
            // tenth, so an AuraHandler of 1000 lasts ten frames here.
            for (int i = 0; i < 9; i++)
            {
                logic.Update();
            }
            Assert.Equal(1500, hero.GetIntProperty(10));
            logic.Update();
            Assert.Equal((1000, 1000), (hero.GetIntProperty(10), hero.GetIntProperty(50)));

            var attach = Arena.Records(manager, RecordIdEnum.LogAttachBuff).Single();
            var detach = Arena.Records(manager, RecordIdEnum.LogDetachBuff).Single();
            Assert.Equal((0, 10), (attach.Frame, detach.Frame));
            // Both skill keys name skill 82, and key 214 matches the attach record's value, tying
            // the detach to its attach.
            Assert.Equal(new[] { 82, 82, attach.IntParaMap[214] }, new[] { 206, 207, 214 }.Select(k => detach.IntParaMap[k]));
        }

        [Fact]
        public void ConflictingBuffIsKeptOrReplacedByItsFilter()
        {
            // Filter 2 keeps the first buff (one attach, no detach); filter 1 replaces it (two
            // attaches, one detach). In both cases property 1 is 150, so a second cast never
            // stacks.
            foreach (var (filter, attaches, detaches) in new[] { (2, 1, 0), (1, 2, 1) })
            {
                var effect = arena.Skill(83, (int)SkillBigTypeEnum.ActiveSkill, Stat);
                (effect.SkillEffBaseType, effect.SkillEffBasePoint, effect.AuraHandler, effect.IsFilter) = (1, 50, 5000, filter);
                var (_, manager) = Idle();
                var hero = manager.EntityMap[1];
                Arena.Cast(hero, 83);
                var first = hero.BuffMap[Stat].Single();
                Arena.Cast(hero, 83);

                Assert.Equal(150, hero.GetIntProperty(1));
                Assert.Equal(filter == 2, hero.BuffMap[Stat].Single() == first);
                Assert.Equal((attaches, detaches), (Arena.Records(manager, RecordIdEnum.LogAttachBuff).Count, Arena.Records(manager, RecordIdEnum.LogDetachBuff).Count));
            }
        }

        [Fact]
        public void ControlBuffsStopTheirActions()
        {
            arena.Units[1].IsRigid = false;
            var root = arena.Skill(84, (int)SkillBigTypeEnum.ActiveSkill, (int)SkillSmallTypeEnum.SKILL_DINGSHEN);
            root.AuraHandler = 100000;
            var manager = new EntityManager(90, 1);
            var rooted = Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, 2, 0);
            var free = Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, 2, 2);
            Arena.Place(manager, 2, FightSideEnum.DEF_SIDE, 18, 0);
            Arena.Cast(rooted, 84);
            manager.Init();

            // The unrooted copy moves from grid 2 to 16 during Init, toward the enemy at 18; the
            // rooted one stays put.
            Assert.Equal((2, 16), (rooted.GridX, free.GridX));
            Assert.Single(Arena.Records(manager, RecordIdEnum.LogAttachBuff));
        }
    }
}
