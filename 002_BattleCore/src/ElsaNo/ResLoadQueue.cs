/*
 * Loads a list of ResItem entries one after another and fires a single finished callback when the
 * last one has loaded. Jobs and the callback are registered before Run or RunSync. Run drives each
 * item's Load as a coroutine started on the ResMgr singleton, and each completion calls
 * CheckNextJob to start the next index. RunSync does the same with LoadSync, so the whole chain
 * finishes inside the call. Clear bumps runVersion so completions from an earlier run are ignored,
 * which lets a pooled queue be reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ElsaNo
{
    /// <summary>
    /// 资源队列
    /// 加载列表中的内容，依次加载这个列表中的内容
    /// 提示：这个类是为了方便只读编辑避免在UI层直接管理列表加载员操作。
    /// </summary>
    public class ResLoadQueue : IAddLifeRef
    {
        private List<ResItem> jobs = new List<ResItem>();
        private bool isLoading = false;
        /// <summary>
        /// Index of the next job to start; it advances when a job is started, not when it finishes.
        /// </summary>
        private int loadingIndex = 0;
        /// <summary>
        /// Captured by each pending completion callback. Clear increments it, so callbacks from a
        /// cleared run do nothing.
        /// </summary>
        private int runVersion = 0;
        private ResMgr resMgr = null;
        /// <summary>
        /// A private event, so SetFinishedCallBack before a run is the only way to register. It is
        /// set to null after firing.
        /// </summary>
        private event Action<ResLoadQueue> OnQueueFinishedEvent = null;

        public ResLoadQueue()
        {
            resMgr = MonoBehaviourSingleton<ResMgr>.Instance;
        }

        /// <summary>
        /// 设置列表加载完成回调
        /// </summary>
        /// <param name="onFinished">回调方法</param>
        public void SetFinishedCallBack(Action<ResLoadQueue> onFinished)
        {
            // Registration is refused only while a run is active; once a run completes, isLoading
            // is false again.
            if (isLoading)
            {
                Debugger.LogWarning("SetFinishedCallBack need before run");
                return;
            }
            OnQueueFinishedEvent += onFinished;
        }

        /// <summary>
        /// 向列表中增加一个工作项（一个资源对象）
        /// </summary>
        /// <param name="target"></param>
        public void AddJob(ResItem target)
        {
            if (null == jobs)
            {
                return;
            }

            if (isLoading)
            {
                Debugger.LogWarning("AddJob need before run");
                return;
            }
            jobs.Add(target);
        }

        /// <summary>
        /// 向列表中增加一批资源
        /// </summary>
        /// <param name="targets">资源列表</param>
        public void AddJobs(List<ResItem> targets)
        {
            if (null == jobs)
            {
                return;
            }

            if (isLoading)
            {
                Debugger.LogWarning("AddJobs need before run");
                return;
            }
            jobs.AddRange(targets);
        }

        /// <summary>
        /// 开始执行加载列表
        /// </summary>
        public void Run()
        {
            if (isLoading)
            {
                return;
            }
            isLoading = true;
            // CheckNextJob ignores its argument and uses only loadingIndex. An empty job list
            // finishes at once, firing the callback inside Run.
            CheckNextJob(null);
        }

        /// <summary>
        /// 执行列表加载（同步加载）
        /// </summary>
        public void RunSync()
        {
            if (isLoading)
            {
                return;
            }
            isLoading = true;
            // Each LoadSync invokes its callback before returning, so CheckNextJobSync recurses
            // once per job and the finished callback fires before RunSync returns.
            CheckNextJobSync(null);
        }

        /// <summary>
        /// 清理加载列表
        /// </summary>
        public void Clear()
        {
            jobs.Clear();
            // Invalidates the callbacks captured by any load still in flight; the items themselves
            // keep loading.
            runVersion++;
            isLoading = false;
            loadingIndex = 0;
            OnQueueFinishedEvent = null;
        }

        public void AddLifeRef(object lifeRef)
        {
            for (int i = 0; i < jobs.Count; i++)
            {
                ResItem item = jobs[i];
                if (null != item)
                {
                    // Only LOADED, UNUSED or WILL_UNLOAD items get the reference. Items not yet
                    // loaded are skipped, not remembered for later.
                    if (item.State > ResItem.RES_ITEM_STATE.LOADING && item.State < ResItem.RES_ITEM_STATE.UNLOADED)
                    {
                        item.AddLifeRef(lifeRef);
                    }
                }
            }
        }

        public void ChangeState_EditorOnly(ResItem.RES_ITEM_STATE targetState)
        {
            for (int i = 0; i < jobs.Count; i++)
            {
                ResItem item = jobs[i];
                if (null != item)
                {
                    item.ChangeState_EditorOnly(targetState);
                }
            }
        }

        public string MainResName()
        {
            // The last job added is treated as the queue's main resource.
            return (null == jobs||jobs.Count==0) ? string.Empty : jobs[jobs.Count - 1].Data.resName;
        }

        private void TriggerFinishedEvent()
        {
            Action<ResLoadQueue> onFinished = OnQueueFinishedEvent;
            OnQueueFinishedEvent = null;
            if (null == onFinished)
            {
                return;
            }
            onFinished(this);
        }

        /// <summary>
        /// 加载一项
        /// 1、资源属于本包
        /// 2、资源未被加载或者被卸载
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private IEnumerator LoadNextJob(int index)
        {
            ResItem item = jobs[index];
            int version = runVersion;
            // If the item is already LOADING elsewhere, Load only queues this callback, so the
            // queue waits for that other load to finish. If the item is already loaded, the
            // callback fires at once.
            yield return item.Load(r => { if (version == runVersion) CheckNextJob(r); });
        }

        /// <summary>
        /// 检测此次加载（包括执行下次加载）
        /// </summary>
        /// <param name="resItem"></param>
        private void CheckNextJob(ResItem resItem)
        {
            if (loadingIndex >= jobs.Count)
            {
                isLoading = false;
                TriggerFinishedEvent();
                return;
            }

            // The post-increment moves the index forward before the coroutine starts, so a
            // callback that fires synchronously moves on to the following job.
            resMgr.StartCoroutine(LoadNextJob(loadingIndex++));
        }

        /// <summary>
        /// 执行当前列表中的一个加载项
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private void LoadNextJobSync(int index)
        {
            ResItem item = jobs[index];
            int version = runVersion;
            item.LoadSync(r => { if (version == runVersion) CheckNextJobSync(r); });
        }

        /// <summary>
        /// 查看当前列表加载状况，并执行下一次加载
        /// </summary>
        /// <param name="resItem"></param>
        private void CheckNextJobSync(ResItem resItem)
        {
            if (loadingIndex >= jobs.Count)
            {
                isLoading = false;
                TriggerFinishedEvent();
                return;
            }
            LoadNextJobSync(loadingIndex++);
        }
    }
}
