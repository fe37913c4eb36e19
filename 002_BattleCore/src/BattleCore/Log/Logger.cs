/*
 * Process-wide logger reached through SingleInstance<Logger>.Inst that forwards every call
 * unchanged to the ILogger held in Log.
 */
using BattleCore.Common;

namespace BattleCore.Log
{
    public class Logger : SingleInstance<Logger>, ILogger
    {
        /// <summary>
        /// Starts as a console DefaultLogger; because it is a public field, it can be replaced to
        /// redirect all output.
        /// </summary>
        public ILogger Log = new DefaultLogger();
        public Logger()
        {
        }

        public void Debug(string logString)
        {
            Log.Debug(logString);
        }

        public void Error(string logString)
        {
            Log.Error(logString);
        }

        public void Warn(string logString)
        {
            Log.Warn(logString);
        }

        public void DebugFormat(string logString, params object[] vars)
        {
            Log.DebugFormat(logString, vars);
        }

        public void ErrorFormat(string logString, params object[] vars)
        {
            Log.ErrorFormat(logString, vars);
        }

        public void WarnFormat(string logString, params object[] vars)
        {
            Log.WarnFormat(logString, vars);
        }
    }
}
