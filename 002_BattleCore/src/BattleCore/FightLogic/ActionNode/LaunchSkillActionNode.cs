/*
 * Launches the skill currently held in the entity's LaunchingSkill and fails when there is none.
 * It only calls Launch and does not clear the field.
 */
using BattleCore.BehaviorTree;
using BattleCore.FightLogic;

namespace BattleCore.FightLogic.ActionNode
{
    /// <summary>
    /// LaunchSkillActionNode：发动技能行为节点
    /// 
    /// </summary>
    public class LaunchSkillActionNode : BNode<Entity>
    {
        public LaunchSkillActionNode()
        {
        }

        public override ActionResult Execute(Entity data)
        {
            if (data.LaunchingSkill == null)
            {
                return ActionResult.Failure;
            }
            data.LaunchingSkill.Launch();
            return ActionResult.Success;
        }
    }
}
