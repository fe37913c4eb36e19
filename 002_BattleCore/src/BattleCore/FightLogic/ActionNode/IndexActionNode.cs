/*
 * Advances the entity's ActionIndex by one and always succeeds. CommonSkillActionNode reads that
 * index modulo its ActionOrder length, so the counter does not need to wrap here.
 */
using BattleCore.BehaviorTree;
using BattleCore.FightLogic;
using BattleCore.Constg;

namespace BattleCore.FightLogic.ActionNode
{
    /// <summary>
    /// IndexActionNode：顺序下标行为节点
    /// 可选项：增
    /// 
    /// </summary>
    public class IndexActionNode : BNode<Entity>
    {
        public IndexActionNode()
        {
        }
        public override ActionResult Execute(Entity data)
        {
            data.ActionIndex++;
            return ActionResult.Success;
        }
    }
}
