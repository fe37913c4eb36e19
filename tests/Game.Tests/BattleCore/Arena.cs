/*
 * Gives the battle tests a hand-built proto cache and a set of helpers. Constructing an Arena
 * installs it as ProtoInst.Cache, so the battle code's lookups return the dictionaries that Unit
 * and Skill fill, and a newer Arena replaces an older one. Tests register protos, then either
 * build sides with Hero and Side or put entities on cells with Place. They then drive a LogicMgr
 * with Fight or cast with Cast, and read the results through Records and Dump.
 */
using System.Collections.Generic;
using System.Linq;
using BattleCore.Constg;
using BattleCore.FightLogic;
using BattleCore.LogicMgr;
using BattleCore.Proto;
using Xunit;
using Logic = BattleCore.LogicMgr.LogicMgr;

namespace Game.Tests.Battle
{
    // ProtoInst.Cache and the strategy factories are process-wide, so the battle tests run one at a time.
    [CollectionDefinition("Battle", DisableParallelization = true)]
    public class BattleCollection
    {
    }

    /// <summary>A ProtoCache of hand-made tables: the 1v1 battlefield of the survey, heroes, skills and effects.</summary>
    internal sealed class Arena : ProtoCache
    {
        /// <summary>
        /// A 20 by 6 grid; the knock-back test expects pushes to stop on columns 0 and 20. Tests
        /// edit fields here after construction, and GetBasicProto hands out this same object.
        /// </summary>
        public readonly BasicProto Basic = new BasicProto
        {
            MapGridX = 20, MapGridY = 6, AttackPara = 100, MagicPara = 100, DefencePara = 10000, MagicDefencePara = 10000,
            CritPara = 10000, DodgePara = 10000, NoBrokenAttackPara = 100, NoBrokenMagicPara = 100, HeroSpeedPara = 1,
            HeroMoraleLimit = 1000,
        };
        /// <summary>
        /// Keyed by proto id. The registration helpers write here and the Get overrides read here,
        /// so a reused id keeps only the last proto.
        /// </summary>
        public readonly Dictionary<int, UnitBaseProto> Units = new Dictionary<int, UnitBaseProto>();
        public readonly Dictionary<int, HeroSkillProto> Skills = new Dictionary<int, HeroSkillProto>();
        public readonly Dictionary<int, HeroSkillEffectProto> Effects = new Dictionary<int, HeroSkillEffectProto>();

        public Arena()
        {
            // Column bands given as start and width, which gives columns 0..2, 3..5 and 6..8. The
            // placement test expects position type 1 to use the band at 6, type 2 the one at 3 and
            // type 3 the one at 0.
            Basic.PosTypeXSplit.AddRange(new[] { Pair(0, 3), Pair(3, 3), Pair(6, 3) });
            Basic.PosTypeYSplit.Add(Pair(0, 3));
            // Set before Prepare runs, and it overwrites the cache of any earlier Arena; this one
            // static is why the Battle collection runs serially.
            ProtoInst.Cache = this;
            LogicPrepare.Prepare();
        }

        public static KeyValuePair<int, int> Pair(int key, int value) => new KeyValuePair<int, int>(key, value);

        public UnitBaseProto Unit(int id, int attack, int hp)
        {
            var unit = new UnitBaseProto
            {
                Id = id, Name = "u" + id, AttackType = 1, Attack = attack, Hp = hp, Range = 1, TouchVolume = 1, Speed = 1,
                AttackTime = 1000, PositionType = 1, BasicPosition = 1,
            };
            unit.AtkAnimationList.Add(300);
            // Returned so callers can set more fields afterwards. The dictionary holds this same
            // object, so later edits such as IsRigid reach the cache.
            Units[id] = unit;
            return unit;
        }

        /// <summary>A skill of the given type (1 unique, 2 active, 3 passive) holding one effect.</summary>
        public HeroSkillEffectProto Skill(int id, int skillType, int effectType, int costMorale = 0)
        {
            // The skill's single effect uses the same id, so one id names both protos, and a
            // second Skill call with that id replaces both.
            var skill = new HeroSkillProto { Id = id, SkillId = id, Level = 1, SkillType = skillType, CostMorale = costMorale, Range = 5, Target = 2, SingNum = 1, LastTime = 500 };
            skill.SkillEffectList.Add(id);
            Skills[id] = skill;
            // Faction 4 is the caster itself in the targeting test's table; the buff tests keep
            // this default so that stat changes land on the caster.
            var effect = new HeroSkillEffectProto { Id = id, SkillType = effectType, PutRange = 1, Faction = 4 };
            Effects[id] = effect;
            return effect;
        }

        public static HeroData Hero(int protoId, int morale = 0, params int[] skills) => new HeroData(protoId, 1, 0, 0, morale, skills.ToList());

        public static FightData Side(params HeroData[] heroes)
        {
            var data = new FightData();
            data.HeroList.AddRange(heroes);
            return data;
        }

        public static Entity Place(EntityManager manager, int protoId, FightSideEnum side, int x, int y)
        {
            var entity = Entity.CreateEntityByHeroData(manager, Hero(protoId), side, EntityTypeEnum.Hero);
            entity.SetPos(x, y);
            return entity;
        }

        /// <summary>Casts a skill at once, the way BeforeFight casts the opening skills.</summary>
        public static void Cast(Entity entity, int skillId)
        {
            // The effect is taken at once, outside any Update, so a test can cast before
            // manager.Init or between ticks.
            entity.LaunchingSkill = new Skill(entity, ProtoInst.Cache.GetSkillProto(skillId));
            entity.LaunchingSkill.TakeSkillEffect();
        }

        /// <summary>Runs a fight as the program does: InitLogic, BeforeFight, Update until the result, AfterFight.</summary>
        public static FightResultEnum Fight(Logic logic)
        {
            logic.InitLogic();
            logic.BeforeFight();
            FightResultEnum result;
            // Stops on the first result other than FIGHT_RESULT_ING. A setup where neither side
            // can win ends only when the battle time runs out.
            while ((result = logic.Update()) == FightResultEnum.FIGHT_RESULT_ING)
            {
            }
            logic.AfterFight();
            return result;
        }

        public static List<FightRecord> Records(EntityManager manager, RecordIdEnum type) =>
            manager.FightRecordList.Where(r => r.BehaviorType == (int)type).ToList();

        public static string Dump(EntityManager manager) => string.Join("\n", manager.FightRecordList.Select(r =>
            $"{r.Frame} {r.SenderId}>{r.ReceiverId} {r.BehaviorType} " +
            string.Join(",", (r.IntParaMap ?? new Dictionary<int, int>()).OrderBy(p => p.Key).Select(p => $"{p.Key}={p.Value}"))));

        public override BasicProto GetBasicProto() => Basic;
        /// <summary>
        /// GetValueOrDefault gives null for ids that were never registered.
        /// </summary>
        public override HeroSkillProto GetSkillProto(int id) => Skills.GetValueOrDefault(id);
        public override HeroSkillEffectProto GetSkillEffectProto(int id) => Effects.GetValueOrDefault(id);
        public override UnitBaseProto GetUnitBaseProto(int id) => Units.GetValueOrDefault(id);
        public override AttackOrderProto GetAttackOrderProto(int heroProtoId, int skillNum) => null;
        public override HeroStarProto GetHeroStarProto(int heroProtoId, int star) => null;
        public override HeroRankProto GetHeroRankProto(int heroProtoId, int rank) => null;
        public override HeroTrophiesRankProto GetHeroTrophiesRankProto(int equipId, int equipRank) => null;
    }
}
