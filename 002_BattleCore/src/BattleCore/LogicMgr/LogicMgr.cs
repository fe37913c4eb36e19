/*
 * Runs one battle between an attacking and a defending force on top of an EntityManager. InitLogic
 * must come first: it turns each side's HeroData into positioned entities, remembers which
 * HeroData produced each entity id, then initialises the manager. BeforeFight applies the HP and
 * morale recovery skills and any passive skills to every entity, Update advances the fight and
 * returns its result, and AfterFight copies HP and morale from the entities back into their
 * HeroData. The remaining methods forward player input to the manager.
 */
using System.Collections.Generic;
using System.Linq;
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.FightLogic;
using BattleCore.Proto;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Profiler = UnityEngine.Profiling.Profiler;

namespace BattleCore.LogicMgr
{
    public class LogicMgr
    {
        public LogicMgr(EntityManager manager, FightData atkFightData, FightData defFightData)
        {
            Manager = manager;
            AtkFightData = atkFightData;
            DefFightData = defFightData;
            InitialHeroMap = new Dictionary<int, HeroData>();
        }

        public FightData AtkFightData { get; private set; }
        public FightData DefFightData { get; private set; }
        public EntityManager Manager { get; private set; }

        /// <summary>
        /// Maps entity id to the HeroData it was built from, for both sides; AfterFight uses it to
        /// write results back into the caller's own HeroData objects.
        /// </summary>
        private Dictionary<int, HeroData> InitialHeroMap { get; set; }

        public void InitLogic(bool launchUniqueSkill = true)
        {
            // The attacker takes launchUniqueSkill from the caller, while the defender always gets
            // the default of true. Both sides are created and positioned before Manager.Init runs.
            LoadForce(AtkFightData, FightSideEnum.ATK_SIDE, launchUniqueSkill);
            LoadForce(DefFightData, FightSideEnum.DEF_SIDE);
            Manager.Init();
        }

        //战斗初始句柄 用于记录等
        public void BeforeFight()
        {
            // Each entity gets the HP recovery skill, then the morale recovery skill, then its
            // passive skills, each built as LaunchingSkill and applied at once, so LaunchingSkill
            // ends up holding the last one applied. A skill id with no prototype is skipped.
            var entityList = Manager.EntityList;
            for (int i = 0; i < entityList.Count; i++)
            {
                var entity = entityList[i];
                HeroSkillProto recoverHpBuffProto =
                    ProtoInst.Cache.GetSkillProto(ProtoInst.Cache.GetBasicProto().HpRecoverHeroSkillId);
                if (recoverHpBuffProto != null)
                {
                    entity.LaunchingSkill =
                        new Skill(entity, recoverHpBuffProto);
                    entity.LaunchingSkill.TakeSkillEffect();
                }

                HeroSkillProto recoverMoraleBuffProto =
                    ProtoInst.Cache.GetSkillProto(ProtoInst.Cache.GetBasicProto().MoraleRecoverHeroSkillId);
                if (recoverMoraleBuffProto != null)
                {
                    entity.LaunchingSkill = new Skill(entity, recoverMoraleBuffProto);
                    entity.LaunchingSkill.TakeSkillEffect();
                }

                List<int> mustLaunchSkillList;
                if (entity.ArrayPropertyMap.TryGetValue((int)RecordPropertyEnum.PassiveSkillList,
                    out mustLaunchSkillList))
                {
                    for (int j = 0; j < mustLaunchSkillList.Count; j++)
                    {
                        var skillId = mustLaunchSkillList[j];
                        HeroSkillProto skillProto = ProtoInst.Cache.GetSkillProto(skillId);
                        if (skillProto == null) continue;

                        // The entity is moved into SkillState before a passive skill takes effect
                        // and is not switched back here.
                        if (entity.CurrentState != StateEnum.SkillState)
                        {
                            entity.ChangeState(StateEnum.SkillState);
                        }
                        entity.LaunchingSkill = new Skill(entity, skillProto);
                        entity.LaunchingSkill.TakeSkillEffect();
                    }
                }
            }

            // Recording runs after all these skills, so the recorder sees the state they leave
            // behind.
            Manager.Recorder.BeforeFightRecord(Manager);
        }

        public void AfterFight()
        {
            foreach (KeyValuePair<int, HeroData> pair in InitialHeroMap)
            {
                Entity entity = null;
                // An entity missing from EntityMap is skipped, and its HeroData keeps its old
                // values.
                if (!Manager.EntityMap.TryGetValue(pair.Key, out entity)) continue;

                pair.Value.Hp = entity.GetIntProperty((int)RecordPropertyEnum.Hp);
                pair.Value.InitMorale = entity.GetIntProperty((int)RecordPropertyEnum.Morale);
            }

            Manager.Recorder.AfterFightRecord(AtkFightData, DefFightData);
        }

