namespace BattleCore.Constg
{
    // 战斗相关常数定义
    public enum AtkIndexEnum
    {
        /// <summary>
        /// Starts at 1, so SkillA is 2 and SkillC 4.
        /// </summary>
        NormalAttack = 1,
        SkillA,
        SkillB,
        SkillC,
    }

    public enum BoolEnum
    {
        /// <summary>
        /// FALSE is 0 and TRUE 1; any other cast int has no name.
        /// </summary>
        FALSE = 0,
        TRUE,
    }

    public enum FightSideEnum
    {
        /// <summary>
        /// Zero-based unlike most enums here, so default(FightSideEnum) is ATK_SIDE.
        /// </summary>
        ATK_SIDE = 0,
        DEF_SIDE,
    }

    public enum FightResultEnum
    {
        /// <summary>
        /// 0 means the fight is still going; LOSE is 1 and WIN 2.
        /// </summary>
        FIGHT_RESULT_ING = 0,
        FIGHT_RESULT_LOSE,
        FIGHT_RESULT_WIN,
    }

    public enum AtkTypeEnum
    {
        WuliXing = 1,
        FashuXing = 2
    }

    public enum SkillBigTypeEnum
    {
        NormalAttack = 0,   // 普攻（技能无类型）
        UniqueSkill = 1,
        ActiveSkill,
        PassiveSkill,
    }

    public enum PosTypeEnum
    {
        FrontRow = 1,
        MiddleRow,
        BackRow,
    }

    public enum PropertyGrowEnum
    {
        /// <summary>
        /// Codes 31 to 34 and 40 overlap RecordPropertyEnum, where 31 is PassiveSkillList, so don't
        /// mix the two types.
        /// </summary>
        ARR_PUGONG_GROWTH = 31,
        ARR_FANGYU_GROWTH = 32,
        ARR_MOULUE_GROWTH = 33,
        ARR_MOUFANG_GROWTH = 34,
        ARR_HP_GROWTH = 40,
    }

    public enum OperateTypeEnum
    {
        LaunchUniqueSkill = 1,
        SetAutoFight,
    }

    public enum RecordIdEnum
    {
        /// <summary>
        /// Starts at 101 and counts up, so LogProperty is 112 and LogLaunchUniqueSkillFailed 117.
        /// </summary>
        LogMove = 101,
        LogMoveEnd,
        LogStartAttack,
        LogBeginAttack,
        LogAttack,
        LogSingSkill,
        LogLaunchSkill,
        LogLaunchSkillEffect,
        LogSkillEffect,
        LogAttachBuff,
        LogDetachBuff,
        LogProperty,
        LogDie,
        LogFightFinish,
        LogRevive,
        LogCreateSceneEntity,
        LogLaunchUniqueSkillFailed,
    }

    public enum RecordPropertyEnum
    {
        //属性相关
        ARR_WUGONG = 1,       //物攻
        ARR_WUFANG = 2,       //物防
        ARR_FAGONG = 3,       //法攻
        ARR_FAFANG = 4,       //法防
        ARR_INTERVAL = 5,     //攻击间隔
        ARR_GONGJIJULI = 6,   //攻击距离
        ARR_BAOJI = 7,        //暴击值
        ARR_BAOJILV = 8,      //暴击率
        ARR_SUDU = 9,         //速度
        ARR_HPLIMIT = 10,     //Hp上限
        ARR_HPRECOVREY = 11,  //回血量
        ARR_MORALERECOVERY = 12,  //士气回复
        ARR_ATKADDHP = 13,        //攻击回复Hp
        ARR_ATKADDMORALE = 14,    //攻击回复士气
        ARR_DODGE = 15,           //闪避

        //战斗相关
        ProtoId = 20,
        /// <summary>
        /// Codes are explicit with gaps (21, 40, 45 to 49, 54 and 55); new entries need unused numbers.
        /// </summary>
        UnitType = 22,
        AtkType = 23,
        FightSide = 24,
        MoraleLimit = 25,
        Lv = 26,
        KillAddMorale = 27,
        ActionOrder = 28,     // 行动顺序
        UniqueSkillList = 29,
        ActiveSkillList = 30,
        PassiveSkillList = 31,
        AttachHeroId = 32,
        TouchVolume = 33, //触碰体积
        AtkAnimation = 34, //攻击动画信息
        Star = 35,  // 星级
        Awake = 36,
        BulletSpeed = 37,  // 弹道飞行速度
        AtkVolume = 38,  //物体体积
        UnitCnt = 39,    //数量
        CureLimit = 41,  //治疗上限
        PhysicsFlag = 42,  //场景实体标记
        BattlePower = 43,  //战力
        State = 44,      //状态

