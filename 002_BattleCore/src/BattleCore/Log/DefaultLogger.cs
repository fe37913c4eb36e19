/*
 * Writes log lines to the console in a colour per level (white for debug, yellow for warn, red for
 * error) and resets the colour after each line.
 */
using System;

namespace BattleCore.Log
{
    class DefaultLogger:ILogger
    {
        public DefaultLogger()
        {
        }

        public void Debug(string logString)
        {
            Console.ForegroundColor = ConsoleColor.White;
            Console.WriteLine(logString);
            Console.ResetColor();
        }

        public void Error(string logString)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(logString);
            Console.ResetColor();
        }

        public void Warn(string logString)
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine(logString);
            Console.ResetColor();
        }



        /// <summary>
        /// Console.WriteLine(string, object[]) applies composite formatting, so braces in logString
        /// that do not match vars make it throw FormatException.
        /// </summary>
        public void DebugFormat(string logString, params object[] vars)
        {
            Console.ForegroundColor = ConsoleColor.White;
            Console.WriteLine(logString, vars);
            Console.ResetColor();
        }

        public void ErrorFormat(string logString, params object[] vars)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(logString, vars);
            Console.ResetColor();
        }

        public void WarnFormat(string logString, params object[] vars)
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine(logString, vars);
            Console.ResetColor();
        }

        
    }
}