        /// <summary>
        /// Virtual, so a subclass may override a step; returns the manager's result for this step.
        /// </summary>
        public virtual FightResultEnum Update()
        {
            return Manager.Update();
        }

        public void LaunchUniqueSkill(int entityId)
        {
            Manager.LaunchUniqueSkill(entityId);
        }

        public void SetAutoFight(bool autoFight)
        {
            Manager.SetAutoFight(autoFight);
        }


        /// <summary>
        /// Heroes with no prototype are skipped and get no entity. The rest are grouped by
        /// PositionType, each group is sorted by BattlePower ascending, and each entity gets a grid
        /// cell from its BasicPosition and its group's column layout.
        /// </summary>
        private void LoadForce(FightData fightData, FightSideEnum fightSide, bool launchUniqueSkill = true)
        {
            Dictionary<int, List<Entity>> basicPositionMap = new Dictionary<int, List<Entity>>();
            for (int i = 0; i < fightData.HeroList.Count; i++)
            {
                HeroData heroData = fightData.HeroList[i];
                var baseProto = ProtoInst.Cache.GetUnitBaseProto(heroData.ProtoId);
                if (baseProto == null) continue;


                Entity entity = Entity.CreateEntityByHeroData(Manager, heroData, fightSide,
                    EntityTypeEnum.Hero, launchUniqueSkill);

                // 放到对应的站位列表
                basicPositionMap.GetOrPut(baseProto.PositionType, () => new List<Entity>()).Add(entity);

                // 记录初始值
                InitialHeroMap[entity.Id] = heroData;
            }

            foreach (KeyValuePair<int, List<Entity>> pair in basicPositionMap)
            {
                var positionType = pair.Key;
                List<Entity> entityList = pair.Value;
                entityList = entityList.OrderBy(it => it.GetIntProperty((int)RecordPropertyEnum.BattlePower)).ToList();

                //列数 行数 横坐标偏移量
                int xCount = 0, yCount = 0, xOffset = 0;
                switch (positionType)
                {
                    case 1:
                        // Each PosTypeXSplit entry holds an x offset as Key and a column count as
                        // Value; position type 1 reads entry 2, type 2 reads entry 1, and any
                        // other type reads entry 0.
                        KeyValuePair<int, int> pair2 = ProtoInst.Cache.GetBasicProto().PosTypeXSplit[2];
                        xCount = pair2.Value;
                        KeyValuePair<int, int> kv2 = ProtoInst.Cache.GetBasicProto().PosTypeXSplit[2];
                        xOffset = kv2.Key;
                        break;
                    case 2:
                        KeyValuePair<int, int> pair1 = ProtoInst.Cache.GetBasicProto().PosTypeXSplit[1];
                        xCount = pair1.Value;
                        KeyValuePair<int, int> kv1 = ProtoInst.Cache.GetBasicProto().PosTypeXSplit[1];
                        xOffset = kv1.Key;
                        break;
                    default:
                        xCount = ProtoInst.Cache.GetBasicProto().PosTypeXSplit[0].Value;
                        xOffset = ProtoInst.Cache.GetBasicProto().PosTypeXSplit[0].Key;
                        break;
                }

                int yIndex = 0;
                for (int i = 0; i < entityList.Count; i++)
                {
                    var entity = entityList[i];
                    var baseProto =
                        ProtoInst.Cache.GetUnitBaseProto(entity.GetIntProperty((int)RecordPropertyEnum.ProtoId));
                    if (baseProto == null) continue;

                    // BasicPosition is 1-based and laid out row by row: with 3 columns, position 5
                    // gives x = 4 % 3 = 1 and y = 4 / 3 = 1.
                    var x = (baseProto.BasicPosition - 1) % xCount;
                    var y = (baseProto.BasicPosition - 1) / xCount;
                    // PosTypeYSplit is indexed by the entity's order within its group; its Value
                    // caps the row and its Key is the starting y. With a cap of 2 and y of 3, y
                    // becomes 1.
                    if (y + 1 > ProtoInst.Cache.GetBasicProto().PosTypeYSplit[yIndex].Value)
                    {
                        y = ProtoInst.Cache.GetBasicProto().PosTypeYSplit[yIndex].Value - 1;
                    }

                    var xPos = xOffset + x;
                    var yPos = ProtoInst.Cache.GetBasicProto().PosTypeYSplit[yIndex].Key + y;
                    // yIndex restarts at 0 for every group, so the lowest-BattlePower entity of
                    // each group uses entry 0.
                    yIndex++;
                    // Mirroring example: with MapGridX 20, an x of 4 becomes 16.
                    if (fightSide == FightSideEnum.DEF_SIDE)
                    {
                        // 防守方x轴对称
                        xPos = ProtoInst.Cache.GetBasicProto().MapGridX - xPos;
                    }

                    entity.SetPos(xPos, yPos);
                }
            }
        }
    }
}
