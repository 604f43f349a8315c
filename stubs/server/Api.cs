// Stand-in for the game's server (not rebuilt; a plain stand-in that lets the client run): the API that
// ConnectMng calls, chosen by the request's "func" and answered from the request and the users kept in
// memory. A reply is a JSON array of one object with "response_code" (0 success) and the fields the
// client's Data* class reads. Error codes are the nErrorCode of the DialogMessage.json rows the client
// compares them with (MessageData.getErroCode); a missing row gives 9000 + the message id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServerStub
{
	public partial class GameServer
	{
		public const int MAX_LIFE = 5;
		public const int RECOVERY_CYCLE = 1800;		// seconds for one life to refill
		const int NEED_HELP_USER_NUM = 3;			// friends' help that unlocks a gate (UnLockWindow)
		// DialogMessage ids of the error codes sent
		const int MSG_AUTH = 21;
		const int MSG_FAILURE = 23;
		const int MSG_FB_INFO = 24;
		const int MSG_OLD_TOKEN = 27;
		const int MSG_OTHER_ACCOUNT = 28;
		const int MSG_BUY_RC = 31;
		const int MSG_SHORT_RAINBOW = 32;
		const int MSG_DAILY = 34;
		const int MSG_NO_LIFE = 36;
		const int MSG_RESULT = 37;
		const int MSG_LIFE_FULL = 39;
		const int MSG_SHORT_HELP = 40;
		const int MSG_SHORT_STAR = 41;

		// Item types in ItemConstants.Item order: the index is the item_sprite_id and the stage_item slot.
		static readonly uint[] ITEM_TYPES = { 11003, 12001, 12002, 12003, 15002, 11001, 11002, 15001, 13002, 13001 };
		const uint LIFE_TYPE = 14001;		// sold only: refills the lives
		const uint UNLOCK_TYPE = 19000;		// sold only: pays a gate unlock (getItemList place 6, setUnlock reason 3)
		const uint ITEM_PRICE = 10;
		const uint LIFE_PRICE = 20;
		const uint UNLOCK_PRICE = 30;
		// Daily bonus prize by lot_id - 1 (DailyBonusWindow.E_PRIZE); lot 6 (pack5) gives one of each.
		static readonly uint[] DAILY_TYPES = { 11001, 11002, 12002, 12001, 11003 };
		// Coin products for real money.
		static readonly string[] PRODUCTS = { "coin_100", "coin_550", "coin_1200" };
		static readonly int[] PRODUCT_COINS = { 100, 550, 1200 };
		static readonly double[] PRODUCT_USD = { 0.99, 4.99, 9.99 };
		// Facebook users, as in the Facebook stand-in (stubs/unity/Facebook/FB.cs): the player and the
		// friends, who are users here too.
		public const string PLAYER_FB_ID = "100000000000001";
		static readonly string[] FRIEND_FB_IDS = { "100000000000002", "100000000000003", "100000000000004" };
		static readonly string[] FB_NAMES = { "Stand-in User", "Aoi Stand-in", "Ben Stand-in", "Chika Stand-in" };
		static readonly int[] FRIEND_LEVELS = { 5, 12, 20 };

		readonly object sync = new object();
		Dictionary<uint, User> users = new Dictionary<uint, User>();
		Dictionary<int, int> errorCodes = new Dictionary<int, int>();	// DialogMessage id -> nErrorCode
		Dictionary<int, int> stageStars = new Dictionary<int, int>();	// stage -> stars that unlock its gate (OpenStageData)
		uint nextUserId = 1001;
		uint nextInboxId = 1;
		uint nextGameId = 1;
		Random rnd = new Random();

		public User FindUser(uint id)
		{
			lock (sync) {
				User u;
				users.TryGetValue(id, out u);
				return u;
			}
		}

		void loadData(string resourcesRoot)
		{
			foreach (JsonData row in rows(Path.Combine(resourcesRoot, "Json", "DialogMessage.json"))) {
				if (row.ContainsKey("nErrorCode")) {
					errorCodes[(int)row["nMessageId"]] = (int)row["nErrorCode"];
				}
			}
			foreach (JsonData row in rows(Path.Combine(resourcesRoot, "Json", "OpenStageData.json"))) {
				stageStars[(int)row["nStageID"]] = (int)row["nStarNum"];
			}
			for (int i = 0; i < FRIEND_FB_IDS.Length; i++) {
				User f = newUser(0, FRIEND_FB_IDS[i]);
				f.Level = FRIEND_LEVELS[i];
				for (int level = 1; level < f.Level; level++) {
					f.Scores[level] = 100 + level * 15 + i * 7;
					f.Stars[level] = 1 + (level + i) % 3;
				}
			}
		}

		static List<JsonData> rows(string file)
		{
			List<JsonData> list = new List<JsonData>();
			if (File.Exists(file)) {
				JsonData data = JsonMapper.ToObject(File.ReadAllText(file).TrimStart('\uFEFF'))["aDataList"];
				for (int i = 0; i < data.Count; i++) {
					list.Add(data[i]);
				}
			}
			return list;
		}

		string api(string request)
		{
			JsonData q = JsonMapper.ToObject(request);
			Dictionary<string, object> r = ForcedCode != 0 ? code(ForcedCode) : call(str(q, "func"), q);
			return JsonMapper.ToJson(new object[] { r });
		}

		Dictionary<string, object> call(string func, JsonData q)
		{
			Dictionary<string, object> r = code(0);
			DateTime now = DateTime.UtcNow;
			string today = DateTime.Now.ToString("yyyyMMdd");
			User u;
			if (func == "getUserID") {
				u = byFb(fb(q)) ?? newUser(0, fb(q));
				r["user_id"] = u.Id;
				r["password"] = u.Password;
				return r;
			}
			users.TryGetValue(id(q, "user_id"), out u);
			if (u == null && str(q, "password") != string.Empty && id(q, "user_id") != 0) {
				// Users live in memory only: an account the client kept from an earlier run is taken on
				// (at sign-in, or at the first request of a debug scene that skips it).
				u = newUser(id(q, "user_id"), string.Empty);
				u.Password = str(q, "password");
			}
			// checkLife sends no password.
			if (u == null || (func != "checkLife" && u.Password != str(q, "password"))) {
				return code(err(MSG_AUTH));
			}
			refill(u, now);
			switch (func) {
			case "setLoginInfo": {
					string f = fb(q);
					if (f != string.Empty) {
						User other = byFb(f);
						if (other != null && other != u) {
							return code(err(MSG_OTHER_ACCOUNT));
						}
						if (str(q, "access_token") == string.Empty) {
							return code(err(MSG_OLD_TOKEN));
						}
						greet(u, f);
					}
					r["user_id"] = u.Id;
					r["password"] = u.Password;
					r["user_level"] = u.Level;
					r["clear_f"] = u.ClearF;
					r["life_num"] = u.Life;
					r["rec_time"] = restTime(u, now);
					r["inbox_f"] = u.Inbox.Count > 0 ? 1 : 0;
					r["facebook_id"] = u.FbId;
					r["img_url"] = pic(u);
					r["name"] = u.Name;
					r["info_list"] = News;
					r["event_list"] = Events.Select(e => new { event_id = e, event_type = 1 }).ToList();
					break;
				}
			case "setUserFbInfo": {
					// Logging in with a Facebook account that another user holds moves the client to that user.
					string f = fb(q);
					if (num(q, "login_f") == 1) {
						if (str(q, "access_token") == string.Empty) {
							return code(err(MSG_FB_INFO));
						}
						u = byFb(f) ?? greet(u, f);
					} else if (u.FbId == f) {
						link(u, string.Empty);
					}
					r["user_id"] = u.Id;
					r["password"] = u.Password;
					break;
				}
			case "getLevelInfo": {
					int first = num(q, "level_id");
					r["user_level"] = u.Level;
					r["clear_f"] = u.ClearF;
					r["recovery_cycle"] = RECOVERY_CYCLE;
					r["daily_f"] = u.DailyDay == today ? 1 : 0;
					r["inbox_f"] = u.Inbox.Count > 0 ? 1 : 0;
					r["total_star_num"] = u.Stars.Values.Sum();
					r["eraser_rest_num"] = u.EraserRest;
					r["user_star_info"] = u.Stars.Where(s => first <= s.Key && s.Key < first + 15).OrderBy(s => s.Key).Select(s => new { level_id = s.Key, star_num = s.Value }).ToList();
					break;
				}
			case "getLevelDetail": {
					// Three fails in a row turn on the slot's surprise mode for the level.
					int level = num(q, "level_id");
					r["max_user_score"] = best(u.Scores, level);
					r["max_user_star"] = best(u.Stars, level);
					r["change_probability"] = best(u.Fails, level) >= 3 ? 1 : 0;
					r["ranking_friend_info"] = friends(u).Concat(u.FbId == string.Empty ? new User[0] : new User[] { u }).Where(f => best(f.Scores, level) > 0)
						.OrderByDescending(f => best(f.Scores, level)).Select((f, i) => new { rank = i + 1, user_id = f.Id, name = f.Name, img_url = pic(f), score = best(f.Scores, level) }).ToList();
					r["item_info"] = items(u);
					break;
				}
			case "getFriendLevelStatus": {
					int level = num(q, "level_id");
					r["friend_info"] = friends(u).Select(f => new { user_id = f.Id, name = f.Name, img_url = pic(f), user_level = f.Level, score = best(f.Scores, level) }).ToList();
					r["unlock_info"] = helpers(u, (level - 1) / 15 + 1).Select(h => new { user_id = h, img_url = pic(users[h]) }).ToList();
					break;
				}
			case "checkLevelLock": {
					int level = num(q, "unlock_id");
					r["user_star_num"] = stageStarSum(u, level);
					r["help_user_num"] = helpers(u, level / 15).Count;
					break;
				}
			case "getStoredRC":
				balances(r, u);
				break;
			case "setBuyRC": {
					// reciept_info is Google's purchase JSON (productId, orderId).
					JsonData receipt;
					try {
						receipt = JsonMapper.ToObject(str(q, "reciept_info"));
					} catch (JsonException) {
						return code(err(MSG_BUY_RC));
					}
					if (!credit(u, str(receipt, "productId"), str(receipt, "orderId"))) {
						return code(err(MSG_BUY_RC));
					}
					balances(r, u);
					break;
				}
			case "getItemList": {
					uint[] sold = num(q, "place_id") == 6 ? new uint[] { UNLOCK_TYPE } : ITEM_TYPES.Concat(new uint[] { LIFE_TYPE }).ToArray();
					balances(r, u);
					r["item_info"] = items(u);
					r["store_item_info"] = sold.Select(t => new { item_id = 10000000 + t, item_type_id = t, item_num = 1, rc_value = price(t) }).ToList();
					break;
				}
			case "setOrderItem": {
					// item_id is the store id: 100 followed by the type id. Free coins are spent first.
					uint itemId = id(q, "item_id");
					uint type = itemId % 100000;
					int n = num(q, "item_num");
					if (itemId / 100000 != 100 || price(type) == 0) {
						return code(err(MSG_FAILURE));
					}
					uint cost = price(type) * (uint)n;
					if (u.FreeCoins + u.PaidCoins < cost) {
						return code(err(MSG_SHORT_RAINBOW));
					}
					uint free = Math.Min(cost, u.FreeCoins);
					u.FreeCoins -= free;
					u.PaidCoins -= cost - free;
					List<object> added = new List<object>();
					if (type == LIFE_TYPE) {
						u.Life = MAX_LIFE;
					} else if (type == UNLOCK_TYPE) {
						u.UnlockTickets += n;
					} else {
						u.Items[type] += n;
						added.Add(item(type, n));
					}
					balances(r, u);
					r["item_info"] = added;		// the client adds these counts
					break;
				}
			case "setDailyBonus": {
					if (u.DailyDay == today) {
						return code(err(MSG_DAILY));
					}
					u.DailyDay = today;
					int lot = rnd.Next(1, 7);
					foreach (uint t in lot == 6 ? DAILY_TYPES : new uint[] { DAILY_TYPES[lot - 1] }) {
						u.Items[t]++;
					}
					r["lot_id"] = lot;
					r["item_info"] = items(u);
					break;
				}
			case "getStartLevel":
				if (u.Life <= 0) {
					return code(err(MSG_NO_LIFE));
				}
				u.Life--;
				u.GameId = nextGameId++;
				r["game_id"] = u.GameId;
				r["item_info"] = items(u);
				break;
			case "setLevelResult": {
					if (u.GameId == 0 || id(q, "game_id") != u.GameId) {
						return code(err(MSG_RESULT));
					}
					u.GameId = 0;
					int level = num(q, "play_game_lv");
					JsonData used = list(q, "use_item_info");
					for (int i = 0; i < used.Count; i++) {
						uint t = id(used[i], "item_type_id");
						if (u.Items.ContainsKey(t)) {
							u.Items[t] = Math.Max(0, u.Items[t] - num(used[i], "item_num"));
						}
					}
					// add_item_num carries item ids (dist 200 + type id), its item_type_id is left 0.
					JsonData add = list(q, "add_item_num");
					for (int i = 0; i < add.Count; i++) {
						uint t = id(add[i], "item_id") % 100000;
						if (u.Items.ContainsKey(t)) {
							u.Items[t] += num(add[i], "item_num");
						}
					}
					if (num(q, "clear_f") == 1) {
						u.Scores[level] = Math.Max(best(u.Scores, level), num(q, "score_data"));
						u.Stars[level] = Math.Max(best(u.Stars, level), num(q, "star_num"));
						u.Fails.Remove(level);
						// As SystemInstance.clearStagePlace: a gate level waits for setUnlock.
						if (level == u.Level && u.ClearF == 0) {
							if (level % 15 != 0) {
								u.Level++;
							} else {
								u.ClearF = 1;
							}
						}
					} else {
						u.Fails[level] = best(u.Fails, level) + 1;
					}
					u.EraserRest = Math.Max(0, u.EraserRest - num(q, "eraser_num"));
					r["item_info"] = items(u);
					break;
				}
			case "setInboxItem": {
					JsonData sent = list(q, "send_info");
					for (int i = 0; i < sent.Count; i++) {
						uint to = id(sent[i], "send_friend_id");
						foreach (User t in to == 0 ? friends(u) : users.Values.Where(x => x.Id == to).ToList()) {
							send(u, t, id(sent[i], "send_item_id"), today);
						}
					}
					break;
				}
			case "updateInboxItem": {
					JsonData received = list(q, "receive_info");
					List<uint> ids = new List<uint>();
					for (int i = 0; i < received.Count; i++) {
						ids.Add(id(received[i], "receive_inbox_id"));
					}
					List<InboxItem> taken = u.Inbox.Where(x => ids.Contains(x.inbox_id)).ToList();
					int lives = taken.Count(x => x.receive_type_id == 14);
					if (lives > 0 && u.Life + lives > MAX_LIFE) {
						return code(err(MSG_LIFE_FULL));
					}
					foreach (InboxItem x in taken) {
						if (x.receive_type_id == 14) {
							u.Life++;
						} else if (u.Items.ContainsKey(x.item_id % 100000)) {
							u.Items[x.item_id % 100000] += (int)x.item_num;
						}
						u.Inbox.Remove(x);
					}
					break;
				}
			case "getInboxList":
				r["inbox_num"] = u.Inbox.Count;
				r["inbox_list"] = u.Inbox;
				break;
			case "checkLife":
				r["life_num"] = u.Life;
				r["rec_time"] = restTime(u, now);
				break;
			case "getFriendInboxList": {
					uint kind = id(q, "inbox_type_id");
					List<object> fr = friends(u).Select(f => (object)new { user_id = f.Id, name = f.Name, img_url = pic(f), send_f = u.Sent.Contains(today + ":" + f.Id + ":" + kind) ? 1 : 0 }).ToList();
					r["success_f"] = 1;
					r["friend_num"] = fr.Count;
					r["friend_info"] = fr;
					break;
				}
			case "setShareInfo":
				break;
			case "setUnlock": {
					int level = num(q, "level_id");
					int reason = num(q, "unlock_reason");
					if (level != u.Level || u.ClearF != 1 || reason < 1 || reason > 3) {
						return code(err(MSG_FAILURE));
					}
					int need;
					stageStars.TryGetValue((level - 1) / 15 + 1, out need);
					if (reason == 1 && stageStarSum(u, level) < need) {
						return code(err(MSG_SHORT_STAR));
					}
					if (reason == 2 && helpers(u, level / 15).Count < NEED_HELP_USER_NUM) {
						return code(err(MSG_SHORT_HELP));
					}
					if (reason == 3) {
						if (u.UnlockTickets <= 0) {
							return code(err(MSG_SHORT_RAINBOW));
						}
						u.UnlockTickets--;
					}
					u.Level++;
					u.ClearF = 0;
					break;
				}
			case "getPaymentItemList":
				r["payment_list"] = PRODUCTS.Select((p, i) => new { product_id = p, rc_num = PRODUCT_COINS[i] }).ToList();
				break;
			case "getFBPaymentItemList":
				r["payment_list"] = PRODUCTS.Select((p, i) => new { product_id = p, rc_num = PRODUCT_COINS[i], currency = "USD", amount = PRODUCT_USD[i], sale_f = 0, url = string.Empty }).ToList();
				r["sale_f"] = 0;
				break;
			case "chkFBPurchaseAvailable":
				if (!PRODUCTS.Contains(str(q, "product_id"))) {
					return code(err(MSG_FAILURE));
				}
				break;
			case "chkFBPurchaseResult":
				if (!credit(u, str(q, "product_id"), "fb" + str(q, "order_id"))) {
					return code(err(MSG_BUY_RC));
				}
				break;
			default:
				return code(err(MSG_FAILURE));
			}
			return r;
		}

		// The players' gifts and requests: item ids are dist (3 digits) + type (5 digits); the type's
		// first two digits are the inbox kind (13 Draw-3 gift, 14 life gift, 16 unlock help, 17 unlock
		// request, 19 life request) and its last three, for 16 and 17, the gate (level / 15).
		void send(User from, User to, uint itemId, string today)
		{
			uint kind = itemId % 100000 / 1000;
			from.Sent.Add(today + ":" + to.Id + ":" + kind);
			// A gift answers the friend's request of that kind.
			uint asked = kind == 14 ? 19u : kind == 16 ? 17u : 0u;
			from.Inbox.RemoveAll(x => x.user_id == to.Id && x.receive_type_id == asked);
			deliver(from, to, itemId);
			// The stand-in friends answer at once: a life for a life request, help for an unlock request.
			if (FRIEND_FB_IDS.Contains(to.FbId) && kind == 19) {
				deliver(to, from, 20014002);
			} else if (FRIEND_FB_IDS.Contains(to.FbId) && kind == 17) {
				deliver(to, from, itemId - 1000);
			}
		}

		void deliver(User from, User to, uint itemId)
		{
			InboxItem row = new InboxItem();
			row.inbox_id = nextInboxId++;
			row.user_id = from.Id;
			row.friend_name = from.Name;
			row.img_url = pic(from);
			row.item_id = itemId;
			row.item_num = 1;
			row.receive_type_id = itemId % 100000 / 1000;
			to.Inbox.Add(row);
			if (row.receive_type_id == 16 && !helpers(to, (int)(itemId % 1000)).Contains(from.Id)) {
				helpers(to, (int)(itemId % 1000)).Add(from.Id);
			}
		}

		// A player who links a Facebook account hears from the stand-in friends: Aoi sends a life,
		// Ben asks for one and Chika sends a Draw 3.
		User greet(User u, string fbId)
		{
			bool linked = u.FbId == string.Empty && fbId != string.Empty;
			link(u, fbId);
			if (linked) {
				List<User> fr = friends(u);
				uint[] sent = { 20014002, 20019001, 20013002 };
				for (int i = 0; i < fr.Count && i < sent.Length; i++) {
					deliver(fr[i], u, sent[i]);
				}
			}
			return u;
		}

		User newUser(uint id, string fbId)
		{
			User u = new User();
			u.Id = id != 0 ? id : nextUserId;
			nextUserId = Math.Max(nextUserId, u.Id + 1);
			u.Password = Guid.NewGuid().ToString("N");
			foreach (uint t in ITEM_TYPES) {
				u.Items[t] = 1;
			}
			users[u.Id] = u;
			return link(u, fbId);
		}

		static User link(User u, string fbId)
		{
			int i = Array.IndexOf(FRIEND_FB_IDS, fbId) + 1;
			u.FbId = fbId;
			u.Name = fbId == PLAYER_FB_ID || i > 0 ? FB_NAMES[i] : string.Empty;
			return u;
		}

		User byFb(string fbId)
		{
			return fbId == string.Empty ? null : users.Values.FirstOrDefault(x => x.FbId == fbId);
		}

		// Every Facebook user has the stand-in friends.
		List<User> friends(User u)
		{
			return u.FbId == string.Empty ? new List<User>() : users.Values.Where(x => x != u && FRIEND_FB_IDS.Contains(x.FbId)).ToList();
		}

		static List<uint> helpers(User u, int gate)
		{
			if (!u.Helpers.ContainsKey(gate)) {
				u.Helpers[gate] = new List<uint>();
			}
			return u.Helpers[gate];
		}

		static int stageStarSum(User u, int level)
		{
			int first = (level - 1) / 15 * 15 + 1;
			return u.Stars.Where(s => first <= s.Key && s.Key < first + 15).Sum(s => s.Value);
		}

		// Lives refill one each RECOVERY_CYCLE seconds up to MAX_LIFE; at the maximum the clock waits.
		static void refill(User u, DateTime now)
		{
			int n = (int)((now - u.LifeTime).TotalSeconds / RECOVERY_CYCLE);
			if (u.Life >= MAX_LIFE) {
				u.LifeTime = now;
			} else if (n > 0) {
				u.Life = Math.Min(MAX_LIFE, u.Life + n);
				u.LifeTime = u.Life >= MAX_LIFE ? now : u.LifeTime.AddSeconds(n * RECOVERY_CYCLE);
			}
		}

		static int restTime(User u, DateTime now)
		{
			return u.Life >= MAX_LIFE ? 0 : RECOVERY_CYCLE - (int)(now - u.LifeTime).TotalSeconds;
		}

		bool credit(User u, string product, string order)
		{
			int i = Array.IndexOf(PRODUCTS, product);
			if (i < 0) {
				return false;
			}
			if (!u.Orders.Contains(order)) {
				u.Orders.Add(order);
				u.PaidCoins += (uint)PRODUCT_COINS[i];
			}
			return true;
		}

		// The balances of replies 9 to 12.
		static void balances(Dictionary<string, object> r, User u)
		{
			r["stored_paid_rc_value"] = u.PaidCoins;
			r["stored_free_rc_value"] = u.FreeCoins;
		}

		static List<object> items(User u)
		{
			return ITEM_TYPES.Select(t => item(t, u.Items[t])).ToList();
		}

		static object item(uint type, int n)
		{
			return new { item_type_id = type, item_sprite_id = (uint)Array.IndexOf(ITEM_TYPES, type), item_num = n };
		}

		static uint price(uint type)
		{
			return ITEM_TYPES.Contains(type) ? ITEM_PRICE : type == LIFE_TYPE ? LIFE_PRICE : type == UNLOCK_TYPE ? UNLOCK_PRICE : 0;
		}

		string pic(User u)
		{
			return u.FbId == string.Empty ? string.Empty : BaseUrl + "/pic/" + u.FbId;
		}

		int err(int messageId)
		{
			int n;
			return errorCodes.TryGetValue(messageId, out n) ? n : 9000 + messageId;
		}

		static Dictionary<string, object> code(int n)
		{
			Dictionary<string, object> r = new Dictionary<string, object>();
			r["response_code"] = n;
			return r;
		}

		static int best(Dictionary<int, int> values, int level)
		{
			int n;
			values.TryGetValue(level, out n);
			return n;
		}

		// Request values: numbers may come as JSON numbers or as digit strings (MiniJSON-encoded).
		static string str(JsonData q, string key)
		{
			return q.ContainsKey(key) && q[key] != null ? q[key].ToString() : string.Empty;
		}

		static int num(JsonData q, string key)
		{
			int n;
			int.TryParse(str(q, key), out n);
			return n;
		}

		static uint id(JsonData q, string key)
		{
			uint n;
			uint.TryParse(str(q, key), out n);
			return n;
		}

		// A field holding JSON text of an array.
		static JsonData list(JsonData q, string key)
		{
			string text = str(q, key);
			return JsonMapper.ToObject(text == string.Empty || text == "null" ? "[]" : text);
		}

		static string fb(JsonData q)
		{
			string f = str(q, "facebook_id");
			return f == "0" ? string.Empty : f;
		}
	}
}
