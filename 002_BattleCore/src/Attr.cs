 //属性
public class Attr
{
	
	//基础属性
	public const string ObjectId = "0";			//战斗里的objectid
	public const string NormalAtk = "1";		//普攻攻击力
	public const string NormalDef = "2";		//物防 普攻实际伤害=普攻攻击力-防御力
	public const string MagicAtk = "3";			//魔攻
	public const string MagicDef = "4";			//魔防
	public const string AtkGap = "5";			//普通攻击间隔
	public const string AtkRange = "6";			//攻击距离
	public const string Crit = "7";				//暴击概率(百分之*暴击触发)
	/// <summary>
	/// Example: a hit of 100 with CritDmg 150 gives 100 * 150 * 0.01 = 150.
	/// </summary>
	public const string CritDmg = "8";			//暴伤 (给予的最终伤害=普攻伤害*暴伤*0.01f)
	public const string Speed = "9";
	public const string HpMax = "10";			//血量 (Hp与Hp max分离的目的是 Hp作为当前运行血量 Hp max作为显示血量 不变)
	public const string HpRecover = "11";		//回血速度 //持续回血机制
	public const string MpRecover = "12";		//回魔速度
	public const string HpAtkAdd = "13";		//攻击吸血值
	public const string MpAtkAdd = "14";		//攻击击回魔值
	public const string Dodge = "15";			//闪避值 (被打时起效果)
	public const string ProtoId = "20";		    //表内id
	public const string ArmyType = "21";		//军队类型 1近战 2弓箭 3 盾兵 4 骑兵 5 斧兵 6 锤子
	public const string UnitType = "22";		//设定为战士英雄等不同类型
	public const string AtkType = "23";			//攻击类型 (表明对方军队属性 近战攻击近战 远程攻击近战等)
	public const string FightSide = "24";		//阵营
	public const string MoraleLimit = "25";    	//士气上限
	public const string Lv = "26";				//等级
	
	public const string BeKillAddMorle = "27";	//给自己加士气
	public const string AtkOrder = "28";		//出手顺序 先手级别顺序
	
	public const string UniqueSkillList = "29"; //自带技能字段 不可遗忘
	public const string ActiveSkillList = "30"; //主动技能字段
	public const string PassiveSkillList = "31";//被动技能字段
	
	public const string AttachHeroId = "32";    //英雄(物体) 将领类似主公关联军队所需
	
	public const string TouchVolume = "33";    //碰撞体积

	public const string AtkAnimation = "34";    //动作类型

	public const string Star = "35";				// 星级
	public const string Awake = "36";				// 觉醒

	//临界属性
	public const string Hp = "50";				//当前血量
	public const string Morale = "51";			//士气
	/// <summary>
	/// The Y keys carry the second ground-plane coordinate (Z), matching the XZ note.
	/// </summary>
	public const string PosX = "52";			//位置XZ
	public const string PosY = "53";
	public const string TargetX = "54";			//目标位置XZ
	public const string TargetY = "55";
	public const string AliveTime = "56";		//存活时长


	public const string BeforeExp = "57";// 升级前经验值
	public const string BeforeIntimacy = "58";//升级前的亲密度
	public const string UnitBaseConf = "unitBaseConfig";
	public const string SoldierConf = "soldierConfig";
	public const string ActorRoleConf = "actionRoleConfig";
	

	//我的字段
	public const string FlyItemEffectId = "flyItemEffectId";//远程武器飞出去特效的资源ID
	public const string FlyItemBoomEffectId = "flyItemBoomEffectId";//远程武器爆炸特效的资源ID
	public const string Index = "index";//排列下标
	public const string SameArmyTypeIndex = "samearmytypeindex";//同一军种排序下标(空军补全使用)
	public const string IndexX = "indexx";//横向排列下标
	public const string IndexY = "indexy";//纵向排列下标
	public const string BornPos = "bornpos";//出生位置编号
	public const string BornAngle = "bornangle";//出生朝向
	public const string AtkIndex = "atkindex";//攻击锁定目标的index
	public const string IsKing = "isking";//是将军还是士兵
	public const string SoldierNum = "soldiernum";//士兵的人数
	public const string StarLv = "starlv";//星级
	public const string AwakeLv = "awakelv";//觉醒等级
	public const string DefaultColor = "defaultcolor";//默认颜色
    /// <summary>
    /// Builds a debug label from a numeric attribute or battle-event code. Case labels must be
    /// distinct compile-time constants, so two constants sharing a value cannot both appear here.
    /// </summary>
    public static string GetAttrName(int attrId)
    {
	    // Keys are strings, so the int is converted before matching. Negative or unknown ids
	    // simply fall through to the default.
	    var attrIdStr = attrId.ToString();
        switch (attrIdStr) 
        {
	        case TargetX:
		        return "目标X";
	        case TargetY:
		        return "目标Y";
	        case PosX:
		        return "当前X";
	        case PosY:
		        return "当前Y";
	        case Hp:
		        return "当前Hp"; 
	        // Codes from 200 upward are battle-event values with no constant in this class. 202
	        // has no case, so it comes back as "202".
	        case "200":
		        return "扣除的Hp";
	        case "201":
		        return "吸血Hp";
	        case "203":
		        return "吸气Mp";
	        case "204":
		        return "闪避";
	        case "205":
		        return "暴击"; 
	        case "206":
		       return "技能";
	        case "207":
		        return "技能效果";
	        case Morale:
		        return "属性Mp";
	        case "208":
		        return "技能位移x";
	        case "209":
		        return "技能位移y";
	        case "210":
		        return "技能位移速度";
	        // Unmatched codes return their digits, e.g. 42 gives "42", so the result is never null
	        // or empty.
	        default:
		        return attrId.ToString();
        }
      
    }
}
