// Stand-in for UnityEngine.Debug (Unity engine API): log messages go to standard output; debug lines draw nothing.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + Text(message));
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration)
		{
		}

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
