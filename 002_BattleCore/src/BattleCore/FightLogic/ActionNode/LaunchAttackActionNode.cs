/*
 * Fires the attack that AttackActionNode prepared against AtkTargetId. When the BulletSpeed
 * property is 0, the hit resolves immediately through NormalAttack. Otherwise a begin-attack log
 * is sent and the hit is queued in the target's BeAtkMap under the time it lands.
 */
using System.Collections.Generic;
using BattleCore.BehaviorTree;
using BattleCore.FightLogic;
using BattleCore.LogicMgr;
using BattleCore.Constg;
using BattleCore.Common;
using BattleCore.Proto;

namespace BattleCore.FightLogic.ActionNode
{
    /// <summary>
    /// LaunchAttackActionNode：发起攻击行为节点
    /// 
    /// </summary>
    public class LaunchAttackActionNode : BNode<Entity>
    {
        public LaunchAttackActionNode()
        {
        }

        public override ActionResult Execute(Entity data)
        {
            var targetId = data.AtkTargetId;
            if (!data.Manager.EntityMap.TryGetValue(targetId, out var target))
            {
                // If the target is no longer in EntityMap, the node fails and leaves AtkLaunchTime
                // unchanged.
                return ActionResult.Failure;
            }
            // Resets the pending launch time to int.MaxValue before either path runs.
            data.AtkLaunchTime = int.MaxValue;
            /// 普攻类型:0直发单攻,1单位时间发一次攻击
            var normalAtkLaunchType = data.GetIntProperty((int)RecordPropertyEnum.BulletSpeed);
            if (normalAtkLaunchType == 0)
            {
                /// 普通攻击行为
                NormalAttack.TakeNormalAtk(data, data.AtkIndex, target);
                return ActionResult.Success;
            }
            // For a nonzero value, the delay is distance * HeroSpeedPara / value * 10, evaluated
            // left to right in integers. For example, distance 500, HeroSpeedPara 2 and value 100
            // give 1000 / 100 * 10 = 100, so the hit lands 100 after the current time.
            data.Manager.ReceiveLogRequest(data.Id, target.Id, RecordIdEnum.LogBeginAttack, null, null, null);
            /// 距离
            var distance = FightHelper.CalSqrt100(FightHelper.CalDistanceSquare(data, target));
            /// 子弹飞行速度
            var bulletSpeed = distance * ProtoInst.Cache.GetBasicProto().HeroSpeedPara / normalAtkLaunchType * 10;
            /// 子弹落地时间
            var falldownTime = data.Manager.CurrentTime + bulletSpeed;
            /// 这一时间点结算的普攻信息列表
            var beAtkList = target.BeAtkMap.GetOrPut(falldownTime, () =>
            {
                return new List<AtkEntityInfo>();
            });
            // All hits landing at the same time share one list. Each entry records the attacker
            // and the AtkIndex in effect at launch.
            beAtkList.Add(new AtkEntityInfo(data, data.AtkIndex));

            return ActionResult.Success;
        }
    }
}
