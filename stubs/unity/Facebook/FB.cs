// Stand-in for the Facebook SDK for Unity (a sign-in service, not part of this project): FB.Init calls
// back; login succeeds as one stand-in user with an access token; the Graph paths the game asks for
// (me, me/permissions, me/friends, me/invitable_friends) answer for that user, three stand-in friends
// who play and six who do not (invitable), in the Graph JSON shape; FeedShare and AppRequest log what
// they post and succeed with new ids; Canvas.Pay answers unpaid.
// As in the SDK, every callback comes on a later frame (FacebookGameObject), never inside the call.
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

namespace Facebook.Unity
{
	public static class FB
	{
		// the stand-in user and friends
		internal const string USER_ID = "100000000000001";
		internal const string USER_NAME = "Stand-in User";
		internal const string TOKEN = "STANDIN-ACCESS-TOKEN-100000000000001";
		internal static readonly string[][] FRIENDS = {
			new string[] { "100000000000002", "Aoi Stand-in" },
			new string[] { "100000000000003", "Ben Stand-in" },
			new string[] { "100000000000004", "Chika Stand-in" },
		};
		// friends who do not play (me/invitable_friends): more than one page of the invite list
		internal static readonly string[][] INVITABLE = {
			new string[] { "100000000000011", "Dan Stand-in" },
			new string[] { "100000000000012", "Emi Stand-in" },
			new string[] { "100000000000013", "Fumi Stand-in" },
			new string[] { "100000000000014", "Gen Stand-in" },
			new string[] { "100000000000015", "Hana Stand-in" },
			new string[] { "100000000000016", "Ivo Stand-in" },
		};
		static long lastId = 1000000000;

		public static string GraphApiVersion
		{
			get { return "v2.8"; }
		}

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			FacebookGameObject.later(() => {
				if (onInitComplete != null) {
					onInitComplete();
				}
			});
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			AccessToken.CurrentAccessToken = new AccessToken(TOKEN, USER_ID);
			answer(callback, new ResultBase(Json.Serialize(new Dictionary<string, object> {
				{ "access_token", TOKEN },
				{ "user_id", USER_ID },
				{ "granted_permissions", new List<object> { "public_profile", "user_friends" } },
			})));
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			string path = query.Split('?')[0].Trim('/');
			object json = null;
			if (!IsLoggedIn) {
				json = null;
			} else if (path == "me") {
				json = new Dictionary<string, object> { { "id", USER_ID }, { "name", USER_NAME }, { "locale", "en_US" } };
			} else if (path == "me/permissions") {
				json = new Dictionary<string, object> { { "data", new List<object> {
					new Dictionary<string, object> { { "permission", "public_profile" }, { "status", "granted" } },
					new Dictionary<string, object> { { "permission", "user_friends" }, { "status", "granted" } },
				} } };
			} else if (path == "me/friends" || path == "me/invitable_friends") {
				List<object> list = new List<object>();
				foreach (string[] f in path == "me/friends" ? FRIENDS : INVITABLE) {
					Dictionary<string, object> friend = new Dictionary<string, object> { { "id", f[0] }, { "name", f[1] } };
					if (path == "me/invitable_friends") {
						// no picture server here: an empty url (the icon stays blank)
						friend["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> {
							{ "is_silhouette", true }, { "url", string.Empty } } } };
					}
					list.Add(friend);
				}
				json = new Dictionary<string, object> { { "data", list },
					{ "paging", new Dictionary<string, object> { { "cursors", new Dictionary<string, object> { { "before", "0" }, { "after", "0" } } } } } };
			}
			ResultBase result;
			if (json != null) {
				result = new ResultBase(Json.Serialize(json));
			} else {
				string error = IsLoggedIn ? "Unsupported get request: " + path : "An active access token must be used";
				result = new ResultBase(Json.Serialize(new Dictionary<string, object> { { "error", new Dictionary<string, object> {
					{ "message", error }, { "type", "GraphMethodException" }, { "code", 100 } } } }));
				result.Error = error;
			}
			answer(callback, result);
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			UnityEngine.Debug.Log("FB.AppRequest to " + string.Join(",", to ?? new string[0]) + ": " + title + " / " + message);
			List<object> ids = new List<object>();
			if (to != null) {
				foreach (string id in to) {
					ids.Add(id);
				}
			}
			ResultBase result = new ResultBase(Json.Serialize(new Dictionary<string, object> { { "request", (++lastId).ToString() }, { "to", ids } }));
			result.RequestID = lastId.ToString();
			result.To = ids.ConvertAll(id => (string)id);
			answer(callback, result);
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			UnityEngine.Debug.Log("FB.FeedShare " + link + " \"" + linkName + "\" " + picture + " \"" + linkDescription + "\"");
			string postId = USER_ID + "_" + (++lastId);
			ResultBase result = new ResultBase(Json.Serialize(new Dictionary<string, object> { { "postId", postId } }));
			result.PostId = postId;
			answer(callback, result);
		}

		public static class Canvas
		{
			/// <summary>
			/// Payments are not rebuilt: always unpaid.
			/// </summary>
			public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
			{
				ResultBase result = new ResultBase("{\"error_code\":1383001,\"error_message\":\"Payments are not available\"}");
				result.Error = "Payments are not available";
				result.ErrorCode = 1383001;
				answer(callback, result);
			}
		}

		static void answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			FacebookGameObject.later(() => {
				if (callback != null) {
					callback(result);
				}
			});
		}
	}
}
