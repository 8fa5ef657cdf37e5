// Stand-in for Unity's UnityEngine.Debug (engine not rebuilt): writes "[Log] ...", "[Warning] ...", "[Error] ..." to the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			// Fixed to true here; Unity returns false in a non-development player build.
			get { return true; }
		}

		internal static void Write(LogType type, string msg, string stack)
		{
			string tag = type == LogType.Log ? "Log" : type == LogType.Warning ? "Warning" : "Error";
			Console.Out.WriteLine("[" + tag + "] " + msg);
			Application.RaiseLog(msg, stack ?? "", type);
		}

		public static void Log(object message) { Write(LogType.Log, message?.ToString() ?? "Null", null); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message?.ToString() ?? "Null", null); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message?.ToString() ?? "Null", null); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.ToString(), exception.StackTrace); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void Assert(bool condition)
		{
			if (!condition)
			{
				Write(LogType.Assert, "Assertion failed", null);
			}
		}

		/// <summary>
		/// Empty here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true)
		{
		}
	}
}
