using UnityEngine;

/// <summary>
/// The game's log, tagged by area ("Develop", "Async", "Sql", "File", ...).
/// </summary>
public static class AppDebug
{
	public enum LogLevel
	{
		Log		= 0,
		Error	= 1,
	}

	// Messages below this level are dropped.
	public static LogLevel logLevel = LogLevel.Log;

	public static bool IsLog(string tag, LogLevel level)
	{
		return level >= logLevel;
	}

	public static void Log(object message, string tag = null)
	{
		if (IsLog(tag, LogLevel.Log)) {
			Debug.Log(Format(message, tag));
		}
	}

	public static void LogError(object message, string tag = null)
	{
		if (IsLog(tag, LogLevel.Error)) {
			Debug.LogError(Format(message, tag));
		}
	}

	private static string Format(object message, string tag)
	{
		return string.IsNullOrEmpty(tag) ? string.Format("{0}", message) : string.Format("[{0}] {1}", tag, message);
	}
}
