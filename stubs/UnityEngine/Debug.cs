// Stand-in for UnityEngine.Debug (the Unity engine is not available here): log lines go to a sink the
// host sets (the console by default) and are counted by kind; drawing calls draw nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Receives every log line with its kind ("Log", "Warning", "Error", "Exception").</summary>
		public static Action<string, string> output = (kind, message) => Console.WriteLine(kind == "Log" ? message : kind + ": " + message);
		public static int errorCount;

		public static void Log(object message) => output("Log", message?.ToString() ?? "Null");
		public static void LogWarning(object message) => output("Warning", message?.ToString() ?? "Null");
		public static void LogError(object message)
		{
			errorCount++;
			output("Error", message?.ToString() ?? "Null");
		}
		public static void LogException(Exception exception)
		{
			errorCount++;
			output("Exception", exception.ToString());
		}
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}
}
