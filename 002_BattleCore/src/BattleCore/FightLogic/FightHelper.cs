/*
 * Static combat math for a grid battle: entity distances, attack damage with dodge, crit and buff
 * rolls, hit tests for line, fan and behind-target areas, and moving toward or away from a target
 * while staying inside the map. Damage runs from CalAttackHurt through a dodge roll, then
 * CalNormalHurt multiplied by CalBuffAddition, then CalHurtCrit, then a floor of 1. Chances, rates
 * and multipliers are integers scaled by 100 or 10000, with division done last. The class holds no
 * state; it reads entity properties and buffs, the basic proto from ProtoInst.Cache for tuning
 * values and map size, and the attacker's Manager for random numbers.
 */
using System;
using System.Collections.Generic;
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.Proto;

namespace BattleCore.FightLogic
{
    public class FightHelper
    {
        /// <summary>
        /// Outcome of one attack; when IsDodge is true, IsCrit is false and Hurt is 0.
        /// </summary>
        public class CalAttackHurtResult
        {
            public CalAttackHurtResult(bool isDodge, bool isCrit, int hurt)
            {
                Hurt = hurt;
                IsDodge = isDodge;
                IsCrit = isCrit;
            }

            public bool IsDodge { get; set; }
            public bool IsCrit { get; set; }
            public int Hurt { get; set; }
        }

        /// <summary>
        /// Damage after the crit roll, with a flag telling whether the crit fired.
        /// </summary>
        public class CalHurtCritResult
        {
            public CalHurtCritResult(bool isCrit, int hurt)
            {
                Hurt = hurt;
                IsCrit = isCrit;
            }

            public bool IsCrit { get; set; }
            public int Hurt { get; set; }
        }

        public static double CalDistance(Entity entityA, Entity entityB)
        {
            return Math.Sqrt(CalDistanceSquare(entityA, entityB));
        }

        public static int CalDistanceSquare(Entity entityA, Entity entityB)
        {
            int ax = entityA.GetIntProperty((int)RecordPropertyEnum.PosX);
            int ay = entityA.GetIntProperty((int)RecordPropertyEnum.PosY);
            int bx = entityB.GetIntProperty((int)RecordPropertyEnum.PosX);
            int by = entityB.GetIntProperty((int)RecordPropertyEnum.PosY);
            return (ax - bx)*(ax - bx) + (ay - by)*(ay - by);
        }

        /// <summary>
        /// Octile-style estimate, not Euclidean: diagonal steps cost 1.4 and straight steps cost 1,
        /// so dx=3, dy=5 gives 1.4*3 + 2 = 6.2.
        /// </summary>
        public static double CalDistance(int ax, int ay, int bx, int by)
        {
            var dx = Math.Abs(ax - bx);
            var dy = Math.Abs(ay - by);
            return 1.4*Math.Min(dx, dy) + Math.Abs(dx - dy);
        }

        public static int CalXDistance(Entity entityA, Entity entityB)
        {
            int ax = entityA.GetIntProperty((int)RecordPropertyEnum.PosX);
            int bx = entityB.GetIntProperty((int)RecordPropertyEnum.PosX);
            return Math.Abs(ax - bx);
        }

        public static int CalYDistance(Entity entityA, Entity entityB)
        {
            int ay = entityA.GetIntProperty((int)RecordPropertyEnum.PosY);
            int by = entityB.GetIntProperty((int)RecordPropertyEnum.PosY);
            return Math.Abs(ay - by);
        }

        public static double CalSqrt(double a, double b)
        {
            return Math.Sqrt(a*a + b*b);
        }

        /// <summary>
        /// Returns 100 times the square root, rounded, so callers keep two decimals in an int; for
        /// example, 2 gives round(141.42) = 141.
        /// </summary>
        public static int CalSqrt100(int val)
        {
            return (int)Math.Round(100*Math.Sqrt(val));
        }

        public static int CalSqrt100(int a, int b)
        {
            return CalSqrt100(a*a+b*b);
        }

        /// <summary>
        /// A roll below ARR_DODGE*10000/DodgePara dodges. With dodge 300 and DodgePara 1000, the
        /// threshold is 3000, so rolls 0 to 2999 miss.
        /// </summary>
        public static CalAttackHurtResult CalAttackHurt(Entity atkEntity, Entity defEntity)
        {
            if (atkEntity.Manager.GetRandInt(10000) <
                defEntity.GetIntProperty((int)RecordPropertyEnum.ARR_DODGE)*10000/ProtoInst.Cache.GetBasicProto().DodgePara)
            {
                return new CalAttackHurtResult(true, false, 0);
            }
            // CalBuffAddition is a multiplier in units of 1/10000, so dividing by 10000 applies
            // it, and a result of 10800 adds 8%.
            int hurt = (int)(CalNormalHurt(atkEntity, defEntity)*CalBuffAddition(atkEntity, defEntity)/10000);

            var result = CalHurtCrit(atkEntity, hurt);
            var itemHurt = result.Hurt;
            // The floor applies after the crit, so every hit that is not dodged deals at least 1.
            if (itemHurt < 1)
                itemHurt = 1;

            return new CalAttackHurtResult(false,result.IsCrit,itemHurt);
        }

