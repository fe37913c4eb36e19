/*
 * Works out which entities a skill or attack affects. A numeric strategy id picks one search
 * function from a static table. Most searches scan the manager's entity list, drop units with Hp
 * at or below zero and units that fail the camp test, and keep those inside a shape: a circle, a
 * line, a fan or the whole field. Survivors can then be narrowed by a "special" rule (Hp, distance
 * or Morale) and by a random draw of selectNum entries. Results come back as a FindRst holding a
 * main entity, which anchors the effect, plus the target list. Strategies anchored on a target
 * call FindNormalAtkTarget first and return an empty FindRst with a null main entity when there is
 * no enemy in reach; the two scene strategies instead clone the caster into a skill entity and
 * push it into the manager.
 */
using System;
using System.Collections.Generic;
using BattleCore.Constg;

namespace BattleCore.FightLogic
{
    public class Finder
    {
        /// <summary>
        /// Maps strategy id (the putRange passed to SelectFindStrategy) to a search function; ids 1
        /// to 9 are registered. Every function shares one nine-argument signature so callers can
        /// invoke any of them the same way, even though most ignore some of the arguments (FindSelf
        /// ignores all but the caster).
        /// </summary>
        private static readonly Dictionary<int, Func<Entity, int, int, int, int, int, int, bool, int, FindRst>> FilterMap =
            new Dictionary<int, Func<Entity, int, int, int, int, int, int, bool, int, FindRst>>
            {
                { 1, FindSelf},
                { 2, FindAtkTarget},
                { 3, FindAoeBySelf},
                { 4, FindAoeByAtkTarget},
                { 8, FindSceneBySelfPos},
                { 7, FindSceneByTargetPos},
                { 5, FindLineAoe},
                { 6, FindFullScreenAoe},
                { 9, FindFanShapedAoe},
            };

        /// <summary>
        /// Result of a search: MainEntity is the entity the effect is anchored on (caster, attack
        /// target or spawned scene entity) and TargetEntityList holds the entities actually
        /// affected.
        /// </summary>
        public class FindRst
        {
            /// <summary>
            /// Both arguments are optional, so new FindRst() means "nothing found": MainEntity is
            /// null and the list is empty.
            /// </summary>
            public FindRst(Entity entity = null, List<Entity> entityList = null)
            {
                MainEntity = entity;
                // A null list is replaced by a fresh empty one, so TargetEntityList is not null
                // right after construction and callers can read Count directly.
                if (entityList == null)
                {
                    entityList = new List<Entity>();
                }
                TargetEntityList = entityList;
            }

            public Entity MainEntity { get; set; }
            public List<Entity> TargetEntityList { get; set; }
        }

        /// <summary>
        /// Returns null for an unregistered id after logging a warning, so callers must null-check
        /// before invoking the result.
        /// </summary>
        public static Func<Entity, int, int, int, int, int, int, bool, int, FindRst> SelectFindStrategy(int putRange)
        {
            if (!FilterMap.TryGetValue(putRange, out var func))
            {
                Common.SingleInstance<Log.Logger>.Inst.WarnFormat("该目标查找策略未注册:{0}", putRange);
                return null;
            }

            return func;
        }

        /// <summary>
        /// Walks every buff on the entity that registers OnSelectTarget checks; the first handle
        /// returning false forces camp 5 (same side, excluding self, in CampFilter), otherwise the
        /// requested camp comes back unchanged. Example: asking for camp 2 while a buff check fails
        /// yields 5, so an attack turns onto allies.
        /// </summary>
        public static int CheckCamp(Entity entity, int camp)
        {
            foreach (var pair in entity.BuffMap)
            {
                var buffs = pair.Value;
                for (var i = 0; i < buffs.Count; i++)
                {
                    var buff = buffs[i];
                    if (!buff.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnSelectTarget, out var handles))
                    {
                        continue;
                    }

                    for (var j = 0; j < handles.Count; j++)
                    {
                        var handle = handles[j];
                        if (!handle.Invoke(buff))
                        {
                            return 5;
                        }
                    }
                }
            }

            return camp;
        }

