/*
 * Behavior-tree node that moves an entity one grid column toward the nearest suitable enemy and
 * starts its move action. Execute fails at once if the entity is rigid or if any buff's
 * OnStartMove check returns false. Otherwise it scans the manager's entity list for the closest
 * live, camp-matching, in-range entity. It then steps GridX one column toward that entity's PosX,
 * switches to MoveState and sets ActionEndTime from the speed property. Failure means no move
 * happened. Success means the entity is busy until ActionEndTime.
 */
using System;
using BattleCore.BehaviorTree;
using BattleCore.Constg;
using UnityEngine;

namespace BattleCore.FightLogic.ConditionNode
{
    /// <summary>
    /// 移动(条件节点)
    /// 向最近的可作用目标方向移动一格
    /// </summary>
    public class MoveConditionNode : BNode<Entity>
    {
        public MoveConditionNode() { }

        public override ActionResult Execute(Entity data)
        {
            // Rigid entities never move, and no buff or target check is run for them.
            if (data.IsRigid)
            {
                return ActionResult.Failure;
            }
            
            // 判断是否能移动
            // 遍历全部Buff，如有限制，则不能
            foreach (var kvp in data.BuffMap)
            {
                var buffList = kvp.Value;
                for (int i = 0; i < buffList.Count; i++)
                {
                    var buffInst = buffList[i];
                    // Only buffs with OnStartMove handlers take part. Every handler must return
                    // true, and the first false one blocks the move.
                    if (!buffInst.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnStartMove, out var funcList))
                    {
                        continue;
                    }

                    for (int j = 0; j < funcList.Count; j++)
                    {
                        var func = funcList[j];
                        if (!func.Invoke(buffInst))
                        {
                            return ActionResult.Failure;
                        }
                    }
                }
            }
            
            int gridX = data.GridX;
            int gridY = data.GridY;
            // 首先寻找战场中可作用的Entity
            Entity target = null;
            // 与目标的最近距离
            double distToOp = double.MaxValue;
            // The camp and range are computed once, before the scan, and are used for every
            // candidate.
            int camp = Finder.CheckCamp(data, (int) CampFilterEnum.EnemyForce);
            int range = data.GetIntProperty((int) RecordPropertyEnum.ARR_GONGJIJULI);
            foreach (var opEntity in data.Manager.EntityList) {
                // 跳过自己
                if (opEntity.Id == data.Id)
                {
                    continue;
                }
							
                // 过滤阵亡者
                if (opEntity.GetIntProperty((int)RecordPropertyEnum.Hp) <= 0) {
                    continue;
                }
							
                // 战场卡控制
                if (!Finder.CampFilter(data, opEntity, camp)) {
                    continue;
                }

                // 距离控制
                if (!Finder.CheckDistance(opEntity, range)) {
                    continue;
                }
							
                // 获取距离(扣除目标的碰撞体积)
                int dist = FightHelper.CalXDistance(data, opEntity) - opEntity.GetIntProperty((int) RecordPropertyEnum.TouchVolume);
						
                // The comparison is strict, so on a tie the earlier entity in EntityList stays the
                // target.
                if (distToOp > dist)
                {
                    distToOp = dist;
                    target = opEntity;
                }
            }

            // 并无可作用的人
            if (target == null)
            {
                return ActionResult.Failure;
            }
				
            // 确认站位
            // 移动方向
            int opGridx = target.GetIntProperty((int) RecordPropertyEnum.PosX);
            int opGridy = gridY;
            // Example: with gridX 3 and target PosX 7, |4-7|=3 is less than |2-7|=5, so the new X
            // is 4. When gridX already equals PosX, both sides are 1 and the entity steps to
            // gridX-1. The row is left unchanged.
            int newGridX = Math.Abs(gridX + 1 - opGridx) < Math.Abs(gridX - 1 - opGridx) ? (gridX + 1) : (gridX - 1);
            data.SetGrid(newGridX, opGridy);
                    
            int speed = data.GetIntProperty((int) RecordPropertyEnum.ARR_SUDU);
						
            // 移动次数计算
            int cnt = speed;
            // 展示用的动作期
            data.ChangeState(StateEnum.MoveState);
            // 逻辑用的动作期
            data.ActionEndTime = data.Manager.CurrentTime + BattleGlobal.UpdateTime * (int)cnt;
            return ActionResult.Success;
        }
    }
}
