/*
 * Handles a buff that changes one entity property. Attaching registers attach and detach handlers
 * with BuffMgr, so the later work runs through those handlers rather than the empty OnDetach. On
 * attach it logs the skill effect and notifies PropertyChangeHandler, and an active skill that
 * raises the HP limit refills Hp. On detach it notifies again and caps Hp to the limit.
 */
using BattleCore.Constg;
using BattleCore.FightLogic;

namespace BattleCore.BuffEffect
{
    public class ShuxingbianhuaStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            // Both handlers are registered here because OnDetach does nothing; without the second
            // one, removal would skip the property notification and the Hp cap.
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffAttach, OnBuffAttach);
            BuffMgr.RegisterDefaultBuffHandle(buff, BuffTakeEffectTimeEnum.OnBuffDetach, OnBuffDetach);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private void OnBuffAttach(DefaultBuff buff)
        {
            var data = new System.Collections.Generic.Dictionary<int, int>();
            data[(int)RecordPropertyEnum.SkillId] = buff.SkillProto.Id;
            data[(int)RecordPropertyEnum.SkillEffId] = buff.SkillEffProto.Id;
            buff.AttachEntity.Manager.ReceiveLogRequest(buff.ComeFromEntity.Id, buff.AttachEntity.Id, RecordIdEnum.LogSkillEffect, data);

            // The effect's base type is used directly as the property id.
            int property = buff.SkillEffProto.SkillEffBaseType;
            PropertyChangeHandler.OnIntPropertyChange(buff.AttachEntity, property);
            //增益改变最大生命值时，当前生命值补满
            if (buff.SkillProto.SkillType == (int)SkillBigTypeEnum.ActiveSkill)
            {
                if (property == (int)RecordPropertyEnum.ARR_HPLIMIT)
                {
                    // The limit is read after the notification so the refill uses the value that
                    // notification produced.
                    buff.AttachEntity.ChangeIntProperty((int)RecordPropertyEnum.Hp, buff.AttachEntity.GetIntProperty((int)RecordPropertyEnum.ARR_HPLIMIT));
                }
            }
        }

        private void OnBuffDetach(DefaultBuff buff)
        {
            int property = buff.SkillEffProto.SkillEffBaseType;
            PropertyChangeHandler.OnIntPropertyChange(buff.AttachEntity, property);
            //当最大生命值减少时，当前生命值不能大于最大生命值
            if (property == (int)RecordPropertyEnum.ARR_HPLIMIT)
            {
                int currHp = buff.AttachEntity.GetIntProperty((int)RecordPropertyEnum.Hp);
                int maxHp = buff.AttachEntity.GetIntProperty((int)RecordPropertyEnum.ARR_HPLIMIT);
                // With Hp 150 and a limit of 120, Hp is set to 120; Hp 100 is left alone.
                if (currHp > maxHp)
                    buff.AttachEntity.ChangeIntProperty((int)RecordPropertyEnum.Hp, maxHp);
            }
        }
    }
}
