// Stand-in for UnityEngine.Resources (the Unity engine is not part of this project): Load reads
// <resources root>/<path>.<ext>, the path matched without regard to case as Unity does:
// .prefab gives a prefab (a template GameObject parsed from the view, see PrefabView.cs, cached;
// Instantiate puts copies in the scene); .json .csv .txt .bytes give a TextAsset. Art is not part of
// the project (no file): it is a blank asset of the asked type; when only Object is asked, paths
// under Sound/ give a blank AudioClip and paths under Font/ and Prefabs/Atlas/ a blank prefab
// carrying UIFont / UIAtlas. Nothing found gives null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Resources {
		static string root = "";
		static Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static List<WeakReference> tracked = new List<WeakReference>();
		static readonly string[] textExt = { ".json", ".csv", ".txt", ".bytes" };

		internal static void Reset(string resourcesRoot) {
			root = resourcesRoot;
			cache.Clear();
			tracked.Clear();
		}

		internal static void Track(Object o) {
			tracked.Add(new WeakReference(o));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			string key = path;
			Object found;
			if (cache.TryGetValue(key, out found) && found != null && systemTypeInstance.IsInstanceOfType(found)) {
				return found;
			}
			string file = FindFile(path);
			found = LoadFile(path, file, systemTypeInstance);
			if ((object)found != null) {
				found.name = file == null ? Path.GetFileName(path) : Path.GetFileNameWithoutExtension(file);
				cache[key] = found;
			}
			return found;
		}

		static Object LoadFile(string path, string file, Type type) {
			string ext = file == null ? "" : Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".prefab" && type.IsAssignableFrom(typeof(GameObject))) {
				return PrefabView.Parse(File.ReadAllText(file), Path.GetFileName(path));
			}
			if (Array.IndexOf(textExt, ext) >= 0 && type.IsAssignableFrom(typeof(TextAsset))) {
				return new TextAsset(File.ReadAllBytes(file));
			}
			if (type != typeof(Object)) {
				return Blank(type, path);
			}
			if (path.StartsWith("Sound/")) {
				return new AudioClip();
			}
			if (path.StartsWith("Font/")) {
				return PrefabView.Parse(Path.GetFileName(path) + " : UIFont", path);
			}
			if (path.StartsWith("Prefabs/Atlas/")) {
				return PrefabView.Parse(Path.GetFileName(path) + " : UIAtlas", path);
			}
			return null;
		}

		// A blank art asset of the asked type; null for types that need a file (prefabs, text).
		internal static Object Blank(Type type, string path) {
			if (type == typeof(Texture)) {
				type = typeof(Texture2D);
			}
			if (type == typeof(AudioClip) || typeof(Texture2D).IsAssignableFrom(type) || type == typeof(Sprite) || type == typeof(Material)) {
				Object o = (Object)Activator.CreateInstance(type, true);
				o.name = Path.GetFileName(path);
				return o;
			}
			return null;
		}

		// <root>/<path>.<ext>, each part of the path matched without regard to case.
		static string FindFile(string path) {
			string dir = root;
			string[] parts = path.Split('/');
			for (int i = 0; i < parts.Length; i++) {
				if (!Directory.Exists(dir)) {
					return null;
				}
				string match = null;
				string[] entries = i < parts.Length - 1 ? Directory.GetDirectories(dir) : Directory.GetFiles(dir);
				foreach (string e in entries) {
					string n = i < parts.Length - 1 ? Path.GetFileName(e) : Path.GetFileNameWithoutExtension(e);
					if (string.Equals(n, parts[i], StringComparison.OrdinalIgnoreCase) && (match == null || e.EndsWith(".prefab"))) {
						match = e;
					}
				}
				if (match == null) {
					return null;
				}
				dir = match;
			}
			return dir;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance) {
			List<Object> list = new List<Object>();
			string dir = Path.Combine(root, path);
			if (Directory.Exists(dir)) {
				foreach (string f in Directory.GetFiles(dir)) {
					Object o = Load(path + "/" + Path.GetFileNameWithoutExtension(f), systemTypeInstance);
					if ((object)o != null && !list.Contains(o)) {
						list.Add(o);
					}
				}
			}
			return ToArray(list, systemTypeInstance);
		}

		static Object[] ToArray(List<Object> list, Type type) {
			Object[] arr = (Object[])Array.CreateInstance(type, list.Count);
			list.CopyTo(arr);
			return arr;
		}

		public static Object[] FindObjectsOfTypeAll(Type type) {
			List<Object> list = new List<Object>();
			foreach (Object o in cache.Values) {
				if (type.IsInstanceOfType(o) && o != null && !list.Contains(o)) {
					list.Add(o);
				}
			}
			foreach (WeakReference w in tracked) {
				Object o = w.Target as Object;
				if (type.IsInstanceOfType(o) && o != null && !list.Contains(o)) {
					list.Add(o);
				}
			}
			tracked.RemoveAll(w => !w.IsAlive);
			return ToArray(list, type);
		}

		public static void UnloadAsset(Object assetToUnload) {
			foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(cache)) {
				if (ReferenceEquals(kv.Value, assetToUnload)) {
					cache.Remove(kv.Key);
				}
			}
		}

		public static AsyncOperation UnloadUnusedAssets() {
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			return op;
		}
	}
}
