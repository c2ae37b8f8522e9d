using System;
using System.Diagnostics;

namespace Logging
{
    /// <summary>
    /// Writes the library's internal messages to the trace listeners.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Writes one line with the time, category, class, method and message; never throws.
        /// </summary>
        public static void LogInternalMessage(InternalLogCategory category, string message, string className, string methodName)
        {
            try
            {
                Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}.{3}: {4}", DateTime.Now, category, className, methodName, message));
            }
            catch
            {
            }
        }
    }
}
