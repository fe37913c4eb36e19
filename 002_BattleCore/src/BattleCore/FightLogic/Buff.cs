/*
 * Holds the shared state and lifecycle of one buff that a source entity applies to an attached
 * entity. Its behavior comes from the IBuffStrategy registered for the effect config's SkillType
 * and from handler lists kept per trigger moment in the public maps. Attach adds the buff to the
 * target, runs the strategy, logs, then runs the OnBuffAttach handlers. RunBuff is the periodic
 * tick, and Detach mirrors Attach. CheckConflict compares the buff with those already on the
 * attached entity and reports whether it conflicts and which existing buff, if any, it names.
 */
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.Log;
using BattleCore.Proto;
using System;
using System.Collections.Generic;

namespace BattleCore.FightLogic
{
    //buff公共处理
    public class Buff
    {
        /// <summary>
        /// Attach runs the OnBuffAttach list, RunBuff the OnBuffHeart list and Detach the
        /// OnBuffDetach list, each in list order.
        /// </summary>
        public Dictionary<BuffTakeEffectTimeEnum, List<Action<Buff>>> DefaultHandleMap = new Dictionary<BuffTakeEffectTimeEnum, List<Action<Buff>>>();  //默认的处理接口
        /// <summary>
        /// AttackConditionNode reads the OnStartAttack list, and any check returning false blocks
        /// the attack.
        /// </summary>
        public Dictionary<BuffTakeEffectTimeEnum, List<Func<Buff, bool>>> CheckHandleMap = new Dictionary<BuffTakeEffectTimeEnum, List<Func<Buff, bool>>>(); //检查处理
        public Dictionary<BuffTakeEffectTimeEnum, List<Action<Entity,Buff, int>>> AfterHurtHandleMap = new Dictionary<BuffTakeEffectTimeEnum, List<Action<Entity, Buff, int>>>(); //受到伤害后
        public Dictionary<BuffTakeEffectTimeEnum, List<Func<Entity,Buff, int, int>>> BeHurtHandleMap = new Dictionary<BuffTakeEffectTimeEnum, List<Func<Entity, Buff, int, int>>>(); //被伤害时
        public Dictionary<BuffTakeEffectTimeEnum, List<Func<Buff, int, bool>>> CheckDistanceHandleMap = new Dictionary<BuffTakeEffectTimeEnum, List<Func<Buff, int, bool>>>(); //检查目标距离

        public Buff(Entity comeFromEntity, Entity attachEntity, HeroSkillProto skillProto,HeroSkillEffectProto skillEffProto,int relatedId)
        {
            ComeFromEntity = comeFromEntity;
            AttachEntity = attachEntity;

            SkillProto = skillProto;
            SkillEffProto = skillEffProto;
            RelatedId = relatedId;

            // Manager resolves through ComeFromEntity, so that property must be assigned first; a
            // null source throws here.
            Id = Manager.GenId();
            // With int.MaxValue, RunBuff skips the OnBuffHeart handlers until something sets an
            // earlier time.
            NextTakeEffectTime = int.MaxValue;
            // The passive test reads the skill's SkillType, not the effect's. Passive buffs never
            // expire. For other buffs, one created at time 1000 with AuraHandler 3000 gets
            // LoseEffectTime 4000, and RunBuff returns false from 4000 on.
            LoseEffectTime = skillProto.SkillType == (int)SkillBigTypeEnum.PassiveSkill ? int.MaxValue : Manager.CurrentTime + skillEffProto.AuraHandler;

            ComeFromEntityClone = ComeFromEntity.Clone();
        }

        /// <summary>
        /// buff唯一id
        /// </summary>
        public int Id
        {
            get;private set;
        }

        /// <summary>
        /// 来源实体
        /// </summary>
        public Entity ComeFromEntity
        {
            get;private set;
        }

        /// <summary>
        /// 施加实体
        /// </summary>
        public Entity AttachEntity
        {
            get;private set;
        }

        /// <summary>
        /// 技能配置
        /// </summary>
        public HeroSkillProto SkillProto
        {
            get;private set;
        }

        /// <summary>
        /// 技能效果配置
        /// </summary>
        public HeroSkillEffectProto SkillEffProto
        {
            get;private set;
        }

        /// <summary>
        /// 关联的ID
        /// </summary>
        public int RelatedId
        {
            get;set;
        }

        /// <summary>
        /// 下一次生效时间
        /// </summary>
        public int NextTakeEffectTime
        {
            // RunBuff compares this to the current time but never advances it, so once it is
            // reached the heartbeat handlers run on every call until a later value is set.
            get;set;
        }

