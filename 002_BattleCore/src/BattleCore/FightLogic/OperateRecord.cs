/*
 * Plain record of one operation: frame, acting entity id, operation type and auto-fight flag.
 */
namespace BattleCore.FightLogic
{
    public class OperateRecord
    {
        public int Frame { get; set; }
        public int EntityId { get; set; }
        public int OperateType { get; set; }
        /// <summary>
        /// 是否托管的操作
        /// </summary>
        public int AutoFight { get; set; }
    }
}
