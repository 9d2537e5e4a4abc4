// Stand-in for the Unity engine's Debug log: writes to the console (the host prints it) and keeps the lines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Every line logged since start, for the host and tests to read.</summary>
        public static readonly List<string> Lines = new List<string>();

        /// <summary>Raised for each line written.</summary>
        public static event Action<string> Logged;

        private static void Write(string level, object message)
        {
            var line = level + ": " + message;
            lock (Lines) Lines.Add(line);
            Logged?.Invoke(line);
        }

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogException(Exception exception) { Write("Exception", exception); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message, Object context) { LogError(message); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
