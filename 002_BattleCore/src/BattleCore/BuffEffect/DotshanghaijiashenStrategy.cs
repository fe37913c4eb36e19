/*
 * Rescales each OnDotHurt damage value by SkillEffBasePoint ten-thousandths, raising it when
 * IsConduce is 1 and lowering it otherwise.
 */
namespace BattleCore.BuffEffect
{
    using BattleCore.Constg;
    using BattleCore.FightLogic;

    public class DotshanghaijiashenStrategy : ABuffStrategy<DefaultBuff>
    {
        public override void OnAttach(DefaultBuff buff)
        {
            BuffMgr.RegisterChangeHurtBuffHandle(buff, BuffTakeEffectTimeEnum.OnDotHurt, this.OnDotHurt);
        }

        public override void OnDetach(DefaultBuff buff)
        {
        }

        private int OnDotHurt(Entity entity, DefaultBuff buff, int hurt)
        {
            int result;
            if (buff.SkillEffProto.IsConduce == 1)
            {
                // With hurt 200 and 2500 points this gives 250, or 150 in the else branch; integer
                // division truncates the result.
                result = hurt * (10000 + buff.SkillEffProto.SkillEffBasePoint) / 10000;
            }
            else
            {
                result = hurt * (10000 - buff.SkillEffProto.SkillEffBasePoint) / 10000;
            }
            return result;
        }
    }
}
