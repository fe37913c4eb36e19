/*
 * Reacts to entity state changes and integer-property changes. OnStateChange first logs the end or
 * start of movement, then re-places an entity leaving FlyState through Obstruct.ToNearestGrid, and
 * then handles the new state: it logs attack start, records fly start data, adjusts the per-camp
 * hero counts on death and revival, removes the entity from the obstruction map and runs OnDead
 * buff handlers. OnIntPropertyChange marks the changed key as dirty in the manager's per-entity
 * cache and runs OnHpChange buff handlers for keys 50 and 10.
 */
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.Log;
using BattleCore.Proto;
using System;
using System.Collections.Generic;

namespace BattleCore.FightLogic
{
    public class PropertyChangeHandler
    {
        /// <summary>
        /// 当状态发生变化时的处理
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="oldVal"></param>
        /// <param name="newVal"></param>
        public static void OnStateChange(Entity entity, StateEnum oldVal, StateEnum newVal)
        {
            EntityManager mng = entity.Manager;
            // Only a transition out of MoveState logs LogMoveEnd; a MoveState to MoveState change
            // logs neither start nor end.
            if (oldVal == StateEnum.MoveState)
            {
                if (newVal != StateEnum.MoveState)
                {
                    //都走完了，注意不能在移动的时候不停记录
                    mng.ReceiveLogRequest(entity.Id, entity.Id, RecordIdEnum.LogMoveEnd, null, null,null);
                }
            }
            else
            {
                //开始移动
                if (newVal==StateEnum.MoveState)
                {
                    //记录过去的位置
                    var map = new Dictionary<int, int>();
                    map[52] = entity.GetIntProperty(52);
                    map[53] = entity.GetIntProperty(53);
                    //记录一个移动的日志
                    mng.ReceiveLogRequest(entity.Id, entity.Id, RecordIdEnum.LogMove, map, null, null);
                }
            }

            // This runs before the switch, so an entity going from FlyState straight to DieState
            // is first placed on a free cell and then removed again in the DieState case.
            if (oldVal== StateEnum.FlyState)
            {
                mng.Obstruct.ToNearestGrid(entity);
            }

            switch (newVal)
            {
                case (StateEnum.AttackState):
                    { 
                        var map = new Dictionary<int, int>();
                        map[213] = entity.AtkIndex;
                        mng.ReceiveLogRequest(entity.Id, entity.AtkTargetId, RecordIdEnum.LogStartAttack, map, null, null);
                        break;
                    }
                case (StateEnum.FlyState):
                    { 
                        // The start time and properties 52/53 are stored before the entity leaves
                        // the obstruction map, so while flying it occupies no cell.
                        entity.FlyStartTime = entity.Manager.CurrentTime;
                        entity.FlyStartX= entity.GetIntProperty(52);
                        entity.FlyStartY = entity.GetIntProperty(53);
                        mng.Obstruct.RemoveOnstruct(entity);
                        break;
                    }
                case (StateEnum.DieState):
                    {
                        if (entity.EntityType == EntityTypeEnum.Hero)
                        {
                            int camp = 0;
                            // A missing key 24 leaves camp at 0, so the entity counts against
                            // AtkHeroNum; any non-zero camp counts against DefHeroNum.
                            entity.IntPropertyMap.TryGetValue(24, out camp);
                            if (camp == 0)
                            {
                                mng.AtkHeroNum--;

                            }
                            else 
                            {
                                mng.DefHeroNum--;
                            }
                        }
                        mng.ReceiveLogRequest(entity.Id, entity.Id, RecordIdEnum.LogDie, null, null, null);

                        mng.Obstruct.RemoveOnstruct(entity);
                        // OnDead handlers run after the death log and the map removal, once per
                        // buff in every BuffMap list, in list order.
                        foreach (var list in entity.BuffMap.Values)
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                var buff = list[i];
                                List<Action<Buff>> actList;
                                if (!buff.DefaultHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnDead, out actList))
                                {
                                    continue;
                                }
                                for (int j = 0; j < actList.Count; j++)
                                {
                                    Action<Buff> act = actList[j];
                                    act.Invoke(buff);
                                }
                            }
                        }
                        break;
                    }
                case (StateEnum.ReviveState):
                    {
                        if (entity.EntityType == EntityTypeEnum.Hero)
                        {
                            int camp = 0;
                            entity.IntPropertyMap.TryGetValue(24, out camp);
                            if (camp == 0)
                            {
                                mng.AtkHeroNum++;
                            }
                            else
                            {
                                mng.DefHeroNum++;
                            }
                        }
                        mng.ReceiveLogRequest(entity.Id, entity.Id, RecordIdEnum.LogRevive, null, null, null);

                        // Revival also clears the obstruction entry; the death and revival
                        // counters move in opposite directions, so a die followed by a revive
                        // leaves the counts unchanged.
                        mng.Obstruct.RemoveOnstruct(entity);
                        break;
                    }
            }
        }

        public static void OnIntPropertyChange(Entity entity, int key)
        {
            // The value 1 is only a marker; the SortedDictionary keeps each entity's dirty keys in
            // ascending order, and a key set twice stays one entry.
            var dic = entity.Manager.CacheChangePropertyMap.GetOrPut(entity.Id, ()=>new SortedDictionary<int, int>());
            dic[key] = 1;

            switch (key)
            {
                // Keys 50 and 10 share one branch; any other key only records the change.
                case (50):
                case (10):
                    {
                        //生命变化时触发检查
                        foreach (var list in entity.BuffMap.Values)
                        {
                            for (int i = 0; i < list.Count; i++)
                            {
                                var buff = list[i];
                                List<Action<Buff>> actList;
                                if (!buff.DefaultHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnHpChange, out actList))
                                {
                                    continue;
                                }
                                for (int j = 0; j < actList.Count; j++)
                                {
                                    Action<Buff> act = actList[j];
                                    act.Invoke(buff);
                                }
                            }
                        }
                        break;
                    }
            }
        }
    }
}
