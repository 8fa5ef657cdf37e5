// Stand-in for Unity's UnityEngine.Application (engine not rebuilt): folders and settings EngineLoop gives, Quit, the log event.
using System;
using System.Globalization;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		internal static string s_dataPath = Environment.CurrentDirectory;
		internal static string s_streamingAssetsPath = System.IO.Path.Combine(Environment.CurrentDirectory, "StreamingAssets");
		internal static string s_persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin", "persistent");
		internal static string s_temporaryCachePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-standin", "cache");
		internal static RuntimePlatform s_platform = RuntimePlatform.LinuxPlayer;
		internal static SystemLanguage s_language = DefaultLanguage();
		internal static string s_identifier = "com.standin.game";
		internal static string s_version = "1.0";
		internal static NetworkReachability s_reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;

		public static string dataPath { get { return s_dataPath; } }
		public static string streamingAssetsPath { get { return s_streamingAssetsPath; } }
		public static string persistentDataPath { get { return s_persistentDataPath; } }
		public static string temporaryCachePath { get { return s_temporaryCachePath; } }
		public static RuntimePlatform platform { get { return s_platform; } }
		public static SystemLanguage systemLanguage { get { return s_language; } }
		public static string identifier { get { return s_identifier; } }
		public static string bundleIdentifier { get { return s_identifier; } }
		public static string version { get { return s_version; } }
		public static NetworkReachability internetReachability { get { return s_reachability; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return s_platform == RuntimePlatform.WindowsEditor || s_platform == RuntimePlatform.OSXEditor || s_platform == RuntimePlatform.LinuxEditor; } }
		public static bool isMobilePlatform { get { return s_platform == RuntimePlatform.Android || s_platform == RuntimePlatform.IPhonePlayer; } }
		public static bool isFocused { get; internal set; } = true;
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit()
		{
			EngineLoop.quitRequested = true;
		}

		public static void Quit(int exitCode)
		{
			// The exit code is ignored here, whereas Unity passes it on as the process exit code.
			// Both overloads only set the loop's quit flag.
			Quit();
		}

		public static void OpenURL(string url)
		{
			// This only logs the URL, whereas Unity hands it to the system to open, for example in
			// the default browser.
			Debug.Log("Application.OpenURL: " + url);
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
			if (EngineLoop.OnLoopThread)
			{
				logMessageReceived?.Invoke(condition, stackTrace, type);
			}
		}

		static SystemLanguage DefaultLanguage()
		{
			CultureInfo c = CultureInfo.CurrentUICulture;
			if (c.TwoLetterISOLanguageName == "zh")
			{
				return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
			}
			string n = c.IsNeutralCulture || c.Parent == CultureInfo.InvariantCulture ? c.EnglishName : c.Parent.EnglishName;
			return Enum.TryParse(n, out SystemLanguage l) ? l : SystemLanguage.English;
		}
	}
}
