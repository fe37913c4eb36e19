/*
 * Checks where heroes start and how a blocked entity moves to a free cell. It also checks where
 * summons appear, which enemies normal attacks and skill effects pick, and where knock-back lands.
 * Each test builds its own Arena and EntityManager and places entities with Arena.Place or
 * LogicMgr.InitLogic. Positions are read through Pos, from properties 52 and 53, or from the
 * record params.
 */
using System.Collections.Generic;
using System.Linq;
using BattleCore.Constg;
using BattleCore.FightLogic;
using Xunit;
using Logic = BattleCore.LogicMgr.LogicMgr;

namespace Game.Tests.Battle
{
    [Collection("Battle")]
    public class PlacementAndTargetingTests
    {
        private static (int, int) Pos(Entity e) => (e.GetIntProperty(52), e.GetIntProperty(53));

        [Fact]
        public void HeroesArePlacedByPositionTypeAndMirroredForTheDefence()
        {
            var arena = new Arena();
            arena.Basic.PosTypeYSplit.Clear();
            // Three row bands of two rows each replace the Arena's single band, so heroes of one
            // type can fill rows 0 to 5.
            arena.Basic.PosTypeYSplit.AddRange(new[] { Arena.Pair(0, 2), Arena.Pair(2, 2), Arena.Pair(4, 2) });
            foreach (var (id, type, position) in new[] { (1, 1, 1), (2, 1, 3), (3, 1, 5), (4, 2, 2), (5, 3, 1) })
            {
                var unit = arena.Unit(id, 10, 100);
                (unit.PositionType, unit.BasicPosition, unit.Range) = (type, position, 30);
            }
            var manager = new EntityManager(90, 1);
            // The expected cells fit column (p-1) mod 3 and row (p-1)/3 for BasicPosition p inside
            // a type's bands. Hero 1 (pos 1, band 0) goes to (6,0), hero 2 (pos 3, band 1, rows
            // 2..3) to (8,2), and hero 3 (pos 5, band 2) to (7,5). Defence columns are mirrored as
            // 20 - x: type 2, pos 2 gives column 4, so 16, and type 3, pos 1 gives column 0, so
            // 20.
            new Logic(manager, Arena.Side(Arena.Hero(1), Arena.Hero(2), Arena.Hero(3)), Arena.Side(Arena.Hero(4), Arena.Hero(5))).InitLogic();

            // Front row (type 1) takes split 2 = columns 6..8; each hero of a type takes the next row band.
            Assert.Equal(new[] { (6, 0), (8, 2), (7, 5), (16, 0), (20, 0) }, manager.EntityList.Select(Pos).ToArray());
            Assert.Equal((3, 2), (manager.AtkHeroNum, manager.DefHeroNum));
        }

        [Fact]
        public void LandingTakesTheNearestFreeCellAndWalksThere()
        {
            var arena = new Arena();
            arena.Unit(1, 10, 100);
            var manager = new EntityManager(90, 1);
            var holder = Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, 5, 2);
            // The holder is registered in the obstruction map at (5,2), so the lander placed on
            // the same cell is blocked.
            manager.Obstruct.UpdateObstruct(holder, 5, 2);
            var lander = Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, 5, 2);

            manager.Obstruct.ToNearestGrid(lander);
            Assert.Equal((4, 1), Pos(lander));
            // Pos already reads (4,1) while the entity is in MoveState until time 100, and the new
            // cell is marked taken at once.
            Assert.Equal((StateEnum.MoveState, 100), (lander.CurrentState, lander.ActionEndTime));
            Assert.True(manager.Obstruct.CheckObstruct(4, 1));

