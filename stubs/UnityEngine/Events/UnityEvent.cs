// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { m_Calls.Add(call); }
        public void Invoke() { foreach (UnityAction c in m_Calls.ToArray()) c(); }
    }
}
