// Stand-ins for small UnityEngine services (the Unity engine is not part of this project): Screen
// (640x960 unless set), PlayerPrefs (in memory), Random (System.Random), LayerMask (the project's
// layer names), and device queries with plain values: SystemInfo, Profiler, AndroidJavaObject,
// Caching, Hash128.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Screen {
		public static int width = 640;
		public static int height = 960;
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string>();

		internal static void Reset() {
			values.Clear();
		}

		public static string GetString(string key) {
			string v;
			return values.TryGetValue(key, out v) ? v : "";
		}

		public static void SetString(string key, string value) {
			values[key] = value;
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
