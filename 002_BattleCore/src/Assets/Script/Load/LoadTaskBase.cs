/*
 * Abstract step of the load queue; EndTask hands control back so the queue starts its next task.
 */
using UnityEngine;

namespace Assets.Script.Load
{
    public abstract class LoadTaskBase
    {
        public abstract void StartTask();
        public abstract void UpdateTask();

        public virtual void EndTask()
        {
            Singleton<QueueLoadMgr>.Instance.NextTask();
        }
    }
}
