/*
 * Result a behavior tree node returns: none, success, still running, or failure.
 */
namespace BattleCore.BehaviorTree
{
    // 行为树返回结果
    public enum ActionResult
    {
        None,
        Success,
        Running,
        Failure,
    }
}
