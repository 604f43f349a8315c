// Stand-in for the game's server (not rebuilt; a plain stand-in that lets the client run): the state it
// keeps in memory for each user, and the inbox and news rows. The snake_case fields are written to the
// replies as they are, under the names the client's Data* classes read.
using System;
using System.Collections.Generic;

namespace GameServerStub
{
	public class User
	{
		public uint Id;
		public string Password = string.Empty;
		public string FbId = string.Empty;		// "" when no Facebook account is linked
		public string Name = string.Empty;
		public int Level = 1;					// level reached
		public int ClearF;						// 1: the gate level (every 15th) is cleared but not unlocked
		public Dictionary<int, int> Stars = new Dictionary<int, int>();		// level -> best stars
		public Dictionary<int, int> Scores = new Dictionary<int, int>();	// level -> best score
		public Dictionary<int, int> Fails = new Dictionary<int, int>();		// level -> fails since the last clear
		public int Life = GameServer.MAX_LIFE;
		public DateTime LifeTime = DateTime.UtcNow;	// start of the refill under way (UTC)
		public uint FreeCoins = 100;
		public uint PaidCoins;
		public Dictionary<uint, int> Items = new Dictionary<uint, int>();	// item type id -> count
		public List<InboxItem> Inbox = new List<InboxItem>();
		public string DailyDay = string.Empty;	// "yyyyMMdd" of the last daily bonus
		public Dictionary<int, List<uint>> Helpers = new Dictionary<int, List<uint>>();	// gate (level / 15) -> friends who helped
		public int UnlockTickets;				// unlocks paid with coins, not yet used
		public uint GameId;						// level play under way (getStartLevel)
		public int EraserRest = 1000;			// event counter of rainbow pieces still to delete
		public List<string> Orders = new List<string>();	// purchase order ids already credited
		public HashSet<string> Sent = new HashSet<string>();	// "yyyyMMdd:friend:kind" sent today
	}

	public class InboxItem
	{
		public uint inbox_id;
		public uint user_id;			// sender
		public string friend_name;
		public string img_url;
		public uint item_id;
		public uint item_num;
		public uint receive_type_id;	// kind: digits 4-5 of item_id (14 life, 19 life request, 17 unlock request, 16 unlock help, ...)
	}

	public class NewsItem
	{
		public uint info_id;
		public uint important_id;
		public uint lang_id;			// 1 Japanese, 2 other languages
		public string info_list_subject = string.Empty;
		public string info_subject = string.Empty;
		public string info_text = string.Empty;
		public string display_date = string.Empty;
		public string link_url = string.Empty;
	}
}
