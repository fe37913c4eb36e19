/*
 * Groups the fight records of one skill cast by one attacker, with a separate record list for each
 * defender id.
 */
using System.Collections.Generic;
using Client2server;

public class BigSkillVo
{
    public long atkId;
    public int skillId;
    public List<FightRecord> allRecord;
    public Dictionary<long, List<FightRecord>> defObjIds = new Dictionary<long, List<FightRecord>>();

}
