// Stand-in for UnityEngine.Coroutine and the yield instructions: a coroutine steps its (nested) enumerators until they wait.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    // Waits on the unscaled game clock that the player loop advances.
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_Until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_Until < 0f) m_Until = Time.unscaledTime + waitTime;
                if (Time.unscaledTime < m_Until) return true;
                m_Until = -1f;
                return false;
            }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal string m_MethodName;
        internal bool m_Done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        int m_ResumeFrame;
        float m_ResumeTime;
        bool m_EndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Root = routine;
            m_MethodName = methodName;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            m_Done = true;
            PlayerLoop.s_Coroutines.Remove(this);
        }

        // Whether the coroutine may go on in this phase of the frame (endOfFrame: the end-of-frame phase).
        internal bool Ready(bool endOfFrame)
        {
            if (m_Done || endOfFrame != m_EndOfFrame) return false;
            if (Time.frameCount < m_ResumeFrame) return false;
            if (m_Wait is WaitForSeconds) return Time.time >= m_ResumeTime;
            if (m_Wait is Coroutine c) return c.m_Done;
            if (m_Wait is AsyncOperation op) return op.isDone;
            if (m_Wait is CustomYieldInstruction y) return !y.keepWaiting;
            return true;
        }

        // Runs the enumerators until one yields something to wait on; a finished nested enumerator resumes its parent at once.
        internal void Step()
        {
            while (!m_Done)
            {
                IEnumerator top = m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_Done) return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { m_Stack.Push(nested); continue; }
                m_Wait = y;
                m_EndOfFrame = y is WaitForEndOfFrame;
                m_ResumeFrame = Time.frameCount + (m_EndOfFrame && !PlayerLoop.s_InEndOfFrame ? 0 : 1);
                if (y is WaitForSeconds w) m_ResumeTime = Time.time + w.m_Seconds;
                return;
            }
        }
    }
}
