/*
 * Deals instant damage from the caster to the target. CheckEffective lets any buff with a failing
 * OnBeforeHurt check handler cancel the hit. DoEffect needs the caster to have a LaunchingSkill
 * and rolls a dodge for skills other than normal attacks. Otherwise it builds damage from normal
 * hurt, buff addition, the effect's points, a per-cast change rate, and distance and missing-HP
 * modifiers, applies crit, and lowers HP to no less than zero. Every outcome is logged, and
 * OnAfterHurt handlers on the target's buffs run only when damage was dealt.
 */
using System.Collections.Generic;
using BattleCore.Constg;
using BattleCore.Common;
using BattleCore.FightLogic;
using BattleCore.Log;
using BattleCore.Proto;

namespace BattleCore.DirectEffect
{
    public class ShunjianshanghaiStrategy : IDirectEffectStrategy
    {
        public bool CheckEffective(SkillEffect skillEffect,Entity targetEntity)
        {
            // Rigidity is not checked here; only OnBeforeHurt handlers can veto the hit.
            foreach (var pair in targetEntity.BuffMap)
            {
                var buffList = pair.Value;
                for(var i = 0; i < buffList.Count; i++)
                {
                    var buff = buffList[i];
                    if (!buff.CheckHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnBeforeHurt, out var handlers))
                    {
                        continue;
                    }
                    
                    
                    for (var index = 0; index < handlers.Count; index++)
                    {
                        var checkHandler = handlers[index];
                        if (!checkHandler(buff))
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        public void DoEffect(SkillEffect skillEffect, Entity targetEntity)
        {
            #region 攻击者计算伤害

            var attacker = skillEffect.LaunchEntity;
            
            var launchingSkill = attacker.LaunchingSkill;
            // Without a launching skill, the cast count needed below is not available, so the
            // effect logs a warning and stops with no damage and no log entry.
            if (launchingSkill == null)
            {
                SingleInstance<Logger>.Inst.Warn("计算瞬间伤害时，实体无释放中的技能");
                return;
            }



            var isDodge = false;

            var isCrit = false;
            // hurt stays 0 on a dodge, and the hurt == 0 check below relies on that to skip
            // after-hurt buffs.
            var hurt = 0;


            #region 计算最终伤害
            // 计算闪避：非普通攻击的技能才计算闪避
            if (skillEffect.SkillProto.SkillType != (int) SkillBigTypeEnum.NormalAttack &&
                targetEntity.Manager.GetRandInt(10000) <
                targetEntity.GetIntProperty((int)RecordPropertyEnum.ARR_DODGE) * 1000 / ProtoInst.Cache.GetBasicProto().DodgePara)
            {
                // A dodge is possible only for skills other than normal attacks, and happens when
                // GetRandInt(10000) falls below ARR_DODGE * 1000 / DodgePara. For example,
                // ARR_DODGE 20 and DodgePara 2000 give a threshold of 10. A dodge leaves hurt at 0
                // and isCrit false.
                isDodge = true;
            }
            else
            {
                // 计算基础伤害
                var baseHurt = FightHelper.CalNormalHurt(attacker, targetEntity) *
                               FightHelper.CalBuffAddition(attacker, targetEntity) / 10000;
                
                // 计算最终伤害
                var finalHurt = baseHurt * skillEffect.SkillEffectProto.SkillEffBasePoint / 10000 +
                                skillEffect.SkillEffectProto.SkillEffExtraPoint;
                
                //计算伤害改变
                if (skillEffect.SkillEffectProto.HarmChangeRate != 0)
                {
                    // Base damage is CalNormalHurt scaled by CalBuffAddition / 10000, then scaled
                    // by SkillEffBasePoint / 10000, plus SkillEffExtraPoint. When HarmChangeRate
                    // is nonzero, the damage is compounded in long arithmetic by (10000 +
                    // HarmChangeRate) / 10000 once for each cast after the first.
                    long preFinalHurt = finalHurt;
                    
                    // The bound is finalHurt scaled by (10000 + ChangeLimit) / 10000; for example,
                    // 1000 with a ChangeLimit of 5000 gives 1500.
                    long maxHurt =
                        finalHurt * (10000 + skillEffect.SkillEffectProto.ChangeLimit) / 10000;
                    // The loop starts at 1, so a LaunchedCount of 1 or less keeps the unmodified
                    // damage. For example, 1000 with a rate of 1000 becomes 1100 at count 2 and
                    // 1210 at count 3.
                    for (var i = 1; i < launchingSkill.LaunchedCount; i++)
                    {
                        preFinalHurt = preFinalHurt * (10000 + skillEffect.SkillEffectProto.HarmChangeRate) / 10000;
                        // Damage that grows past a bound above the base, or shrinks below a bound
                        // under the base, is clamped to the bound and the loop stops. For example,
                        // with a bound of 1500 and a rate of 1000, count 5 gives 1464; at count 6
                        // it would be 1610, so it becomes 1500.
                        if (preFinalHurt < finalHurt && preFinalHurt < maxHurt
                            || preFinalHurt > finalHurt && preFinalHurt > maxHurt)
                        {
                            preFinalHurt = maxHurt;
                            break;
                        }
                    }

                    finalHurt = preFinalHurt;
                }
                
                
                
                #endregion
                
                
                
                
                #region 额外计算伤害
                
                
                //距离影响伤害系数
                if (skillEffect.SkillEffectProto.RangeHarmRate != 0)
                {
                    // Each unit of distance, truncated to int, adds RangeHarmRate / 10000; for
                    // example, a rate of 200 at distance 5 scales damage by 11000 / 10000.
                    var distance = (int)FightHelper.CalDistance(attacker, targetEntity);
                    finalHurt = finalHurt * (10000 + skillEffect.SkillEffectProto.RangeHarmRate * distance) / 10000;
                }
                
                //目标所剩hp影响伤害
                if (skillEffect.SkillEffectProto.HpHarmRate != 0)
                {
                    var hpTmp = targetEntity.GetIntProperty((int)RecordPropertyEnum.Hp);
                    var maxHpTmp = targetEntity.GetIntProperty((int)RecordPropertyEnum.ARR_HPLIMIT);
                    // prop is the missing-HP percentage, using integer division. For example, 3000
                    // of 10000 HP gives 70, and an HpHarmRate of 50 then scales damage by 13500 /
                    // 10000.
                    var prop = (maxHpTmp - hpTmp) * 100 / maxHpTmp;
                    finalHurt = finalHurt * (10000 + skillEffect.SkillEffectProto.HpHarmRate * prop) / 10000;
                }
                
                #endregion
                
                #region 计算暴击
                // Crit is applied last, after every modifier, to the damage cast to int.
                var tuple = FightHelper.CalHurtCrit(attacker, (int) finalHurt);
                isCrit = tuple.IsCrit;
                hurt = tuple.Hurt;
                // Any hit that is not dodged deals at least 1, so hurt == 0 below happens only on
                // a dodge.
                if (hurt < 1)
                {
                    hurt = 1;
                }

                #endregion
                
                // 扣除生命值
                var hpTemp = targetEntity.GetIntProperty((int)RecordPropertyEnum.Hp);
                // HP never drops below zero. The hurt value logged and passed to buffs is still
                // the full amount, even when only hpTemp was removed.
                var hpCost = hpTemp < hurt ? hpTemp : hurt;
                targetEntity.ChangeIntProperty((int)RecordPropertyEnum.Hp,
                    hpTemp - hpCost);
            }
            
            
            #endregion
            
            #region 防御者符合伤害
            var dic = new Dictionary<int, int>();
            dic[(int)RecordPropertyEnum.SkillId] = skillEffect.SkillProto.Id;
            dic[(int)RecordPropertyEnum.SkillEffId] = skillEffect.SkillEffectProto.Id;
            dic[(int)RecordPropertyEnum.IsCrit] = BattleGlobal.BoolToInt(isCrit);
            // The dodge flag and the damage are stored under raw integer keys rather than
            // RecordPropertyEnum members.
            dic[204] = BattleGlobal.BoolToInt(isDodge);
            dic[200] = hurt;
            // The log entry is sent for dodges too, before the after-hurt step.
            attacker.Manager.ReceiveLogRequest(attacker.Id
                ,targetEntity.Id, RecordIdEnum.LogSkillEffect, dic, null, null);
            
            // 未造成伤害（闪避）时不触发受击后效果
            if (hurt == 0)
            {
                // A dodge ends the effect here, so after-hurt buffs see only real hits.
                return;
            }
            

            #endregion
            
            #region 防守方应用“受击后”的buff
            foreach (var pair in targetEntity.BuffMap)
            {
                var buffList = pair.Value;
                for(var i = 0; i < buffList.Count; i++)
                {
                    var buff = buffList[i];
                    // These handlers come from AfterHurtHandleMap, not CheckHandleMap. Each
                    // receives the attacker, its buff and the damage before HP clamping.
                    if (!buff.AfterHurtHandleMap.TryGetValue(BuffTakeEffectTimeEnum.OnAfterHurt, out var handlers))
                    {
                        continue;
                    }
                    
                    
                    for (var index = 0; index < handlers.Count; index++)
                    {
                        var afterHurtHandler = handlers[index];
                        // Every handler on every buff runs; none of them can stop the rest.
                        afterHurtHandler(attacker,buff,hurt);
                    }
                }
            }
            
            
          
            
            #endregion
            
            
        }
    }
}