        public static int CalNormalHurt(Entity atkEntity, Entity defEntity)
        {
            var paraProto = ProtoInst.Cache.GetBasicProto();
            var isMagic = 0;
            // TryGetValue leaves isMagic at 0 when AtkType is absent, which selects the physical
            // stats and parameters.
            atkEntity.IntPropertyMap.TryGetValue((int)RecordPropertyEnum.AtkType, out isMagic);
            var atk = atkEntity.GetIntProperty((int)RecordPropertyEnum.ARR_WUGONG);
            var def = defEntity.GetIntProperty((int)RecordPropertyEnum.ARR_WUFANG);
            var hurtPara = paraProto.AttackPara;
            var defPara = paraProto.DefencePara;
            var noBrokenPara = paraProto.NoBrokenAttackPara;
            var maxReducePara = paraProto.MaxAttackReduce;
            var lvPara = paraProto.LvDefencePara;
            if (isMagic == (int)AtkTypeEnum.FashuXing)
            {
                atk = atkEntity.GetIntProperty((int)RecordPropertyEnum.ARR_FAGONG);
                def = defEntity.GetIntProperty((int)RecordPropertyEnum.ARR_FAFANG);
                hurtPara = paraProto.MagicPara;
                defPara = paraProto.MagicDefencePara;
                noBrokenPara = paraProto.NoBrokenMagicPara;
                maxReducePara = paraProto.MaxMagicReduce;
                lvPara = paraProto.LvMagicPara;
            }

            // Percent factor applied when attack breaks defence; when atk is below def,
            // NoBrokenAttackPara or NoBrokenMagicPara replaces the 100.
            int crashPara = 100;
            if (atk < def)
            {
                crashPara = noBrokenPara;
            }
            // Percent spread around 100. With AttackFloat 500, the value is (9500 + roll)/100,
            // where the roll is drawn up to 1000.
            int floatHurt = (10000 - paraProto.AttackFloat + atkEntity.Manager.GetRandInt(paraProto.AttackFloat*2))/100;

            int additionLv = 0;
            // A missing Lv counts as level 0, so only defPara/100 is added to def in the
            // denominator.
            defEntity.IntPropertyMap.TryGetValue((int)RecordPropertyEnum.Lv, out additionLv);

            // Percent of damage kept after defence. Example: maxReduce 6000, def 500, lv 10,
            // lvPara 1000, defPara 50000 gives denominator 1100, reduction 3000000/1100/100 = 27,
            // and subPara 73.
            var subPara = 100 - maxReducePara*def/(def + additionLv*lvPara/100 + defPara/100)/100;

            // The first factor is cast to long, so the five-way product is computed without int
            // overflow. With hurtPara 100, atk 1000, subPara 73, float 100 and crash 100, the hurt
            // is 7.3e10/1e8 = 730.
            int hurt = (int) (((long) hurtPara*atk*subPara*floatHurt*crashPara)/100/100/100/100);
            return hurt;
        }

        /// <summary>
        /// Adds the SkillEffBasePoint of every buff on the attacker of the matching damage-increase
        /// type and every buff on the defender of the matching damage-reduction type. The physical
        /// or magic type is chosen by the attacker's AtkType.
        /// </summary>
        public static long CalBuffAddition(Entity atkEntity, Entity defEntity)
        {
            var isMagic = 0;
            atkEntity.IntPropertyMap.TryGetValue((int)RecordPropertyEnum.AtkType, out isMagic);
            var atkBuffType = SkillSmallTypeEnum.SKILL_WUGONGJIASHANG;
            var defBuffType = SkillSmallTypeEnum.SKILL_WUFANGJIANSHANG;
            if (isMagic == (int) AtkTypeEnum.FashuXing)
            {
                atkBuffType = SkillSmallTypeEnum.SKILL_FAGONGJIASHANG;
                defBuffType = SkillSmallTypeEnum.SKILL_FAFANGJIANSHANG;
            }

            int atkBuffValue = 0;
            foreach (var kv in atkEntity.BuffMap)
            {
                var list = kv.Value;
                for (var i = 0; i < list.Count; i++)
                {
                    var buff = list[i];
                    if (buff.SkillEffProto.SkillType != (int) atkBuffType)
                        continue;
                    atkBuffValue += buff.SkillEffProto.SkillEffBasePoint;
                }
            }

            int defBuffValue = 0;
            foreach (var kv in defEntity.BuffMap)
            {
                var list = kv.Value;
                for (var i = 0; i < list.Count; i++)
                {
                    var buff = list[i];
                    if (buff.SkillEffProto.SkillType != (int) defBuffType)
                        continue;
                    defBuffValue += buff.SkillEffProto.SkillEffBasePoint;
                }
            }

            // Multiplier in units of 1/10000. For example, atk buffs 2000 and def buffs 1000 give
            // 12000*9000/10000 = 10800. The product is computed in int before widening to long.
            return (10000 + atkBuffValue)*(10000 - defBuffValue)/10000;
        }

