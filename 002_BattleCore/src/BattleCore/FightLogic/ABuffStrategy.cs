/*
 * Typed base for buff strategies. The untyped OnAttachBuff and OnDetachBuff forward to the
 * abstract OnAttach and OnDetach only when the buff is a T.
 */
using BattleCore.Common;

namespace BattleCore.FightLogic
{
    public abstract class ABuffStrategy<T>: IBuffStrategy where T : Buff
    {
        protected  ABuffStrategy()
        {
        }

        public abstract void OnAttach(T buff);
        public abstract void OnDetach(T buff);

        public void OnAttachBuff(Buff buff)
        {
            // A null buff or one of another subtype fails this test and is ignored without any
            // error.
            if (buff is T)
            {
                OnAttach(buff as T);
            }
        }

        public void OnDetachBuff(Buff buff)
        {
            if (buff is T)
            {
                OnDetach(buff as T);
            }
        }
    }
}