        Hp = 50,
        Morale = 51,
        PosX = 52,
        PosY = 53,
        AliveTime = 56,
        Exp = 57,
        Intimacy = 58,

        CostHp = 200,           //消耗的Hp
        AddHp = 201,            //恢复的Hp
        CostMorale = 202,       //消耗的士气
        AddMorale = 203,        //恢复的士气
        IsDodge = 204,          //是否闪避攻击
        IsCrit = 205,           //是否暴击攻击
        SkillId = 206,          //技能ProtoId
        SkillEffId = 207,       //技能效果ProtoId
        ToPosX = 208,           //去往的坐标X
        ToPosY = 209,           //去往的坐标Y
        MoveSpeed = 210,        //移动速度
        FromPosX = 211,         //技能发射自何处X
        FromPosY = 212,         //技能发射自何处Y
        AtkIndex = 213,         //攻击序号
        BuffId = 214,           //Buff的ProtoId
        SkillMainEntity = 215,  //技能攻击目标
        SkillTargetEntity = 216,//技能效果作用目标
        EntityId = 217,         //实体id

        FightResult = 300,      //战斗结束
    }

    public enum RecordDataType
    {
        AtkDeadHeroNum = 1,     //损失武将数
        AtkTotalBeDamage,       //受到总伤害
        AtkLaunchedSkillNum,    //释放技能数
        AtkAsignHeroInBattle,   //出阵武将
        WinBattle,              //胜利

        /// <summary>
        /// Jumps to 10 and 20, while AtkDeadHeroNum through WinBattle are 1 to 5.
        /// </summary>
        AtkHpBeforeFight = 10,  //战前总血量
        AtkHpAfterFight = 11,   //战后总血量
        DefHpBeforeFight = 20,  //战前总血量
        DefHpAfterFight = 21,   //战后总血量
    }
    public enum BuffTakeEffectTimeEnum
    {
        OnDead = 1,
        OnProtectCoverRemove,
        OnHpChange,
        OnBuffAttach,

        /// <summary>
        /// The explicit 5 and 10 match the implicit count, so values run 1 to 20 without gaps.
        /// </summary>
        OnBuffHeart = 5,
        OnBuffDetach,
        OnStartMove,
        OnStartAttack,
        OnStartLaunchSkill,

        OnSelectTarget = 10,
        OnHpRecovery,
        OnControl,
        OnBeforeHurt,
        OnAfterHurt,
        OnHurt,
        OnBeHurt1,
        OnBeHurt2,

        OnBeHurt3,
        OnCheckDistance,
        OnDotHurt,
    }

    public enum CampFilterEnum
    {
        None = 0,               //无需目标
        FriendlyForce = 1,      //友军
        EnemyForce,             //敌军
        NoDistinguish,          //不区分敌我
        SelfForce,             //自身
        FriendlyForceExceptSelf,        //除自身以外的友军
    }

    public enum RangeFilterEnum
    {
        /// <summary>
        /// Starts at 1, so FanShapedAoe is 9.
        /// </summary>
        Self = 1,           //自身
        AtkTarget,          //攻击对象
        AoeBySelf,          //自身为原点造成范围效果
        AoeByAtkTarget,     //被攻击对象为原点造成范围效果
        LineAoe,            //n格直线范围内全部
        FullScreenAoe,      //战场范围全部
        PosByAtkTarget,     //某个特定格子，通过攻击指定
        PosBySelf,          //某个特定格子，自身位置+偏移
        FanShapedAoe,       //扇形区域
    }

    public enum BuffFilterEnum
    {
        BuffCover = 1,          //直接替换
        BuffIgnore,             //新的Buff抛弃
        BuffCompareByTime,      //通过时间长来判断新Buff是否替换旧Buff
    }

    public enum BuffConflictEnum
    {
        /// <summary>
        /// NoConflict is 0, so an unset value reads as no conflict.
        /// </summary>
        NoConflict = 0,
        ConflictAndReplace = 1,
        ConflictAndNoReplace = 2,
    }

    public enum EntityTypeEnum
    {
        /// <summary>
        /// Starts at 1; a zero entity type matches no member.
        /// </summary>
        Hero = 1,
        Skill = 2,
        Summoned = 3,   // 召唤物
    }