        public static CalHurtCritResult CalHurtCrit(Entity atkEntity, int hurt)
        {
            // Crit chance is ARR_BAOJI*10000/CritPara out of 10000, using the same roll scheme as
            // dodge.
            if (atkEntity.Manager.GetRandInt(10000) <
                atkEntity.GetIntProperty((int)RecordPropertyEnum.ARR_BAOJI)*10000/ProtoInst.Cache.GetBasicProto().CritPara)
            {
                // ARR_BAOJILV is extra damage in units of 1/10000, so 5000 turns a hurt of 730
                // into 1095.
                return new CalHurtCritResult(true, hurt*(atkEntity.GetIntProperty((int)RecordPropertyEnum.ARR_BAOJILV) + 10000)/10000);
            }

            return new CalHurtCritResult(false, hurt);
        }

        /// <summary>
        /// Both coordinates are checked with NotIn against 0 and the map grid size from the basic
        /// proto.
        /// </summary>
        public static bool InBorder(int x, int y)
        {
            if (x.NotIn(0, ProtoInst.Cache.GetBasicProto().MapGridX)) return false;
            if (y.NotIn(0, ProtoInst.Cache.GetBasicProto().MapGridY)) return false;
            return true;
        }

        /// <summary>
        /// Draws the line through (x,y) perpendicular to the vector from (tx,ty) to (x,y). It
        /// returns true when the check point lies on the side facing away from (tx,ty). For
        /// example, x=5, y=5, tx=5, ty=3 gives cy=5, so any checkY above 5 counts as behind.
        /// </summary>
        public static bool InBack(int x, int y, int tx, int ty, int checkX, int checkY)
        {
            var offsetx = x - tx;
            var offsety = y - ty;
            if (offsety == 0)
            {
                // When offsety is 0, the dividing line is vertical, so only X is compared.
                return (offsetx > 0) ? checkX > x : checkX < x;
            }
            else
            {
                // Integer division here truncates cy toward zero.
                var cy = offsetx*(checkX - x)/-offsety + y;
                return (offsety > 0) ? checkY > cy : checkY < cy;
            }
        }

        //直线形体占用格子
        public static bool CheckInLine(int fromX, int fromY, int radious, int leftX, int rightX, bool toLeft, int testX,
            int testY)
        {
            if (Math.Abs(fromY - testY) > radious) //不在Y轴上
                return false;
            var left = fromX - leftX;
            // The span is fromX-leftX to fromX+rightX, mirrored when toLeft. With fromX 10, leftX
            // 2 and rightX 5, the span is 8..15, or 5..12 when toLeft.
            var right = fromX + rightX;
            if (toLeft) //反向
            {
                left = fromX - rightX;
                right = fromX + leftX;
            }
            return left <= testX && testX <= right;
        }

        public static bool CheckInFanShaped(int fromX, int fromY, int targetX, int radius, int angle, int testX, int testY)
        {
            var dx = testX - fromX;
            var dy = testY - fromY;
            var distanceSquare = dx*dx+dy*dy;
            // Squared lengths are compared first, so points outside the radius are rejected
            // without a square root.
            if (distanceSquare > radius*radius)
            {
                return false;
            }
            var distance100 = CalSqrt100(distanceSquare);
            // Both sides are scaled by 100, so this tests dx*targetX > distance*cos(angle), with
            // the cosine rounded to three decimals. Math.Cos takes the angle in radians.
            return 100*(dx*targetX) > distance100*Math.Round(Math.Cos(angle), 3);
        }
        
