/*
 * A behavior-tree condition that returns Success when the entity's LaunchUniqueSkill flag is set
 * and Failure otherwise, with no other checks.
 */
using BattleCore.BehaviorTree;

namespace BattleCore.FightLogic.ConditionNode
{
    /// <summary>
    /// 自动释放技能的节点
    /// </summary>
    public class AutoLaunchUniqueSkillConditionNode : BNode<Entity>
    {
        public AutoLaunchUniqueSkillConditionNode() { }
        public override ActionResult Execute(Entity data)
        {
            if (!data.LaunchUniqueSkill)
            {
                return ActionResult.Failure;
            }

            return ActionResult.Success;
        }
    }
}
