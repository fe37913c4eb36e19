/*
 * Runs a tick-based battle between two sides of entities and logs every event as a FightRecord.
 * Callers register entities with PushEntity, call Init once to build the behavior trees, count
 * heroes per side, fill the obstruction grid and run a pre-move phase, then call Update repeatedly
 * until it returns something other than FIGHT_RESULT_ING. Each Update replays any operation stored
 * for the current frame, advances CurrentTime, ticks skill scene entities and then the other
 * entities through their decision trees, and flushes cached property changes. All logging goes
 * through ReceiveLogRequest, which also feeds the Recorder and the optional callback.
 */
using System.Collections.Generic;
using BattleCore.BehaviorTree;
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.FightLogic.ActionNode;
using BattleCore.FightLogic.ConditionNode;
using BattleCore.Log;
using BattleCore.LogicMgr;
using BNode = BattleCore.BehaviorTree.BNode<BattleCore.FightLogic.Entity>;

namespace BattleCore.FightLogic
{
    public class EntityManager
    {
        /// <summary>
        /// GenId pre-increments this counter, so the first id handed out is 1; OnFinish uses 0 as
        /// sender and receiver for the battle itself.
        /// </summary>
        private int IdIndex { get; set; } = 0;
        /// <summary>
        /// Update compares CurrentTime against BattleTime * 1000, so with BattleTime 90 the fight
        /// times out once CurrentTime reaches 90000.
        /// </summary>
        public int BattleTime { get; private set; } //战斗时间

        /// <summary>
        /// Keyed by frame number (CurrentTime / UpdateTime). A null map disables replay, and only
        /// one operation can be stored per frame.
        /// </summary>
        public Dictionary<int, OperateRecord> OperateRecordMap { get; private set; } //操作记录
        public Obstruct Obstruct = new Obstruct();

        //决策树
        public BNode HeroDecisionTree { get; private set; }
        public BNode SkillDecisionTree { get; private set; }
        public BNode PreMoveDecisionTree { get; private set; }
        public BNode CheckUniqueSkillDecisionTree { get; private set; }
        public BNode ManualLaunchUniqueSkillDecisionTree { get; private set; }

        /// <summary>
        /// Holds only Skill-type entities. They never enter EntityList, so hero counting and the
        /// win/lose checks ignore them; sorting by id keeps their update order fixed.
        /// </summary>
        private SortedDictionary<int, Entity> ScenePointMap = new SortedDictionary<int, Entity>();
        /// <summary>
        /// Non-skill entities keyed by id. LaunchUniqueSkill and FlushCacheChangeProperty look
        /// entities up here.
        /// </summary>
        public SortedDictionary<int, Entity> EntityMap = new SortedDictionary<int, Entity>();
        /// <summary>
        /// Insertion order from PushEntity is the order in which entities are counted, pre-moved
        /// and updated each tick.
        /// </summary>
        public List<Entity> EntityList = new List<Entity>();
        public List<FightRecord> FightRecordList = new List<FightRecord>();
        public List<OperateRecord> OperateRecordList = new List<OperateRecord>();

        /// <summary>
        /// Reset to 0 after pre-move and advanced by UpdateTime at the start of every Update; frame
        /// numbers in all records are this value divided by UpdateTime.
        /// </summary>
        public int CurrentTime { get; private set; } = 0; //战斗时间线
        /// <summary>
        /// Set only in Init from heroes with FightSide 0; Update declares a loss as soon as this is
        /// 0 or below.
        /// </summary>
        public int AtkHeroNum { get; set; } = 0; //攻击方英雄数量
        public int DefHeroNum { get; set; } = 0; //防守方英雄数量
        public Recorder Recorder = new Recorder();
        private MTRandom MtRandom;
        public IFightBufferData FightBufferData;
        private System.Action<FightRecord> OnReciveRecord;

        /// <summary>
        /// True only while PreMove runs; ReceiveLogRequest drops every log while it is set.
        /// </summary>
        public bool InPreMove { get; private set; } = false;

        /// <summary>
        /// The outer key is an entity id and the inner keys are property ids. The flush ignores the
        /// inner values and logs each property's current value instead.
        /// </summary>
        public SortedDictionary<int, SortedDictionary<int, int>> CacheChangePropertyMap = new SortedDictionary<int, SortedDictionary<int, int>>();

