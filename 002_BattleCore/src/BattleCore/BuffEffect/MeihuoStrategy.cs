/*
 * A buff strategy that logs a LogSkillEffect record when the buff attaches and registers a check
 * for the OnSelectTarget moment. The check scans every buff on the attached entity for OnControl
 * checkers. It reports true as soon as one of those checkers rejects its own buff.
 */
using BattleCore.FightLogic;
using BattleCore.Constg;

namespace BattleCore.BuffEffect
{
    public class MeihuoStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, OnBuffTakeEffect);
            BuffMgr.RegisterCheckBuffHandle(buff, BuffTakeEffectTimeEnum.OnSelectTarget, OnBuffCheck);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private void OnBuffTakeEffect(DefaultBuff buff)
        {
            var data = new System.Collections.Generic.Dictionary<int, int>();
            data[(int)RecordPropertyEnum.SkillId] = buff.SkillProto.Id;
            data[(int)RecordPropertyEnum.SkillEffId] = buff.SkillEffProto.Id;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, data);
        }

        /// <summary>
        /// Returns true if any buff on the attached entity has an OnControl checker that returns
        /// false, and false otherwise. Each checker is called with the buff that owns it, not with
        /// this buff. WudiStrategy.OnBuffCheck always returns false, so a buff holding it in its
        /// OnControl list makes this return true.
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
