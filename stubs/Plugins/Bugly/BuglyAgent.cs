// Stand-in for the Bugly crash-reporting SDK (BuglyAgent, LogSeverity): it keeps its settings and
// writes reported exceptions to the log; nothing is sent.
using UnityEngine;

public enum LogSeverity
{
	LogWarning,
	LogError,
	LogException
}

public static class BuglyAgent
{
	public static string appId;
	public static string appVersion;
	public static string channel;
	public static string user;
	public static bool debugMode;
	public static bool autoQuitApplication;
	public static bool exceptionHandlerEnabled;
	public static LogSeverity autoReportLevel;

	public static void ConfigDebugMode(bool enable) { debugMode = enable; }
	public static void ConfigAutoQuitApplication(bool autoQuit) { autoQuitApplication = autoQuit; }
	public static void ConfigAutoReportLogLevel(LogSeverity level) { autoReportLevel = level; }
	public static void SetAppVersion(string version) { appVersion = version; }
	public static void InitWithAppId(string id) { appId = id; }
	public static void EnableExceptionHandler() { exceptionHandlerEnabled = true; }

	/// <summary>
	/// The delay argument is ignored here; only the channel, version and user are stored.
	/// </summary>
	public static void ConfigDefault(string channelName, string version, string userId, long delay)
	{
		channel = channelName;
		appVersion = version;
		user = userId;
	}

	public static void ReportException(string name, string reason, string stackTrace)
	{
		// The stack trace is left out of the logged line.
		Debug.Log("[Bugly] " + name + ": " + reason);
	}
}
