/*
 * Behavior-tree condition that succeeds when at least one of the entity's unique skills can be
 * cast now. It walks UniqueSkillList in order and accepts the first skill whose proto exists and
 * whose morale cost is covered by current morale. A skill that needs a target must also find one
 * through Finder within its range. Failure means no listed skill qualifies.
 */
using System.Collections.Generic;
using BattleCore.BehaviorTree;
using BattleCore.Constg;
using BattleCore.Proto;

namespace BattleCore.FightLogic.ConditionNode
{
    /// <summary>
    /// 发动必杀技条件节点
    /// </summary>
    public class UniqueSkillConditionNode : BNode<Entity>
    {
        public UniqueSkillConditionNode() { }

        public override ActionResult Execute(Entity data)
        {
            // 拿取技能列表
            List<int> uniqueSkillList = null;
            // Entities built by CreateEntityByHeroData always have this list, possibly empty. An
            // empty list falls through to Failure.
            if (!data.ArrayPropertyMap.TryGetValue((int) RecordPropertyEnum.UniqueSkillList, out uniqueSkillList))
            {
                return ActionResult.Failure;
            }

            for (int i = 0; i < uniqueSkillList.Count; i++)
            {
                int skillId = uniqueSkillList[i];
                
                // 拿取技能原型
                var skillProto = ProtoInst.Cache.GetSkillProto(skillId);
                if (skillProto == null)
                {
                    continue;
                }
                
                // 判断士气
                int morale = data.GetIntProperty((int) RecordPropertyEnum.Morale);
                // A cost equal to current morale passes: cost 100 with morale 100 qualifies, while
                // cost 101 skips the skill.
                if (skillProto.CostMorale > morale)
                {
                    continue;
                }
                
                // 判断目标是否存在
                // 没有目标，则不放
                if (skillProto.Target != (int) CampFilterEnum.None)
                {
                    int camp = Finder.CheckCamp(data, skillProto.Target);
                    if (Finder.FindByRange(data, camp, skillProto.Range) == null)
                    {
                        continue;
                    }
                }

                // The first qualifying skill ends the search, and later skills are not checked.
                return ActionResult.Success;
            }

            return ActionResult.Failure;
        }
    }
}
