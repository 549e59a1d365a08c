// Engine stand-in (Unity): Debug, logging to the console one line per message.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Always true here; Unity gives false in non-development player builds.
            get { return true; }
        }

        public static void Log(object message)
        {
            Console.WriteLine("[Log] " + Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[Warning] " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + Text(message));
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
