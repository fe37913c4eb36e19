/*
 * Lazily creates one shared T for each closed generic type, using double-checked locking on a
 * private lock object.
 */
namespace BattleCore.Common
{
    public class SingleInstance<T> where T : class, new()
    {
        private static T _instance;
        private static readonly object syslock = new object();

        /// <summary>
        /// OnCreate is a virtual call made here, before a derived constructor's body runs, so
        /// overrides must not rely on state that body sets.
        /// </summary>
        protected SingleInstance() { OnCreate(); }

        public static T Inst
        {
            get
            {
                if (_instance == null)
                {
                    lock (syslock)
                    {
                        if (_instance == null)
                        {
                            _instance = new T();
                        }
                    }
                }
                return _instance;
            }
        }

        protected virtual void OnCreate() { }
    }
}
