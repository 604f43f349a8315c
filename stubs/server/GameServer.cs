// Stand-in for the game's server (not rebuilt; a plain stand-in that lets the client run). It listens on
// 127.0.0.1 (a free port) and serves:
//   POST /api            the form field "parameters", answered from the in-memory users (Api.cs);
//   GET  /res/<dir>/RES  the asset-bundle list, built from the files in "bundles" beside the assembly;
//   GET  /res/<dir>/<bundle name>  that file (a prefab view);
//   GET  /res/<dir>/SOBAD and SOBAD0  the encrypted packs: List.json, and every file of
//        <resourcesRoot>/Json and <resourcesRoot>/Csv, built at start;
//   GET  /pic/<facebook id>  a blank picture; with ?redirect=false the JSON {data:{url}} pointing at it.
// <dir> is whatever the client puts there (and/, face/, ios/, common/); only the last part is read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LitJson;

namespace GameServerStub
{
	public partial class GameServer : IDisposable
	{
		// Must match ConnectMng.AES_KEY_DEBUG (the key of every environment but "Prod").
		const string API_KEY = "cGdsqD2v4AMwPpIx55NEyv7p56lbChjM";
		// Must match PackFileUtil.AES_KEY.
		const string PACK_KEY = "XhNjMdKQNgHqQAz44R6EH8BnZPl8Wsh8";
		// A 1x1 PNG.
		static readonly byte[] PICTURE = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		public string BaseUrl;		// http://127.0.0.1:port
		public string ApiUrl;		// Configure.sApiUrl
		public string ResUrl;		// Configure.sResUrl
		public int ForcedCode;		// 0 normal; otherwise every API request is answered with this code (6002 maintenance, 6005 update); -1 starts each reply and stalls
		public List<NewsItem> News = new List<NewsItem>();
		public List<int> Events = new List<int>();	// event ids the login reply lists

		HttpListener listener;
		string bundleDir;
		string listPack;
		string textPack;

		public GameServer(string resourcesRoot)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			BaseUrl = "http://127.0.0.1:" + port;
			ApiUrl = BaseUrl + "/api";
			ResUrl = BaseUrl + "/res/";
			bundleDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bundles");

			List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();
			foreach (string dir in new string[] { "Json", "Csv" }) {
				foreach (string file in listFiles(Path.Combine(resourcesRoot, dir))) {
					files.Add(new KeyValuePair<string, byte[]>(Path.GetFileName(file), File.ReadAllBytes(file)));
				}
			}
			textPack = ServerCipher.encrypt(pack(files), PACK_KEY);
			string list = JsonMapper.ToJson(new { nDataNum = 1, aDataList = new[] { new { sFileName = "SOBAD0", nCategory = 1 } } });
			files = new List<KeyValuePair<string, byte[]>>();
			files.Add(new KeyValuePair<string, byte[]>("List.json", Encoding.UTF8.GetBytes(list)));
			listPack = ServerCipher.encrypt(pack(files), PACK_KEY);

			loadData(resourcesRoot);
			// Two news items, each in English (lang_id 2, every language but Japanese) and Japanese (1).
			addNews(1, 2, "Welcome", "Welcome to the game", "Trace chains of pieces of the same colour to clear them.");
			addNews(1, 1, "ようこそ", "ゲームへようこそ", "同じ色のピースをつなげて消しましょう。");
			addNews(2, 2, "Lives", "Lives from friends", "Friends can send you lives; they wait in your inbox.");
			addNews(2, 1, "ライフ", "フレンドからライフ", "フレンドから届いたライフは受信箱で受け取れます。");

			listener = new HttpListener();
			listener.Prefixes.Add(BaseUrl + "/");
			listener.Start();
			Thread thread = new Thread(serve);
			thread.IsBackground = true;
			thread.Start();
		}

		void addNews(uint id, uint lang, string listSubject, string subject, string text)
		{
			NewsItem item = new NewsItem();
			item.info_id = id;
			item.lang_id = lang;
			item.info_list_subject = listSubject;
			item.info_subject = subject;
			item.info_text = text;
			item.display_date = DateTime.Now.ToString("yyyy/MM/dd");
			item.link_url = "https://example.com/news/" + id;
			News.Add(item);
		}

		public void Dispose()
		{
			listener.Close();
		}

		void serve()
		{
			while (true) {
				HttpListenerContext ctx;
				try {
					ctx = listener.GetContext();
				} catch (Exception) {
					return;		// closed
				}
				if (ForcedCode < 0 && ctx.Request.Url.AbsolutePath == "/api") {
					// A server that stops answering: the reply starts (no length) and never ends.
					ctx.Response.SendChunked = true;
					ctx.Response.OutputStream.Write(new byte[1], 0, 1);
					continue;
				}
				try {
					answer(ctx);
				} catch (Exception e) {
					Console.WriteLine("GameServer: " + e);
					ctx.Response.StatusCode = 500;
				}
				ctx.Response.Close();
			}
		}

