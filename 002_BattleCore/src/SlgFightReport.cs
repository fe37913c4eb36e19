using System;
using System.Collections.Generic;



    /// <summary>
    /// A complete fight report. The attacker and defender entries share the 1/2 leftOrRight
    /// convention used in the lists below.
    /// </summary>
    [Serializable]
    public class SlgFightReport
    {
        public int fightType;//战斗类型 1 普通战斗 2 PVE 3 SVS
        public int reportType;//战报类型 0 有战斗或等待进度条，战报且结束时请客户端播放胜负动画
        public int fightResult;//战斗结果 战斗结果。 1 进攻方胜利，-1 防守方胜利(对于进攻方来说)
        /// <summary>
        /// All of these default to null, so readers must check before use.
        /// </summary>
        public ReportFightPlayerInfo atkFightPlayerInfo = null;//进攻方基本信息
        public ReportFightPlayerInfo defFightPlayerInfo = null;//防守方基本信息
        public List<ReportSoliderForce> soliderForceInfo = null;//兵力变化信息
        public List<ReportHeroForce> heroForceInfo = null;//将领信息，本次战报中将领的信息
    }

    /**
   * 兵力的变化信息
   * 常量；struct.s2c.FightPhase.FightPhase.k2SFightResultReport 是  k2SFightResultReport = 5; // 战报	
		// struct.s2c.FightPhase.FightResultReport
				  1:array<SoliderForceMsg>	soliderForceInfo					 	  
*/
    [Serializable]
    public class ReportSoliderForce
    {
        //#0# 不要改变他们的变量名字,和服务器有交互，另外这个类会存到数据库里，变了需要通知服务器

        // #SlgFightBase# 1 代表进攻方，2代表防守方
        public int leftOrRight;
        // #SlgFightBase#兵种id
        public int protoId;
        // #SlgFightBase#此句兵战斗前的兵力数量
        public int bingliBeforeFight;
        // #SlgFightBase#此句兵战斗后的兵力数量
        public int bingliAfterFight;
        // #SlgFightBase#进攻方的匹配对象兵力
        public int matchAtkSoliderNum;
        // #SlgFightBase#攻击方的击杀信息
        public List<KillInfo> killData;
    }

    /// <summary>
    /// One hero's state in a report. A true king marks the lord hero. leftOrRight follows the same
    /// 1 = attack, 2 = defend rule.
    /// </summary>
    [Serializable]
    public class ReportHeroForce
    {
        //不要改变他们的变量名字,和服务器有交互，另外这个类会存到数据库里，变了需要通知服务器

        // #SlgFightBase#1 代表进攻方，2代表防守方
        public int leftOrRight;
        // #SlgFightBase#将领protoid
        public int protoId;
        // #SlgFightBase#武力值
        public int heroPower;
        // #SlgFightBase#将领是否是君主
        public bool king;
        // #SlgFightBase#将领的星数
        public int star;
        // #SlgFightBase#将领觉醒值
        public int awake;
    }
    [Serializable]
    public class ReportFightPlayerInfo
    {
        /// <summary>
        /// The player id is a long, unlike the int ids used elsewhere in the report.
        /// </summary>
        public long playerId;                  //玩家id
        public string playerName;        //玩家名称
        public string allianceName;    //玩家联盟名

        /// <summary>
        /// A newly constructed instance starts with zero ids and an empty nickName.
        /// </summary>
        public int relicId = 0;                     //明日之遗迹(大将居住在该遗迹中)的遗迹的id	
        public int strongholdId = 0;                //要塞的占领者是本玩家
        public int lordProtoId = 0;					//君主将领protoId
        public string nickName = "";	// s2c.FightPhase.FightPhase.g_Nickname
    }
