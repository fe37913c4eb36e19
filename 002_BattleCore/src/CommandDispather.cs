/*
 * Queues render commands and drains them on each world update under a time budget, so drawing many
 * world objects is spread across frames. Callers enqueue either through AddDrawObjectCommand,
 * which takes a pooled DrawObjectCmd, or through AddCommand. OnWorldUpdate then runs
 * ExecuteNextCommand. DrawObject skips the queue and instantiates at once.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// 世界地图 渲染指令分发器
/// </summary>
public class CommandDispather : IInvokerCenter
{
    private static CommandDispather _instance;
    /// <summary>
    /// 指令队列
    /// </summary>
    private readonly Queue<ICommand> _commands = new Queue<ICommand>();

    /// <summary>
    /// 记录执行开始时间
    /// 判断消耗时间超过10ms退出
    /// </summary>
    private readonly Stopwatch _stopwatch;
    private const int MaxPerFrameConsumeTime = 10;
    
    private CommandDispather()
    {
        _stopwatch = new Stopwatch();
    }

    /// <summary>
    /// Created lazily on first access, with no locking around the check.
    /// </summary>
    public static CommandDispather Instance => _instance = _instance ?? new CommandDispather();


    /// <summary>
    /// 执行多帧指令
    /// </summary>
    public void OnWorldUpdate()
    {
        ExecuteNextCommand();
    }
    
    #region DrawObject

    /// <summary>
    /// 这是一个即时方法
    /// 由于新增复杂度 会导致多帧不顺滑
    /// </summary>
    /// <param name="worldObjectBase"></param>
    public void DrawObject(WorldObjectBase worldObjectBase)
    {
        if (worldObjectBase == null)
        {
            return;
        }
        
        worldObjectBase.InstanceGObj();
    }

    /// <summary>
    /// 添加绘制GObj指令到指令队列
    /// </summary>
    /// <param name="worldObjectBase"></param>
    public void AddDrawObjectCommand(WorldObjectBase worldObjectBase)
    {
        var item = DrawObjectCmd.Pool.GetItem(worldObjectBase);
        AddCommand(item);
    }

    #endregion

    public void ExecuteCommand(ICommand command)
    {
        command?.Execute();
    }

    /// <summary>
    /// 添加指令队列
    /// </summary>
    public void AddCommand(ICommand command)
    {
        if (_commands == null || command == null)
        {
            return;
        }
        
        _commands.Enqueue(command);
    }

    /// <summary>
    /// 在一些特殊情况需要清理指令队列
    /// </summary>
    public void ClearCommand()
    {
        _commands?.Clear();
        // Queued commands are dropped here without running Execute, which is where a DrawObjectCmd
        // returns itself, so the shared pool is cleared as well.
        DrawObjectCmd.Pool.ClearPool();
    }

    private uint MaxPerFrameCostTime = 10;
    private float _perFrameCostTime = 0;
    public void ExecuteNextCommand()
    {
        if (_commands == null)
        {
            return;
        }

        _stopwatch.Restart();
        _perFrameCostTime = 0;
       
        // Stops when the queue is empty, when the costs reported by Execute add up to 10, or after
        // 10 ms of wall time. For example, three commands reporting 4 each stop the loop after the
        // third (12 ≥ 10). The check runs before each command, so one slow command can overrun the
        // budget.
        while (_commands.Count > 0
            && _perFrameCostTime < MaxPerFrameCostTime
            && _stopwatch.ElapsedMilliseconds < MaxPerFrameConsumeTime)
        {
            var next = _commands.Dequeue();
            float cost = next.Execute();
            _perFrameCostTime += cost;
        }
        
        _stopwatch.Stop();
    }
}