        /// <summary>
        /// Camp 1 keeps the same FightSide including the entity itself, 5 keeps the same side but
        /// not itself, 2 keeps the other side, and 4 keeps the entity itself or a target whose
        /// FightSide equals the entity's Id. Any other value, 0 and 3 included, lets every target
        /// through.
        /// </summary>
        public static bool CampFilter(Entity entity, Entity targetEntity, int camp)
        {
            switch (camp)
            {
                case 1:
                    return targetEntity.GetIntProperty((int)RecordPropertyEnum.FightSide) ==
                           entity.GetIntProperty((int)RecordPropertyEnum.FightSide);
                case 5:
                    return targetEntity.GetIntProperty((int)RecordPropertyEnum.FightSide) ==
                           entity.GetIntProperty((int)RecordPropertyEnum.FightSide) && entity.Id != targetEntity.Id;
                case 2:
                    return targetEntity.GetIntProperty((int)RecordPropertyEnum.FightSide) !=
                           entity.GetIntProperty((int)RecordPropertyEnum.FightSide);
                case 4:
                    return entity.Id == targetEntity.Id ||
                           targetEntity.GetIntProperty((int)RecordPropertyEnum.FightSide) == entity.Id;
            }

            return true;
        }

        /// <summary>
        /// Default enemy target: requests camp 2 through CheckCamp with a draw of one, so the list
        /// holds zero or one entity. Several strategies anchor on element 0 of this list.
        /// </summary>
        public static List<Entity> FindNormalAtkTarget(Entity entity)
        {
            var camp = CheckCamp(entity, 2);
            var rst = FindAtkTarget(entity, camp, 0, 0, 0, 0, 0, false, 1);
            return rst.TargetEntityList;
        }

        /// <summary>
        /// Skips all filtering: the caster is both the main entity and the only target, whatever
        /// its Hp or camp.
        /// </summary>
        private static FindRst FindSelf(Entity entity, int camp, int unitType, int special,
            int aoeRadius, int leftLength, int rightLength, bool repeat, int selectNum)
        {
            var findRst = new FindRst(entity, new List<Entity> {entity});
            return findRst;
        }

        /// <summary>
        /// Picks at most one living target, measuring reach along X only, with the target's
        /// TouchVolume widening the reach. unitType, special, aoeRadius, the lengths, repeat and
        /// selectNum are not used.
        /// </summary>
        private static FindRst FindAtkTarget(Entity entity, int camp, int unitType, int special,
            int aoeRadius, int leftLength, int rightLength, bool repeat, int selectNum)
        {
            Entity targetEntity = null;
            var minDis = int.MaxValue;
            var minYDis = int.MinValue;
            var gongjijuli = entity.GetIntProperty((int)RecordPropertyEnum.ARR_GONGJIJULI);
            for (var i = 0; i < entity.Manager.EntityList.Count; i++)
            {
                var target = entity.Manager.EntityList[i];
                if (target.GetIntProperty((int)RecordPropertyEnum.Hp) <= 0)
                {
                    continue;
                }
                if (!CampFilter(entity, target, camp))
                {
                    continue;
                }

                var distance = FightHelper.CalXDistance(entity, target);
                var bodyWidth = target.GetIntProperty((int)RecordPropertyEnum.TouchVolume);
                // A target counts as in range while its centre is within attack range plus its
                // body width. Example: range 300 and width 30 accept an X distance up to 330.
                if (distance > gongjijuli + bodyWidth)
                {
                    continue;
                }

                // 攻击距离判断基于风暴射手身体，当风暴射手身体脱离该距离时不可作为目标
                if (!CheckDistance(target, gongjijuli))
                {
                    continue;
                }

                // Ranking uses edge distance (distance minus body width), so a large unit can beat
                // a closer small one. Example: A at 320 with width 30 scores 290, B at 250 with
                // width 10 scores 240, so B replaces A.
                if (distance - bodyWidth > minDis)
                {
                    continue;
                }
                
                var yDistance = FightHelper.CalYDistance(entity, target);             
                // On equal edge distance, a later candidate replaces the stored one only when its
                // Y distance is not larger. minYDis is only compared after a first pick has set
                // it.
                if (distance - bodyWidth == minDis && yDistance > minYDis)
                {
                    continue;
                }

                minDis = distance - bodyWidth;
                minYDis = yDistance;
                targetEntity = target;
            }

            var targetEntityList = new List<Entity>();
            if (targetEntity != null)
            {
                targetEntityList.Add(targetEntity);
            }

            var findRst = new FindRst(targetEntity, targetEntityList);
            return findRst;
        }

