using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 单位基础数据
/// </summary>
public class UnitBaseSt
{
	/// <summary>
	/// Id fields and private setters on both classes mean rows are filled in by the loader, not
	/// changed by gameplay code.
	/// </summary>
	private int m_id;
	public int id{ get{ return m_id; } private set{ m_id = value; } }
	/// <summary>
	/// Two separate fields: attackType refers to the effect set, while atkType below holds the 1 to
	/// 69 style codes.
	/// </summary>
	private int _attackType;
	/// <summary>
	/// 攻击类型
	///使用效果集1中的effectAtkType
	/// </summary>
	public int attackType{ get{ return _attackType; } private set{ _attackType = value; } }
	/// <summary>
	/// 攻击力
	/// </summary>
	public int attack{ get;  set; }
	/// <summary>
	/// 防御力
	/// </summary>
	public int defence{ get;  set; }
	/// <summary>
	/// 智谋
	/// </summary>
	public int magic{ get;  set; }
	/// <summary>
	/// 魔防
	/// </summary>
	public int magicDef{ get;  set; }
	/// <summary>
	/// 暴击率
	/// </summary>
	public int crit{ get;  set; }
	/// <summary>
	/// 暴击伤害
	/// </summary>
	public int critMult{ get;  set; }
	/// <summary>
	/// 闪避率
	/// </summary>
	public int dodge{ get;  set; }
	/// <summary>
	/// 速度
	/// </summary>
	public int speed{ get;  set; }
	/// <summary>
	/// 兵力
	/// </summary>
	public int hp{ get;  set; }
	/// <summary>
	/// 兵力回复
	/// </summary>
	public int hpRecover{ get;  set; }
	/// <summary>
	/// 士气回复
	/// </summary>
	public int moraleRecover{ get;  set; }
	/// <summary>
	/// 攻击恢复兵力
	/// </summary>
	public int attackAddHp{ get;  set; }
	/// <summary>
	/// 攻击恢复士气
	/// </summary>
	public int attackAddMorale{ get;  set; }
	/// <summary>
	///兵力成长
	/// </summary>
	public int hpGrowth{ get;  set; }
	/// <summary>
	///攻击成长
	/// </summary>
	public int attackGrowth{ get;  set; }
	/// <summary>
	///防御成长
	/// </summary>
	public int defenceGrowth{ get;  set; }
	/// <summary>
	///智谋成长
	/// </summary>
	public int magicGrowth{ get;  set; }
	/// <summary>
	///魔防成长
	/// </summary>
	public int magicDefGrowth{ get;  set; }
	/// <summary>
	/// 初始位置
	/// </summary>
	public int basicPosition{ get;  set; }
	/// <summary>
	/// 攻击位置类型
	///使用默认位置效果集中的id
	/// </summary>
	public int positionType{ get;  set; }
	/// <summary>
	///攻击动画时间
	/// </summary>
	public int attackTime{ get;  set; }
	/// <summary>
	///攻击距离
	/// </summary>
	public int range{ get;  set; }
	/// <summary>
	///待机音频
	/// </summary>
	public int touchVolume{ get;  set; }
	/// <summary>
	///攻击音频
	/// </summary>
	public int atkVolume{ get;  set; }
	private int _actionRole;
	/// <summary>
	/// 行动身份
	/// </summary>
	public int actionRole{ get{ return _actionRole; } private set{ _actionRole = value; } }
	private float _fastSpeed;
	/// <summary>
	/// 连击时间
	/// </summary>
	public float fastSpeed{ get{ return _fastSpeed; } private set{ _fastSpeed = value; } }
	/// <summary>
	/// Codes are matched as plain integers, so values listed outside the original set, such as 31,
	/// 32 or 20000, must be handled wherever homeRole is read.
	/// </summary>
	private int _homeRole;
	/// <summary>
	///  兵种类型
	///注释里的
	///1：骑兵：攻为兵符第三值
	///2：城池：智谋为兵符第一值
	///3：大营：兵力为兵符第二值
	///注释外的
	///32：水兵（假类型）
	///31：投石车
	///11：运输船
	///12：军船
	///13：母舰
	///20000：金币
	/// </summary>
	public int homeRole{ get{ return _homeRole; } private set{ _homeRole = value; } }
	private int _atkType;
	/// <summary>
	/// 攻击类型
	///1：近战
	///2：远程
	///3：绕后
	///4：游击
	///5：左右
	///6：冲锋
	///69：强射
	/// </summary>
	public int atkType{ get{ return _atkType; } private set{ _atkType = value; } }
	private string _name;
	/// <summary>
	/// 这个boss玩家看不到
	/// </summary>
	public string name{ get{ return _name; } private set{ _name = value; } }
	private int _bulletSpeed;
	/// <summary>
	/// 子弹速度
	/// </summary>
	public int bulletSpeed{ get{ return _bulletSpeed; } private set{ _bulletSpeed = value; } }
	private int _skillShowTime;
	/// <summary>
	/// 技能时间
	/// </summary>
	public int skillShowTime{ get{ return _skillShowTime; } private set{ _skillShowTime = value; } }
	private string _skillVideo;
	/// <summary>
	/// 技能视频
	/// </summary>
	public string skillVideo{ get{ return _skillVideo; } private set{ _skillVideo = value; } }
	private int _npcType;
	/// <summary>
	/// npc类型
	///246是敌人,不是NPC
	/// </summary>
	public int npcType{ get{ return _npcType; } private set{ _npcType = value; } }
	/// <summary>
	/// Holds the row's march value as a Vector2_Int.
	/// </summary>
	private Vector2_Int _march;
	/// <summary>
	///行动力1-4
	///第一名是basic的matk1
	///第二名是basic的matk2
	///第三名是basic的matk3
	///第四名应为临时增加buff产生
	/// </summary>
	public Vector2_Int march{ get{ return _march; } private set{ _march = value; } }
	private List<int> _intSkill;
	/// <summary>
	/// 固有技能
	/// </summary>
	public List<int> intSkill{ get{ return _intSkill; } private set{ _intSkill = value; } }
	private List<int> _attackAnimation;
	/// <summary>
	/// 攻击动画
	///使用默认攻击动画
	/// </summary>
	public List<int> attackAnimation{ get{ return _attackAnimation; } private set{ _attackAnimation = value; } }
	/// <summary>
	/// Flat list read in groups of four, [id,fixed,attr,value], so its length should be a multiple
	/// of four.
	/// </summary>
	private List<int> _starAttribute;
	/// <summary>
	/// 星级加成属性
	///格式为[id,fixed,attr,value]
	///id：将领表id
	///fixed：1为百分比，固定属性读取值自定义属性
	///attr：星属性颗粒1，固定属性填0
	///value：星属性值
	/// </summary>
	public List<int> starAttribute{ get{ return _starAttribute; } private set{ _starAttribute = value; } }
}
/// <summary>
/// 单位基础共享内存
/// </summary>
public class UnitBaseTalkSt
{
	/// <summary>
	/// Matches the id of the UnitBaseSt row with the same unit, pairing its stats with its lines.
	/// </summary>
	private int m_id;
	public int id{ get{ return m_id; } private set{ m_id = value; } }
	/// <summary>
	/// 单位名称
	///这个boss玩家看不到
	/// </summary>
	public string name{ get; private set; }
	/// <summary>
	/// 攻击台词1
	/// </summary>
	public string atkTalk1{ get; private set; }
	/// <summary>
	/// 攻击台词2
	/// </summary>
	public string atkTalk2{ get; private set; }
	/// <summary>
	/// 攻击台词3
	/// </summary>
	public string atkTalk3{ get; private set; }
	/// <summary>
	/// 攻击台词4(无粗口)
	/// </summary>
	public string atkTalk4{ get; private set; }
	/// <summary>
	/// 防御台词1
	/// </summary>
	public string defTalk1{ get; private set; }
	/// <summary>
	/// 防御台词2
	/// </summary>
	public string defTalk2{ get; private set; }
	/// <summary>
	/// 防御台词3
	/// </summary>
	public string defTalk3{ get; private set; }
	/// <summary>
	/// 防御台词4
	/// </summary>
	public string defTalk4{ get; private set; }
	/// <summary>
	/// 防御台词5
	/// </summary>
	public string defTalk5{ get; private set; }
	/// <summary>
	/// Returns one line for a queue announcement; bLeft true picks from the attack lines, false
	/// from the defence lines.
	/// </summary>
	public string GetRandomQueueTalk(bool bLeft)
	{
		// Random.Range with int arguments excludes the upper bound, so k is only 0 or 1 and always
		// indexes one of the two entries added below.
		int k = UnityEngine.Random.Range(0, 2);
		// Always gets exactly two entries, so klist[k] cannot go out of range; a null or empty
		// line is returned as it is.
		List<string> klist = new List<string>();
		if(bLeft)
		{
			// Only atkTalk2 and atkTalk3 are candidates; atkTalk1 and atkTalk4 are never returned
			// here.
			klist.Add(atkTalk2);
			klist.Add(atkTalk3);
		}
		else
		{
			// Only defTalk4 and defTalk5 are candidates; defTalk1 to defTalk3 are never returned
			// here.
			klist.Add(defTalk4);
			klist.Add(defTalk5);
		}
		return klist[k];
	}
}
