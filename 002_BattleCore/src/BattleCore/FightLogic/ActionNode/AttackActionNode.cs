/*
 * Starts a normal attack in the behavior tree. It takes the first target Finder returns, schedules
 * the hit from the AtkAnimation timing list, sets when the action ends, and switches the entity to
 * AttackState. The AtkTargetId and AtkLaunchTime it stores are what LaunchAttackActionNode reads
 * when it fires the attack.
 */
using System.Collections.Generic;
using BattleCore.BehaviorTree;
using BattleCore.FightLogic;
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.Log;
using BattleCore.Proto;

namespace BattleCore.FightLogic.ActionNode
{
    /// <summary>
    /// AttackActionNode：攻击行为节点
    /// 1.获取目标,记录攻击目标信息
    /// 2.未获取到目标，攻击行为执行失败
    /// 3.行为执行成功
    /// AtkTargetId=目标id,AtkLaunchTime=发起攻击的时间
    /// ActionEndTime=攻击行为节点的结束时间
    /// 
    /// </summary>
    public class AttackActionNode : BNode<Entity>
    {
        public AttackActionNode()
        {
        }
        public override ActionResult Execute(Entity data)
        {
            /// 攻击目标
            var targetList = Finder.FindNormalAtkTarget(data);
            if (targetList.Count == 0)
            {
                return ActionResult.Failure;
            }
            var target = targetList[0];

            List<int> atkOrderList = null;
            if (!data.ArrayPropertyMap.TryGetValue((int)RecordPropertyEnum.AtkAnimation, out atkOrderList) || atkOrderList.Count == 0)
            {
                SingleInstance<Logger>.Inst.WarnFormat("实体无行为顺序配置:{0}", data.Id);
                return ActionResult.Failure;
            }
            /// 发起攻击的时间
            int atkLaunchTime = atkOrderList[data.AtkIndex];

            data.AtkTargetId = target.Id;
            // Both times are absolute battle times. At time 2000, with an offset of 300 and
            // ARR_INTERVAL of 1000, the hit launches at 2300 and the action ends at 3000.
            data.AtkLaunchTime = data.Manager.CurrentTime + atkLaunchTime;
            int aniLength = data.GetIntProperty((int)RecordPropertyEnum.ARR_INTERVAL);
            data.ActionEndTime = data.Manager.CurrentTime + aniLength;

            data.ChangeState(StateEnum.AttackState);

            // AtkIndex cycles through the timing list; with three entries it goes 0, 1, 2, 0.
            data.AtkIndex = (data.AtkIndex + 1) % atkOrderList.Count;
            return ActionResult.Success;
        }
    }
}
