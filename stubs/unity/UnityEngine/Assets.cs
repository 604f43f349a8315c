// Stand-in for UnityEngine's asset types (the Unity engine is not part of this project): TextAsset
// holds the file's text and bytes; art (AudioClip, Texture, Texture2D, Sprite, Material) is blank,
// as the art is not part of the project; ScriptableObject is created with CreateInstance;
// AsyncOperation (a scene load, an unload) is done or not.
using System;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		byte[] data;

		public TextAsset(byte[] data) {
			this.data = data;
		}

		public string text {
			get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
		}

		public byte[] bytes {
			get { return data; }
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject {
			return (T)Activator.CreateInstance(typeof(T), true);
		}
	}

	public class AsyncOperation {
		public bool isDone { get; internal set; }

		public float progress {
			get { return isDone ? 1f : 0f; }
		}
	}

	public class AudioClip : Object {
		internal float length = 1f;
	}

	public enum TextureFormat {
		RGBA4444 = 13,
		RGBA32 = 4
	}

	public class Texture : Object {
		public int width = 64;
		public int height = 64;

		public Texture() {
			Resources.Track(this);
		}
	}

	public class Texture2D : Texture {
		public TextureFormat format {
			get { return TextureFormat.RGBA32; }
		}
	}

	public class Sprite : Object {
		Texture2D tex;

		public Texture2D texture {
			get {
				if ((object)tex == null) {
					tex = new Texture2D();
					tex.name = name;
				}
				return tex;
			}
		}
	}

	public class Material : Object {
		public int renderQueue = 3000;
	}
}
