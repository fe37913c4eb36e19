/*
 * Knocks a target down without moving it. CheckEffective refuses rigid targets, and also refuses
 * any target with a buff whose OnControl check handler returns false. DoEffect interrupts the
 * target's states, sets its own current position as the fly destination, sets the end time and
 * enters the fly state. A log entry with only the skill and effect ids is then sent to the
 * manager.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.FightLogic;

namespace BattleCore.DirectEffect
{
    /// <summary>
    /// 击倒
    /// </summary>
    public class JidaoStrategy : IDirectEffectStrategy
    {
        public bool CheckEffective(SkillEffect skillEffect,Entity targetEntity)
        {
            if (targetEntity.IsRigid)
            {
                return false;
            }
            else
            {
                // Every buff in every list of BuffMap is scanned, and buffs without OnControl
                // handlers are skipped. The first handler that returns false vetoes the effect, so
                // one blocking buff is enough.
                foreach (var pair in targetEntity.BuffMap)
                {
                    var buffList = pair.Value;
                    for(var i = 0; i < buffList.Count; i++)
                    {
                        var buff = buffList[i];
                        if (!buff.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnControl, out var handlers))
                        {
                            continue;
                        }
                        
                        
                        for (var index = 0; index < handlers.Count; index++)
                        {
                            var checkHandler = handlers[index];
                            if (!checkHandler(buff))
                            {
                                return false;
                            }
                        }
                    }
                }

                // A target that is not rigid and has no veto, including one with an empty BuffMap,
                // is affected.
                return true;
            }
        }
        
        public void DoEffect(SkillEffect skillEffect, Entity targetEntity)
        {
            // The destination is the current position, so the target is not displaced.
            var x = targetEntity.GetIntProperty((int)RecordPropertyEnum.PosX);
            var y = targetEntity.GetIntProperty((int)RecordPropertyEnum.PosY);
            targetEntity.Interrupt(
                StateEnum.MoveState,StateEnum.AttackState,StateEnum.SkillState);
            targetEntity.FlyTargetX = x;
            targetEntity.FlyTargetY = y;
            // The duration is 1000 unless AuraHandler is nonzero. FlySpeed is not assigned here,
            // so the target keeps whatever value it already had.
            var time = 1000;
            if (skillEffect.SkillEffectProto.AuraHandler != 0)
                time = skillEffect.SkillEffectProto.AuraHandler;
            targetEntity.ActionEndTime = targetEntity.Manager.CurrentTime + time;
            targetEntity.ChangeState(StateEnum.FlyState);
            
            // No position or speed goes into this log, only the skill and effect ids.
            var dic = new Dictionary<int, int>();
            dic[(int)RecordPropertyEnum.SkillId] = skillEffect.SkillProto.Id;
            dic[(int)RecordPropertyEnum.SkillEffId] = skillEffect.SkillEffectProto.Id;
            skillEffect.LaunchEntity.Manager.ReceiveLogRequest(skillEffect.LaunchEntity.Id
                , targetEntity.Id,
                RecordIdEnum.LogSkillEffect, dic, null, null);
        }
    }
}
