/*
 * Keeps a sparse map of occupied grid cells, keyed by X then Y, with at most one entity per cell.
 * UpdateObstruct moves an entity by clearing its old cell and then writing the new one, and
 * RemoveOnstruct only clears. CheckObstruct scans every occupied cell to test whether a point
 * falls within the combined reach of any blocker. ToNearestGrid and SetNearestGrid both search
 * outward in growing squares for the first free in-border cell and place the entity there;
 * ToNearestGrid also sets a move state and end time from the distance covered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.Proto;

namespace BattleCore.FightLogic
{
    /// <summary>
    /// 障碍物
    /// </summary>
    public class Obstruct
    {
        /// <summary>
        /// Outer key is grid X and inner key is grid Y; an inner dictionary is dropped once it is
        /// empty, so every stored X has at least one entry.
        /// </summary>
        private Dictionary<int, Dictionary<int, Entity>> ObstructMap = new Dictionary<int, Dictionary<int, Entity>>(); 
		
        public Obstruct()
        {

        }
        /// <summary>
        /// 切换格子
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="newGridX"></param>
        /// <param name="newGridY"></param>
        /// <param name="record">true则会把坐标记录到格子坐标，否则是像素坐标</param>
        public void UpdateObstruct(Entity entity, int newGridX, int newGridY, bool record=false)
        {
            // Runs before the coordinates change, since RemoveOnstruct finds the old cell through
            // entity.GridX/GridY.
            RemoveOnstruct(entity);
            if (record)
            {
                //格子坐标
                entity.SetGrid(newGridX, newGridY);
            }
            else
            {
                //像素坐标
                entity.SetPos(newGridX, newGridY);
            }
            Dictionary<int, Entity> list = ObstructMap.GetOrPut(newGridX, () =>
            {
                return new Dictionary<int, Entity>();
            });
            // Assigning by key overwrites any entity already stored in this cell instead of
            // failing.
            list[newGridY] = entity;
        }

        public void RemoveOnstruct(Entity entity)
        {
            Dictionary<int, Entity> oldMap;
            // Removes whatever entry sits at the entity's GridX/GridY without checking which
            // entity it is; an entity with no entry is a no-op.
            if (!ObstructMap.TryGetValue(entity.GridX, out oldMap))
            {
                return;
            }
            oldMap.Remove(entity.GridY);

            // Dropping the empty column keeps CheckObstruct from iterating X keys that hold no
            // entities.
            if (oldMap.Count == 0)
            {
                ObstructMap.Remove(entity.GridX);
            }
        }

        /// <summary>
        /// 检查障碍物
        /// </summary>
        /// <param name="touchVolume">自身体积(格子坐标)，即会与障碍物产生碰撞的距离</param>
        /// <returns></returns>
        public bool CheckObstruct(int gridX, int gridY, int touchVolume = 1, int exceptEntityId=0)
        {
            // Linear scan over all occupied cells that returns true on the first blocker found.
            foreach (var pair in ObstructMap)
            {
                int mapX = pair.Key;
                var mapY = pair.Value;
                foreach (var pair2 in mapY)
                {
                    var mapYKey = pair2.Key;
                    Entity entity = pair2.Value;
                    // exceptEntityId defaults to 0, so an entity whose Id is 0 is skipped when no
                    // id is passed.
                    if (entity.Id==exceptEntityId)
                    {
                        continue;
                    }
                    if (entity.CurrentState==StateEnum.FlyState)
                    {
                        continue;//飞行中的设施应该是不阻挡基地的，要不然有些结构会堵死基地
                    }
                    int entityTouchVolume = (int)entity.GetIntProperty(33);
                    // Combined reach: with the caller's volume 1 and the blocker's property 33
                    // equal to 1, touchVolume2 is 1 and the window is mapX..mapX, so only the same
                    // cell blocks; with 2 and 2 it is 3, giving mapX-2..mapX+2.
                    int touchVolume2 = entityTouchVolume + touchVolume-1;
                    if (gridX.NotIn(mapX - touchVolume2 + 1, mapX + touchVolume2 - 1))
                    {
                        continue;
                    }
                    if (gridY.NotIn(mapYKey - touchVolume2 + 1, mapYKey + touchVolume2 - 1))
                    {
                        continue;
                    }
                    return true;
                }
            }
            return false;
        }


        public void ToNearestGrid(Entity entity)
        {
            // Each pass checks the full square of side 2*radious+1, inner cells included; x runs
            // outermost, so among free cells at the smallest radius the lowest x, then the lowest
            // y, wins. Radius 0 tests the current cell.
            int radious = 0;
            var maxRadious = Math.Max(ProtoInst.Cache.GetBasicProto().MapGridX, ProtoInst.Cache.GetBasicProto().MapGridY);
            var gridX = entity.GridX;
            var gridY = entity.GridY;
            var touchVolume= (int)entity.GetIntProperty(33);
            while (true)
            {
                // Once the radius passes the larger map dimension, the method returns without
                // moving the entity or changing its state.
                if (radious > maxRadious)
                {
                    return;
                }
                for (int x = gridX - radious; x <= gridX + radious; x++)
                {
                    for (int y = gridY - radious; y <= gridY + radious; y++)
                    {
                        if (!FightHelper.InBorder(x, y))
                        {
                            continue;
                        }
                        // Passing entity.Id stops the entity from blocking itself at its own
                        // recorded cell.
                        var hasObs = CheckObstruct(x, y, touchVolume, entity.Id);
                        if (hasObs)
                        {
                            continue;
                        }
                        UpdateObstruct(entity, x, y, true);
                        int speed = entity.GetIntProperty(9);
                        // Travel time is CalSqrt100 of the offset times property 9, divided by 100
                        // in integer arithmetic; a result of 0 leaves the entity in NullState.
                        int needTime = (FightHelper.CalSqrt100(gridX - x, gridY - y)) * speed / 100;
                        if (needTime > 0)
                        {
                            entity.ChangeState(StateEnum.MoveState);
                            // The end time counts needTime in units of BattleGlobal.UpdateTime
                            // from now.
                            entity.ActionEndTime = entity.Manager.CurrentTime + BattleGlobal.UpdateTime * needTime;
                        }
                        else
                        {
                            entity.ChangeState((StateEnum.NullState));
                        }
                        return;
                    }
                }
                radious++;
            }
        }

        //寻找最近的可用格子
        public bool SetNearestGrid(Entity entity)
        {
            // Same square search as ToNearestGrid, but the position goes through SetPos
            // (record=false), state and timing stay unchanged, and the result says whether a free
            // cell was found.
            int radious = 0;
            var maxRadious = Math.Max(ProtoInst.Cache.GetBasicProto().MapGridX, ProtoInst.Cache.GetBasicProto().MapGridY);
            var gridX = entity.GridX;
            var gridY = entity.GridY;
            var touchVolume = (int)entity.GetIntProperty(33);
            while (true)
            {
                if (radious > maxRadious)
                {
                    //再往前操作没意义了
                    return false;
                }
                for (int x = gridX - radious; x <= gridX + radious; x++)
                {
                    for (int y = gridY - radious; y <= gridY + radious; y++)
                    {
                        if (!FightHelper.InBorder(x, y))
                        {
                            continue;
                        }
                        var hasObs = CheckObstruct(x, y, touchVolume, entity.Id);
                        if (hasObs)
                        {
                            continue;
                        }
                        UpdateObstruct(entity, x, y, false);
                        return true;
                    }
                }
                radious++;
            }
        }

    }
}
