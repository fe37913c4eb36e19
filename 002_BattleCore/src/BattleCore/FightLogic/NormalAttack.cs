/*
 * Applies one normal-attack hit from an attacker to a target in a fixed order. Target buffs may
 * veto the hit, then base hurt is computed and passed through the attacker's and the target's hurt
 * modifiers. The applied damage is capped at the target's Hp, the attacker gains flat Hp and
 * Morale (plus a kill bonus), the hit is logged, and finally the target's after-hurt handlers
 * fire. The order matters because later steps read values that earlier steps have just changed.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.Log;
using BattleCore.Common;

namespace BattleCore.FightLogic
{
    public class NormalAttack
    {
        /// <summary>
        /// atkIndex is only copied into the log record; it does not affect damage.
        /// </summary>
        public static void TakeNormalAtk(Entity entity, int atkIndex,
            Entity targetEntity)
        {
            var oldHp = targetEntity.GetIntProperty((int)RecordPropertyEnum.Hp);
            // A target that is already dead makes the whole call a no-op: no damage, no healing
            // and no log.
            if (oldHp <= 0)
            {
                return;
            }

            // 是否会伤害
            foreach (var pair in targetEntity.BuffMap)
            {
                var buffs = pair.Value;
                for (var i = 0; i < buffs.Count; i++)
                {
                    var buff = buffs[i];
                    if (!buff.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnBeforeHurt, out var handles))
                    {
                        continue;
                    }

                    for (var j = 0; j < handles.Count; j++)
                    {
                        var handle = handles[j];
                        // Any OnBeforeHurt handle on the target returning false cancels the hit
                        // completely, including the log and the after-hurt handlers.
                        if (!handle.Invoke(buff))
                        {
                            return;
                        }
                    }
                }
            }

            // Besides the base hurt, the result carries the dodge and crit flags that are written
            // to the log.
            var calHurtResult = FightHelper.CalAttackHurt(entity, targetEntity);
            var hurt = calHurtResult.Hurt;
            // Hurt passes through the attacker's OnHurt handles, then the target's OnBeHurt1,
            // OnBeHurt2 and OnBeHurt3 handles, in that order. Each handle returns the new value,
            // so modifiers compound. Example: base 100, an attacker handle adding 20 gives 120,
            // and a target handle halving it gives 60.
            foreach (var pair in entity.BuffMap)
            {
                var buffs = pair.Value;
                for (var i = 0; i < buffs.Count; i++)
                {
                    var buff = buffs[i];
                    if (!buff.BeHurtHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnHurt, out var handles))
                    {
                        continue;
                    }

                    for (var j = 0; j < handles.Count; j++)
                    {
                        var handle = handles[j];
                        hurt = handle.Invoke(entity, buff, hurt);
                    }
                }
            }
            foreach (var pair in targetEntity.BuffMap)
            {
                var buffs = pair.Value;
                for (var i = 0; i < buffs.Count; i++)
                {
                    var buff = buffs[i];
                    if (!buff.BeHurtHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnBeHurt1, out var handles))
                    {
                        continue;
                    }

                    for (var j = 0; j < handles.Count; j++)
                    {
                        var handle = handles[j];
                        hurt = handle.Invoke(entity, buff, hurt);
                    }
                }
            }
            foreach (var pair in targetEntity.BuffMap)
            {
                var buffs = pair.Value;
                for (var i = 0; i < buffs.Count; i++)
                {
                    var buff = buffs[i];
                    if (!buff.BeHurtHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnBeHurt2, out var handles))
                    {
                        continue;
                    }

                    for (var j = 0; j < handles.Count; j++)
                    {
                        var handle = handles[j];
                        hurt = handle.Invoke(entity, buff, hurt);
                    }
                }
            }
            foreach (var pair in targetEntity.BuffMap)
            {
                var buffs = pair.Value;
                for (var i = 0; i < buffs.Count; i++)
                {
                    var buff = buffs[i];
                    if (!buff.BeHurtHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnBeHurt3, out var handles))
                    {
                        continue;
                    }

                    for (var j = 0; j < handles.Count; j++)
                    {
                        var handle = handles[j];
                        hurt = handle.Invoke(entity, buff, hurt);
                    }
                }
            }
            
            // hust is the damage actually applied, capped at oldHp so Hp cannot go below zero
            // here. The uncapped hurt is what gets logged. Example: oldHp 50 and hurt 80 leave Hp
            // 0 and log 80.
            var hust = hurt;
            // 扣除血量
            if (hust > oldHp)
            {
                hust = oldHp;
            }

            targetEntity.ChangeIntProperty((int)RecordPropertyEnum.Hp, oldHp - hust);
            // Flat Hp gain per hit from ARR_ATKADDHP, independent of damage dealt. It is zero when
            // the attacker is at or above ARR_HPLIMIT and otherwise clipped to reach the cap.
            // Example: hp 900, cap 1000, gain 150 heals 100.
            var absorbHp = entity.GetIntProperty((int)RecordPropertyEnum.ARR_ATKADDHP);
            var realAtkAbsorbHp = absorbHp;
            var hp = entity.GetIntProperty((int)RecordPropertyEnum.Hp);
            var maxHp = entity.GetIntProperty((int)RecordPropertyEnum.ARR_HPLIMIT);
            if (hp >= maxHp)
            {
                realAtkAbsorbHp = 0;
            }

            if (realAtkAbsorbHp > 0)
            {
                if (realAtkAbsorbHp + hp > maxHp)
                {
                    realAtkAbsorbHp = maxHp - hp;
                }

                entity.ChangeIntProperty((int)RecordPropertyEnum.Hp, hp + realAtkAbsorbHp);
            }

            // 真实攻击吸血应该是血量达到上线的时候不能吸血
            var atkRealAbsorbHp = entity.GetIntProperty((int)RecordPropertyEnum.ARR_ATKADDMORALE);
            // Same clamp for Morale using ARR_ATKADDMORALE against MoraleLimit. persistAttrValue
            // is advanced afterwards so the kill bonus below starts from the updated Morale.
            var realAtkRealAbsorbHp = atkRealAbsorbHp;
            var persistAttrValue = entity.GetIntProperty((int)RecordPropertyEnum.Morale);
            var persistAttrMaxValue = entity.GetIntProperty((int)RecordPropertyEnum.MoraleLimit);
            if (persistAttrValue >= persistAttrMaxValue)
            {
                realAtkRealAbsorbHp = 0;
            }

            if (realAtkRealAbsorbHp > 0)
            {
                if (realAtkRealAbsorbHp + persistAttrValue > persistAttrMaxValue)
                {
                    realAtkRealAbsorbHp = persistAttrMaxValue - persistAttrValue;
                }

                entity.ChangeIntProperty((int)RecordPropertyEnum.Morale,
                    persistAttrValue + realAtkRealAbsorbHp);
                persistAttrValue += realAtkRealAbsorbHp;
            }

            // 真实攻击伤害吸血（基于伤害）
            var atkByHurtAbsorbHp = 0;
            // oldHp equals hust only when this hit took all remaining Hp, so KillAddMorale is
            // granted just on the killing blow, clamped to MoraleLimit. The logged Morale figure
            // adds the raw KillAddMorale value, not the clamped amount.
            if (oldHp == hust)
            {
                atkByHurtAbsorbHp = entity.GetIntProperty((int)RecordPropertyEnum.KillAddMorale);
                var realAtkByHurtAbsorbHp = 0;
                if (persistAttrValue < persistAttrMaxValue)
                {
                    realAtkByHurtAbsorbHp = atkByHurtAbsorbHp;
                }

                if (realAtkByHurtAbsorbHp > 0)
                {
                    if (realAtkByHurtAbsorbHp + persistAttrValue > persistAttrMaxValue)
                    {
                        realAtkByHurtAbsorbHp = persistAttrMaxValue - persistAttrValue;
                    }

                    entity.ChangeIntProperty((int)RecordPropertyEnum.Morale,
                        persistAttrValue + realAtkByHurtAbsorbHp);
                }
            }

            // The log record stores, under numeric field ids, the dodge and crit flags, the
            // uncapped hurt, the Hp actually gained, the attack index and the Morale gain.
            var fieldMap = new Dictionary<int, int>();
            fieldMap[204] = BattleGlobal.BoolToInt(calHurtResult.IsDodge);
            fieldMap[205] = BattleGlobal.BoolToInt(calHurtResult.IsCrit);
            fieldMap[200] = hurt;
            fieldMap[201] = realAtkAbsorbHp;
            fieldMap[213] = atkIndex;
            fieldMap[203] = realAtkRealAbsorbHp + atkByHurtAbsorbHp;
            entity.Manager.ReceiveLogRequest(entity.Id,
                targetEntity.Id, RecordIdEnum.LogAttack,
                fieldMap);

            // If the attacker's Hp is at or below zero at this point, the target's after-hurt
            // reactions are skipped.
            if (entity.GetIntProperty((int)RecordPropertyEnum.Hp) <= 0)
            {
                return;
            }

            // OnAfterHurt handles get the attacker, their buff and the capped damage hust. They
            // run even when this hit killed the target.
            foreach (var pair in targetEntity.BuffMap)
            {
                var buffs = pair.Value;
                for (var i = 0; i < buffs.Count; i++)
                {
                    var buff = buffs[i];
                    if (!buff.AfterHurtHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnAfterHurt, out var handles))
                    {
                        continue;
                    }

                    for (var j = 0; j < handles.Count; j++)
                    {
                        var handle = handles[j];
                        handle.Invoke(entity, buff, hust);
                    }
                }
            }
        }
    }
}