        /// <summary>
        /// 失效时间
        /// </summary>
        public int LoseEffectTime
        {
            // This is an exclusive bound: the buff counts as alive while CurrentTime is strictly
            // below it. CheckConflict mode 3 also reads it.
            get;set;
        }

        /// <summary>
        /// buff来源实体的克隆
        /// </summary>
        public Entity ComeFromEntityClone
        {
            get;private set;
        }

        /// <summary>
        /// 实体管理类
        /// </summary>
        EntityManager Manager
        {
            // Every id, time query and log request goes through the source entity's manager, not
            // the attached entity's.
            get
            {
                return ComeFromEntity.Manager;
            }
        }

        /// <summary>
        /// 给对方施加Buff
        /// </summary>
        public void Attach()
        {
            // The effect's SkillType selects the strategy, and Detach later uses it as the BuffMap
            // key to remove the buff.
            int skillEffectType = SkillEffProto.SkillType;

            var instance = BuffStrategyFactory.SelectStrategy(skillEffectType);
            // With no registered strategy, the buff is not added to the entity and no log or
            // handlers run.
            if (instance == null)
            {
                Logger.Inst.ErrorFormat("buff策略不存在：{0}",skillEffectType);
                return;
            }

            //添加
            AttachEntity.AddBuff(this);

            //具体buff逻辑处理
            instance.OnAttachBuff(this);

            //日志记录
            Dictionary<int, int> parameters = new Dictionary<int, int>();
            parameters[(int)RecordPropertyEnum.SkillId] = SkillProto.Id;
            parameters[(int)RecordPropertyEnum.SkillEffId] = SkillEffProto.Id;
            parameters[(int)RecordPropertyEnum.BuffId] = Id;
            Manager.ReceiveLogRequest(ComeFromEntity.Id, AttachEntity.Id, RecordIdEnum.LogAttachBuff, parameters);

            //初始化时是否触发
            List<Action<Buff>> defaultHandles = null;
            // The lookup happens after the strategy call, so any handler put into DefaultHandleMap
            // during OnAttach still runs in this same Attach.
            if (DefaultHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnBuffAttach, out defaultHandles))
            {
                for (int i = 0; i < defaultHandles.Count; i++ )
                {
                    var onBuffAttach = defaultHandles[i];
                    onBuffAttach(this);
                }
            }
        }

