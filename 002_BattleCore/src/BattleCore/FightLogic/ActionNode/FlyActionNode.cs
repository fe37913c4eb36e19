/*
 * Positions a flying entity on the line from its fly start to its fly target. The position is
 * derived from the time elapsed since FlyStartTime, not stepped by a fixed amount, and the node
 * reports Success on every call.
 */
using BattleCore.BehaviorTree;
using BattleCore.FightLogic;
using BattleCore.Constg;
using BattleCore.Proto;

namespace BattleCore.FightLogic.ActionNode
{
    /// <summary>
    /// FlyActionNode：飞行移动行为节点
    /// 
    /// </summary>
    public class FlyActionNode : BNode<Entity>
    {
        public FlyActionNode()
        {
        }
        public override ActionResult Execute(Entity data)
        {
            /// 记录当前坐标
            var curX = data.GetIntProperty((int)RecordPropertyEnum.PosX);
            var curY = data.GetIntProperty((int)RecordPropertyEnum.PosY);

            var dstX = data.FlyTargetX;
            var dstY = data.FlyTargetY;

            // Being exactly on the target returns at once without recomputing.
            if(curX == dstX && curY == dstY)
            {
                return ActionResult.Success;
            }

            var startX = data.FlyStartX;
            var startY = data.FlyStartY;

            /// 计算距离
            int distance = FightHelper.CalSqrt100(dstX - startX, dstY - startY);
            /// 速度
            int speed = data.FlySpeed;
            /// 已经移动的距离
            int hasMovedDistance = speed * (data.Manager.CurrentTime - data.FlyStartTime) / 1000 / ProtoInst.Cache.GetBasicProto().HeroSpeedPara;

            // Progress is 10000 times the distance moved divided by the computed distance, capped
            // at 100 and then applied as a percentage of the start-to-target offset. With an
            // offset of (200, 0) and a factor of 40, the entity is placed at startX + 80.
            var factor =  10000 * hasMovedDistance / distance;
            if (factor > 100) factor = 100;

            data.SetPos(startX + factor * (dstX - startX) / 100 , startY + factor * (dstY - startY) / 100 );
            return ActionResult.Success;
        }
    }
}
