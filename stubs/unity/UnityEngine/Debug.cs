// Stand-in for UnityEngine.Debug and Application.logMessageReceived's LogType (the Unity engine is
// not part of this project): messages go to the console and to EngineLoop.Log; warnings, errors and
// exceptions are written with a "Warning: ", "Error: " or "Exception: " prefix.
using System;

namespace UnityEngine {
	public enum LogType {
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public static class Debug {
		public static void Log(object message) {
			Write(Convert.ToString(message), "", LogType.Log, "");
		}

		public static void LogWarning(object message) {
			Write(Convert.ToString(message), "Warning: ", LogType.Warning, "");
		}

		public static void LogError(object message) {
			Write(Convert.ToString(message), "Error: ", LogType.Error, "");
		}

		public static void LogException(Exception e) {
			Write(e.GetType().Name + ": " + e.Message, "Exception: ", LogType.Exception, e.StackTrace);
		}

		public static void Break() {
		}

		static void Write(string text, string prefix, LogType type, string stackTrace) {
			Console.Out.WriteLine(prefix + text + (stackTrace != "" ? "\n" + stackTrace : ""));
			EngineLoop.Log.Add(prefix + text);
			Application.SendLog(text, stackTrace, type);
		}
	}
}
