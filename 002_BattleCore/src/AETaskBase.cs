/*
 * Base for chainable tasks: DoTask starts the work, and OnComplete raises OnCompleteEvent with the
 * task itself.
 */
using System;

public abstract class AETaskBase
{
    public event Action<AETaskBase> OnCompleteEvent;

    protected virtual void OnComplete()
    { 
        if (OnCompleteEvent != null)
            OnCompleteEvent(this);
    } 
    public abstract void DoTask();
}
