/*
 * Holds a fight's HeroData list, which starts out empty.
 */
using BattleCore.Common;
using BattleCore.Constg;
using BattleCore.FightLogic;
using BattleCore.Log;
using BattleCore.Proto;
using System.Collections.Generic;

namespace BattleCore.LogicMgr
{
    public class FightData
    {
        public List<HeroData> HeroList =new List<HeroData>();//这里带上了编号
        public FightData()
        {
        }
    }
}
