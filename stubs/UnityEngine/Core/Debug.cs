// Stand-in for UnityEngine.Debug (Unity engine): log lines written to Debug.Out (default Console.Out).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        // Stand-in only: where log lines go; the host or tests may replace it.
        public static TextWriter Out { get; set; } = Console.Out;

        static void Write(string line)
        {
            TextWriter w = Out;
            if (w == null)
                return;
            lock (w)
                w.WriteLine(line);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message) { Write(Text(message)); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: " + Text(message)); }
        public static void LogError(object message) { Write("Error: " + Text(message)); }
        public static void LogException(Exception exception) { Write("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { Write("Exception: " + exception); }
    }
}
