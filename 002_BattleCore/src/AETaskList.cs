/*
 * Runs queued tasks one after another as a single task and completes when the queue empties. An
 * empty list completes at once on DoTask.
 */
using System.Collections.Generic;

public class AETaskList : AETaskBase
{
    private Queue<AETaskBase> _queue = new Queue<AETaskBase>();

    private int _delayTime = 0;

    public AETaskList(int delayTime=0)
    {
        _delayTime = delayTime;
    }

    public void AddTask(AETaskBase task)
    {
        _queue.Enqueue(task);
    }

    public override void DoTask()
    {
        NextTask(); 
    }

    private void NextTask()
    {
        if (_queue.Count > 0)
        {
            AETaskBase task = _queue.Dequeue();
            // Subscribed before DoTask so that a task completing synchronously still advances the
            // list.
            task.OnCompleteEvent += OnTaskComplete;
            task.DoTask();
        }
        else
        {
            OnComplete();
        } 
    }
     

    private void OnTaskComplete(AETaskBase task)
    {
        task.OnCompleteEvent -= OnTaskComplete;
         
        if (_delayTime == 0)
            NextTask();
        else
        {
            // Clears any pending call first. delayTime is in milliseconds, since TimerManager
            // divides it by 1000.
            TimerManager.RemoveTimer(NextTask);
            TimerManager.OnceTimer(_delayTime, NextTask, AETimeType.NORMAL);
        }
    }
}