		void answer(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			byte[] body = null;
			string type = "text/plain";
			if (path == "/api" && ctx.Request.HttpMethod == "POST") {
				string request = ServerCipher.decrypt(formField(ctx.Request, "parameters"), API_KEY);
				string reply;
				lock (sync) {
					reply = api(request);
				}
				body = Encoding.UTF8.GetBytes(ServerCipher.encrypt(Encoding.UTF8.GetBytes(reply), API_KEY));
			} else if (path.StartsWith("/res/")) {
				if (name == "RES") {
					body = Encoding.UTF8.GetBytes(bundleList());
				} else if (name == "SOBAD") {
					body = Encoding.UTF8.GetBytes(listPack);
				} else if (name == "SOBAD0") {
					body = Encoding.UTF8.GetBytes(textPack);
				} else if (listFiles(bundleDir).Contains(Path.Combine(bundleDir, name))) {
					body = File.ReadAllBytes(Path.Combine(bundleDir, name));
				}
			} else if (path.StartsWith("/pic/")) {
				if (ctx.Request.QueryString["redirect"] == "false") {
					body = Encoding.UTF8.GetBytes(JsonMapper.ToJson(new { data = new { is_silhouette = true, url = BaseUrl + path, height = 50, width = 50 } }));
				} else {
					body = PICTURE;
					type = "image/png";
				}
			}
			if (body == null) {
				ctx.Response.StatusCode = 404;
				return;
			}
			ctx.Response.ContentType = type;
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
		}

		// The field of a url-encoded or multipart form.
		static string formField(HttpListenerRequest request, string field)
		{
			string body;
			using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
				body = reader.ReadToEnd();
			}
			string contentType = request.ContentType ?? string.Empty;
			if (contentType.StartsWith("multipart/form-data")) {
				string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
				foreach (string part in body.Split(new string[] { boundary }, StringSplitOptions.None)) {
					int head = part.IndexOf("\r\n\r\n");
					if (head >= 0 && Regex.IsMatch(part.Substring(0, head), "name=\"?" + field + "\"?(;|\r|$)")) {
						return part.Substring(head + 4).TrimEnd('\r', '\n');
					}
				}
				return null;
			}
			foreach (string pair in body.Split('&')) {
				int eq = pair.IndexOf('=');
				if (eq > 0 && WebUtility.UrlDecode(pair.Substring(0, eq)) == field) {
					// The text is Base64 and letters, so a '+' left unescaped by the sender is put back.
					return WebUtility.UrlDecode(pair.Substring(eq + 1)).Replace(' ', '+');
				}
			}
			return null;
		}

		static List<string> listFiles(string dir)
		{
			if (!Directory.Exists(dir)) {
				return new List<string>();
			}
			return Directory.GetFiles(dir).Where(f => !Path.GetFileName(f).StartsWith(".")).OrderBy(f => f, StringComparer.Ordinal).ToList();
		}

		// AssetBundleInfo[]: the hash is the MD5 of the file; a CRC of 0 is not checked.
		string bundleList()
		{
			List<object> list = new List<object>();
			foreach (string file in listFiles(bundleDir)) {
				string name = Path.GetFileName(file);
				string md5;
				using (MD5 hash = MD5.Create()) {
					md5 = BitConverter.ToString(hash.ComputeHash(File.ReadAllBytes(file))).Replace("-", string.Empty).ToLowerInvariant();
				}
				list.Add(new { nCategory = 1, sFileName = name, nVersion = 1, sMd5 = md5, nCRC = 0u, sHash = md5, sAssetName = new string[] { name } });
			}
			return JsonMapper.ToJson(list);
		}

		// The plaintext PackFileUtil reads: int32 (little-endian) size of the info lines, the lines
		// "name,size\n", then the files one after another.
		static byte[] pack(List<KeyValuePair<string, byte[]>> files)
		{
			StringBuilder info = new StringBuilder();
			foreach (KeyValuePair<string, byte[]> file in files) {
				info.Append(file.Key).Append(',').Append(file.Value.Length).Append('\n');
			}
			byte[] head = Encoding.UTF8.GetBytes(info.ToString());
			MemoryStream stream = new MemoryStream();
			stream.Write(BitConverter.GetBytes(head.Length), 0, 4);
			stream.Write(head, 0, head.Length);
			foreach (KeyValuePair<string, byte[]> file in files) {
				stream.Write(file.Value, 0, file.Value.Length);
			}
			return stream.ToArray();
		}
	}
}
