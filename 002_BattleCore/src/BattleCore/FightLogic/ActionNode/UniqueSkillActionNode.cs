/*
 * Tries the entries of the entity's UniqueSkillList in order and casts the first one whose config
 * exists and whose CostMorale the current Morale covers. Casting enters SkillState and starts
 * Sing, and only after that is the cost deducted from Morale.
 */
using BattleCore.BehaviorTree;
using BattleCore.FightLogic;
using BattleCore.Constg;
using BattleCore.Proto;

namespace BattleCore.FightLogic.ActionNode
{
    /// <summary>
    /// UniqueSkillActionNode：绝技行为节点
    /// 1.满足矫情条件（怒气值足够，状态不能为死亡等）
    /// 2.释放绝技（在技能状态，处理释放技能的逻辑）
    /// 
    /// </summary>
    public class UniqueSkillActionNode : BNode<Entity>
    {
        public UniqueSkillActionNode()
        {
        }
        public override ActionResult Execute(Entity data)
        {
            /// 绝技id集合
            if (!data.ArrayPropertyMap.TryGetValue((int)RecordPropertyEnum.UniqueSkillList, out var uniqueIdList))
            {
                return ActionResult.Failure;
            }
            for (int i = 0; i < uniqueIdList.Count; i++)
            {
                var uniqueId = uniqueIdList[i];
                var skillProto = ProtoInst.Cache.GetSkillProto(uniqueId);
                if (skillProto == null)
                {
                    continue;
                }
                /// 当前士气
                int morale = data.GetIntProperty((int)RecordPropertyEnum.Morale);
                // Morale is read again for each candidate. With 80 morale, a first skill costing
                // 100 is skipped and a second skill costing 60 is cast, leaving 20.
                if (skillProto.CostMorale > morale)
                {
                    continue;
                }
                data.ChangeState(StateEnum.SkillState);
                Skill skillInfo = new(data, skillProto);
                skillInfo.Sing();
                data.ChangeIntProperty((int)RecordPropertyEnum.Morale, morale - skillProto.CostMorale);
                return ActionResult.Success;
            }

            // An empty list, or a list in which no entry has an existing config that current
            // Morale can pay for, ends here as Failure.
            return ActionResult.Failure;
        }
    }
}