        /// <summary>
        /// Passing operateRecordMap enables replay of recorded operations; onReciveRecord, if
        /// given, receives every record as it is logged.
        /// </summary>
        public EntityManager(int battleTime, int ranSeed, Dictionary<int, OperateRecord> operateRecordMap = null,
            System.Action<FightRecord> onReciveRecord = null)
        {
            BattleTime = battleTime;
            MtRandom = new MTRandom(ranSeed);
            OperateRecordMap = operateRecordMap;
            OnReciveRecord = onReciveRecord;
        }

        public int GenId()
        {
            return ++IdIndex;
        }

        public int GetRandInt(int value)
        {
            // A non-positive bound returns 0 without calling MtRandom, so the random sequence does
            // not advance for it.
            if (value <= 0) return 0;
            return MtRandom.Next(value);
        }

        public void PushEntity(Entity entity)
        {
            // A repeated id overwrites the map entry, but for non-skill entities it would also add
            // a second copy to EntityList.
            if (entity.EntityType == EntityTypeEnum.Skill)
            {
                ScenePointMap[entity.Id] = entity;
            }
            else
            {
                EntityMap[entity.Id] = entity;
                EntityList.Add(entity);
            }
        }


        /// <summary>
        /// Must follow all PushEntity calls and precede the first Update. The trees are built first
        /// because PreMove executes PreMoveDecisionTree.
        /// </summary>
        public void Init()
        {
            HeroDecisionTree = InitHeroDecisionTree();
            SkillDecisionTree = InitSkillDecisionTree();
            PreMoveDecisionTree = InitPreMoveDecisionTree();
            CheckUniqueSkillDecisionTree = InitCheckUniqueSkillDecisionTree();
            ManualLaunchUniqueSkillDecisionTree = InitManualLaunchUniqueSkillDecisionTree();
            
            for (int i = 0; i < EntityList.Count; i++)
            {
                Entity entity = EntityList[i];
                if (entity.EntityType != EntityTypeEnum.Hero)

                {
                    continue;
                }

                // FightSide 0 counts as the attacking side; any other value counts as the
                // defending side.
                if (entity.GetIntProperty((int) RecordPropertyEnum.FightSide) == 0)
                {
                    AtkHeroNum++;
                }
                else
                {
                    DefHeroNum++;
                }

                Obstruct.UpdateObstruct(entity, entity.GridX, entity.GridY);
            }

            // Pre-move runs last, after obstruction has been filled for every hero.
            PreMove();
        }

        //优先角色移动，让一些角色，移动到不会阻挡其他英雄的位置
        private void PreMove()
        {
            InPreMove = true;
            int tempTime = 0;
            // Caps pre-move at 1000 passes. Each failing pass advances CurrentTime so that
            // time-based conditions can change, and the loop exits early only when no entity's
            // tree returned Failure in that pass.
            while (tempTime++ < 1000)
            {
                ActionResult actionResult = ActionResult.Success;
                for (int i = 0; i < EntityList.Count; i++)
                {
                    Entity entity = EntityList[i];
                    if (PreMoveDecisionTree.Execute(entity) == ActionResult.Failure)
                    {
                        actionResult = ActionResult.Failure;
                    }
                }

                if (actionResult == ActionResult.Success)
                {
                    break;
                }

                CurrentTime += BattleGlobal.UpdateTime;
            }

            // Restores time 0 so the real battle starts at frame 0 no matter how many pre-move
            // passes ran.
            CurrentTime = 0;
            InPreMove = false;
        }

