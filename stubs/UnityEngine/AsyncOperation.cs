// Stand-in for UnityEngine.AsyncOperation: an operation that the engine completes on a later frame; coroutines wait on it.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        bool m_Done;
        Action<AsyncOperation> m_Completed;

        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : m_Progress; } }
        public int priority { get; set; }
        /// <summary>
        /// Nothing in this class reads it; in Unity, false holds a scene load at 0.9 progress.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add { if (m_Done) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        internal void SetDone()
        {
            if (m_Done) return;
            m_Done = true;
            m_Progress = 1f;
            Action<AsyncOperation> c = m_Completed;
            m_Completed = null;
            c?.Invoke(this);
        }
    }
}
