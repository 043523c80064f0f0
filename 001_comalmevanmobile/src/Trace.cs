using System;

namespace com.almevan.mobile
{
    public enum LogColor { FgDefault, FgGreen, FgRed, FgYellow }

    /// <summary>
    /// Trace lines of the state machine and devices. They go to standard error, so the screen the
    /// host prints on standard output stays plain.
    /// </summary>
    public static class Trace
    {
        public static bool bEnabled = Environment.GetEnvironmentVariable("LORRALOR_TRACE") != null;

        public static void WriteLine(String message)
        {
            if (bEnabled)
                Console.Error.WriteLine(message);
        }

        public static void WriteFlow()
        {
            WriteLine("----");
        }

        public static void WriteColor(LogColor color, String message)
        {
            WriteLine(message);
        }
    }
}

namespace com.almevan.mobile.dotNet
{
    /// <summary>
    /// Trace lines of the signature pad.
    /// </summary>
    public static class EcTraceLog
    {
        public static void trace(String message)
        {
            Trace.WriteLine(message);
        }
    }
}
