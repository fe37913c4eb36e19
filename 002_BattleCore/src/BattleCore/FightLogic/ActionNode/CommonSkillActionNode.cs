/*
 * Casts the entity's next regular skill in the behavior tree. The ActionOrder list, read at
 * ActionIndex modulo its length, names a slot: values 2, 3 and 4 pick the first, second and third
 * id in ActiveSkillList. When that skill's config exists, the entity enters SkillState and a new
 * Skill starts singing; every other path returns Failure. ActionIndex is not advanced here;
 * IndexActionNode does that.
 */
using BattleCore.BehaviorTree;
using BattleCore.FightLogic;
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.Log;
using BattleCore.Proto;

namespace BattleCore.FightLogic.ActionNode
{
    /// <summary>
    /// CommonSkillActionNode：普通技能行为节点
    /// 1.判断是否到该实体技能顺序了
    /// 2.释放技能（-如果技能是指定目标类型，先搜索目标，从目标里选择出符合优先级的目标-释放技能）
    /// 3.技能结束释放技能、释放成功
    /// </summary>
    public class CommonSkillActionNode : BNode<Entity>
    {
        public CommonSkillActionNode()
        {
        }
        public override ActionResult Execute(Entity data)
        {
            if (!data.ArrayPropertyMap.TryGetValue((int)RecordPropertyEnum.ActionOrder, out var skillOrderList) || skillOrderList.Count == 0)
            {
                SingleInstance<Logger>.Inst.WarnFormat("实体无行为顺序配置:{0}", data.Id);
                return ActionResult.Failure;
            }
            /// 要释放的技能Id
            int skillId = 0;
            /// 当前行为序号
            var actionIndex = data.ActionIndex % skillOrderList.Count;
            // The modulo above keeps any ActionIndex in range; with ActionIndex 7 and four
            // entries, slot 3 is read.
            switch (skillOrderList[actionIndex])
            {
                case 2:
                {
                    // Each case first checks that ActiveSkillList is long enough for its index, so
                    // a two-id list fails on value 4.
                    if (!data.ArrayPropertyMap.TryGetValue((int)RecordPropertyEnum.ActiveSkillList, out var skillIdList) || skillIdList.Count < 1)
                    {
                        return ActionResult.Failure;
                    }
                    skillId = skillIdList[0];
                    break;
                }
                case 3:
                {
                    if (!data.ArrayPropertyMap.TryGetValue((int)RecordPropertyEnum.ActiveSkillList, out var skillIdList) || skillIdList.Count < 2)
                    {
                        return ActionResult.Failure;
                    }
                    skillId = skillIdList[1];
                    break;
                }
                case 4:
                {
                    if (!data.ArrayPropertyMap.TryGetValue((int)RecordPropertyEnum.ActiveSkillList, out var skillIdList) || skillIdList.Count < 3)
                    {
                        return ActionResult.Failure;
                    }
                    skillId = skillIdList[2];
                    break;
                }
                // Any other value, such as 0 or 1, fails without casting anything.
                default:
                    return ActionResult.Failure;
            }

            var skillProto = ProtoInst.Cache.GetSkillProto(skillId);
            if (skillProto == null)
            {
                SingleInstance<Logger>.Inst.WarnFormat("英雄技能配置不存在:{0}", skillId);
                return ActionResult.Failure;
            }
            // The state changes before the Skill is built and Sing is called.
            data.ChangeState(StateEnum.SkillState);
            Skill skillInfo = new(data, skillProto);
            skillInfo.Sing();

            return ActionResult.Success;
        }
    }
}