        /// <summary>
        /// 从对方脱离Buff
        /// </summary>
        public void Detach()
        {
            int skillEffectType = SkillEffProto.SkillType;

            var instance = BuffStrategyFactory.SelectStrategy(skillEffectType);
            // Returning here leaves the buff in the entity's BuffMap, and its detach handlers
            // never run.
            if (instance == null)
            {
                Logger.Inst.ErrorFormat("buff策略不存在：{0}", skillEffectType);
                return;
            }

            //移除
            List<Buff> typeBuffs = null;
            // A missing list or an absent buff is tolerated, and List.Remove drops only the first
            // matching reference.
            if (AttachEntity.BuffMap.TryGetValue(skillEffectType, out typeBuffs))
            {
                typeBuffs.Remove(this);
            }

            //具体buff逻辑处理
            instance.OnDetachBuff(this);

            //日志记录
            Dictionary<int, int> parameters = new Dictionary<int, int>();
            parameters[(int)RecordPropertyEnum.SkillId] = SkillProto.Id;
            parameters[(int)RecordPropertyEnum.SkillEffId] = SkillEffProto.Id;
            parameters[(int)RecordPropertyEnum.BuffId] = Id;
            Manager.ReceiveLogRequest(ComeFromEntity.Id, AttachEntity.Id, RecordIdEnum.LogDetachBuff, parameters);

            //脱离时的处理
            if (DefaultHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnBuffDetach, out var detachHandles))
            {
                // These handlers run last, after removal from the BuffMap list and after logging.
                for (int i = 0; i < detachHandles.Count; i++)
                {
                    detachHandles[i](this);
                }
            }
        }

        /// <summary>
        /// 当前是否继续buff逻辑，false代表buff过期需要移除
        /// </summary>
        /// <returns></returns>
        public bool RunBuff()
        {
            // With the default NextTakeEffectTime of int.MaxValue, this only passes if CurrentTime
            // equals int.MaxValue.
            if (Manager.CurrentTime >= NextTakeEffectTime)
            {
                List<Action<Buff>> defaultHandles = null;
                if (DefaultHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnBuffHeart, out defaultHandles))
                {
                    for (int i = 0; i < defaultHandles.Count; i++)
                    {
                        var onBuffAttach = defaultHandles[i];
                        onBuffAttach(this);
                    }
                }
            }

            // Expiry is tested after the handlers. For example, with NextTakeEffectTime and
            // LoseEffectTime both 4000, at time 4000 the handlers run once and the result is
            // false.
            return Manager.CurrentTime < LoseEffectTime;
        }

        /// <summary>
        /// 检查是否产生冲突
        /// </summary>
        /// <returns></returns>
        public CheckConflictResult CheckConflict()
        {
            //冲突过滤
            if (SkillEffProto.IsFilter != 0)
            {
                List<Buff> buffs = null;
                // Only buffs of the same effect SkillType are looked at, and only buffs[0] is
                // compared or returned.
                if(AttachEntity.BuffMap.TryGetValue(SkillEffProto.SkillType,out buffs))
                {
                    // An empty list, or an IsFilter value other than 1 to 3, falls through to the
                    // merge check below.
                    if(buffs.Count > 0)
                    {
                        switch (SkillEffProto.IsFilter)
                        {
                            // Mode 1 always replaces the first existing buff of this type.
                            case 1:
                                return new CheckConflictResult(BuffConflictEnum.ConflictAndReplace, buffs[0]);
                            case 2:
                                return new CheckConflictResult(BuffConflictEnum.ConflictAndNoReplace,null);
                            case 3:
                                // For example, with an existing LoseEffectTime of 5000, now 1000
                                // and AuraHandler 3000, 5000 > 4000 gives a null buff. An existing
                                // expiry of 4000 or less returns buffs[0]. Result is
                                // ConflictAndNoReplace either way.
                                if (buffs[0].LoseEffectTime > Manager.CurrentTime + SkillEffProto.AuraHandler)
                                {
                                    return new CheckConflictResult(BuffConflictEnum.ConflictAndNoReplace, null);
                                }
                                else
                                {
                                    return new CheckConflictResult(BuffConflictEnum.ConflictAndNoReplace, buffs[0]);
                                }
                        }
                    }
                }
            }

            //叠加处理
            if(SkillEffProto.IsMerGe != 0)
            {
                // The scan covers every list in BuffMap, not only this type's, and stops at the
                // first buff matching on all five effect fields below.
                Buff combBuff = null;
                //检查是否存在可叠加的buff
                foreach(var kvPair in AttachEntity.BuffMap)
                {
                    if(combBuff != null)break;

                    //遍历buff
                    var buffs = kvPair.Value;
                    for(int i = 0;i < buffs.Count;i ++)
                    {
                        var buff = buffs[i];
                        //效果类型一致
                        if(buff.SkillEffProto.SkillType != this.SkillEffProto.SkillType)continue;
                        //继承自本人
                        if(buff.SkillEffProto.IsConduce != this.SkillEffProto.IsConduce)continue;
                        //基础效果一致
                        if(buff.SkillEffProto.SkillEffBasePoint != this.SkillEffProto.SkillEffBasePoint)continue;
                        //效果数值类型一致
                        if(buff.SkillEffProto.IsPer != this.SkillEffProto.IsPer)continue;
                        //叠加类型一致
                        if(buff.SkillEffProto.IsMerGe != this.SkillEffProto.IsMerGe)continue;

                        combBuff = buff;
                        break;
                    }
                }

                //如果存在可以叠加的buff
                if(combBuff != null)
                {
                    // Once a match is found the result is never NoConflict; only the base-point
                    // comparison decides between replace and no-replace.
                    var combSkillProto = combBuff.SkillEffProto;
                    if(combSkillProto.SkillEffBasePoint < this.SkillEffProto.SkillEffBasePoint )
                    {
                        //替换
                        return new CheckConflictResult(BuffConflictEnum.ConflictAndReplace,combBuff);
                    }
                    
                    //不替换
                    return new CheckConflictResult(BuffConflictEnum.ConflictAndNoReplace,null);
                }
            }

            // This is reached when neither filtering nor merging produced a result, and the Buff
            // is null.
            return new CheckConflictResult(BuffConflictEnum.NoConflict, null);
        }

        /// <summary>
        /// Buff is null whenever no existing buff is named, which includes every NoConflict result.
        /// </summary>
        public class CheckConflictResult
        {
            public CheckConflictResult(BuffConflictEnum result, Buff buff)
            {
                this.Result = result;
                this.Buff = buff;
            }

            public BuffConflictEnum Result
            {
                get;set;
            }

            public Buff Buff
            {
                get;set;
            }
        }
    }
}
