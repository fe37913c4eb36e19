/*
 * On attach it interrupts the attached entity's move, attack and skill states and logs a
 * LogSkillEffect record. One check method is registered for the OnStartMove, OnStartAttack and
 * OnStartLaunchSkill moments, so all three get the same answer.
 */
using BattleCore.FightLogic;
using BattleCore.Constg;

namespace BattleCore.BuffEffect
{
    public class XuanyunStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, OnBuffTakeEffect);
            BuffMgr.RegisterCheckBuffHandle(buff, BuffTakeEffectTimeEnum.OnStartMove, OnBuffCheck);
            BuffMgr.RegisterCheckBuffHandle(buff, BuffTakeEffectTimeEnum.OnStartAttack, OnBuffCheck);
            BuffMgr.RegisterCheckBuffHandle(buff, BuffTakeEffectTimeEnum.OnStartLaunchSkill, OnBuffCheck);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private void OnBuffTakeEffect(DefaultBuff buff)
        {
            // These are the three states, besides NullState, that BattleGlobal.CanInterruptState
            // accepts.
            buff.AttachEntity.Interrupt(StateEnum.MoveState, StateEnum.AttackState, StateEnum.SkillState);
            var data = new System.Collections.Generic.Dictionary<int, int>();
            data[(int)RecordPropertyEnum.SkillId] = buff.SkillProto.Id;
            data[(int)RecordPropertyEnum.SkillEffId] = buff.SkillEffProto.Id;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, data);
        }

        /// <summary>
        /// This is the same scan as in MeihuoStrategy. It returns true once any buff on the entity
        /// has an OnControl checker that returns false for that buff. It returns false if none
        /// does, including when the buff map is empty or no buff has OnControl checkers.
        /// </summary>
        private bool OnBuffCheck(DefaultBuff buff)
        {
            foreach (var kv in buff.AttachEntity.BuffMap)
            {
                var buffs = kv.Value;
                for (int i = 0; i < buffs.Count; i++)
                {
                    var existBuff = buffs[i];
                    System.Collections.Generic.List<System.Func<Buff, bool>> listChecker;
                    if (!existBuff.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnControl, out listChecker))
                        continue;
                    for (int j = 0; j < listChecker.Count; j++)
                    {
                        var checker = listChecker[j];
                        if (!checker(existBuff))
                            return true;
                    }
                }
            }
            return false;
        }
    }
}