        /// <summary>
        /// Circle centred on the caster. Squared distance is compared with (aoeRadius + bodyWidth)
        /// squared to avoid a square root. Example: radius 200, width 20, offsets 150 and 150 give
        /// 45000 &lt;= 48400, so the target is kept.
        /// </summary>
        private static FindRst FindAoeBySelf(Entity entity, int camp, int unitType, int special,
            int aoeRadius, int leftLength, int rightLength, bool repeat, int selectNum)
        {
            var camp1 = CheckCamp(entity, camp);
            var targetEntityList = new List<Entity>();
            for (var i = 0; i < entity.Manager.EntityList.Count; i++)
            {
                var target = entity.Manager.EntityList[i];
                if (target.GetIntProperty((int)RecordPropertyEnum.Hp) <= 0)
                {
                    continue;
                }
                if (!CampFilter(entity, target, camp))
                {
                    continue;
                }

                // unitType 1 keeps only heroes and 2 only summoned units; any other value keeps
                // every entity type.
                if (unitType == 1 && target.EntityType != EntityTypeEnum.Hero)
                {
                    continue;
                }

                if (unitType == 2 && target.EntityType != EntityTypeEnum.Summoned)
                {
                    continue;
                }

                var distance = FightHelper.CalDistanceSquare(entity, target);
                var bodyWidth = target.GetIntProperty((int)RecordPropertyEnum.TouchVolume);
                if (distance > (aoeRadius + bodyWidth) * (aoeRadius + bodyWidth))
                {
                    continue;
                }

                targetEntityList.Add(target);
            }

            // An empty result returns before filtering, because FilterBySelectNum reads the
            // manager from the first element of a non-empty list.
            if (targetEntityList.Count == 0)
            {
                return new FindRst(entity, targetEntityList);
            }

            // 查找策略
            targetEntityList = FilterBySpecial(entity, targetEntityList, special);
            // 筛选
            targetEntityList = FilterBySelectNum(targetEntityList, selectNum, repeat);
            return new FindRst(entity, targetEntityList);
        }

        /// <summary>
        /// Same circle test as FindAoeBySelf but centred on the default attack target, which also
        /// becomes the main entity. With no attack target the result is an empty FindRst with a
        /// null main entity.
        /// </summary>
        private static FindRst FindAoeByAtkTarget(Entity entity, int camp, int unitType, int special,
            int aoeRadius, int leftLength, int rightLength, bool repeat, int selectNum)
        {
            var atkTargetFind = FindNormalAtkTarget(entity);
            if (atkTargetFind.Count == 0)
            {
                return new FindRst();
            }

            var camp1 = CheckCamp(entity, camp);
            var atkTarget = atkTargetFind[0];
            var targetEntityList = new List<Entity>();
            for (var i = 0; i < entity.Manager.EntityList.Count; i++)
            {
                var target = entity.Manager.EntityList[i];
                if (target.GetIntProperty((int)RecordPropertyEnum.Hp) <= 0)
                {
                    continue;
                }
                if (!CampFilter(entity, target, camp))
                {
                    continue;
                }

                if (unitType == 1 && target.EntityType != EntityTypeEnum.Hero)
                {
                    continue;
                }

                if (unitType == 2 && target.EntityType != EntityTypeEnum.Summoned)
                {
                    continue;
                }

                var distance = FightHelper.CalDistanceSquare(atkTarget, target);
                var bodyWidth = target.GetIntProperty((int)RecordPropertyEnum.TouchVolume);
                if (distance > (aoeRadius + bodyWidth) * (aoeRadius + bodyWidth))
                {
                    continue;
                }

                targetEntityList.Add(target);
            }

            if (targetEntityList.Count == 0)
            {
                return new FindRst(entity, targetEntityList);
            }

            // 查找策略
            targetEntityList = FilterBySpecial(entity, targetEntityList, special);
            // 筛选
            targetEntityList = FilterBySelectNum(targetEntityList, selectNum, repeat);
            return new FindRst(atkTarget, targetEntityList);
        }