        //旧版
        public static KeyValuePair<int, int> CalMovedPos1(Entity entityA, Entity entityB, int moveRange)
        {
            var ax = entityA.GetIntProperty((int)RecordPropertyEnum.PosX);
            var ay = entityA.GetIntProperty((int)RecordPropertyEnum.PosY);
            var bx = entityB.GetIntProperty((int)RecordPropertyEnum.PosX);
            var by = entityB.GetIntProperty((int)RecordPropertyEnum.PosY);

            var distance100 = CalSqrt100(ax - bx, ay - by);
            var rate = 0;
            if (distance100 > 0)
            {
                // Rate is the percent of the A-to-B vector to travel. It exceeds 100 when
                // moveRange is longer than the distance, which carries A past B. When A and B
                // share a cell, the rate is 0 and A stays put.
                rate = 100 * 100 * moveRange / distance100;
            }

            var nx = ax + (bx - ax) * rate / 100;
            var ny = ay + (by - ay) * rate / 100;
            if (nx < 0)
            {
                // Shrinks the step along its own direction so X lands exactly on 0. For example,
                // ax=2 and nx=-2 give nx=0, and the Y step is halved as well.
                int subrate = ax - nx;
                nx = ax + (nx - ax) * ax / subrate;
                ny = ay + (ny - ay) * ax / subrate;
            }
            else if (nx > ProtoInst.Cache.GetBasicProto().MapGridX)
            {
                int subrate = nx - ax;
                nx = ax + (nx - ax) * (ProtoInst.Cache.GetBasicProto().MapGridX - ax) / subrate;
                ny = ay + (ny - ay) * (ProtoInst.Cache.GetBasicProto().MapGridX - ax) / subrate;
            }
            // Y is clamped after X using the already-clamped point, so both clamps keep the same
            // direction from A.
            if (ny < 0)
            {
                int subrate = ay - ny;
                nx = ax + (nx - ax) * ay / subrate;
                ny = ay + (ny - ay) * ay / subrate;
            }
            else if (ny > ProtoInst.Cache.GetBasicProto().MapGridY)
            {
                int subrate = ny - ay;
                nx = ax + (nx - ax) * (ProtoInst.Cache.GetBasicProto().MapGridY - ay) / subrate;
                ny = ay + (ny - ay) * (ProtoInst.Cache.GetBasicProto().MapGridY - ay) / subrate;
            }

            return new KeyValuePair<int, int>(nx, ny);
        }

        /// <summary>
        /// Pushes B away from A by moveRange, along the A-to-B direction. For A(0,0), B(6,8) and
        /// moveRange 5, the result is (9,12).
        /// </summary>
        public static KeyValuePair<int, int> CalMovedPos2(Entity entityA, Entity entityB, int moveRange)
        {
            var ax = entityA.GetIntProperty((int)RecordPropertyEnum.PosX);
            var ay = entityA.GetIntProperty((int)RecordPropertyEnum.PosY);
            var bx = entityB.GetIntProperty((int)RecordPropertyEnum.PosX);
            var by = entityB.GetIntProperty((int)RecordPropertyEnum.PosY);

            var distance100 = CalSqrt100(ax - bx, ay - by);
            var rate = 0;
            if (distance100 > 0)
            {
                rate = 10000 * moveRange / distance100;
            }

            var nx = bx + (bx - ax) * rate / 100;
            var ny = by + (by - ay) * rate / 100;
            // Clamping works as in CalMovedPos1 but is anchored on B, so the push is shortened
            // along its own line to stay inside the map grid.
            if (nx < 0)
            {
                int subrate = bx - nx;
                nx = bx + (nx - bx) * bx / subrate;
                ny = by + (ny - by) * bx / subrate;
            }
            else if (nx > ProtoInst.Cache.GetBasicProto().MapGridX)
            {
                int subrate = nx - bx;
                nx = bx + (nx - bx) * (ProtoInst.Cache.GetBasicProto().MapGridX - bx) / subrate;
                ny = by + (ny - by) * (ProtoInst.Cache.GetBasicProto().MapGridX - bx) / subrate;
            }
            if (ny < 0)
            {
                int subrate = by - ny;
                nx = bx + (nx - bx) * by / subrate;
                ny = by + (ny - by) * by / subrate;
            }
            else if (ny > ProtoInst.Cache.GetBasicProto().MapGridY)
            {
                int subrate = ny - by;
                nx = bx + (nx - bx) * (ProtoInst.Cache.GetBasicProto().MapGridY - by) / subrate;
                ny = by + (ny - by) * (ProtoInst.Cache.GetBasicProto().MapGridY - by) / subrate;
            }

            return new KeyValuePair<int, int>(nx, ny);
        }
    }
}