            // A free cell keeps the entity where it is, with no walk.
            var free = Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, 3, 4);
            manager.Obstruct.ToNearestGrid(free);
            Assert.Equal(((3, 4), StateEnum.NullState), (Pos(free), free.CurrentState));
        }

        [Fact]
        public void SummonsTakeTheCastersSideNearItUpToTheirLimit()
        {
            var arena = new Arena();
            arena.Unit(1, 10, 100).IsRigid = true;
            arena.Unit(3, 10, 70);
            var summon = arena.Skill(90, 2, (int)SkillSmallTypeEnum.SKILL_ZHAOHUAN);
            (summon.CallUnitId, summon.CallUnitLv, summon.CallUnitNum, summon.CallUnitMaxExistNum, summon.AuraHandler) = (3, 1, 1, 1, 5000);
            var manager = new EntityManager(90, 1);
            var caster = Arena.Place(manager, 1, FightSideEnum.DEF_SIDE, 5, 2);
            Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, 15, 2);
            manager.Init();
            manager.Update();

            Arena.Cast(caster, 90);
            var first = Arena.Records(manager, RecordIdEnum.LogSkillEffect).Single().EntityList.Single();
            Assert.Equal((EntityTypeEnum.Summoned, 1, 70), (first.EntityType, first.GetIntProperty(24), first.GetIntProperty(50)));
            // The summon lands at (4,1) beside its caster and property 32 holds the caster's id.
            // Properties 24 and 50 equal CallUnitLv 1 and unit 3's Hp of 70.
            Assert.Equal(((4, 1), caster.Id, 5100), (Pos(first), first.GetIntProperty(32), first.GetIntProperty(56)));

            // A second summon over the limit of one retires the first on the next tick.
            Arena.Cast(caster, 90);
            var second = Arena.Records(manager, RecordIdEnum.LogSkillEffect).Last().EntityList.Single();
            // CallUnitMaxExistNum 1 is exceeded only until this tick, which puts the older summon
            // into DieState while the new one keeps its full Hp.
            manager.Update();
            Assert.Equal((StateEnum.DieState, 70), (first.CurrentState, second.GetIntProperty(50)));
        }

        [Fact]
        public void NormalAttackTargetsTheNearestLivingEnemyInRange()
        {
            var arena = new Arena();
            arena.Unit(1, 10, 100);
            var manager = new EntityManager(90, 1);
            var ally = Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, 6, 3);
            var self = Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, 5, 2);
            var dead = Arena.Place(manager, 1, FightSideEnum.DEF_SIDE, 6, 2);
            dead.IntPropertyMap[50] = 0;
            var farRow = Arena.Place(manager, 1, FightSideEnum.DEF_SIDE, 7, 5);
            // Self stands at (5,2). The dead enemy at (6,2) has Hp 0 and is skipped, farRow and
            // sameRow are both two columns away, and the one in the same row wins.
            var sameRow = Arena.Place(manager, 1, FightSideEnum.DEF_SIDE, 7, 2);

            // Same column distance: the nearer row wins. Range 1 plus the target's TouchVolume 1 reaches 2 columns.
            Assert.Same(sameRow, Finder.FindNormalAtkTarget(self).Single());
            var nearColumn = Arena.Place(manager, 1, FightSideEnum.DEF_SIDE, 6, 5);
            // One column away beats two, even three rows off.
            Assert.Same(nearColumn, Finder.FindNormalAtkTarget(self).Single());
            Assert.Same(nearColumn, Finder.FindByRange(self, 2, 0));
            foreach (var e in new[] { nearColumn, sameRow, farRow })
            {
                // Column 8 is three columns from self, beyond the reach of 2.
                e.SetPos(8, e.GridY);
            }
            Assert.Empty(Finder.FindNormalAtkTarget(self));

            // Factions: 1 allies with self, 5 allies without self, 2 enemies, 4 self.
            var expected = new Dictionary<int, bool[]>
            {
                { 1, new[] { true, true, false } }, { 5, new[] { false, true, false } },
                { 2, new[] { false, false, true } }, { 4, new[] { true, false, false } },
            };
            foreach (var pair in expected)
            {
                // Each row of the table checks self, the ally at (6,3) and the enemy sameRow, in
                // that order.
                Assert.Equal(pair.Value, new[] { self, ally, sameRow }.Select(t => Finder.CampFilter(self, t, pair.Key)).ToArray());
            }
        }

        [Fact]
        public void SkillEffectsReachTheirPutRange()
        {
            var arena = new Arena();
            arena.Unit(1, 100, 10000);
            var manager = new EntityManager(90, 1);
            var caster = Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, 5, 2);
            var near = Arena.Place(manager, 1, FightSideEnum.DEF_SIDE, 6, 3);
            var far = Arena.Place(manager, 1, FightSideEnum.DEF_SIDE, 12, 2);
            // An ally next to the caster, which faction 2 keeps out of every result.
            Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, 5, 3);

            List<int> HitBy(int putRange)
            {
                // SkillEffBasePoint 10000 keeps the hurt at a single normal hit, far below the
                // 10000 Hp, so no one dies between casts.
                var effect = arena.Skill(10 + putRange, 2, (int)SkillSmallTypeEnum.SKILL_SHUNJIANSHANGHAI);
                (effect.PutRange, effect.Faction, effect.AoeRadious, effect.SkillEffBasePoint) = (putRange, 2, 1, 10000);
                // Records are cleared before each cast so that only that cast's effects count;
                // each put range registers its own skill id, 10 + putRange.
                manager.FightRecordList.Clear();
                Arena.Cast(caster, effect.Id);
                return Arena.Records(manager, RecordIdEnum.LogSkillEffect).Select(r => r.ReceiverId).ToList();
            }

            // 2 the attack target, 3 a circle of radius 1 + TouchVolume around the caster, 6 every enemy.
            Assert.Equal(new List<int> { near.Id }, HitBy(2));
            // Radius 1 + TouchVolume 1 = 2 around (5,2) takes near at (6,3) but not far at (12,2),
            // seven columns off.
            Assert.Equal(new List<int> { near.Id }, HitBy(3));
            // Range 6 takes both enemies, near first as they were placed.
            Assert.Equal(new List<int> { near.Id, far.Id }, HitBy(6));
        }

        [Fact]
        public void KnockBackStopsAtTheMapEdge()
        {
            var arena = new Arena();
            arena.Unit(1, 10, 100);
            var push = arena.Skill(20, 2, (int)SkillSmallTypeEnum.SKILL_JITUI);
            (push.PutRange, push.Faction, push.SkillEffExtraPoint) = (2, 2, 3);

            (int, int) Landing(int attackerX, int targetX)
            {
                var manager = new EntityManager(90, 1);
                var attacker = Arena.Place(manager, 1, FightSideEnum.ATK_SIDE, attackerX, 2);
                Arena.Place(manager, 1, FightSideEnum.DEF_SIDE, targetX, 2);
                Arena.Cast(attacker, push.Id);
                var to = Arena.Records(manager, RecordIdEnum.LogSkillEffect).Single().IntParaMap;
                return (to[(int)RecordPropertyEnum.ToPosX], to[(int)RecordPropertyEnum.ToPosY]);
            }

            // A push of 3 away from an attacker 2 columns off would leave the 20 x 6 map: it stops on the border.
            Assert.Equal((20, 2), Landing(16, 18));
            Assert.Equal((0, 2), Landing(4, 2));
        }
    }
}
