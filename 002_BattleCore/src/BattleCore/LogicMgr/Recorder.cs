/*
 * Collects integer battle statistics into RecordMap under fixed integer keys. BeforeFightRecord
 * sums entity hp per side before the fight. ReceiveRecord counts skill launches by side-0 entities
 * while the fight runs. AfterFightRecord stores surviving hp, the count of zero-hp attacking
 * heroes and hp lost. The hp-lost value uses the total gathered by BeforeFightRecord, so that call
 * must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BattleCore.Constg;
using BattleCore.Common;
using BattleCore.FightLogic;
using BattleCore.Proto;


namespace BattleCore.LogicMgr
{
    /// <summary>
    /// 战斗中记录的数据
    /// </summary>
    public class Recorder
    {
        /// <summary>
        /// Keys 10 and 20 accumulate, key 3 is incremented, and keys 11, 21, 1 and 2 are
        /// overwritten by AfterFightRecord.
        /// </summary>
        public Dictionary<int, int> RecordMap = new Dictionary<int, int>();
        /// <summary>
        /// Side-0 hp total kept apart from RecordMap so AfterFightRecord can derive hp lost. It is
        /// never reset, so repeated BeforeFightRecord calls keep adding to it.
        /// </summary>
        private int totalHpBeforeFight = 0;
        public Recorder()
        {
        }

        public void BeforeFightRecord(EntityManager manager)
        {
            for (int i = 0; i < manager.EntityList.Count; i++)
            {
                var entity = manager.EntityList[i];
                var side = entity.GetIntProperty((int)RecordPropertyEnum.FightSide);
                var hp = entity.GetIntProperty((int)RecordPropertyEnum.Hp);
                // Any non-zero side counts toward key 20. Example: side-0 entities with hp 300 and
                // 200 give key 10 = 500.
                if (side == 0)
                {
                    var curHp = RecordMap.GetOrPut(10, () => 0);
                    RecordMap[10] = curHp + hp;
                    totalHpBeforeFight += hp;
                }
                else
                {
                    var curHp = RecordMap.GetOrPut(20, () => 0);
                    RecordMap[20] = curHp + hp;
                }
            }
        }

        public void AfterFightRecord(FightData atkFightData, FightData defFightData)
        {
            var surviveHp = atkFightData.HeroList.Sum(it => it.Hp);
            RecordMap[11] = surviveHp;
            RecordMap[21] = defFightData.HeroList.Sum(it => it.Hp);
            RecordMap[1] = atkFightData.HeroList.Count((it) =>
            {
                return it.Hp == 0;
            });
            // Hp lost is the starting total minus surviving hp, e.g. 500 - 120 = 380.
            RecordMap[2] = totalHpBeforeFight - surviveHp;
        }


        public void ReceiveRecord(EntityManager manager, int senderId, int receiverId,
            RecordIdEnum behaviorType)
        {  
            switch (behaviorType)
            {
                case RecordIdEnum.LogLaunchSkill:
                    Entity sender = null;
                    // Launches from sender ids not in EntityMap are ignored.
                    if (manager.EntityMap.TryGetValue(senderId, out sender))
                    {
                        var side = sender.GetIntProperty((int)RecordPropertyEnum.FightSide);
                        if (side == 0)
                        {
                            int count = 0;
                            // A missing key leaves count at 0, so the first launch stores 1.
                            RecordMap.TryGetValue(3, out count);
                            RecordMap[3] = count + 1;
                        }
                    }
                    break;
            }
        }
    }
}
