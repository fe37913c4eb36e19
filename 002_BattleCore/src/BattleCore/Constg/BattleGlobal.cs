/*
 * Holds the logic frame interval and small conversion and classification helpers.
 */
using BattleCore.Common;

namespace BattleCore.Constg
{
    public static class BattleGlobal
    {
        //游戏逻辑帧间隔（毫秒）
        public static int UpdateTime = 100;

        /// <summary>
        /// BoolToInt gives only 1 or 0. Passing its result to IntToBool always returns the original
        /// bool.
        /// </summary>
        public static int BoolToInt(bool v)
        {
            return v ? 1 : 0;
        }

        /// <summary>
        /// Any nonzero value maps to true, including negative ones.
        /// </summary>
        public static bool IntToBool(int v)
        {
            return v == 0 ? false : true;
        }

        /// <summary>
        /// True only for property ids 1 through 15 inclusive. For example, 0 and 16 give false.
        /// </summary>
        public static bool IsVariableProperty(int property)
        {
            switch(property)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// NullState, MoveState, AttackState and SkillState may be interrupted. Every other state
        /// returns false.
        /// </summary>
        public static bool CanInterruptState(StateEnum state)
        {
            switch(state)
            {
                case StateEnum.NullState:
                case StateEnum.MoveState:
                case StateEnum.AttackState:
                case StateEnum.SkillState:
                    return true;
            }
            return false;
        }
    }
}
