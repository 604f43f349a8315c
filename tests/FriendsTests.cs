/*
 * Drives one game session per test from the title, through the Facebook login, into the friends'
 * windows, and checks them by matching the printed screen text and the request log. The windows
 * checked are the inbox, life and help requests, invitations, sharing a win and the friend
 * ranking. Every test reaches its window through LoginToInbox or LoginToMap, then adds its own
 * clicks and frame waits. Each session sits in a using block, so it and its save folder are thrown
 * away at the end of the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The friends' jobs: inbox, sending lives and help, inviting, sharing, friend ranking. The stand-in
/// friends (Aoi, Ben, Chika) greet a newly linked player with a life, a life request and a Draw 3.</summary>
public class FriendsTests {
	/// <summary>Title: news closed, Facebook connected through FBButton, licence accepted; returns the inbox that opens on the map.</summary>
	static string LoginToInbox(Game game, int life) {
		// The title must be loaded before the player's Life is written on the server, so that the
		// inbox opens with this count.
		game.WaitFor("item0");
		game.SetPlayer("Life", life);
		game.Do("wait 10", "click CloseButton", "wait 15", "click FBButton", "wait 20", "click DecideButton", "wait 15",
			"click StartButton", "wait 15", "click Button1");
		// WaitFor gives up after 900 frames without failing, so if the inbox never opens, the
		// assertions that follow fail instead of this call.
		game.WaitFor("RequestButton", 900);
		return game.Do("wait 20", "screen");
	}

	/// <summary>Past the inbox and the help window that follows it, back on the map.</summary>
	static void LoginToMap(Game game, int life) {
		LoginToInbox(game, life);
		// Closing the inbox opens the help window. Its CheckAllButton shows that it is ready, and
		// a second CloseButton returns to the map.
		game.Do("click CloseButton", "wait 20");
		game.WaitFor("CheckAllButton");
		game.Do("wait 20", "click CloseButton", "wait 20");
	}

	/// <summary>Three neighbouring cells of one colour on the board the screen shows.</summary>
	static int[] Chain(string screen) {
		// Maps each printed NormalPiece's cell number to the number in its sprite name, which is
		// the piece's colour. Cells not printed as NormalPiece never become keys.
		Dictionary<int, string> b = new Dictionary<int, string>();
		foreach (Match m in Regex.Matches(screen, @"\n +(\d+)\n +NormalPiece\n +piece \[Ats04_Piece_(\d+)_")) {
			b[int.Parse(m.Groups[1].Value)] = m.Groups[2].Value;
		}
		// Cells are numbered row*9+col. Two cells touch when they differ and both their rows and
		// columns differ by at most one, diagonals included. Example: 57 (row 6, col 3) touches 66
		// (row 7, col 3), but 8 (row 0, col 8) does not touch 9 (row 1, col 0), because their
		// columns differ by 8.
		Func<int, int, bool> next = (x, y) => x != y && Math.Abs(x % 9 - y % 9) <= 1 && Math.Abs(x / 9 - y / 9) <= 1;
		// Tries every ordered triple of cells. x != z stops the chain from doubling back; next
		// already keeps x apart from y and y apart from z. First throws InvalidOperationException
		// when the board has no such triple.
		return (from x in b.Keys from y in b.Keys from z in b.Keys
			where x != z && b[x] == b[y] && b[y] == b[z] && next(x, y) && next(y, z) select new[] { x, y, z }).First();
	}

	static int Count(string text, string part) {
		// Splitting on the part gives one piece more than the number of matches. Example: "a--b--"
		// split on "--" gives three pieces, so 2.
		return text.Split(new[] { part }, System.StringSplitOptions.None).Length - 1;
	}

	[Fact]
	public void InboxAfterTheTitleReceivesALifeAndAnswersARequest() {
		using (Game game = new Game()) {
			string screen = LoginToInbox(game, 3);
			Assert.Contains("lifeNum \"3\"", screen);
			// The ' *' after RequestButton is the mark the screen prints on an enabled control
			// (see MapTests.Button), so the life gift in item0 can be accepted.
			Assert.Matches("item0 .*\\s+Icon\\s+FaceIcon\\s+Face\\s+Message \"Aoi sent you a life!\"\\s+RequestButton .*\\*\\s+Label \"Accept\"", screen);
			Assert.Matches("Message \"Ben is asking for a life.\"\\s+RequestButton .*\\*\\s+Label \"Send\"", screen);
			Assert.Contains("Message \"Chika sent you a Draw 3!\"", screen);
			// Accepting the gift raises the lives from 3 to 4 and removes the entry from the list.
			screen = game.Do("click item0/RequestButton", "wait 20", "screen");
			Assert.Contains("lifeNum \"4\"", screen);
			Assert.DoesNotContain("Aoi sent you a life!", screen);
			// [^$]* runs across lines, so this only requires updateInboxItem to come somewhere
			// before checkLife in the log.
			Assert.Matches("Request   == updateInboxItem[^$]*Request   == checkLife", game.Log);
			screen = game.Do("click OkButton", "wait 20", "screen");
			Assert.DoesNotContain("InboxRequestWindow", screen);
			Assert.Matches("Request   == setInboxItem[^$]*Request   == updateInboxItem", game.Log);
			// A newline straight after the name means the inbox button is printed without the
			// enabled mark.
			Assert.Matches("inbox_btn \\[InboxButton\\]\n", screen);
		}
	}

	[Fact]
	public void FullLivesRefuseALifeGift() {
		using (Game game = new Game()) {
			// the client knows 5 lives: its own check shows message 1 and sends nothing
			LoginToInbox(game, 5);
			string screen = game.Do("click item0/RequestButton", "wait 20", "screen");
			Assert.Contains("Your lives are full. Use a life before you accept another one.", screen);
			// No updateInboxItem request in the log shows that the refusal came from the client
			// alone.
			Assert.Equal(0, Count(game.Log, "Request   == updateInboxItem"));
		}
		using (Game game = new Game()) {
			// the server holds 5 while the client counts 4: the server's code shows message 39
			LoginToInbox(game, 4);
			// Only the server's count changes after login, so the client still shows 4 and lets
			// the accept go through.
			game.SetPlayer("Life", 5);
			string screen = game.Do("click item0/RequestButton", "wait 20", "screen");
			Assert.Contains("Your lives are full, so the gifts could not be received.", screen);
			// A gift the server refuses stays in the list.
			Assert.Contains("Aoi sent you a life!", screen);
		}
	}

	[Fact]
	public void SendDrawThreeToAllFriendsAfterTheInbox() {
		using (Game game = new Game()) {
			LoginToInbox(game, 3);
			game.Do("click OkButton");
			game.WaitFor("CheckAllButton");
			string screen = game.Do("wait 20", "screen");
			Assert.Contains("Message \"Send a Draw 3 to your friends!\"", screen);
			// The friends are listed in this order.
			Assert.Matches("Name \"Aoi Stand-in\"[^$]*Name \"Ben Stand-in\"[^$]*Name \"Chika Stand-in\"", screen);
			screen = game.Do("click CheckAllButton", "wait 1", "screen");
			Assert.Equal(4, Count(screen, "Check [Check]"));
			screen = game.Do("click SendButton", "wait 20", "screen");
			// Only the log after the last getFriendInboxList is searched, so a setInboxItem sent
			// earlier in the session cannot satisfy this check.
			Assert.Contains("Request   == setInboxItem", game.Log.Substring(game.Log.LastIndexOf("getFriendInboxList")));
			// Once the Draw 3 is sent, no friend's name is left in the list.
			Assert.DoesNotContain("Stand-in\"", screen);
		}
	}

	[Fact]
	public void AskFriendsForLivesFromTheLifeWindow() {
		using (Game game = new Game()) {
			LoginToMap(game, 4);
			game.Do("click heart_btn");
			game.WaitFor("PleaseButton");
			game.Do("wait 20", "click PleaseButton");
			game.WaitFor("Ask your friends for a life!");
			game.Do("wait 20", "click CheckAllButton", "click SendButton", "wait 20", "click CloseButton", "wait 20", "click inbox_btn");
			game.WaitFor("RequestButton");
			string screen = game.Do("wait 20", "screen");
			// Aoi's first gift and a life from each friend asked
			Assert.Equal(4, Count(screen, "sent you a life!"));
			Assert.Matches("Message \"Chika sent you a life!\"", screen);
		}
	}

	[Fact]
	public void AskFriendsToHelpOpenTheNextArea() {
		using (Game game = new Game()) {
			// The player's level and cleared flag go to the server before LoginToMap. Its own
			// WaitFor then returns at once, and the map opens at the gate of the first stage.
			game.WaitFor("item0");
			game.SetPlayer("Level", 15);
			game.SetPlayer("ClearF", 1);
			LoginToMap(game, 5);
			game.Do("click Button_UnLock/Chip");
			game.WaitFor("UnLockWin");
			game.Do("wait 20", "click FriendButton");
			game.WaitFor("Ask your friends to help you open the next area!");
			game.Do("wait 20", "click CheckAllButton", "click SendButton", "wait 20", "click CloseButton", "wait 20", "click CloseButton", "wait 20", "click inbox_btn");
			game.WaitFor("RequestButton");
			string screen = game.Do("wait 20", "screen");
			// One help for each friend asked.
			Assert.Equal(3, Count(screen, "helped you open Area 2!"));
			// three helpers now open the gate
			game.Do("click CloseButton", "wait 20", "click Button_UnLock/Chip");
			game.WaitFor("UnLockWin");
			game.Do("wait 20", "click FriendButton");
			// The second map loading within 400 frames shows that the gate opened.
			game.WaitFor("KN_03PrfSelectMap002", 400);
			Assert.Contains("Request   == setUnlock", game.Log);
		}
	}

	[Fact]
	public void InviteFriendsWhoDoNotPlayPageByPage() {
		using (Game game = new Game()) {
			LoginToInbox(game, 3);
			game.Do("click OkButton");
			game.WaitFor("CheckAllButton");
			// AnotherFriend switches the help window to the second list of friends.
			string screen = game.Do("wait 20", "click AnotherFriend", "wait 20", "screen");
			Assert.Contains("Message \"Send help to people who have played the game!\"", screen);
			Assert.Matches("Name \"Dan Stand-in\"[^$]*Name \"Hana Stand-in\"", screen);
			Assert.DoesNotContain("Ivo", screen);
			// five a page: the next page's arrow shows once the list is scrolled to its end
			screen = game.Do("drag ScrollView/DragPanel 0 76", "wait 1", "click NextArrow", "wait 1", "screen");
			Assert.Contains("Name \"Ivo Stand-in\"", screen);
			// The first page's names are gone, so the page was replaced and not extended.
			Assert.DoesNotContain("Dan", screen);
			game.Do("click CheckBox", "click SendButton", "wait 20");
			Assert.Contains("FB.AppRequest to 100000000000016: Play with me! / Come and trace chains with me", game.Log);
			Assert.Contains("Request   == setShareInfo", game.Log);
			// PrevArrow brings the first page back.
			screen = game.Do("click PrevArrow", "wait 1", "screen");
			Assert.Contains("Name \"Dan Stand-in\"", screen);
		}
	}

	[Fact]
	public void ShareTheWinAfterBeatingAFriend() {
		using (Game game = new Game()) {
			LoginToMap(game, 5);
			game.Do("click Button_001/Chip");
			game.WaitFor("StartContents");
			game.Do("wait 20", "click StartContents/StartButton");
			game.WaitFor("NextButton");
			game.Do("wait 20", "click SkipButton");
			game.WaitFor("MoveLabel");
			game.Do("wait 60");
			// The first three traces are the level 1 tutorial's fixed column. The fourth, on a
			// free board, is found by Chain from the screen taken after 200 frames.
			for (int i = 0; i < 4; i++) {
				// column 3, rows 6 to 8 (as PuzzleTests), then any chain of three
				int[] chain = i < 3 ? new[] { 57, 66, 75 } : Chain(game.Do("wait 200", "screen"));
				foreach (int cell in chain) {
					// Worked example: cell 57 is column 3, row 6, so the press goes down at x = 96
					// + 64*3 = 288, y = 633 - 64*6 = 249. Cells 66 and 75 then move to y = 185 and
					// y = 121.
					game.Do((cell == chain[0] ? "down " : "move ") + (96 + 64 * (cell % 9)) + " " + (633 - 64 * (cell / 9)), "wait 2");
				}
				// Releasing the press ends the trace, and 60 frames let the board settle before
				// the next one.
				game.Do("up", "wait 60");
			}
			string screen = game.WaitFor("FreindRankWindow", 1500);
			Assert.Contains("coment \"You beat Chika Stand-in's best score!\"", screen);
			game.Do("wait 30", "click ShareButton", "wait 10");
			Assert.Matches("FB.FeedShare https://\\S+ \"New best score!\" http://127.0.0.1:\\d+/res/share/beat_friend.png \"I beat Chika Stand-in with \\d+ points on Level 1!\"", game.Log);
			// Exactly one setShareInfo request so far. The second share below raises the count to
			// 2.
			Assert.Equal(1, Count(game.Log, "Request   == setShareInfo"));
			// After the ranking window, the level's result window with its own ShareButton
			// follows.
			screen = game.WaitFor("OkButton", 900);
			Assert.Contains("TextName \"Chika Stand-in\"", screen);
			game.Do("wait 60", "click ShareButton", "wait 10");
			Assert.Matches("FB.FeedShare \\S+ \"Level cleared!\" \\S+ \"I cleared Level 1 with \\d+ points and 3 stars!\"", game.Log);
			Assert.Equal(2, Count(game.Log, "Request   == setShareInfo"));
		}
	}

	[Fact]
	public void StartWindowRanksTheFriendsWithTheirFaces() {
		using (Game game = new Game()) {
			LoginToMap(game, 5);
			game.Do("click Button_001/Chip");
			game.WaitFor("StartContents");
			string screen = game.Do("wait 30", "screen");
			// The ranking lists the friends by score, highest first, and each entry has a face.
			Assert.Matches("Ranking0\\s+TextOrder \"1\"\\s+TextName \"Chika Stand-in\"\\s+TextPoint \"129\"\\s+face\\s+Ranking1\\s+TextOrder \"2\"\\s+TextName \"Ben Stand-in\"", screen);
			Assert.Contains("TextName \"Aoi Stand-in\"\n", screen);
			Assert.DoesNotMatch("\\sload\\n", screen);
			Assert.Contains("Request   == getLevelDetail", game.Log);
		}
	}
}
