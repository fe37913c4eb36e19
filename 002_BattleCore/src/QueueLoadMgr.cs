/*
 * Runs load tasks one at a time. StartLoad records the queue size and starts the first task, and
 * Update drives only the current task. Each task's EndTask calls NextTask, which reports progress
 * and starts the next task until the queue empties.
 */
using System;
using System.Collections.Generic;

using Assets.Script.Load;
using Newtonsoft.Json;
using UnityEngine;
using LitJson;
using XLua;
using System.Collections;

/// <summary>
/// 加载管理器。
/// 按队列依次执行加载任务，并通知加载进度和完成。
/// </summary>
public class QueueLoadMgr : Singleton<QueueLoadMgr>
{
    public delegate void LoadConfigDoneSingle(int doneCount, int totalCount);
    public event LoadConfigDoneSingle onLoadConfigDoneSingle;
    public delegate void LoadConfigDoneComplete();
    public event LoadConfigDoneComplete onLoadConfigDoneComplete;

    private LoadTaskBase _curTask;
    private int _totalCount;
    private readonly Queue<LoadTaskBase> _queue = new Queue<LoadTaskBase>();
    bool _isLoading = false;

    public void AddLoadTask(LoadTaskBase task)
    {
        _queue.Enqueue(task);
    }

    public void Init()
    {
        _isLoading = false;
        _queue.Clear();
    }

    /// <summary>
    /// 开始加载任务队列，已经在queue里面的任务需要外部在添加到queue之前完成初始化
    /// </summary>
    public void StartLoad()
    {
        _isLoading = true;
        // Counted once here; tasks enqueued later are not in the reported total.
        _totalCount = _queue.Count;
        NextTask();
    }

    public void NextTask()
    {
        if(onLoadConfigDoneSingle != null)
        {
            // Example with three tasks: StartLoad reports 0 of 3, and each finished task reports
            // 1, 2, then 3 of 3, after which completion fires.
            onLoadConfigDoneSingle(_totalCount - _queue.Count, _totalCount);
        }

        if (_queue.Count > 0)
        {
            _curTask = _queue.Dequeue();
            _curTask.StartTask();
        }
        else
        {
            if (onLoadConfigDoneComplete != null)
            {
                onLoadConfigDoneComplete();
            }

            // Clearing the flag and the current task makes Update idle until StartLoad runs again.
            LoadComplete();
        }
    }

    private void LoadComplete()
    {
        _isLoading = false;
        _curTask = null;
    }    

    public void Update()
    {
        if(!_isLoading || _curTask == null)
        {
            return;
        }

        _curTask.UpdateTask();
    }

}