        /// <summary>
        /// Does no search. It clones the caster, turns the copy into a Skill entity with
        /// PhysicsFlag 2, stamps the launching skill's id when there is one, and registers it with
        /// the manager. The position fields are not overwritten, so the copy keeps whatever Clone
        /// carried from the caster.
        /// </summary>
        private static FindRst FindSceneBySelfPos(Entity entity, int camp, int unitType, int special,
            int aoeRadius, int leftLength, int rightLength, bool repeat, int selectNum)
        {
            var sceneEntity = entity.Clone();
            sceneEntity.EntityType = EntityTypeEnum.Skill;
            sceneEntity.IntPropertyMap[(int)RecordPropertyEnum.PhysicsFlag] = 2;
            if (entity.LaunchingSkill != null)
            {
                sceneEntity.IntPropertyMap[(int)RecordPropertyEnum.SkillId] = entity.LaunchingSkill.SkillProto.Id;
            }
            entity.Manager.PushEntity(sceneEntity);
            return new FindRst(sceneEntity, new List<Entity> {sceneEntity});
        }

        /// <summary>
        /// Like FindSceneBySelfPos, but the clone is moved to the default attack target's PosX and
        /// PosY. It returns an empty FindRst when no target exists, and nothing is pushed in that
        /// case.
        /// </summary>
        private static FindRst FindSceneByTargetPos(Entity entity, int camp, int unitType, int special,
            int aoeRadius, int leftLength, int rightLength, bool repeat, int selectNum)
        {
            var atkTargetFind = FindNormalAtkTarget(entity);
            if (atkTargetFind.Count == 0)
            {
                return new FindRst();
            }

            var atkTarget = atkTargetFind[0];
            var sceneEntity = entity.Clone();
            sceneEntity.EntityType = EntityTypeEnum.Skill;
            sceneEntity.IntPropertyMap[(int)RecordPropertyEnum.PhysicsFlag] = 2;
            sceneEntity.IntPropertyMap[(int)RecordPropertyEnum.PosX] =
                atkTarget.GetIntProperty((int)RecordPropertyEnum.PosX);
            sceneEntity.IntPropertyMap[(int)RecordPropertyEnum.PosY] =
                atkTarget.GetIntProperty((int)RecordPropertyEnum.PosY);
            if (entity.LaunchingSkill != null)
            {
                sceneEntity.IntPropertyMap[(int)RecordPropertyEnum.SkillId] = entity.LaunchingSkill.SkillProto.Id;
            }
            entity.Manager.PushEntity(sceneEntity);
            return new FindRst(sceneEntity, new List<Entity> {sceneEntity});
        }

        /// <summary>
        /// Strip anchored at the caster's position. The attack target only fixes the direction:
        /// isPosX is true when the caster's X is greater than the target's. CheckInLine decides
        /// membership from aoeRadius, leftLength and rightLength. The main entity is the attack
        /// target.
        /// </summary>
        private static FindRst FindLineAoe(Entity entity, int camp, int unitType, int special,
            int aoeRadius, int leftLength, int rightLength, bool repeat, int selectNum)
        {
            var atkTargetFind = FindNormalAtkTarget(entity);
            if (atkTargetFind.Count == 0)
            {
                return new FindRst();
            }
            var camp1 = CheckCamp(entity, camp);
            var atkTarget = atkTargetFind[0];
            var targetEntityList = new List<Entity>();
            var centerX = entity.GetIntProperty((int)RecordPropertyEnum.PosX);
            var centerY = entity.GetIntProperty((int)RecordPropertyEnum.PosY);
            var targetX = atkTarget.GetIntProperty((int)RecordPropertyEnum.PosX);
            var targetY = atkTarget.GetIntProperty((int)RecordPropertyEnum.PosY);
            var isPosX = centerX > targetX;
            for (var i = 0; i < entity.Manager.EntityList.Count; i++)
            {
                var target = entity.Manager.EntityList[i];
                if (target.GetIntProperty((int)RecordPropertyEnum.Hp) <= 0)
                {
                    continue;
                }
                if (!CampFilter(entity, target, camp))
                {
                    continue;
                }

                if (unitType == 1 && target.EntityType != EntityTypeEnum.Hero)
                {
                    continue;
                }

                if (unitType == 2 && target.EntityType != EntityTypeEnum.Summoned)
                {
                    continue;
                }

                var tempTargetX = target.GetIntProperty((int)RecordPropertyEnum.PosX);
                var tempTargetY = target.GetIntProperty((int)RecordPropertyEnum.PosY);
                if (!FightHelper.CheckInLine(centerX, centerY, aoeRadius, leftLength, rightLength, isPosX, tempTargetX, tempTargetY))
                {
                    continue;
                }

                targetEntityList.Add(target);
            }

            if (targetEntityList.Count == 0)
            {
                return new FindRst(entity, targetEntityList);
            }

            // 查找策略
            targetEntityList = FilterBySpecial(entity, targetEntityList, special);
            // 筛选
            targetEntityList = FilterBySelectNum(targetEntityList, selectNum, repeat);
            return new FindRst(atkTarget, targetEntityList);
        }

