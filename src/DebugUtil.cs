using UnityEngine;

/// <summary>
/// Logging for the game's code. Logs go to UnityEngine.Debug; a message is formatted only when
/// arguments are given (raw JSON is logged as it is).
/// </summary>
public static class DebugUtil
{
	/// <summary>
	/// Development build switch (debug console, Xdebug query, Break). A release build: false.
	/// </summary>
	public static bool IsDebugBuild = false;

	private static string sException = null;

	private static string makeText(string format, object[] args)
	{
		return (args == null || args.Length == 0) ? format : string.Format(format, args);
	}

	public static void Log(string format, params object[] args)
	{
		Debug.Log(makeText(format, args));
	}

	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string format, params object[] args)
	{
		Debug.LogWarning(makeText(format, args));
	}

	public static void LogError(string format, params object[] args)
	{
		Debug.LogError(makeText(format, args));
	}

	/// <summary>
	/// Follows a LogError on a path that cannot happen; pauses only a debug build, then returns.
	/// </summary>
	public static void Break()
	{
		if (IsDebugBuild) {
			Debug.Break();
		}
	}

	/// <summary>
	/// Records the exceptions the engine reports, for dumpException.
	/// </summary>
	public static void startExceptionHandling()
	{
		Application.logMessageReceived -= onLog;
		Application.logMessageReceived += onLog;
	}

	private static void onLog(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception) {
			sException = condition + "\n" + stackTrace;
		}
	}

	/// <summary>
	/// Called every frame: shows the last recorded exception on the debug label, once.
	/// </summary>
	public static void dumpException()
	{
		if (sException == null) {
			return;
		}
		string s = sException;
		sException = null;
		AccessInstance<SystemInstance>.getComponent().setDbgLabelText(s);
	}
}
