/*
 * Scales damage taken by the buffed entity at the OnBeHurt1 point. When the InBack position test
 * over three grid cells passes, it raises or lowers that damage by a basis-point amount from the
 * skill effect.
 */
using BattleCore.FightLogic;
using BattleCore.Constg;

namespace BattleCore.BuffEffect
{
    public class BeihoushanghaijiashenStrategy : ABuffStrategy<DefaultBuff>
    {
        public BeihoushanghaijiashenStrategy()
        {
            
        }
        
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterChangeHurtBuffHandle(buff, BuffTakeEffectTimeEnum.OnBeHurt1, OnBeHurt);
        }

        public override void OnDetach(DefaultBuff buff)
        {
            return;
        }
        
        private int OnBeHurt(Entity entity, DefaultBuff buff, int hurt)
        {
            Entity atker;
            // The reference entity is whatever the buffed entity is currently targeting; if that
            // id is not in the manager's map, the damage passes through unchanged.
            if(!buff.AttachEntity.Manager.EntityMap.TryGetValue(buff.AttachEntity.AtkTargetId, out atker))
                return hurt;
            if(!FightHelper.InBack(buff.AttachEntity.GridX, buff.AttachEntity.GridY, atker.GridX, atker.GridY, 
                entity.GridX, entity.GridY))
                return hurt;
            if (buff.SkillEffProto.IsConduce == 1)
            {
                // Multiplying before dividing by 10000 keeps precision. Hurt 1000 with base point
                // 3000 gives 1300 here and 700 in the branch below, and integer division truncates
                // any remainder.
                return hurt * (10000 + buff.SkillEffProto.SkillEffBasePoint) / 10000;
            }
            else
            {
                return hurt * (10000 - buff.SkillEffProto.SkillEffBasePoint) / 10000;
            }
        }
    }
}
