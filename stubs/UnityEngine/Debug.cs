// Stand-in for the Unity engine (UnityEngine): Debug, printing to the console.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        // As the engine prints an exception that a game callback threw: type, message, stack (without
        // the reflection frames of the stand-in's own call).
        public static void LogException(Exception exception)
        {
            string[] lines = (exception.StackTrace ?? "").Split('\n');
            string stack = string.Join("\n", lines.Where(l => !l.TrimStart().StartsWith("at System.Reflection.") && !l.TrimStart().StartsWith("at InvokeStub_")));
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message + Environment.NewLine + stack);
        }
    }
}