        public FightResultEnum Update()
        {
            if (OperateRecordMap != null)
            {
                OperateRecord operateRecord = null;
                // The frame is taken before CurrentTime advances, so an operation stored at frame
                // 5 replays in the Update that starts with CurrentTime / UpdateTime equal to 5.
                int frame = CurrentTime / BattleGlobal.UpdateTime;
                if (OperateRecordMap.TryGetValue(frame, out operateRecord))
                {
                    switch (operateRecord.OperateType)
                    {
                        case (int)OperateTypeEnum.LaunchUniqueSkill:
                            LaunchUniqueSkill(operateRecord.EntityId);
                            break;
                        case (int)OperateTypeEnum.SetAutoFight:
                            SetAutoFight(BattleGlobal.IntToBool(operateRecord.AutoFight));
                            break;
                    }
                }
            }

            // Advancing here means the first tick's entities already see CurrentTime equal to
            // UpdateTime.
            CurrentTime += BattleGlobal.UpdateTime;

            //场景元素更新
            List<int> waitRemoveList = new List<int>();
            // Removals are collected and applied after the loop, because removing from a
            // SortedDictionary while enumerating it throws InvalidOperationException.
            foreach (var item in ScenePointMap)
            {
                Entity entity = item.Value;
                entity.Execute();
                SkillDecisionTree.Execute(entity);
                int skillEndTime = entity.GetIntProperty((int) RecordPropertyEnum.AliveTime); //技能结束时间
                // An AliveTime of 0 means no expiry. With AliveTime 500 and UpdateTime 100, the
                // entity still executes in the tick where CurrentTime becomes 500 and is removed
                // at the end of that tick.
                if (skillEndTime == 0 || skillEndTime > CurrentTime)
                {
                    continue;
                }

                waitRemoveList.Add(entity.Id);
            }

            for (int i = 0; i < waitRemoveList.Count; i++)
            {
                int entityId = waitRemoveList[i];
                ScenePointMap.Remove(entityId);
            }

            //实体更新
            for (int i = 0; i < EntityList.Count; i++)
            {
                // Checked before every entity, so a side wiped out mid-tick ends the fight before
                // the next entity acts. Attack is checked first, so if both counts are 0 the
                // result is a loss. With an empty EntityList these checks never run, and only the
                // timeout can end the fight.
                if (AtkHeroNum <= 0)
                {
                    FlushCacheChangeProperty();
                    OnFinish(FightResultEnum.FIGHT_RESULT_LOSE);
                    return FightResultEnum.FIGHT_RESULT_LOSE;
                }

                if (DefHeroNum <= 0)
                {
                    FlushCacheChangeProperty();
                    OnFinish(FightResultEnum.FIGHT_RESULT_WIN);
                    return FightResultEnum.FIGHT_RESULT_WIN;
                }

                Entity entity = EntityList[i];
                int skillEndTime = entity.GetIntProperty((int) RecordPropertyEnum.AliveTime);
                // Once a non-zero AliveTime is reached, Hp is changed with the value 0 before the
                // entity executes, ahead of the Hp check below.
                if (skillEndTime != 0 && skillEndTime <= CurrentTime)
                {
                    entity.ChangeIntProperty((int) RecordPropertyEnum.Hp, 0);
                }

                entity.Execute();
                if (entity.GetIntProperty((int) RecordPropertyEnum.Hp) <= 0)
                {
                    // Entities already dying or reviving keep their state. Every entity with Hp at
                    // or below 0 skips the hero decision tree for this tick.
                    if (entity.CurrentState != StateEnum.DieState && entity.CurrentState != StateEnum.ReviveState)
                    {
                        entity.ChangeState(StateEnum.DieState);
                    }
                    continue;
                }

                HeroDecisionTree.Execute(entity);
            }
            // Flushing once after all entities gives at most one LogProperty record per changed
            // entity per tick.
            FlushCacheChangeProperty();

            // The timeout is reached only if both sides still have heroes, and it counts as a loss
            // for the attacking side.
            if (CurrentTime >= BattleTime * 1000) //超时
            {
                OnFinish(FightResultEnum.FIGHT_RESULT_LOSE);
                return FightResultEnum.FIGHT_RESULT_LOSE;
            }

            return FightResultEnum.FIGHT_RESULT_ING;
        }

        /// <summary>
        /// Cached entries whose id is not in EntityMap are skipped, yet they are still cleared
        /// along with the rest.
        /// </summary>
        private void FlushCacheChangeProperty()
        {
            if (CacheChangePropertyMap.Count > 0)
            {
                foreach (var item in CacheChangePropertyMap)
                {
                    var entityId = item.Key;
                    Entity entity = null;
                    if (!EntityMap.TryGetValue(entityId, out entity))
                    {
                        continue;
                    }
                    Dictionary<int, int> intParams = new Dictionary<int, int>();
                    foreach (var paramItem in item.Value)
                    {
                        intParams[paramItem.Key] = entity.GetIntProperty(paramItem.Key);
                    }
                    ReceiveLogRequest(entity.Id, entity.Id, RecordIdEnum.LogProperty, intParams);
                }
                CacheChangePropertyMap.Clear();
            }
        }

