/*
 * Wraps a single callback as a queue task. StartTask runs the callback, and the task finishes two
 * updates later: right away for a synchronous task, or after CompleteTask is called when the task
 * was built as asynchronous.
 */
using UnityEngine;

namespace Assets.Script.Load
{
    /// <summary>
    /// 最简单的load task产生的对象，使用者构造并添加到QueueLoadMgr 任务队列即可，注意协程使用
    /// </summary>
    public class LoadTaskSingle : LoadTaskBase
    {
        public delegate void LoadTaskFunc();
        public event LoadTaskFunc OnLoadTaskFunc;

        bool _loadDone = false;
        int _delay = 0;
        bool _asyn = false;//等待加载结束的任务置为真，否则假

        public LoadTaskSingle()
        {
        }
        public LoadTaskSingle(bool asyn)
        {
            _asyn = asyn;
        }

        /// <summary>
        /// 异步任务，构造函数中要多传一个参数为真
        /// </summary>
        public LoadTaskSingle(LoadTaskFunc loadFunc, bool asyn = false)
        {
            OnLoadTaskFunc = loadFunc;
            _asyn = asyn;
        }

        /// <summary>
        /// 启动任务
        /// </summary>
        public override void StartTask()
        {
            _loadDone = false;
            _delay = 0;
            if (OnLoadTaskFunc != null)
            {
                OnLoadTaskFunc();
            }
            // Synchronous tasks count as finished as soon as the callback returns.
            if (!_asyn)
            {
                _loadDone = true;
            }
        }

        /// <summary>
        /// 异步完成，设置完成标志，才会进入下一步下个任务
        /// </summary>
        public void CompleteTask()
        {
            _loadDone = true;
        }

        public override void UpdateTask()
        {
            if (!_loadDone)
            {
                return;
            }

            // The first update after completion only raises _delay to 1; the second reaches 2 and
            // leaves the task.
            _delay++;
            if (_delay > 1)
            {
                _loadDone = false;
                _delay = 0;
                // Calls the base version directly, since the override below only clears the
                // callback and would not advance the queue.
                base.EndTask();
            }
        }

        /// <summary>
        /// 回调和任务执行完毕，要清空回调
        /// </summary>
        public override void EndTask()
        {
            if (OnLoadTaskFunc != null)
            {
                OnLoadTaskFunc = null;
            }
        }
    }
}