        /// <summary>
        /// Public because it is also reachable outside the strategy table. It keeps every living
        /// entity that passes the camp and unit-type tests, with no shape check, then applies the
        /// special and count filters.
        /// </summary>
        public static FindRst FindFullScreenAoe(Entity entity, int camp, int unitType, int special,
            int aoeRadius, int leftLength, int rightLength, bool repeat, int selectNum)
        {
            var camp1 = CheckCamp(entity, camp);
            var targetEntityList = new List<Entity>();
            for (var i = 0; i < entity.Manager.EntityList.Count; i++)
            {
                var target = entity.Manager.EntityList[i];
                if (target.GetIntProperty((int)RecordPropertyEnum.Hp) <= 0)
                {
                    continue;
                }
                if (!CampFilter(entity, target, camp))
                {
                    continue;
                }

                if (unitType == 1 && target.EntityType != EntityTypeEnum.Hero)
                {
                    continue;
                }

                if (unitType == 2 && target.EntityType != EntityTypeEnum.Summoned)
                {
                    continue;
                }

                targetEntityList.Add(target);
            }

            if (targetEntityList.Count == 0)
            {
                return new FindRst(entity, targetEntityList);
            }

            // 查找策略
            targetEntityList = FilterBySpecial(entity, targetEntityList, special);
            // 筛选
            targetEntityList = FilterBySelectNum(targetEntityList, selectNum, repeat);
            return new FindRst(entity, targetEntityList);
        }

        /// <summary>
        /// Fan anchored at the caster. CheckInFanShaped receives the caster's X and Y, the attack
        /// target's X, aoeRadius and rightLength; leftLength is not passed. The main entity is the
        /// attack target.
        /// </summary>
        private static FindRst FindFanShapedAoe(Entity entity, int camp, int unitType, int special,
            int aoeRadius, int leftLength, int rightLength, bool repeat, int selectNum)
        {
            var atkTargetFind = FindNormalAtkTarget(entity);
            if (atkTargetFind.Count == 0)
            {
                return new FindRst();
            }

            var camp1 = CheckCamp(entity, camp);
            var atkTarget = atkTargetFind[0];
            var targetEntityList = new List<Entity>();
            var centerX = entity.GetIntProperty((int)RecordPropertyEnum.PosX);
            var centerY = entity.GetIntProperty((int)RecordPropertyEnum.PosY);
            var targetX = atkTarget.GetIntProperty((int)RecordPropertyEnum.PosX);
            var targetY = atkTarget.GetIntProperty((int)RecordPropertyEnum.PosY);
            for (var i = 0; i < entity.Manager.EntityList.Count; i++)
            {
                var target = entity.Manager.EntityList[i];
                if (target.GetIntProperty((int)RecordPropertyEnum.Hp) <= 0)
                {
                    continue;
                }
                if (!CampFilter(entity, target, camp))
                {
                    continue;
                }

                if (unitType == 1 && target.EntityType != EntityTypeEnum.Hero)
                {
                    continue;
                }

                if (unitType == 2 && target.EntityType != EntityTypeEnum.Summoned)
                {
                    continue;
                }

                var tempTargetX = target.GetIntProperty((int)RecordPropertyEnum.PosX);
                var tempTargetY = target.GetIntProperty((int)RecordPropertyEnum.PosY);
                if (!FightHelper.CheckInFanShaped(centerX, centerY, targetX, aoeRadius, rightLength, tempTargetX, tempTargetY))
                {
                    continue;
                }

                targetEntityList.Add(target);
            }

            if (targetEntityList.Count == 0)
            {
                return new FindRst(entity, targetEntityList);
            }

            // 查找策略
            targetEntityList = FilterBySpecial(entity, targetEntityList, special);
            // 筛选
            targetEntityList = FilterBySelectNum(targetEntityList, selectNum, repeat);
            return new FindRst(atkTarget, targetEntityList);
        }

