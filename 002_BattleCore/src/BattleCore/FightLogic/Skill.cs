/*
 * Drives one skill cast for an entity. Sing marks the skill as launching and schedules the launch
 * and action end times, and Launch fires the effects, logging only the first firing and
 * rescheduling until SingNum firings are reached. TakeSkillEffect builds a fresh SkillEffect for
 * each configured effect id that resolves. TakeEffectMap is shared with SkillEffect so once-only
 * effects remember which targets they have hit.
 */
using System;
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.Proto;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// 战斗中的技能类，非BUFF
    /// </summary>
    public class Skill
    {
        /// <summary>
        /// Keyed by skill effect id, then by target entity id; the value is only a marker.
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> TakeEffectMap = new Dictionary<int, Dictionary<int, int>>();
        public Skill(Entity entity, HeroSkillProto skillProto)
        {
            Entity = entity;
            SkillProto = skillProto;
            LaunchedCount = 0;
        }
        public Entity Entity { get; private set; }
        public HeroSkillProto SkillProto { get; private set; }
        /// <summary>
        /// 记录技能已释放次数
        /// </summary>
        public int LaunchedCount { get; private set; }

        private EntityManager Manager
        {
            get
            {
                return Entity.Manager;
            }
        }

        /// <summary>
        /// 进入引导状态
        /// </summary>
        public void Sing()
        { 
            Entity.LaunchingSkill = this;
            Entity.AtkLaunchTime = Manager.CurrentTime + SkillProto.CastAnimation;
            Entity.ActionEndTime = Manager.CurrentTime + SkillProto.LastTime;
            
            // ActionEndTime uses the larger of SkillProto.LastTime and property 5: with LastTime
            // 500 and property 5 at 800, the action ends 800 after now.
            var btLastTime= Entity.GetIntProperty(5);
            if (btLastTime> SkillProto.LastTime)
            {
                Entity.ActionEndTime= Manager.CurrentTime + btLastTime;
            }
            var buffMap = new Dictionary<int, int>();
            buffMap[206] = SkillProto.Id;

            Manager.ReceiveLogRequest(Entity.Id, Entity.Id, RecordIdEnum.LogSingSkill, buffMap, null, null);
            // With no cast animation, the first Launch happens inside Sing.
            if (SkillProto.CastAnimation> 0)
            {
                return;
            }
            Launch();
        }

        public void Launch()
        {
            LaunchedCount++;
            if (LaunchedCount==1)
            {
                var buffMap = new Dictionary<int, int>();
                buffMap[206] = SkillProto.Id;
                Manager.ReceiveLogRequest(Entity.Id, Entity.Id, RecordIdEnum.LogLaunchSkill, buffMap, null, null);
            }
            TakeSkillEffect();
            // Example: with SingNum 3 and SingTime 200, the first two calls schedule AtkLaunchTime
            // 200 ahead and the third sets Int32.MaxValue; SingNum 0 or 1 stops after the first
            // call.
            if (LaunchedCount >= SkillProto.SingNum)
            {
                Entity.AtkLaunchTime = Int32.MaxValue;
            }
            else
            {
                Entity.AtkLaunchTime = Manager.CurrentTime + SkillProto.SingTime;
            }
        }

        public void TakeSkillEffect()
        {
            for (int i = 0; i < SkillProto.SkillEffectList.Count; i++)
            {
                int effId = SkillProto.SkillEffectList[i];
                var effProto = ProtoInst.Cache.GetSkillEffectProto(effId);
                if (effProto==null)
                {
                    continue;
                }
                SkillEffect skillEffect = new SkillEffect(Entity, SkillProto, effProto);
                skillEffect.LaunchSkillEffect();
            }
        }
    }
}
