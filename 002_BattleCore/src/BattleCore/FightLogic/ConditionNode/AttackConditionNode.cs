/*
 * A behavior-tree condition that decides whether an entity may start a normal attack. Any buff's
 * OnStartAttack check can veto it; otherwise at least one normal-attack target must exist.
 */
using System;
using System.Collections.Generic;
using BattleCore.BehaviorTree;

namespace BattleCore.FightLogic.ConditionNode
{
    /// <summary>
    /// 攻击判断节点
    /// </summary>
    public class AttackConditionNode : BNode<Entity>
    {
        public AttackConditionNode() { }
        public override ActionResult Execute(Entity data)
        {
            //找buff中配置的开始是否可以攻击
            foreach(var buffList in data.BuffMap)
            {
                var buffs = buffList.Value;
                for(int i = 0;i < buffs.Count;i ++ )
                {
                    var buff = buffs[i];
                    List<Func<Buff, bool>> checkHandles = null;
                    // Buffs without an OnStartAttack list are skipped. The first check returning
                    // false ends the node with Failure, skipping the remaining checks and the
                    // target search.
                    if (!buff.CheckHandleMap.TryGetValue(Constg.BuffTakeEffectTimeEnum.OnStartAttack, out checkHandles))
                    {
                        continue;
                    }

                    for (int j = 0; j < checkHandles.Count; j++)
                    {
                        var checkHandle = checkHandles[j];
                        if (!checkHandle(buff))
                        {
                            return ActionResult.Failure;
                        }
                    }
                }
            }

            //如果没有目标也不能够行动
            var list = Finder.FindNormalAtkTarget(data);
            if(list.Count == 0)
            {
                return ActionResult.Failure;
            }

            // Success requires every buff check to pass and at least one target to be found.
            return ActionResult.Success;
        }
    }
}
