// Stand-in for UnityEngine.WWW, WWWForm and AssetBundle (the Unity engine is not part of this
// project): real HTTP GET, or POST of a url-encoded form, with HttpWebRequest on a background
// thread. error is null on success, "<code> <reason>" for an HTTP error status, else the failure's
// message. texture is a blank Texture2D. LoadFromCacheOrDownload is a plain GET (no cache). An asset
// bundle is one prefab view (PrefabView.cs): LoadAsset returns it whatever name is asked.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine {
	public class WWWForm {
		internal StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value) {
			if (body.Length > 0) {
				body.Append('&');
			}
			body.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
		}
	}

	public class WWW : IDisposable {
		static List<WWW> pending = new List<WWW>();

		readonly ManualResetEvent finished = new ManualResetEvent(false);
		volatile bool done;
		byte[] data;
		string failure;
		Texture2D tex;
		AssetBundle bundle;

		public WWW(string url) : this(url, (WWWForm)null) {
		}

		public WWW(string url, WWWForm form) {
			lock (pending) {
				pending.Add(this);
			}
			byte[] post = form == null ? null : Encoding.UTF8.GetBytes(form.body.ToString());
			ThreadPool.QueueUserWorkItem(_ => Run(url, post));
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) {
			return new WWW(url);
		}

		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) {
			return new WWW(url);
		}

		void Run(string url, byte[] post) {
			try {
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
				if (post != null) {
					req.Method = "POST";
					req.ContentType = "application/x-www-form-urlencoded";
					req.ContentLength = post.Length;
					using (Stream s = req.GetRequestStream()) {
						s.Write(post, 0, post.Length);
					}
				}
				using (HttpWebResponse res = (HttpWebResponse)req.GetResponse()) {
					if (res.ContentLength < 0) {
						finished.Set();		// a reply of no length does not hold the frames while it lasts
					}
					data = ReadAll(res);
				}
			} catch (WebException e) {
				HttpWebResponse res = e.Response as HttpWebResponse;
				if (res != null) {
					failure = (int)res.StatusCode + " " + res.StatusDescription;
					data = ReadAll(res);
					res.Close();
				} else {
					failure = e.Message;
				}
			} catch (Exception e) {
				failure = e.Message;
			}
			done = true;
			finished.Set();
			lock (pending) {
				pending.Remove(this);
			}
		}

		static byte[] ReadAll(HttpWebResponse res) {
			using (Stream s = res.GetResponseStream())
			using (MemoryStream m = new MemoryStream()) {
				s.CopyTo(m);
				return m.ToArray();
			}
		}

		// Called by EngineLoop before each frame: requests in flight finish first (30 s at most).
		internal static void WaitForPending() {
			WWW[] list;
			lock (pending) {
				list = pending.ToArray();
			}
			foreach (WWW w in list) {
				w.finished.WaitOne(30000);
			}
		}

		public bool isDone {
			get { return done; }
		}

		public float progress {
			get { return done ? 1f : 0f; }
		}

		public string error {
			get { return done ? failure : null; }
		}

		public byte[] bytes {
			get { return done && data != null ? data : new byte[0]; }
		}

		public string text {
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture {
			get {
				if ((object)tex == null) {
					tex = new Texture2D();
				}
				return tex;
			}
		}

		public AssetBundle assetBundle {
			get {
				if ((object)bundle == null && done && failure == null) {
					bundle = new AssetBundle(bytes);
				}
				return bundle;
			}
		}

		public void Dispose() {
		}
	}

	public class AssetBundle : Object {
		byte[] data;
		GameObject prefab;

		internal AssetBundle(byte[] data) {
			this.data = data;
		}

		public T LoadAsset<T>(string name) where T : Object {
			if ((object)prefab == null) {
				prefab = PrefabView.Parse(Encoding.UTF8.GetString(data), name);
			}
			return prefab as T;
		}

		public void Unload(bool unloadAllLoadedObjects) {
			if (unloadAllLoadedObjects && (object)prefab != null) {
				prefab.destroyed = true;
			}
			destroyed = true;
		}
	}
}
