/// <summary>
/// Integer message ids named with C2S and S2C prefixes; where a request and its reply are both
/// listed, as with 110 and 1471, they share the same number. The string constants are private, so
/// only this class can read them.
/// </summary>
public class MsgId
{
    public const int S2CGetDetailFightInfoRt = 104;
    public const int S2CGetHeroFightReportRt = 105;
    public const int C2SNewShowNearMap = 110;
    public const int S2CNewShowNearMapRt = 110;
    public const int S2CAllMailsRt = 450;
    public const int S2CJjcFight = 720;
    public const int C2SInstanceFight = 1471;
    public const int S2CInstanceFightRt = 1471;
    public const int S2CUpdateLandBelong = 3014;
    public const int S2CWalkRobotUpdate = 3139;
    public const int S2CWalkRobotShow = 3140;
    public const int S2CBigMapRef = 3171;
    public const int S2CMonsterDamageInfo = 3176;
    public const int KickPlayerOffline = 3371;
    private const string MarkInfo = "MarkInfo";
    private const string MonsterDamageInfo = "MonsterDamageInfo";
    private const string AllianceMarkInfo = "AllianceMarkInfo";
    private const string AllianceInfo = "AllianceInfo";
}