        public void OnFinish(FightResultEnum fightResult)
        {
            Dictionary<int, int> intParams = new Dictionary<int, int>();
            intParams[(int) RecordPropertyEnum.FightResult] = (int) fightResult;
            ReceiveLogRequest(0, 0, RecordIdEnum.LogFightFinish, intParams);
        }

        /// <summary>
        /// Reached from replay in Update or directly from callers. An unknown id returns without
        /// logging or recording anything, and a failed check logs LogLaunchUniqueSkillFailed but
        /// records no operation.
        /// </summary>
        internal void LaunchUniqueSkill(int entityId)
        {
            Entity entity = null;
            if (!EntityMap.TryGetValue(entityId, out entity))
            {
                return;
            }

            ActionResult actionResult = CheckUniqueSkillDecisionTree.Execute(entity);
            if (actionResult != ActionResult.Success)
            {
                entity.Manager.ReceiveLogRequest(entity.Id, entity.Id, RecordIdEnum.LogLaunchUniqueSkillFailed);
                return;
            }
            // The check tree passed, so the manual tree interrupts the current state and launches
            // the unique skill; only this path is added to OperateRecordList.
            ManualLaunchUniqueSkillDecisionTree.Execute(entity);
            
            OperateRecord operateRecord = new OperateRecord();
            operateRecord.Frame = CurrentTime / BattleGlobal.UpdateTime;
            operateRecord.EntityId = entityId;
            operateRecord.OperateType = (int)OperateTypeEnum.LaunchUniqueSkill;
            OperateRecordList.Add(operateRecord);
        }

        /// <summary>
        /// Only FightSide 0 entities get the flag. The operation is recorded every time, even when
        /// nothing changes.
        /// </summary>
        internal void SetAutoFight(bool autoFight)
        {
            for (int i = 0; i < EntityList.Count; i++)
            {
                Entity entity = EntityList[i];
                if (entity.GetIntProperty((int) RecordPropertyEnum.FightSide) == 0)
                {
                    entity.LaunchUniqueSkill = autoFight;
                }
            }
            OperateRecord operateRecord = new OperateRecord();
            operateRecord.Frame = CurrentTime / BattleGlobal.UpdateTime;
            operateRecord.OperateType = (int)OperateTypeEnum.SetAutoFight;
            operateRecord.AutoFight = BattleGlobal.BoolToInt(autoFight);
            OperateRecordList.Add(operateRecord);
        }

        /// <summary>
        /// While InPreMove is set, the Recorder, FightRecordList, the callback and the debug log
        /// all receive nothing. The parameter collections are stored by reference, so callers
        /// should not reuse them after passing them in.
        /// </summary>
        public void ReceiveLogRequest(int senderId, int receiverId, RecordIdEnum behaviorType, Dictionary<int, int> intParas = null,
            List<Entity> entityList = null,
            List<KeyValuePair<int, Dictionary<int, int>>> arrayParas = null)
        {
            if (InPreMove)
            {
                return;
            }

            Recorder.ReceiveRecord(this, senderId, receiverId, behaviorType);
            FightRecord log = new FightRecord();
            log.Frame = CurrentTime / BattleGlobal.UpdateTime;
            log.SenderId = senderId;
            log.ReceiverId = receiverId;
            log.BehaviorType = (int) behaviorType;
            log.IntParaMap = intParas;
            log.EntityList = entityList;
            log.ArrayParaList = arrayParas;
            FightRecordList.Add(log);
            OnReciveRecord?.Invoke(log);
            Logger.Inst.Debug($"第{CurrentTime / BattleGlobal.UpdateTime}帧," +
                              $"行为:{behaviorType.ToString()}," +
                              $"发送者:{senderId}," +
                              $"接受者{receiverId}," +
                              $"参数：{intParas?.Output<int, int>()}");
        }

