// Stand-in for UnityEngine.Application (the Unity engine is not part of this project): an Android
// player by default; platform, systemLanguage and persistentDataPath are set by the host; OpenURL
// only logs "OpenURL: <url>"; logMessageReceived hears everything Debug writes.
namespace UnityEngine {
	public enum RuntimePlatform {
		OSXEditor = 0,
		OSXWebPlayer = 3,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		WebGLPlayer = 17
	}

	public enum SystemLanguage {
		English = 10,
		Japanese = 22
	}

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static RuntimePlatform platform { get; set; }
		public static SystemLanguage systemLanguage { get; set; }
		public static string persistentDataPath { get; set; }
		public static int targetFrameRate { get; set; }

		public static bool isEditor {
			get { return false; }
		}

		public static string dataPath {
			get { return "/data/app/game.apk"; }
		}

		public static string streamingAssetsPath {
			get { return "jar:file://" + dataPath + "!/assets"; }
		}

		static Application() {
			Reset("");
		}

		internal static void Reset(string persistentPath) {
			platform = RuntimePlatform.Android;
			systemLanguage = SystemLanguage.English;
			persistentDataPath = persistentPath;
			targetFrameRate = -1;
			logMessageReceived = null;
		}

		public static void OpenURL(string url) {
			Debug.Log("OpenURL: " + url);
		}

		internal static void SendLog(string condition, string stackTrace, LogType type) {
			if (logMessageReceived != null) {
				logMessageReceived(condition, stackTrace, type);
			}
		}
	}
}
