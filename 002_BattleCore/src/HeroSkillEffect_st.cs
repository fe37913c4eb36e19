/*
 * Holds one row of skill-effect table data, with some properties publicly settable and others set
 * only inside the class. EventDmgTime lazily parses the raw eventDmgTime text into a list of
 * four-float entries on its first read and caches the result for later reads. EnumSkEff gives
 * names to integer effect-kind codes.
 */
#pragma warning disable 1591

using System.Collections.Generic;

//技能效果 /*1伤害|2持续伤害/3治疗/4持续治疗/5DeBuff/6眩晕/7定身/8加锁/9强制平A/10击退/11魅惑/12停止回血/13霸体/14无敌/15属性攻击加成/16属性魔法加成/17属性攻击减弱/18属性魔法减弱/19驱散增益/20驱散减益/21连接/22酒量上限/23酒量当前值*/

public class HeroSkillEffectSt
{
    public int id { get;private set; }
    public int putRange { get; set; }
    public int aoeRadius { get; set; }
    public List<int> lineLength { get; set; }
    public int aoeNum { get; set; }
    public int repeat { get; set; }
    public int faction { get; set; }
    public int unitType { get; set; }
    public int special { get; set; }
    public int bulletSpeed { get;private set; }    //英雄子弹飞行速度
    public int bulletTime { get; private set; }        //子弹时间
    public int dartSpeed { get; private set; }        //飞镖移动速度
    public int hurtType { get; private set; }            //英雄受击特效类型
    public int auraHandler { get; private set; }
    public int haveTime { get; set; }
    public int harmChangeRate { get;  set; }
    public int changeLimit { get;  set; }
    public int rangeHarmRate { get; set; }
    public int hpHarmRate { get; set; }
    public int isConduce { get; private set; }
    public int skillEffBaseType { get; set; }        //动态增益类型
    public int skillEffBasePoint { get; set; }       //动态增益基础数值
    public int isPer { get; set; }                   //是否是百分比
    public int skillEffExtraPoint { get; set; }      //动态增益额外数值
    public int isMerGe { get; set; }                 //是否是聚拢
    public int isFilter { get; set; }                //优先目标
    public int successRate { get; set; }              //成功概率
    public int onceEffect { get; set; }            //对于只产生一次效果的技能，只有第一次命中时产生效果
    public int isHitNum { get; set; }
    public string callUnit { get; set; }             //召唤单位
    public Vector3_Int triggerTime { get; set; }     //伤害触发时间间隔
    public List<int> sift { get; set; }             //筛选范围
    public int bulletEffect { get; private set; }        //子弹技能效果
    public int targetEffect { get; private set; }        //子弹命中点上特效
    public int skillType { get; private set; }        //技能表现类型
    public int isSpin { get; private set; }           //是否为环绕子弹
    public int bulletEffectPos { get; private set; }     //子弹预制体X坐标偏移

    public int bulletSpeedClient { get; private set; }         //基于表格中子弹速度计算客户端子弹速度值
    public int FromCreatToHitTime { get; private set; }         //客户端到真正的子弹创建 减少服务器开火时间1
    public string eventDmgTime { get; private set; }            //为多伤事件而申请的理论伤害时间，在客户端方面通过缓存处理，在时间段内的多次伤害将被缓存。在缓存时间结束之后，只对一次伤害进行计算。
    /// <summary>
    /// Null until EventDmgTime is first read. After that it holds the parsed list, which is
    /// returned on every later read.
    /// </summary>
    private List<Vector4_Float> _eventDmgTime;
    public List<Vector4_Float> EventDmgTime
    {
        get 
        {
            // Parsing happens only once. eventDmgTime can only be set inside this class, and
            // nothing here resets the cache after parsing.
            if (_eventDmgTime == null)
            {
                // The cache is assigned before parsing starts. If a later float.Parse throws, the
                // next read returns this partly filled list and does not parse again.
                _eventDmgTime = new List<Vector4_Float>();
                // Entries are separated by '|'. For example, "0|1;2;3;4|5;6" gives one entry,
                // (1,2,3,4). A null eventDmgTime throws here.
                string[] str = eventDmgTime.Split('|');
                for (int i = 0; i < str.Length; i++)
                {
                    // An entry of exactly "0" marks no event and is skipped.
                    if (str[i].Equals("0") == false)
                    {
                        string[] v4 = str[i].Split(';');
                        // Entries that do not split into exactly four ';' parts are dropped
                        // without an error, such as "5;6" in the example.
                        if (v4.Length == 4)
                        {
                            // Uses float.Parse with the current culture, so a non-numeric part
                            // throws FormatException.
                            _eventDmgTime.Add(new Vector4_Float(float.Parse(v4[0]), float.Parse(v4[1]), float.Parse(v4[2]), float.Parse(v4[3])));
                        }
                    }                    
                }
            }
            return _eventDmgTime;
        }
    }

    public bool IsSpin
    {
        get
        {
            // Only a value of exactly 1 means the bullet circles. Any other value reads as false.
            return this.isSpin == 1;
        }
    }
}



/// <summary>
/// These are plain int constants rather than an enum, so they compare directly with integer table
/// fields without casts.
/// </summary>
public  class EnumSkEff
{
	public const int Dmg = 1;
	public const int LastDmg = 2;
	public const int Cure = 3;
	public const int LastCure = 4;
	public const int Prop = 5;
	public const int Dizzy = 6;
	public const int Silence = 7;
	public const int Diaup = 8;
	public const int Beat = 9;
	public const int Repel = 10;
	public const int Charm = 11;
	public const int StopRecover = 12;
	public const int SuperArmor = 13;
	public const int God = 14;
	public const int AtkAdd = 15;
	public const int MagicAdd = 16;
	public const int AtkSub = 17;
	public const int MagicSub = 18;
	public const int RemoveGoodEff = 19;
	public const int RemoveBadEff = 20;
	public const int Linked = 21;
	public const int PerMax = 22;
	public const int PerCur = 23;
	public const int Jump = 24;
	public const int Flash = 25;
	public const int Dash = 26;
	public const int Hook = 27;
	public const int LockPeople = 28;
	public const int LockPos = 29;
	public const int Summon = 30;
	public const int ShouWangDaZhao = 31;
	public const int Thorns = 32;
	public const int AddMp = 33;
	public const int SubMp = 34;

	/// <summary>
	/// This value sits apart from the consecutive codes 1 to 34.
	/// </summary>
	public const int LinkSkill = 100;
}
