// Stand-in for UnityEngine's built-in components (the Unity engine is not part of this project):
// Camera (a plain orthographic mapping: its position is the centre of the screen, orthographicSize
// world units are half the screen height), colliders and Physics2D (no view or script makes a 2D
// collider, so a 2D query hits nothing), renderers, and an
// AudioSource that plays silently for its clip's length (clocked on Time.realtimeSinceStartup).
using System;

namespace UnityEngine {
	public enum CameraClearFlags {
		Skybox = 1,
		SolidColor = 2,
		Depth = 3
	}

	public class Camera : Behaviour {
		public float orthographicSize = 1f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>
		/// Picks the first enabled camera on an active object, in scene order, whatever its tag,
		/// unlike Unity, which returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in EngineLoop.AllObjects()) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy) {
						return c;
					}
				}
				return null;
			}
		}

		float UnitsPerPixel {
			get { return 2f * orthographicSize / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width / 2f, (position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
		}

		/// <summary>
		/// Divides by the whole screen size and ignores rect, unlike Unity, which maps into the
		/// camera's own viewport rectangle.
		/// </summary>
		public Vector3 ScreenToViewportPoint(Vector3 position) {
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Collider2D : Component {
	}

	public struct RaycastHit2D {
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D {
		public static Collider2D OverlapPoint(Vector2 point) {
			return null;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			return new RaycastHit2D();
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public int sortingOrder;
		Material mat;

		public Material material {
			get {
				if ((object)mat == null) {
					mat = new Material();
				}
				return mat;
			}
			set { mat = value; }
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class AudioListener : Behaviour {
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public bool bypassEffects;
		public float volume = 1f;
		public float pitch = 1f;
		public float panStereo;
		bool playing;
		float startedAt;
		float offset;

		float Position {
			get {
				float t = offset + (Time.realtimeSinceStartup - startedAt) * pitch;
				if (loop && clip != null && clip.length > 0f) {
					t %= clip.length;
				}
				return t;
			}
		}

		public float time {
			get { return playing ? Position : offset; }
			set {
				offset = value;
				startedAt = Time.realtimeSinceStartup;
			}
		}

		public bool isPlaying {
			get { return playing && clip != null && (loop || Position < clip.length); }
		}

		public void Play() {
			playing = true;
			startedAt = Time.realtimeSinceStartup;
		}

		public void Stop() {
			playing = false;
			offset = 0f;
		}
	}
}
