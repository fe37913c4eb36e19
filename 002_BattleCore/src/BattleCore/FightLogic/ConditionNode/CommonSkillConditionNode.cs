/*
 * A behavior-tree condition for active skills. It reads the entity's current action-order slot and
 * maps SkillA, SkillB or SkillC to the first, second or third id in ActiveSkillList. It then loads
 * that skill's config and succeeds only if FindByRange returns a non-null result for the camp the
 * skill targets within its Range.
 */
using BattleCore.BehaviorTree;
using System;
using System.Collections.Generic;
using System.Linq;
using BattleCore.Common;
using BattleCore.Log;
using BattleCore.Proto;
using BattleCore.Constg;

namespace BattleCore.FightLogic.ConditionNode
{
    /// <summary>
    /// 英雄主动技能条件节点
    /// </summary>
    public class CommonSkillConditionNode : BNode<Entity>
    {
        public CommonSkillConditionNode() { }
        public override ActionResult Execute(Entity data)
        {
            List<int> HeroActionList = null;
            // A missing or empty ActionOrder fails with a warning and keeps the modulo below from
            // dividing by zero.
            if (!data.ArrayPropertyMap.TryGetValue((int)RecordPropertyEnum.ActionOrder, out HeroActionList)
                || HeroActionList.Count == 0)
            {
                Logger.Inst.WarnFormat("实体无行为顺序配置:{0}", data.Id);
                return ActionResult.Failure;
            }

            int skillId = 0;
            // This wraps the same way as the other action-order nodes: ActionIndex 4 over 3 slots
            // reads slot 1.
            int length = data.ActionIndex % HeroActionList.Count;
            List<int> heroSkillIdlist = null;
            switch (HeroActionList[length])
            {
                case (int)AtkIndexEnum.SkillA:
                    // Each case needs the list to reach its position; SkillC, for example, needs
                    // at least three ids. A missing or short list fails without any warning.
                    if (!data.ArrayPropertyMap.TryGetValue((int)RecordPropertyEnum.ActiveSkillList, out heroSkillIdlist) || heroSkillIdlist.Count < 1)
                    {
                        return ActionResult.Failure;
                    }
                    skillId = heroSkillIdlist[0];
                    break;
                case (int)AtkIndexEnum.SkillB:
                    if (!data.ArrayPropertyMap.TryGetValue((int)RecordPropertyEnum.ActiveSkillList, out heroSkillIdlist) || heroSkillIdlist.Count < 2)
                    {
                        return ActionResult.Failure;
                    }
                    skillId = heroSkillIdlist[1];
                    break;
                case (int)AtkIndexEnum.SkillC:
                    if (!data.ArrayPropertyMap.TryGetValue((int)RecordPropertyEnum.ActiveSkillList, out heroSkillIdlist) || heroSkillIdlist.Count < 3)
                    {
                        return ActionResult.Failure;
                    }
                    skillId = heroSkillIdlist[2];
                    break;
                // Any other slot value, including a normal attack, fails here.
                default:
                    return ActionResult.Failure;    
            }

            //验证主动技能释放条件
            HeroSkillProto skillProto = ProtoInst.Cache.GetSkillProto(skillId);
            if (skillProto == null)
            {
                Logger.Inst.WarnFormat("英雄技能配置不存在:{0}", skillId);
                return ActionResult.Failure;
            }

            //选择目标
            int camp = Finder.CheckCamp(data, skillProto.Target);
            // CheckCamp turns the skill's Target setting into a camp number, and a null result
            // from FindByRange fails the node.
            if (Finder.FindByRange(data, camp, skillProto.Range) == null)
            {
                //未找到目标
                return ActionResult.Failure;
            }

            return ActionResult.Success;
        }
    }
}
