/*
 * Calls Interrupt on the entity with NullState, MoveState, AttackState and SkillState, and always
 * reports Success regardless of what Interrupt did.
 */
using BattleCore.BehaviorTree;
using BattleCore.FightLogic;
using BattleCore.Constg;

namespace BattleCore.FightLogic.ActionNode
{
    /// <summary>
    /// InterruptStateActionNode：中断当前状态行为节点
    /// 当前状态为：攻击状态、技能状态、释放伤害状态、移动状态
    /// 
    /// </summary>
    public class InterruptStateActionNode : BNode<Entity>
    {
        public InterruptStateActionNode()
        {
        }

        public override ActionResult Execute(Entity data)
        {
            data.Interrupt(StateEnum.NullState, StateEnum.MoveState, 
            StateEnum.AttackState, StateEnum.SkillState);
            return ActionResult.Success;
        }
    }
}
