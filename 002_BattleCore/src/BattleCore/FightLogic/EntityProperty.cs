/*
 * Battle entity that keeps scalar and list properties in int-keyed dictionaries, along with its
 * buffs and time-keyed queues of pending hits and skill effects. CreateEntityByHeroData builds a
 * hero from HeroData and its unit proto through CreateEntity, which allocates an id and registers
 * the entity with the EntityManager. Each tick, Execute runs the buffs and detaches expired ones,
 * then applies queued hits and skill effects whose trigger time has arrived. GetIntProperty layers
 * SKILL_SHUXINGBIANHUAN buff modifiers over variable properties. ChangeIntProperty and ChangeState
 * raise events through PropertyChangeHandler.
 */
using System;
using System.Collections.Generic;
using BattleCore.BehaviorTree;
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.LogicMgr;
using BattleCore.Proto;
using UnityEngine;

namespace BattleCore.FightLogic
{
	/// <summary>
	/// 实体类
	/// </summary>
	public class Entity
	{
		/// <summary>
		/// 从英雄信息创建实体
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="heroData"></param>
		/// <param name="side"></param>
		/// <param name="entityType"></param>
		/// <param name="launchUniqueSkill"></param>
		/// <returns></returns>
		public static Entity CreateEntityByHeroData(EntityManager manager, HeroData heroData, FightSideEnum side, 
			EntityTypeEnum entityType, bool launchUniqueSkill = true)
		{
			// 拿取英雄原型
			var heroProto = ProtoInst.Cache.GetUnitBaseProto(heroData.ProtoId);
			// An unknown ProtoId returns null before CreateEntity runs, so no id is allocated and
			// nothing is pushed into the manager.
			if (heroProto == null)
			{
				return null;
			}
			
			// 创建实体
			var entity = CreateEntity(manager, entityType);
			
			// 设置开关性参数
			entity.LaunchUniqueSkill = launchUniqueSkill;
			
			// 设置基本信息
			entity.IsRigid = heroProto.IsRigid;
			entity.Name = heroProto.Name;
			// The entity starts in NullState, so no action is running until a behavior node
			// changes its state.
			entity.CurrentState = StateEnum.NullState;
			
			// 设置参数
			// 阵营
			entity.IntPropertyMap[(int) RecordPropertyEnum.FightSide] = (int) side;
			// 原型
			entity.IntPropertyMap[(int) RecordPropertyEnum.ProtoId] = heroData.ProtoId;
			// 数量
			entity.IntPropertyMap[(int) RecordPropertyEnum.UnitCnt] = 1;
			// 攻击类型
			entity.IntPropertyMap[(int) RecordPropertyEnum.AtkType] = heroData.AtkType;
			// 等级
			entity.IntPropertyMap[(int) RecordPropertyEnum.Lv] = heroData.Lv;
			// 星级
			entity.IntPropertyMap[(int) RecordPropertyEnum.Star] = heroData.Star;
			// 觉醒
			entity.IntPropertyMap[(int) RecordPropertyEnum.Awake] = heroData.Awake;
			// HP
			entity.IntPropertyMap[(int) RecordPropertyEnum.Hp] = heroData.Hp;
			// HP上限
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_HPLIMIT] = heroData.HpLimit;
			// HP恢复
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_HPRECOVREY] = heroData.HpRecovery;
			// 普攻附加血量
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_ATKADDHP] = heroData.AtkAddHp;
			// 治疗上限
			entity.IntPropertyMap[(int) RecordPropertyEnum.CureLimit] = int.MaxValue;
			// 飞行速率
			entity.IntPropertyMap[(int) RecordPropertyEnum.BulletSpeed] = heroProto.BulletSpeed;
			// 经验
			entity.IntPropertyMap[(int) RecordPropertyEnum.Exp] = heroData.Exp;
			// 亲密度
			entity.IntPropertyMap[(int) RecordPropertyEnum.Intimacy] = heroData.Intimacy;
			// 攻击
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_WUGONG] = heroData.Atk;
			// 防御
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_WUFANG] = heroData.Def;
			// 魔攻
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_FAGONG] = heroData.Magic;
			// 魔防
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_FAFANG] = heroData.MagicDef;
			// 速度(移动)
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_SUDU] = heroData.Speed;
			// 暴击
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_BAOJI] = heroData.Baoji;
			// 暴击bonus
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_BAOJILV] = heroData.BaojiLv;
			// 攻速
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_INTERVAL] = heroProto.AttackTime;
			// 攻击距离
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_GONGJIJULI] = heroProto.Range;
			// 士气恢复
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_MORALERECOVERY] = heroData.MoraleRecovery;
			// 普攻附加士气
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_ATKADDMORALE] = heroData.AtkAddMorale;
			// 闪避率
			entity.IntPropertyMap[(int) RecordPropertyEnum.ARR_DODGE] = heroData.Dodge;
			// 士气
			entity.IntPropertyMap[(int) RecordPropertyEnum.Morale] = side == FightSideEnum.DEF_SIDE ? ProtoInst.Cache.GetBasicProto().HeroBattleDefaultMoraleWithEnemy : heroData.InitMorale;
			// 士气上限
			entity.IntPropertyMap[(int) RecordPropertyEnum.MoraleLimit] = ProtoInst.Cache.GetBasicProto().HeroMoraleLimit;
			// 击杀英雄士气增加
			entity.IntPropertyMap[(int) RecordPropertyEnum.KillAddMorale] = ProtoInst.Cache.GetBasicProto().KillHeroAddMorale;
			// 碰撞体积
			entity.IntPropertyMap[(int) RecordPropertyEnum.TouchVolume] = heroProto.TouchVolume;
			// 攻击体积
			entity.IntPropertyMap[(int) RecordPropertyEnum.AtkVolume] = heroProto.AtkVolume;
			// 技能列表
			entity.ArrayPropertyMap[(int) RecordPropertyEnum.UniqueSkillList] = new List<int>();
			// All three skill lists always exist after creation, so the count below and
			// UniqueSkillConditionNode can read them without a missing-key check. They start empty
			// and are filled from heroData.SkillList.
			entity.ArrayPropertyMap[(int) RecordPropertyEnum.ActiveSkillList] = new List<int>();
			entity.ArrayPropertyMap[(int) RecordPropertyEnum.PassiveSkillList] = new List<int>();
			// 攻击动态
			entity.ArrayPropertyMap[(int) RecordPropertyEnum.AtkAnimation] = heroProto.AtkAnimationList;
			// 行动Id表
			entity.ArrayPropertyMap[(int) RecordPropertyEnum.ActionOrder] = new List<int>() {1};

			// A null SkillList leaves all three lists empty.
			if (heroData.SkillList != null)
			{
				for (int i = 0; i < heroData.SkillList.Count; i++)
				{
					// 拿取技能原型
					int skillId = heroData.SkillList[i];
					var skillProto = ProtoInst.Cache.GetSkillProto(skillId);
					// Skills with no proto, or with Level 0, are dropped.
					if (skillProto == null || skillProto.Level == 0)
					{
						continue;
					}

					// 将技能加入到对应列表
					switch (skillProto.SkillType)
					{
						// A skill whose type is none of the three big types is ignored.
						case (int) SkillBigTypeEnum.UniqueSkill:
							entity.ArrayPropertyMap[(int) RecordPropertyEnum.UniqueSkillList].Add(skillId);
							break;
						case (int) SkillBigTypeEnum.ActiveSkill:
							entity.ArrayPropertyMap[(int) RecordPropertyEnum.ActiveSkillList].Add(skillId);
							break;
						case (int) SkillBigTypeEnum.PassiveSkill:
							entity.ArrayPropertyMap[(int) RecordPropertyEnum.PassiveSkillList].Add(skillId);
							break;
					}
				}
			}
			
			// 设置行动信息
			int skilLCnt = entity.ArrayPropertyMap[(int) RecordPropertyEnum.ActiveSkillList].Count;
			// The attack order is chosen by ProtoId and active-skill count. For example, a hero
			// with 2 active skills looks up (ProtoId, 2). If no proto matches, the default order
			// {1} stays.
			var order = ProtoInst.Cache.GetAttackOrderProto(heroData.ProtoId, skilLCnt);
			if (order != null)
			{
				entity.ArrayPropertyMap[(int) RecordPropertyEnum.ActionOrder] = order.OrderList;
			}

			return entity;
		}

		/// <summary>
		/// 创建实体
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="entityType"></param>
		/// <returns></returns>
		public static Entity CreateEntity(EntityManager manager, EntityTypeEnum entityType)
		{
			int id = manager.GenId();
			var entity = new Entity(id, entityType, manager);
			// The type goes with the properties, as the reports carry it (UnitType).
			entity.IntPropertyMap[(int) RecordPropertyEnum.UnitType] = (int) entityType;
			// The entity is registered here, before the caller fills its properties, so the
			// manager already holds it while creation continues.
			manager.PushEntity(entity);

			return entity;
		}

		/// <summary>
		/// The constructor only sets identity and does not register with the manager. Clone calls
		/// it directly.
		/// </summary>
		public Entity(int id, EntityTypeEnum entityType, EntityManager manager)
		{
			Id = id;
			EntityType = entityType;
			Manager = manager;
		}

		public int Id { get; private set; }
		public EntityTypeEnum EntityType { get; set; }
		public string Name { get; private set; }
		public EntityManager Manager { get; private set; }

		/// <summary>
		/// 攻击生效时间
		/// </summary>
		public int AtkLaunchTime { get; set; }

		/// <summary>
		/// 动作结束时间
		/// </summary>
		public int ActionEndTime { get; set; }

		/// <summary>
		/// 攻击目标
		/// </summary>
		public int AtkTargetId { get; set; }

		/// <summary>
		/// 攻击Index
		/// </summary>
		public int AtkIndex { get; set; }

		/// <summary>
		/// 行动动画Id
		/// </summary>
		public int ActionIndex { get; set; }

		/// <summary>
		/// 当前状态
		/// </summary>
		public StateEnum CurrentState { get; set; }

		/// <summary>
		/// 飞行速度
		/// </summary>
		public int FlySpeed { get; set; }

		/// <summary>
		/// 飞行开始时间
		/// </summary>
		public int FlyStartTime { get; set; }

		/// <summary>
		/// 飞行起始位置X
		/// </summary>
		public int FlyStartX { get; set; }

		/// <summary>
		/// 飞行起始位置Y
		/// </summary>
		public int FlyStartY { get; set; }

		/// <summary>
		/// 飞行结束位置X
		/// </summary>
		public int FlyTargetX { get; set; }

		/// <summary>
		/// 飞行结束位置Y
		/// </summary>
		public int FlyTargetY { get; set; }

		/// <summary>
		/// 发动的技能
		/// 只有最后结算点可能会造成这个东西被挤掉
		/// </summary>
		public Skill LaunchingSkill { get; set; }
		
		/// <summary>
		/// 是否刚体
		/// </summary>
		public bool IsRigid { get; private set; }
		
		/// <summary>
		/// 仅测试用
		/// 是否发动绝技
		/// </summary>
		public bool LaunchUniqueSkill { get; set; }

		/// <summary>
		/// 属性Map
		/// </summary>
		public Dictionary<int, int> IntPropertyMap = new Dictionary<int, int>();

		/// <summary>
		/// 数组属性
		/// </summary>
		public Dictionary<int, List<int>> ArrayPropertyMap = new Dictionary<int, List<int>>();

		/// <summary>
		/// Buff表
		/// ps：使用有序表，将加法在前，乘法在后
		/// </summary>
		public SortedDictionary<int, List<Buff>> BuffMap = new SortedDictionary<int, List<Buff>>();

		/// <summary>
		/// 技能效果表
		/// </summary>
		public SortedDictionary<int, List<SkillEffect>> SkillEffMap = new SortedDictionary<int, List<SkillEffect>>();

		/// <summary>
		/// 受击列表
		/// </summary>
		public SortedDictionary<int, List<AtkEntityInfo>> BeAtkMap = new SortedDictionary<int, List<AtkEntityInfo>>();

		// 格子Grid(插槽)坐标
		public int GridX = 0;
		/// <summary>
		/// GridX/GridY mirror the PosX/PosY properties. SetGrid and SetPos update both, while
		/// assigning the fields directly would let them drift apart.
		/// </summary>
		public int GridY = 0;

		/// <summary>
		/// 设置格子
		/// </summary>
		/// <param name="newGridX"></param>
		/// <param name="newGridY"></param>
		public void SetGrid(int newGridX, int newGridY)
		{
			this.GridX = newGridX;
			this.GridY = newGridY;
			// Going through ChangeIntProperty raises OnIntPropertyChange only when a coordinate
			// actually changes.
			this.ChangeIntProperty((int) RecordPropertyEnum.PosX, newGridX);
			this.ChangeIntProperty((int) RecordPropertyEnum.PosY, newGridY);
		}

		/// <summary>
		/// 设置位置
		/// </summary>
		/// <param name="newPosX"></param>
		/// <param name="newPosY"></param>
		public void SetPos(int newPosX, int newPosY)
		{
			this.GridX = newPosX;
			this.GridY = newPosY;
			// Unlike SetGrid, SetPos writes the dictionary directly and raises no property change
			// event.
			this.IntPropertyMap[(int) RecordPropertyEnum.PosX] = newPosX;
			this.IntPropertyMap[(int) RecordPropertyEnum.PosY] = newPosY;
		}

		/// <summary>
		/// 执行功能
		/// </summary>
		public void Execute()
		{
			// 执行Buff方法
			foreach (var kvp in BuffMap)
			{
				// BuffMap is sorted by skill type, so buff groups run in ascending key order.
				var buffList = kvp.Value;
				// 记录失效的Buff，进行剔除
				List<Buff> removeBuffList = null;
				// Expired buffs are collected first and detached after the loop, so the list is
				// not altered while it is being indexed.
				for (int i = 0; i < buffList.Count; i++)
				{
					var buffInst = buffList[i];
					// RunBuff returning false marks the buff as finished for removal.
					if (!buffInst.RunBuff())
					{
						// The removal list is allocated only when some buff expires.
						removeBuffList ??= new List<Buff>();
						removeBuffList.Add(buffInst);
					}
				}

				if (removeBuffList != null)
				{
					for (int i = 0; i < removeBuffList.Count; i++)
					{
						var rmBuffInst = removeBuffList[i];
						rmBuffInst.Detach();
					}
				}
			}
			
			// 生效受击
			// 找到全部已到触发时间的项
			Dictionary<int, int> removeAtkKeyDic = null;
			// BeAtkMap is keyed by trigger time. Every entry at or before CurrentTime fires this
			// tick, including overdue ones: at CurrentTime 100, keys 90 and 100 fire while 110
			// waits.
			foreach (var kvp in BeAtkMap)
			{
				int triggerTime = kvp.Key;
				if (triggerTime > Manager.CurrentTime)
				{
					continue;
				}

				var attackEntityList = kvp.Value;
				// 将该项移动至移除列表
				removeAtkKeyDic ??= new Dictionary<int, int>();
				// Due keys are removed after the foreach because a SortedDictionary cannot be
				// modified while it is enumerated. Only the keys of this dictionary matter.
				removeAtkKeyDic[triggerTime] = 1;
				// 处理受击
				for (int i = 0; i < attackEntityList.Count; i++)
				{
					var attackEntityInfo = attackEntityList[i];
					// Each hit is resolved with the attacker and attack index stored when it was
					// queued, with this entity as the target.
					NormalAttack.TakeNormalAtk(attackEntityInfo.entity, attackEntityInfo.atkIndex, this);
				}
			}

			if (removeAtkKeyDic != null)
			{
				foreach (var kvp in removeAtkKeyDic)
				{
					int key = kvp.Key;
					BeAtkMap.Remove(key);
				}
			}
			
			// 生效技能效果
			// 找到全部已到触发时间的项
			Dictionary<int, int> removeKeyDic = null;
			// Skill effects follow the same due-time rule and run after this tick's hits.
			foreach (var kvp in SkillEffMap)
			{
				int triggerTime = kvp.Key;
				if (triggerTime > Manager.CurrentTime)
				{
					continue;
				}

				var skillEffList = kvp.Value;
				// 将该项移动至移除列表
				removeKeyDic ??= new Dictionary<int, int>();
				removeKeyDic[triggerTime] = 1;
				// 处理技能效果
				for (int i = 0; i < skillEffList.Count; i++)
				{
					var skillEffInst = skillEffList[i];
					// Each effect is applied to this entity, and its whole time slot is removed
					// afterwards.
					skillEffInst.TakeSkillEffect(this);
				}
			}

			if (removeKeyDic != null)
			{
				foreach (var kvp in removeKeyDic)
				{
					int key = kvp.Key;
					SkillEffMap.Remove(key);
				}
			}
		}

		/// <summary>
		/// 拿取属性(可计算)
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public int GetIntProperty(int key)
		{
			// 先检查属性是否存在
			if (!IntPropertyMap.TryGetValue(key, out int final))
			{
				// A missing property reads as 0, so an unset key cannot be told apart from a
				// stored zero.
				return 0;
			}
			
			// 不是动态属性
			if (!BattleGlobal.IsVariableProperty(key))
			{
				// Properties that BattleGlobal does not mark as variable are returned raw, and
				// buffs are ignored.
				return final;
			}
			
			// 计算满足条件的属性
			if (!BuffMap.TryGetValue((int) SkillSmallTypeEnum.SKILL_SHUXINGBIANHUAN, out var fixBuffList))
			{
				// Only buffs grouped under SKILL_SHUXINGBIANHUAN modify properties. AddBuff places
				// them there by their SkillType.
				return final;
			}

			double deltaPercent = 0;
			for (int i = 0; i < fixBuffList.Count; i++)
			{
				var buffInst = fixBuffList[i];

				// 可能存在多属性兼容，这里使用Key去强行检查某一属性
				int baseType = buffInst.SkillEffProto.SkillEffBaseType;
				// One buff group holds modifiers for many properties, and each buff applies only
				// to the key equal to its SkillEffBaseType.
				if (key != baseType)
				{
					continue;
				}

				// 百分比修饰(ex：加百分之10的攻击属性)
				if (buffInst.SkillEffProto.IsPer == (int) BoolEnum.TRUE)
				{
					// Percent modifiers use ten-thousandths of the unmodified base: base 250 with
					// SkillEffExtraPoint 1000 adds 25. Two such buffs add 50 rather than
					// compounding.
					deltaPercent += final * buffInst.SkillEffProto.SkillEffExtraPoint / 10000;
				}
				else
				{
					// 固定属性，可能为负
					deltaPercent += buffInst.SkillEffProto.SkillEffBasePoint;
				}
			}
			
			// 如果有浮动但不足1点，选择进位
			int retval = final + (int) Math.Ceiling(deltaPercent);
			// Ceiling rounds the summed modifier up: +2.3 becomes +3 and -2.7 becomes -2. The
			// result is then floored at 0, so base 5 with a -8 modifier returns 0.
			if (retval < 0)
			{
				retval = 0;
			}

			return retval;
		}

		/// <summary>
		/// 转变属性
		/// </summary>
		/// <param name="key"></param>
		/// <param name="changeValue"></param>
		public void ChangeIntProperty(int key, int changeValue)
		{
			// 重复获取不进行任何设置
			this.IntPropertyMap.TryGetValue(key, out int curValue);
			// An absent key reads as 0, so setting a missing key to 0 neither stores it nor raises
			// an event.
			if (curValue == changeValue)
			{
				return;
			}

			// The raw stored value is compared and written, not the buffed value that
			// GetIntProperty would return.
			this.IntPropertyMap[key] = changeValue;
			// 触发参数变化Event
			PropertyChangeHandler.OnIntPropertyChange(this, key);
		}

		/// <summary>
		/// 改变状态
		/// </summary>
		/// <param name="newState"></param>
		public void ChangeState(StateEnum newState)
		{
			// OnStateChange fires on every call, even when the new state equals the current one.
			var fromState = CurrentState;
			CurrentState = newState;

			PropertyChangeHandler.OnStateChange(this, fromState, newState);
		}
		
		/// <summary>
		/// 打断
		/// </summary>
		/// <param name="checkStates"></param>
		public void Interrupt(params StateEnum[] checkStates)
		{
			// Only a listed state equal to CurrentState is acted on. Once a match resets the state
			// to NullState, later entries no longer match.
			for (int i = 0; i < checkStates.Length; i++)
			{
				var state = checkStates[i];
				if (state != CurrentState)
				{
					continue;
				}

				switch (state)
				{
						// Interrupting a move only resets the state and leaves ActionEndTime as it
						// was.
						case StateEnum.MoveState:
							this.ChangeState(StateEnum.NullState);
							break;
						case StateEnum.AttackState:
							// An interrupted attack zeroes both its launch time and its end time
							// before returning to NullState.
							this.AtkLaunchTime = 0;
							this.ActionEndTime = 0;
							this.ChangeState(StateEnum.NullState);
							break;
						case StateEnum.SkillState:
							// A skill is interrupted only when no skill is recorded or its proto's
							// CanStop is 0. Any other CanStop value keeps the entity in SkillState
							// with its timing intact.
							if (LaunchingSkill == null || LaunchingSkill.SkillProto.CanStop == 0)
							{
								this.LaunchingSkill = null;
								this.AtkLaunchTime = 0;
								this.ActionEndTime = 0;
								this.ChangeState(StateEnum.NullState);	
							}
							break;
				}
			}
		}
		
		
		/// <summary>
		/// 增加Buff
		/// </summary>
		/// <param name="buff"></param>
		public void AddBuff(Buff buff)
		{
			// Buffs are grouped by their effect proto's SkillType. This is the key GetIntProperty
			// uses to find SKILL_SHUXINGBIANHUAN modifiers.
			int skillType = buff.SkillEffProto.SkillType;

			var buffList = this.BuffMap.GetOrPut(skillType,
				() =>
				{
					var list = new List<Buff>();
					return list;
				});
			// Duplicates are not checked, so a buff added twice appears twice and is run twice by
			// Execute.
			buffList.Add(buff);
		}

		/// <summary>
		/// 克隆
		/// </summary>
		/// <returns></returns>
		public Entity Clone()
		{
			// The clone gets a fresh id, but because it is built with the constructor it is not
			// pushed into the manager.
			int id = Manager.GenId();
			var newEntity = new Entity(id, this.EntityType, Manager);
			foreach (var kvp in this.IntPropertyMap)
			{
				// Values are read through GetIntProperty, so current buff modifiers are baked into
				// the clone's base values. Buffs, queued hits, skill effects, Name and the
				// GridX/GridY fields are not carried over.
				newEntity.IntPropertyMap[kvp.Key] = this.GetIntProperty(kvp.Key);
			}

			// ArrayPropertyMap is shared by reference, so adding a skill to either entity's lists
			// changes both.
			newEntity.ArrayPropertyMap = this.ArrayPropertyMap;

			return newEntity;
		}
	}

	/// <summary>
	/// Pairs an attacker with the attack index of one hit queued in BeAtkMap, for Execute to
	/// resolve when its trigger time arrives.
	/// </summary>
	public class AtkEntityInfo
	{
		public Entity entity;
		public int atkIndex;

		public AtkEntityInfo(Entity entity, int atkIndex)
		{
			this.entity = entity;
			this.atkIndex = atkIndex;
		}
	}
}
