/*
 * Log output at three levels (debug, warning, error), each taking either a finished string or a
 * format string with arguments.
 */
namespace BattleCore.Log
{
    /// <summary>
    /// 日志输出接口
    /// </summary>
    public interface ILogger
    {
        void Debug(string logString);
        void Warn(string logString);
        void Error(string logString);
        void DebugFormat(string logString, params object[] vars);
        void WarnFormat(string logString, params object[] vars);
        void ErrorFormat(string logString, params object[] vars);
    }
}
