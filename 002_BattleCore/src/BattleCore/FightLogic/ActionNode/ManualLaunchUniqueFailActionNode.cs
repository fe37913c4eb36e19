/*
 * Logs a failed unique-skill launch with the entity as both source and target, then returns
 * Failure so the behavior tree treats the attempt as unsuccessful.
 */
using BattleCore.BehaviorTree;
using BattleCore.FightLogic;
using BattleCore.Constg;

namespace BattleCore.FightLogic.ActionNode
{
    /// <summary>
    /// ManualLaunchUniqueFailActionNode：手动发动士气技能失败行为节点
    /// 
    /// </summary>
    public class ManualLaunchUniqueFailActionNode : BNode<Entity>
    {
        public ManualLaunchUniqueFailActionNode()
        {
        }
        public override ActionResult Execute(Entity data)
        {
            data.Manager.ReceiveLogRequest(data.Id, data.Id, RecordIdEnum.LogLaunchUniqueSkillFailed, null, null, null);
            return ActionResult.Failure;
        }
    }
}
