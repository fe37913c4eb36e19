/// <summary>
/// Integer ids for troop and soldier states, compared with CurState and passed to ChangeState, plus
/// one static instance of each troop state class. Every troop in a given state shares that one
/// instance, so any fields on it are shared across troops.
/// </summary>
public class TroopState
{
    // 全局
    public const int Global = 1000;

    // 待机
    public const int Idle = 1001;

    // 冲锋
    public const int BreakRun = 1002;

    //射击
    public const int Shoot = 1003;

    //冲锋
    public const int Rush = 1004;

    //防御
    public const int Defense = 1005;
    //对峙
    public const int Confrontation = 1006;
    //寻找攻击
    public const int SearchAtk = 1007;

    public static TroopStateIdle s_pStateIdle = new TroopStateIdle();
    public static TroopStateBreakRun s_pStateBreakRun = new TroopStateBreakRun();
    public static TroopStateShoot s_pStateShoot = new TroopStateShoot();
    public static TroopStateRush s_pStateRush = new TroopStateRush();
    public static TroopStateDef s_pStateDef = new TroopStateDef();
    public static TroopStateConfrontation s_pStateConfrontation = new TroopStateConfrontation();
    public static TroopStateSearchAtk s_pStateSearchAtk = new TroopStateSearchAtk();
    public static TroopStateGlobal s_pStateGlobal = new TroopStateGlobal();
}
