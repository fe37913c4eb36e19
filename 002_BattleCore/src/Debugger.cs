/*
 * Static wrappers over Unity's Debug logging. Each method forwards its message to the matching
 * Debug call only while the shared LogOpen flag is true, so setting the flag to false silences
 * every message routed through here.
 */
using UnityEngine;


public class Debugger
{
    /// <summary>
    /// Read on every call, so switching it at runtime takes effect on the next log call.
    /// </summary>
    public static bool LogOpen = true;
    // debuger的on off开关

    public static bool EnableShowLoadInfo = true;
    // editor模式显示加载时间信息

    public static bool EnablePerformance = true;
    // 是否启动性能调试

    public Debugger()
	{
	}

    public static void Log(string str)
    {
        if (!LogOpen)
            return;

        Debug.Log(str);
    }

    public static void LogWarning(string str)
    {
        if (!LogOpen)
            return;

        Debug.LogWarning(str);
    }

    // 输出错误
    public static void LogError(string str)
    {
        if (!LogOpen)
            return;

        Debug.LogError(str);
    }

    public static void LogFormat(string format, params object[] args)
    {
        if (!LogOpen)
            return;

        Debug.LogFormat(format, args);
    }
}
