/*
 * Executes one configured skill effect from a launching entity. LaunchSkillEffect picks targets
 * through a Finder strategy, filters them by buff conditions and once-only rules, and logs the
 * launch with the main target and the hit targets. It then either applies the effect at once or
 * queues this instance in each target's SkillEffMap under a reach time. TakeSkillEffect rolls the
 * success rate, applies a buff or a direct effect, and may chain a follow-up effect that runs the
 * whole launch flow again from the same launcher.
 */
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.Log;
using BattleCore.Proto;
using System;
using System.Collections.Generic;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// 战斗中的技能效果类，非BUFF
    /// </summary>
    public class SkillEffect
    {
        public SkillEffect(Entity launchEntity, HeroSkillProto skillProto, HeroSkillEffectProto skillEffectProto)
        {
            LaunchEntity = launchEntity;
            SkillProto = skillProto;
            SkillEffectProto = skillEffectProto;
            // Manager reads LaunchEntity, so LaunchEntity must be assigned before GenId is called.
            Id = Manager.GenId();
        }
        /// <summary>
        /// 放技能者
        /// </summary>
        public Entity LaunchEntity { get; private set; }
        public HeroSkillProto SkillProto { get; private set; }
        public HeroSkillEffectProto SkillEffectProto { get; private set; }
        public int Id { get; private set; }

        private EntityManager Manager
        {
            get
            {
                return LaunchEntity.Manager;
            }
        }
        /// <summary>
        /// 直接释放技能效果，用于瞬发技能或蓄力技能释放时，都是直接释放
        /// </summary>
        public void LaunchSkillEffect()
        {
            var findHandle = Finder.SelectFindStrategy(SkillEffectProto.PutRange);
            if (findHandle == null)
            {
                return;
            }
            // Repeat is passed as a bool that is true only when Repeat equals 1.
            var findRst = findHandle(LaunchEntity,
                SkillEffectProto.Faction,
                SkillEffectProto.UnitType,

                SkillEffectProto.Special,
                SkillEffectProto.AoeRadious,
                SkillEffectProto.LeftLength,
                SkillEffectProto.RightLength,
           SkillEffectProto.Repeat == 1,
           SkillEffectProto.AoeNum);
            var mainEnt = findRst.MainEntity;//主目标

            if (mainEnt == null || findRst.TargetEntityList.Count==0)
            {
                //选择目标失败，技能实效了
                return;
            }
            // A launching skill is required because its TakeEffectMap stores the once-only hits.
            if (LaunchEntity.LaunchingSkill == null)
            {
                SingleInstance<Logger>.Inst.Warn("执行技能效果，但无释放中的技能");
                return;
            }
            var ops = new Dictionary<int, int>();
           ops[206] = SkillProto.Id;
           ops[207] = SkillEffectProto.Id;
            ops[211] = LaunchEntity.GetIntProperty(52);
            ops[212] = LaunchEntity.GetIntProperty(53);
            // The first entry (key 215) is always the main target; each accepted target adds a 216
            // entry, so the main target appears twice if it also passes the filter.
            var atkLastHit = new List<KeyValuePair<int, Dictionary<int, int>>>();
            atkLastHit.Add(new KeyValuePair<int, Dictionary<int, int>>(215, new Dictionary<int, int> {
                            { 217,mainEnt.Id},
                            { 52, mainEnt.GetIntProperty(52) },
                            { 53, mainEnt.GetIntProperty(53) }
                        }));
            var hitEntityList = findRst.TargetEntityList;
            var takeEffMap = LaunchEntity.LaunchingSkill.TakeEffectMap.GetOrPut(SkillEffectProto.Id, () => new Dictionary<int, int>());
            List<Entity> tEntityList = new List<Entity>();
            for (int i = 0; i < hitEntityList.Count; i++)
            {
                Entity targetEntity = hitEntityList[i];
                // Every key in ConditionMap must be present on the target with at least one buff.
                // A target that fails is skipped.
                bool conditionMet = true;
                // Only the keys of ConditionMap are checked and their values are ignored; an empty
                // ConditionMap accepts every target.
                foreach (var pair in SkillEffectProto.ConditionMap)
                {
                    var key = pair.Key;
                    var value = pair.Value;
                    List<Buff> list;
                    if (!targetEntity.BuffMap.TryGetValue(key, out list))
                    {
                        conditionMet = false;
                        break;
                    }
                    if (list.Count == 0)
                    {
                        conditionMet = false;
                        break;
                    }
                }
                if (!conditionMet)
                {
                    continue;
                }
                // The mark is kept per Skill instance and effect id, so a later launch of the same
                // Skill skips targets already hit; it is set before any success roll or bullet
                // delay.
                if (SkillEffectProto.OnceEffect != 0)
                {
                    if (takeEffMap.ContainsKey(targetEntity.Id))
                    {
                        continue;
                    }
                    takeEffMap[targetEntity.Id] = 1;
                }
                tEntityList.Add(targetEntity);
                atkLastHit.Add(new KeyValuePair<int, Dictionary<int, int>>(216, new Dictionary<int, int> {
                            { 217,targetEntity.Id},
                            { 52, targetEntity.GetIntProperty(52) },
                            { 53, targetEntity.GetIntProperty(53) }
                        }));
            }
            // The log is sent before any effect is applied or queued.
            Manager.ReceiveLogRequest(LaunchEntity.Id, LaunchEntity.Id, RecordIdEnum.LogLaunchSkillEffect, ops, null, atkLastHit);
            // This loop walks tEntityList, so targets skipped above do not receive the effect.
            for (int i = 0; i < tEntityList.Count; i++)
            {
                Entity targetEntity = tEntityList[i];
                // With both bullet fields at 0 the effect applies within this call; otherwise it
                // is deferred to a reach time.
                if (SkillEffectProto.BulletTime == 0 && SkillEffectProto.BulletSpeed == 0)
                {
                    //压过去就是施加BUFF
                    TakeSkillEffect(targetEntity);
                }
                else
                {
                    //抛过去施加BUFF
                    int bulletTime = SkillEffectProto.BulletTime;
                    // A non-zero BulletTime wins; only when it is 0 is the travel time derived
                    // from distance and BulletSpeed.
                    if (bulletTime == 0)
                    {
                        var distance = FightHelper.CalDistance(LaunchEntity, targetEntity);
                        //像素距离*系数/速度
                        bulletTime = (int)Math.Ceiling(distance * ProtoInst.Cache.GetBasicProto().HeroSpeedPara / SkillEffectProto.BulletSpeed * 1000d);

                    }
                    //到达目标的时间
                    var reachTime = Manager.CurrentTime + bulletTime;
                    // The same SkillEffect instance is queued under each target's reach time, so
                    // one launch can be resolved several times later, once per queued target.
                    List<SkillEffect> skillEffList = targetEntity.SkillEffMap.GetOrPut(reachTime, () => new List<SkillEffect>());
                    skillEffList.Add(this);
                }
            }
        }

        public void TakeSkillEffect(Entity targetEntity)
        {
            // SuccessRate 0 means always apply; with 2500, a roll of 2500 still applies, while
            // 2501 skips both the effect and any follow-up.
            if (SkillEffectProto.SuccessRate != 0 && targetEntity.Manager.GetRandInt(10000) > SkillEffectProto.SuccessRate)
            {
                //概率不生效
                return;
            }
            if (SkillEffectProto.IsBuff())
            {
                ApplyBuff(targetEntity);
            }
            else
            {
                DealDirectEffect(targetEntity);
            }
            // The follow-up runs whether or not the buff attached or the direct effect took
            // effect, and launches a new SkillEffect with its own id and its own target search.
            if (SkillEffectProto.IsHitNum != 0)
            {
                var hitSkillEffect = ProtoInst.Cache.GetSkillEffectProto(SkillEffectProto.IsHitNum);
                if (hitSkillEffect == null)
                {
                    SingleInstance<Logger>.Inst.WarnFormat("找不到{0}的后置技能效果", SkillEffectProto.Id);
                }
                else
                {
                    //释放被击效果
                    SkillEffect skillEffect = new SkillEffect(LaunchEntity, SkillProto, hitSkillEffect);
                    skillEffect.LaunchSkillEffect();
                }
            }
        }

        private void ApplyBuff(Entity targetEntity)
        {
            IBuffCreator creator = BuffCreatorFactory.SelectCreator(SkillEffectProto.SkillType);
            Buff buff = creator.Create(LaunchEntity, targetEntity, SkillProto, SkillEffectProto, Id);

            // ConflictAndReplace detaches the existing buff, if there is one, before attaching;
            // ConflictAndNoReplace drops the new buff; any other result attaches it.
            Buff.CheckConflictResult result = buff.CheckConflict();
            switch (result.Result)
            {
                case (BuffConflictEnum.ConflictAndReplace):
                    {
                        //替换
                        result.Buff?.Detach();
                        buff.Attach();
                        break;
                    }
                case (BuffConflictEnum.ConflictAndNoReplace):
                    {
                        break;
                    }
                default:
                    {
                        buff.Attach();
                        break;
                    }
            }
        }

        private void DealDirectEffect(Entity targetEntity)
        {
            var skillEffType = SkillEffectProto.SkillType;
            // A missing strategy is logged and skipped; CheckEffective can veto the effect before
            // DoEffect runs.
            var handle = DirectEffectStrategyFactory.SelectStrategy(skillEffType);
            if (handle == null)
            {
                SingleInstance<Logger>.Inst.WarnFormat("找不到技能效果类型{0}的生效策略", skillEffType);
                return;
            }
            if (!handle.CheckEffective(this, targetEntity))
            {
                return;
            }
            handle.DoEffect(this, targetEntity);
        }
    }
}
