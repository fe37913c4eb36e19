/*
 * Data record of one battle behavior: frame, sender and receiver ids, behavior type, plus optional
 * int, entity and keyed-array parameters.
 */
using System.Collections.Generic;

namespace BattleCore.FightLogic
{
    public class FightRecord
    {
        public int Frame { get; set; }
        public int SenderId { get; set; }
        public int ReceiverId { get; set; }
        public int BehaviorType { get; set; }

        public Dictionary<int, int> IntParaMap { get; set; }
        public List<Entity> EntityList { get; set; }
        public List<KeyValuePair<int, Dictionary<int, int>>> ArrayParaList { get; set; }
    }
}
