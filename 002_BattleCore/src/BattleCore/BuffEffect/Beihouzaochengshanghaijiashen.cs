/*
 * Scales damage at the OnHurt point using a chain of targets. The buffed entity's target, that
 * target's own target, and the entity passed in must together pass the InBack position test.
 */
using BattleCore.FightLogic;
using BattleCore.Constg;

namespace BattleCore.BuffEffect
{
    public class Beihouzaochengshanghaijiashen : ABuffStrategy<DefaultBuff>
    {
        public Beihouzaochengshanghaijiashen()
        {
            
        }
        
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterChangeHurtBuffHandle(buff, BuffTakeEffectTimeEnum.OnHurt, OnHurt);
        }

        public override void OnDetach(DefaultBuff buff)
        {
            return;
        }
        
        private int OnHurt(Entity entity, DefaultBuff buff, int hurt)
        {
            Entity atker, atker2;
            // If either lookup fails, hurt is returned unchanged; atker2 is found through atker's
            // AtkTargetId, so the second lookup depends on the first succeeding.
            if(!entity.Manager.EntityMap.TryGetValue(buff.AttachEntity.AtkTargetId, out atker))
                return hurt;
            if(!entity.Manager.EntityMap.TryGetValue(atker.AtkTargetId, out atker2))
                return hurt;
            if(!FightHelper.InBack(atker.GridX, atker.GridY, atker2.GridX, atker2.GridY, 
                entity.GridX, entity.GridY))
                return hurt;
            if (buff.SkillEffProto.IsConduce == 1)
            {
                // Basis points over 10000: base point 2500 turns hurt 800 into 1000 here, or into
                // 600 in the branch below.
                return hurt * (10000 + buff.SkillEffProto.SkillEffBasePoint) / 10000;
            }
            else
            {
                return hurt * (10000 - buff.SkillEffProto.SkillEffBasePoint) / 10000;
            }
        }
    }
}
