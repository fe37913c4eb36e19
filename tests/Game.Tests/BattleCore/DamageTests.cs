/*
 * Checks FightHelper.CalAttackHurt and the hits built on it, with MaxAttackReduce 8000,
 * LvDefencePara 500 and NoBrokenAttackPara 50 set for every test. Pair registers two fresh units
 * with 100 attack and 1000 Hp and lets the test adjust them. It then places them side by side on
 * columns 5 and 6 of row 2. Hurt returns the computed hurt without applying it.
 */
using System.Linq;
using BattleCore.Constg;
using BattleCore.FightLogic;
using Xunit;

namespace Game.Tests.Battle
{
    [Collection("Battle")]
    public class DamageTests
    {
        private readonly Arena arena = new Arena();
        private readonly EntityManager manager = new EntityManager(90, 3);

        public DamageTests()
        {
            (arena.Basic.MaxAttackReduce, arena.Basic.LvDefencePara, arena.Basic.NoBrokenAttackPara) = (8000, 500, 50);
        }

        private (Entity, Entity) Pair(System.Action<BattleCore.Proto.UnitBaseProto> atk, System.Action<BattleCore.Proto.UnitBaseProto> def)
        {
            // Ids follow the units already registered, so a second Pair in the same test gets ids
            // 3 and 4 instead of overwriting 1 and 2.
            var id = arena.Units.Count + 1;
            atk(arena.Unit(id, 100, 1000));
            def(arena.Unit(id + 1, 100, 1000));
            return (Arena.Place(manager, id, FightSideEnum.ATK_SIDE, 5, 2), Arena.Place(manager, id + 1, FightSideEnum.DEF_SIDE, 6, 2));
        }

        private int Hurt(System.Action<BattleCore.Proto.UnitBaseProto> atk, System.Action<BattleCore.Proto.UnitBaseProto> def)
        {
            var (a, d) = Pair(atk, def);
            return FightHelper.CalAttackHurt(a, d).Hurt;
        }

        [Fact]
        public void NormalHitFollowsAttackDefenceAndBuffs()
        {
            // Defence 0 leaves the full 100. Worked cases: 200 x 62 / 100 = 124. At Defence 200,
            // sub = 100 - 8000*200/305/100 = 48, and 100 x 48 / 100 x 50 / 100 = 24. Attack 0
            // gives 0, which is raised to 1.
            Assert.Equal(100, Hurt(a => { }, d => { }));
            // sub = 100 - 8000*95/(95 + Lv 1*500/100 + 10000/100)/100 = 62
            Assert.Equal(124, Hurt(a => a.Attack = 200, d => d.Defence = 95));
            // Attack under defence: the no-broken factor 50 replaces 100.
            Assert.Equal(24, Hurt(a => { }, d => d.Defence = 200));
            // A magic attacker hits with Magic against MagicDef.
            Assert.Equal(300, Hurt(a => (a.AttackType, a.Magic) = (2, 300), d => d.Defence = 1000));
            // Never below 1.
            Assert.Equal(1, Hurt(a => a.Attack = 0, d => { }));

            // +2000 physical attack on the attacker, -1000 physical defence buff on the defender: x1.2 x0.9.
            var (atk, def) = Pair(a => { }, d => { });
            arena.Skill(50, 2, (int)SkillSmallTypeEnum.SKILL_WUGONGJIASHANG).SkillEffBasePoint = 2000;
            arena.Skill(51, 2, (int)SkillSmallTypeEnum.SKILL_WUFANGJIANSHANG).SkillEffBasePoint = 1000;
            Arena.Cast(atk, 50);
            Arena.Cast(def, 51);
            // 100 x 1.2 = 120, then x 0.9 = 108. Both skills keep cost 0 and the default Faction
            // 4, so each buffs its own caster.
            Assert.Equal(108, FightHelper.CalAttackHurt(atk, def).Hurt);
        }

        [Fact]
        public void DodgeAndCritAreRolledAgainstTheirParameters()
        {
            var (atk, def) = Pair(a => { }, d => d.Dodge = 10000);
            var dodged = FightHelper.CalAttackHurt(atk, def);
            Assert.Equal((true, false, 0), (dodged.IsDodge, dodged.IsCrit, dodged.Hurt));

            (atk, def) = Pair(a => (a.Crit, a.CritMult) = (10000, 5000), d => { });
            var crit = FightHelper.CalAttackHurt(atk, def);
            // With every hit a crit, CritMult 5000 lifts 100 to 150.
            Assert.Equal((false, true, 150), (crit.IsDodge, crit.IsCrit, crit.Hurt));

            // Half the hits dodge at Dodge 5000 / DodgePara 10000.
            (atk, def) = Pair(a => { }, d => d.Dodge = 5000);
            var count = Enumerable.Range(0, 400).Count(_ => FightHelper.CalAttackHurt(atk, def).IsDodge);
            // The expected count is 200 of 400; the range leaves room for the seeded rolls.
            Assert.InRange(count, 150, 250);
        }

        [Fact]
        public void HitTakesNoMoreThanTheRemainingHpButLogsTheWholeHurt()
        {
            var (atk, def) = Pair(a => { }, d => { });
            // Hp is set straight to 30 so that the 100 hurt overshoots: Hp stops at 0 while key
            // 200 still logs 100.
            def.IntPropertyMap[50] = 30;
            NormalAttack.TakeNormalAtk(atk, 0, def);
            Assert.Equal(0, def.GetIntProperty(50));
            Assert.Equal(100, Arena.Records(manager, RecordIdEnum.LogAttack).Single().IntParaMap[200]);

            // A dead target takes no further hit.
            NormalAttack.TakeNormalAtk(atk, 0, def);
            Assert.Single(Arena.Records(manager, RecordIdEnum.LogAttack));
        }

        [Fact]
        public void SkillDamageScalesTheHitAndCanBeDodged()
        {
            // A million Hp keeps the target alive through all 400 casts.
            var (atk, def) = Pair(a => { }, d => (d.Hp, d.Dodge) = (1000000, 5000));
            var effect = arena.Skill(60, 2, (int)SkillSmallTypeEnum.SKILL_SHUNJIANSHANGHAI);
            (effect.PutRange, effect.Faction, effect.SkillEffBasePoint, effect.SkillEffExtraPoint) = (2, 2, 20000, 5);
            for (int i = 0; i < 400; i++)
            {
                Arena.Cast(atk, 60);
            }

            // Skills roll Dodge*1000/DodgePara = 500 in 10000, so about one cast in twenty misses; the rest deal 100 x 2 + 5.
            var effects = Arena.Records(manager, RecordIdEnum.LogSkillEffect);
            var missed = effects.Count(r => r.IntParaMap[204] == 1);
            Assert.InRange(missed, 6, 40);
            Assert.All(effects.Where(r => r.IntParaMap[204] == 0), r => Assert.Equal(205, r.IntParaMap[200]));
            // Misses deal nothing: the Hp lost is exactly 205 for each cast that key 204 marks as
            // a hit.
            Assert.Equal(1000000 - 205 * (400 - missed), def.GetIntProperty(50));
        }
    }
}
