using System;
using System.Diagnostics;

namespace Optec
{
    /// <summary>
    /// Writes the drivers' and the controllers' log messages to System.Diagnostics.Trace.
    /// </summary>
    public static class EventLogger
    {
        public static void LogMessage(string message, TraceLevel level)
        {
            Trace.WriteLine(message, level.ToString());
        }

        public static void LogMessage(Exception ex)
        {
            Trace.WriteLine(ex.ToString(), TraceLevel.Error.ToString());
        }
    }
}
