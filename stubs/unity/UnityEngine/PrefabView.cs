// Stand-in for Unity's prefab assets (the Unity engine is not part of this project): a prefab is a
// "view", a text file read into a template GameObject tree (not in the scene, no messages; Instantiate
// puts copies into the scene). Format:
//   One line an object, two spaces of indent a level, the first line is the root:
//     name : Component Component(field=value, field=value)
//   "name" may contain spaces; the " : components" part is optional. A leading "-" before the name
//   marks an object that starts inactive. Empty lines and lines starting with "#" are skipped.
//   Components are found by simple type name among every Component type loaded (the game's, NGUI's,
//   UnityEngine's). "Transform(localPosition=(0,1,0))" sets the object's own transform. Animator
//   arguments are its states (format in Animator.cs).
//   A field is any instance field or settable property, public or private. Values:
//     int, float, bool, enum member name, string (put it in "quotes" if it holds , ; ) ] or spaces
//     at its ends), Vector2/Vector3 "(x,y[,z])";
//     "@Path/Below/Root" a reference to an object of this view ("@" alone is the root; the root's
//     own name may lead the path): a GameObject field gets the object, a Component field its
//     component of that type; other asset fields (Sprite, Texture, AudioClip, UIFont, UIAtlas ...)
//     take a resource path, loaded with Resources.Load (a blank asset if there is no file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	static class PrefabView {
		static Dictionary<string, Type> types;

		internal static GameObject Parse(string text, string name) {
			List<GameObject> stack = new List<GameObject>();
			List<Action> refs = new List<Action>();
			GameObject root = null;
			int lineNo = 0;
			foreach (string raw in text.Replace("\r", "").Split('\n')) {
				lineNo++;
				string line = raw.TrimEnd();
				if (line.Trim() == "" || line.TrimStart().StartsWith("#")) {
					continue;
				}
				int level = (line.Length - line.TrimStart(' ').Length) / 2;
				line = line.Trim();
				bool inactive = line.StartsWith("-");
				if (inactive) {
					line = line.Substring(1).Trim();
				}
				int colon = line.IndexOf(" :");
				string objName = colon < 0 ? line : line.Substring(0, colon).Trim();
				GameObject go = new GameObject(objName, true);
				go.activeFlag = !inactive;
				if (level == 0 && root == null) {
					root = go;
				} else if (level < 1 || level > stack.Count) {
					Debug.LogError("Prefab view " + name + " line " + lineNo + ": bad indent");
					continue;
				} else {
					go.transform.SetParentRaw(stack[level - 1].transform);
				}
				stack.RemoveRange(level, stack.Count - level);
				stack.Add(go);
				if (colon >= 0) {
					foreach (string comp in Split(line.Substring(colon + 2), ' ')) {
						AddComponent(go, comp, refs, name + " line " + lineNo);
					}
				}
			}
			foreach (Action a in refs) {
				a();
			}
			return root;
		}

		static void AddComponent(GameObject go, string spec, List<Action> refs, string where) {
			int p = spec.IndexOf('(');
			string typeName = p < 0 ? spec : spec.Substring(0, p);
			Type t = FindType(typeName);
			if (t == null) {
				Debug.LogError("Prefab view " + where + ": no component type " + typeName);
				return;
			}
			Component c = go.GetComponent(t);
			Component target = c != null && c.GetType() == t ? c : go.AddComponent(t);
			if (p < 0) {
				return;
			}
			string args = spec.Substring(p + 1, spec.Length - p - 2);
			foreach (string arg in Split(args, ',')) {
				int eq = arg.IndexOf('=');
				if (eq < 0) {
					Debug.LogError("Prefab view " + where + ": no value in " + arg);
					continue;
				}
				string field = arg.Substring(0, eq).Trim();
				string value = arg.Substring(eq + 1).Trim();
				if (target is Animator) {
					((Animator)target).Define(field, value);
				} else if (!Set(target, field, value, go, refs)) {
					Debug.LogError("Prefab view " + where + ": " + typeName + " has no field " + field);
				}
			}
		}

		static Type FindType(string typeName) {
			if (types == null) {
				types = new Dictionary<string, Type>();
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies()) {
					Type[] all;
					try {
						all = asm.GetTypes();
					} catch (ReflectionTypeLoadException e) {
						all = e.Types;
					}
					foreach (Type t in all) {
						if (t != null && typeof(Component).IsAssignableFrom(t) && !types.ContainsKey(t.Name)) {
							types[t.Name] = t;
						}
					}
				}
			}
			Type found;
			types.TryGetValue(typeName, out found);
			return found;
		}

		static bool Set(object target, string name, string value, GameObject go, List<Action> refs) {
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				FieldInfo f = t.GetField(name, flags);
				if (f != null) {
					Assign(f.FieldType, value, go, refs, v => f.SetValue(target, v));
					return true;
				}
				PropertyInfo pi = t.GetProperty(name, flags);
				if (pi != null && pi.GetSetMethod(true) != null) {
					Assign(pi.PropertyType, value, go, refs, v => pi.SetValue(target, v, null));
					return true;
				}
			}
			return false;
		}

		// Converts the value and stores it; values that name objects of the view are stored once
		// the whole tree is built.
		static void Assign(Type type, string value, GameObject go, List<Action> refs, Action<object> store) {
			if (value.Contains("@")) {
				refs.Add(() => store(Convert(type, value, go.transform.root.gameObject)));
			} else {
				store(Convert(type, value, null));
			}
		}

		static object Convert(Type type, string value, GameObject root) {
			value = value.Trim();
			if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"') {
				return value.Substring(1, value.Length - 2);
			}
			if (type == typeof(string)) {
				return value;
			}
			if (type.IsEnum) {
				return Enum.Parse(type, value, true);
			}
			if (type == typeof(bool)) {
				return bool.Parse(value);
			}
			if (type.IsPrimitive) {
				return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			if (type == typeof(Vector2) || type == typeof(Vector3)) {
				float[] n = new float[3];
				string[] parts = value.Trim('(', ')').Split(',');
				for (int i = 0; i < parts.Length && i < 3; i++) {
					n[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
				}
				if (type == typeof(Vector2)) {
					return new Vector2(n[0], n[1]);
				}
				return new Vector3(n[0], n[1], n[2]);
			}
			if (value.StartsWith("@")) {
				GameObject go = FindPath(root, value.Substring(1));
				if (go == null || type == typeof(GameObject) || type == typeof(Object)) {
					return go;
				}
				return go.GetComponent(type);
			}
			if (typeof(Component).IsAssignableFrom(type)) {
				GameObject prefab = Resources.Load(value, typeof(GameObject)) as GameObject;
				return prefab == null ? null : prefab.GetComponent(type);
			}
			if (typeof(Object).IsAssignableFrom(type)) {
				return Resources.Load(value, type) ?? Resources.Blank(type, value);
			}
			throw new FormatException("cannot read " + value + " as " + type.Name);
		}

		static GameObject FindPath(GameObject root, string path) {
			path = path.Trim('/');
			if (path == "" || path == root.name) {
				return root;
			}
			Transform t = root.transform.Find(path);
			if (t == null && path.StartsWith(root.name + "/")) {
				t = root.transform.Find(path.Substring(root.name.Length + 1));
			}
			return t == null ? null : t.gameObject;
		}

		// Splits at sep outside (), [] and quotes.
		static List<string> Split(string s, char sep) {
			List<string> parts = new List<string>();
			StringBuilder cur = new StringBuilder();
			int depth = 0;
			bool quoted = false;
			foreach (char ch in s) {
				if (ch == '"') {
					quoted = !quoted;
				} else if (!quoted && (ch == '(' || ch == '[')) {
					depth++;
				} else if (!quoted && (ch == ')' || ch == ']')) {
					depth--;
				} else if (!quoted && depth == 0 && ch == sep) {
					if (cur.ToString().Trim() != "") {
						parts.Add(cur.ToString().Trim());
					}
					cur.Length = 0;
					continue;
				}
				cur.Append(ch);
			}
			if (cur.ToString().Trim() != "") {
				parts.Add(cur.ToString().Trim());
			}
			return parts;
		}
	}
}
