/*
 * A behavior-tree condition that succeeds only when the entity's current action-order slot is a
 * normal attack and a non-empty attack-animation list is configured.
 */
using BattleCore.BehaviorTree;
using BattleCore.Common;
using BattleCore.Log;
using System.Collections.Generic;

namespace BattleCore.FightLogic.ConditionNode
{
    /// <summary>
    /// 判断技能上一个行动索引是否是平A
    /// </summary>
    public class AttackIndexConditionNode : BNode<Entity>
    {
        public AttackIndexConditionNode() { }
        public override ActionResult Execute(Entity data)
        {
            List<int> HeroActionList = null;
            // A missing or empty ActionOrder fails with a warning, which also keeps the modulo
            // below from dividing by zero.
            if (!data.ArrayPropertyMap.TryGetValue((int)Constg.RecordPropertyEnum.ActionOrder, out HeroActionList) || HeroActionList.Count == 0)
            {
                Logger.Inst.WarnFormat("实体无行为顺序配置:{0}", data.Id);
                return ActionResult.Failure;
            }

            // ActionIndex wraps around the order; for example, index 7 over 3 entries reads slot
            // 1.
            int length = data.ActionIndex % HeroActionList.Count;
            if(HeroActionList[length] != (int)Constg.AtkIndexEnum.NormalAttack)
            {
                return ActionResult.Failure;
            }

            List<int> HeroEffTimeList = null;
            // The AtkAnimation values are never read; only an entry with at least one element is
            // required.
            if (!data.ArrayPropertyMap.TryGetValue((int)Constg.RecordPropertyEnum.AtkAnimation, out HeroEffTimeList) || HeroEffTimeList.Count == 0)
            {
                Logger.Inst.WarnFormat("实体无行为顺序配置:{0}", data.Id);
                return ActionResult.Failure;
            }

            return ActionResult.Success;
        }
    }
}