    public enum StateEnum
    {
        NullState = 0,
        MoveState,
        AttackState,
        SkillState,
        FlyState,
        DieState,
        ReviveState,
    }

    /// <summary>
    /// 技能效果类型（技能效果表的 skillType），1 to 34 and 100 as the effect kinds of the skill effect
    /// table (EnumSkEff); 35 up have no number in the code and are set here.
    /// </summary>
    public enum SkillSmallTypeEnum
    {
        SKILL_SHUNJIANSHANGHAI = 1,         //瞬间伤害 Dmg
        SKILL_CHIXUSHANGHAI = 2,            //持续伤害 LastDmg
        SKILL_SHUNJIANZHILIAO = 3,          //瞬间治疗 Cure
        SKILL_CHIXUZHILIAO = 4,             //持续治疗 LastCure
        SKILL_SHUXINGBIANHUAN = 5,          //属性变化 Prop
        SKILL_XUANYUN = 6,                  //眩晕 Dizzy
        SKILL_CHENMO = 7,                   //沉默 Silence
        SKILL_TIAOFEI = 8,                  //挑飞 Diaup
        SKILL_DAPA = 9,                     //打趴 Beat
        SKILL_JITUI = 10,                   //击退 Repel
        SKILL_MEIHUO = 11,                  //魅惑 Charm
        SKILL_ZUZHIHUIFU = 12,              //阻止恢复 StopRecover
        SKILL_BATI = 13,                    //霸体 SuperArmor
        SKILL_WUDI = 14,                    //无敌 God
        SKILL_WUGONGJIASHANG = 15,          //物攻加伤 AtkAdd
        SKILL_FAGONGJIASHANG = 16,          //法攻加伤 MagicAdd
        SKILL_WUFANGJIANSHANG = 17,         //物防减伤 AtkSub
        SKILL_FAFANGJIANSHANG = 18,         //法防减伤 MagicSub
        SKILL_YICHUYOUYI = 19,              //移除有益 RemoveGoodEff
        SKILL_YICHUYOUHAI = 20,             //移除有害 RemoveBadEff
        SKILL_GONGKU = 21,                  //共苦 Linked
        SKILL_XUELIANGSHANGXIANJIAJIANXUE = 22, //血量上限加减血 PerMax
        SKILL_XUELIANGJIAJIANXUE = 23,      //血量加减血 PerCur
        SKILL_TIAOYUE = 24,                 //跳跃 Jump
        SKILL_SHANXIAN = 25,                //闪现 Flash
        SKILL_TUJIN = 26,                   //突进 Dash
        SKILL_GOUREN = 27,                  //勾人 Hook
        SKILL_DINGREN = 28,                 //定人标记 LockPeople
        SKILL_DINGWEI = 29,                 //定位标记 LockPos
        SKILL_ZHAOHUAN = 30,                //召唤 Summon
        SKILL_FANTAN = 32,                  //反弹 Thorns
        SKILL_SHUNJIANHUIQI = 33,           //瞬间回气 AddMp
        SKILL_SHUNJIANJIANQI = 34,          //瞬间减气 SubMp
        SKILL_FUHUO = 35,                   //复活
        SKILL_XISHOUSHANGHAI = 36,          //吸收伤害（护盾）
        SKILL_CHUFAJINENG = 37,             //触发技能
        SKILL_YIDONGSHIFANGJINENG = 38,     //移动释放技能
        SKILL_ZHIKONG = 39,                 //滞空
        SKILL_BEIHOUSHOUSHANGJIASHEN = 40,  //背后受伤加深
        SKILL_BEIHOUZAOCHENGSHANGHAIJIASHEN = 41, //背后造成伤害加深
        SKILL_DOTSHANGHAIJIASHEN = 42,      //持续伤害加深
        SKILL_FIX_CHIXUHUIXUE = 43,         //固定持续回血
        SKILL_FIX_CHIXUHUIQI = 44,          //固定持续回气
        SKILL_DINGSHEN = 45,                //定身
        SKILL_GUANLIANJINNENG = 100,        //关联技能 LinkSkill
    }

    // 闪现的目标筛选：单位类型与特殊筛选
    public enum StardardModuleTypeEnum
    {
        Enemy = 0,      //不限单位类型
    }

    public enum StardardSectionTypeEnum
    {
        Count = 0,      //不做特殊筛选，按数量随机
    }
}