        /// <summary>
        /// Nearest-by-X search like FindAtkTarget, but with a caller-supplied range and camp and
        /// without the CheckDistance buff test. It returns the entity itself, or null when nothing
        /// is in range. minYDis starts at int.MaxValue, so on a tie a later entity wins when its Y
        /// distance is not larger.
        /// </summary>
        public static Entity FindByRange(Entity entity, int camp, int range)
        {
            var camp1 = CheckCamp(entity, camp);
            Entity targetEntity = null;
            var minDis = int.MaxValue;
            var minYDis = int.MaxValue;
            for (var i = 0; i < entity.Manager.EntityList.Count; i++)
            {
                var target = entity.Manager.EntityList[i];
                if (target.GetIntProperty((int)RecordPropertyEnum.Hp) <= 0)
                {
                    continue;
                }
                if (!CampFilter(entity, target, camp))
                {
                    continue;
                }

                var distance = FightHelper.CalXDistance(entity, target);
                var bodyWidth = target.GetIntProperty((int)RecordPropertyEnum.TouchVolume);
                if (distance > range + bodyWidth)
                {
                    continue;
                }

                if (distance - bodyWidth > minDis)
                {
                    continue;
                }

                var yDistance = FightHelper.CalYDistance(entity, target);
                if (distance - bodyWidth == minDis && yDistance > minYDis)
                {
                    continue;
                }

                minDis = distance - bodyWidth;
                minYDis = yDistance;
                targetEntity = target;
            }

            return targetEntity;
        }

