// Stand-ins for small UnityEngine services (the Unity engine is not part of this project): Screen
// (640x960 unless set), PlayerPrefs (a file in the save folder), Random (System.Random), LayerMask
// (the project's layer names), and device queries with plain values: SystemInfo, Profiler,
// AndroidJavaObject, Caching, Hash128.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class Screen {
		public static int width = 640;
		public static int height = 960;
	}

	// Kept across starts as Unity keeps them: "key=value" lines in PlayerPrefs.txt in the save folder
	// (persistentDataPath), read at start and written at each SetString (the game never calls Save, and
	// the stand-in has no quit, where Unity writes them). The game's keys are file names and its values
	// Base64, so no key holds '=' and no value a line break.
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		internal static void Reset(string folder) {
			values.Clear();
			file = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, "PlayerPrefs.txt");
			if (file != null && File.Exists(file)) {
				foreach (string line in File.ReadAllLines(file)) {
					int eq = line.IndexOf('=');
					if (eq > 0) {
						values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				}
			}
		}

		public static string GetString(string key) {
			string v;
			return values.TryGetValue(key, out v) ? v : "";
		}

		public static void SetString(string key, string value) {
			values[key] = value;
			if (file != null) {
				StringBuilder text = new StringBuilder();
				foreach (KeyValuePair<string, string> pair in values) {
					text.Append(pair.Key).Append('=').Append(pair.Value).Append('\n');
				}
				File.WriteAllText(file, text.ToString());
			}
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();

		public static int Range(int min, int max) {
			return max <= min ? min : rng.Next(min, max);
		}

		public static float Range(float min, float max) {
			return min + (float)rng.NextDouble() * (max - min);
		}
	}

	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "KannaUI" };

		public static int NameToLayer(string layerName) {
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
		}
	}

	public static class SystemInfo {
		public static int systemMemorySize {
			get { return 2048; }
		}
	}

	public static class Profiler {
		public static uint usedHeapSize {
			get { return (uint)GC.GetTotalMemory(false); }
		}

		public static int GetRuntimeMemorySize(Object o) {
			Texture t = o as Texture;
			return (object)t == null ? 0 : t.width * t.height * 4;
		}
	}

	public class AndroidJavaObject : IDisposable {
		public AndroidJavaObject(string className, params object[] args) {
		}

		// The memory queries of the game's Android plug-in, answered from this process.
		public T Call<T>(string methodName, params object[] args) {
			long used = GC.GetTotalMemory(false);
			long max = 512L * 1024 * 1024;
			long value = 0;
			switch (methodName) {
			case "getMyTotalPss":
				value = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / 1024;
				break;
			case "getMaxMemory":
				value = max;
				break;
			case "getFreeMemory":
				value = max - used;
				break;
			case "getUsedMemory":
			case "getNativeHeapAllocatedSize":
				value = used;
				break;
			}
			return (T)Convert.ChangeType(value, typeof(T));
		}

		public void Dispose() {
		}
	}

	public static class Caching {
		public static bool ready {
			get { return true; }
		}
	}

	public struct Hash128 {
		string text;

		public static Hash128 Parse(string hashString) {
			Hash128 h;
			h.text = hashString;
			return h;
		}

		public override string ToString() {
			return text;
		}
	}
}