        /// <summary>
        /// While ActionEndTime is still ahead of CurrentTime, the first selector continues an
        /// ongoing fly, or fires a pending skill or attack once AtkLaunchTime is reached. Otherwise
        /// the second selector tries, in order, a unique skill, a common skill, a normal attack and
        /// a move, ending in the empty node.
        /// </summary>
        private BNode InitHeroDecisionTree()
        {
            BNode emptyNode = new BNode();
            BNode decisionTree = new ConditionNode<Entity>(
                it => it.ActionEndTime > it.Manager.CurrentTime, //技能等待时间结束
                new SelectorNode<Entity>(
                    new ConditionNode<Entity>(it1 => it1.CurrentState == StateEnum.FlyState,
                        new FlyActionNode()),
                    new ConditionNode<Entity>(it1 => it1.CurrentState == StateEnum.SkillState &&
                                                     !(it1.AtkLaunchTime > it1.Manager.CurrentTime),
                        new LaunchSkillActionNode()),
                    new ConditionNode<Entity>(it1 => it1.CurrentState == StateEnum.AttackState &&
                                                     !(it1.AtkLaunchTime > it1.Manager.CurrentTime),
                        new LaunchAttackActionNode()),
                    emptyNode),
                new SelectorNode<Entity>(
                    new SequenceNode<Entity>(
                        //主逻辑行为
                        new SkillSingConditionNode(), //蓄力
                        new AutoLaunchUniqueSkillConditionNode(), new UniqueSkillConditionNode(),
                        new UniqueSkillActionNode()),
                    new SelectorNode<Entity>(
                        new SequenceNode<Entity>(
                            new SkillSingConditionNode(), //蓄力
                            new CommonSkillConditionNode(), new CommonSkillActionNode(), new IndexActionNode()),
                        new SequenceNode<Entity>(
                            new AttackIndexConditionNode(), new AttackConditionNode(), new AttackActionNode(),
                            new IndexActionNode()),
                        new SequenceNode<Entity>(new MoveConditionNode()),
                        emptyNode)
                ), null);
            return decisionTree;
        }

        /// <summary>
        /// Skill scene entities only continue a fly state while their action time is running.
        /// </summary>
        private BNode InitSkillDecisionTree()
        {
            BNode decisionTree = new ConditionNode<Entity>(
                it => it.ActionEndTime > it.Manager.CurrentTime, //技能等待时间结束
                new SelectorNode<Entity>(
                    new ConditionNode<Entity>(it1 => it1.CurrentState == StateEnum.FlyState,
                        new FlyActionNode())
                ), null);
            return decisionTree;
        }

        /// <summary>
        /// An entity whose action time is still running gets no node. Otherwise it tries an attack
        /// condition or a move condition, and PreMove repeats until no entity's tree returns
        /// Failure.
        /// </summary>
        private BNode InitPreMoveDecisionTree()
        {
            SelectorNode<Entity> selectorNode = new SelectorNode<Entity>();
            BNode decisionTree =
                new ConditionNode<Entity>(
                    it => it.ActionEndTime > it.Manager.CurrentTime, //技能等待时间结束
                    null,
                    new SelectorNode<Entity>(
                        new AttackConditionNode(),
                        new SequenceNode<Entity>(
                            new MoveConditionNode(),
                            selectorNode)
                    )
                );
            return decisionTree;
        }

        /// <summary>
        /// A unique skill may start only from a state that BattleGlobal.CanInterruptState accepts,
        /// and only if the charge and unique-skill conditions both pass.
        /// </summary>
        private BNode InitCheckUniqueSkillDecisionTree()
        {
            BNode decisionTree =
                new ConditionNode<Entity>(
                    it => BattleGlobal.CanInterruptState(it.CurrentState),
                    new SequenceNode<Entity>(
                        new SkillSingConditionNode(), //蓄力
                        new UniqueSkillConditionNode()),
                    null);
            return decisionTree;
        }

        /// <summary>
        /// Runs only after CheckUniqueSkillDecisionTree succeeds: it first interrupts the current
        /// state, then launches the unique skill.
        /// </summary>
        private BNode InitManualLaunchUniqueSkillDecisionTree()
        {
            BNode decisionTree =
                new SequenceNode<Entity>(
                    new InterruptStateActionNode(),
                    new UniqueSkillActionNode());
            return decisionTree;
        }
    }
}