        /// <summary>
        /// special 0 keeps the list as is. Any other value reduces it to one entity: 1 lowest Hp, 2
        /// highest Hp, 3 nearest edge distance, 4 farthest edge distance, 5 lowest Morale, 6
        /// highest Morale. Strict comparisons mean the earliest entity wins ties. An unlisted
        /// nonzero value returns just the first element.
        /// </summary>
        private static List<Entity> FilterBySpecial(Entity entity, List<Entity> targetEntityList, int special)
        {
            switch (special)
            {
                case 0:
                    return targetEntityList;
                default:
                {
                    if (targetEntityList.Count == 0)
                    {
                        return targetEntityList;
                    }

                    var findTarget = targetEntityList[0];
                    for (var i = 1; i < targetEntityList.Count; i++)
                    {
                        switch (special)
                        {
                            case 1:
                                if (findTarget.GetIntProperty((int)RecordPropertyEnum.Hp) >
                                    targetEntityList[i].GetIntProperty((int)RecordPropertyEnum.Hp))
                                {
                                    findTarget = targetEntityList[i];
                                }

                                break;
                            case 2:
                                if (findTarget.GetIntProperty((int)RecordPropertyEnum.Hp) <
                                    targetEntityList[i].GetIntProperty((int)RecordPropertyEnum.Hp))
                                {
                                    findTarget = targetEntityList[i];
                                }

                                break;
                            case 4:
                                // TouchVolume is multiplied by 100 before subtraction so it
                                // matches the scale of CalSqrt100's result. This case replaces the
                                // pick when the candidate's edge distance is larger, so it ends on
                                // the farthest target.
                                var findTargetDis = FightHelper.CalSqrt100(FightHelper.CalDistanceSquare(entity, findTarget));
                                var findUnitRaidus = findTarget.GetIntProperty((int)RecordPropertyEnum.TouchVolume);
                                var targetDis = FightHelper.CalSqrt100(FightHelper.CalDistanceSquare(entity,
                                    targetEntityList[i]));
                                var targetUnitRaidus = targetEntityList[i].GetIntProperty((int)RecordPropertyEnum.TouchVolume);
                                if (findTargetDis - findUnitRaidus * 100 <
                                    targetDis - targetUnitRaidus * 100)
                                {
                                    findTarget = targetEntityList[i];
                                }

                                break;
                            case 3:
                                var findTargetDis1 = FightHelper.CalSqrt100(FightHelper.CalDistanceSquare(entity, findTarget));
                                var findUnitRaidus1 = findTarget.GetIntProperty((int)RecordPropertyEnum.TouchVolume);
                                var targetDis1 = FightHelper.CalSqrt100(FightHelper.CalDistanceSquare(entity,
                                    targetEntityList[i]));
                                var targetUnitRaidus1 = targetEntityList[i].GetIntProperty((int)RecordPropertyEnum.TouchVolume);
                                // Mirror of case 4: the pick is replaced when the candidate is
                                // closer by edge distance, ending on the nearest target.
                                if (findTargetDis1 - findUnitRaidus1 * 100 >
                                    targetDis1 - targetUnitRaidus1 * 100)
                                {
                                    findTarget = targetEntityList[i];
                                }

                                break;
                            case 5:
                                if (findTarget.GetIntProperty((int)RecordPropertyEnum.Morale) >
                                    targetEntityList[i].GetIntProperty((int)RecordPropertyEnum.Morale))
                                {
                                    findTarget = targetEntityList[i];
                                }

                                break;
                            case 6:
                                if (findTarget.GetIntProperty((int)RecordPropertyEnum.Morale) <
                                    targetEntityList[i].GetIntProperty((int)RecordPropertyEnum.Morale))
                                {
                                    findTarget = targetEntityList[i];
                                }

                                break;
                        }
                    }

                    return new List<Entity> {findTarget};
                }
            }
        }

        /// <summary>
        /// selectNum 0 keeps all entries. Otherwise it draws up to selectNum entries at random
        /// indexes from the manager's GetRandInt. Precondition: the list is non-empty, because
        /// element 0 supplies the manager; every caller checks this first. A negative selectNum
        /// skips the loop and yields an empty list.
        /// </summary>
        private static List<Entity> FilterBySelectNum(List<Entity> targetEntityList, int selectNum, bool repeat)
        {
            switch (selectNum)
            {
                case 0:
                    return targetEntityList;
                default:
                {
                    var manager = targetEntityList[0].Manager;
                    var newList = new List<Entity>();
                    for (var j = 0; j < selectNum; j++)
                    {
                        if (targetEntityList.Count == 0)
                        {
                            break;
                        }

                        var index = manager.GetRandInt(targetEntityList.Count);
                        newList.Add(targetEntityList[index]);
                        // Without repeat, each drawn entity is removed from the caller's list, so
                        // there are no duplicates and the loop stops once the list runs out.
                        // Example: 3 targets with selectNum 5 give 3 picks. With repeat, the same
                        // entity can be drawn several times.
                        if (!repeat)
                        {
                            targetEntityList.RemoveAt(index);
                        }
                    }

                    return newList;
                }
            }
        }

        // 攻击距离判断基于风暴射手身体，当风暴射手身体脱离该距离时不可作为目标
        public static bool CheckDistance(Entity et, int gongjijuli) {
            // Returns false as soon as any OnCheckDistance handle on the target's buffs returns
            // true for the given attack range. A target with no such handles is always reachable.
            foreach (var pair in et.BuffMap) {
                var buffs = pair.Value;
                for (var i = 0; i < buffs.Count; i++) {
                    var buff = buffs[i];
                    if (!buff.CheckDistanceHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnCheckDistance, out var handles)) {
                        continue;
                    }

                    for (var j = 0; j < handles.Count; j++) {
                        var handle = handles[j];
                        if (handle.Invoke(buff, gongjijuli)) {
                            return false;
                        }
                    }
                }
            }

            return true;
        }
    }
}
