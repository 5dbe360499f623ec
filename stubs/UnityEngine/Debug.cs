// Part of the stand-in for Unity's engine: Debug (log lines go to standard error).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message) { Console.Error.WriteLine(prefix + (message == null ? "Null" : message.ToString())); }

        public static void Log(object message) { Write("", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }
}
