// Stand-in for the host program's library PMUtils (not served by any registry): its log file.
using System;
using System.IO;

namespace PMUtils.Utils
{
    public static class LogHelper
    {
        public const string LogFileName = "PMUtils.log";
        private static readonly object _lock = new object();

        /// <summary>
        /// Appends the line, with its time, to the log file in the working folder.
        /// </summary>
        public static void WriteLogFile(string message)
        {
            lock (_lock)
            {
                File.AppendAllText(LogFileName, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
        }
    }
}
