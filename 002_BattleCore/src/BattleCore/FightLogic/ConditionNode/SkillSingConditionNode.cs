/*
 * Behavior-tree condition that succeeds unless a buff on the entity vetoes launching a skill.
 * Every buff holding OnStartLaunchSkill handlers has each handler run against it, and the first
 * handler returning false gives Failure. An entity with no buffs, or none with such handlers,
 * always gets Success.
 */
using BattleCore.BehaviorTree;
using BattleCore.Constg;
using BattleCore.Proto;

namespace BattleCore.FightLogic.ConditionNode
{
    /// <summary>
    /// 发动技能条件节点
    /// </summary>
    public class SkillSingConditionNode : BNode<Entity>
    {
        public SkillSingConditionNode() { }

        public override ActionResult Execute(Entity data)
        {
            // 判断是否能弹技能
            // 遍历全部Buff，如有限制，则不能
            foreach (var kvp in data.BuffMap)
            {
                var buffList = kvp.Value;
                for (int i = 0; i < buffList.Count; i++)
                {
                    var buffInst = buffList[i];
                    // Buffs without OnStartLaunchSkill handlers are skipped rather than treated as
                    // a veto.
                    if (!buffInst.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnStartLaunchSkill, out var funcList))
                    {
                        continue;
                    }

                    for (int j = 0; j < funcList.Count; j++)
                    {
                        var func = funcList[j];
                        // Checking stops at the first false result, so any handlers after it are
                        // not invoked.
                        if (!func.Invoke(buffInst))
                        {
                            return ActionResult.Failure;
                        }
                    }
                }
            }
            
            return ActionResult.Success;
        }
    }
}
