// Stand-in for the Unity engine: Debug, writing to the console and to the log callbacks.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Sends messages to Application's log dispatch; only LogError and LogException carry a stack;
	/// DrawRay does nothing.
	/// </summary>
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
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }

		public static void LogException(Exception exception)
		{
			string text = exception.GetType().FullName + ": " + exception.Message;
			Application.DispatchLog(text, exception.StackTrace ?? "", LogType.Exception);
		}

		public static void DrawRay(Vector3 start, Vector3 dir) { }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string stack = type == LogType.Error ? Environment.StackTrace : "";
			Application.DispatchLog(text, stack, type);
		}
	}
}
