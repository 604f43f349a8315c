/*
 * Drives one game session per test from the title to the stage map and checks the map's windows by
 * the printed screen text and the request log. Most tests first wait for the title and write the
 * player's fields (level, stars, lives, cleared flag) on the server with SetPlayer, then call
 * OpenMap, so the map loads with those values. Open wraps a click and a wait for windows that need
 * frames to settle before their screen is read. Button builds the regex for one level chip and its
 * stars.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>The stage map's jobs: browse, start a level, lives, daily bonus, unlock, achievements, winter event, map settings.</summary>
public class MapTests {
	/// <summary>From the title (news closed, licence accepted) to the map of the player's stage; returns the map's screen.</summary>
	static string OpenMap(Game game) {
		// Waiting for item0 lets the title load. After the clicks, Button_015, the stage's last
		// chip, shows that the map has laid out its chips.
		game.WaitFor("item0");
		game.Do("wait 15", "click CloseButton", "wait 15", "click StartButton", "wait 15", "click Button1");
		return game.WaitFor("Button_015");
	}

	/// <summary>A window opened by a click, once it takes clicks.</summary>
	static string Open(Game game, string click, string shows) {
		// The screen WaitFor returns is dropped. Twenty more frames let the window finish opening
		// before its screen is taken.
		game.Do(click);
		game.WaitFor(shows);
		return game.Do("wait 20", "screen");
	}

	static string Button(int n, string stars, bool enabled) {
		// Example: Button(2, X, false) gives Button_002\s+Chip \[LevelChip\]\s+Text
		// "\d+"\s+Stars\s+X. The ' \*' is only added for an enabled chip. In these tests a star
		// printed with [Star] is an earned one.
		return "Button_" + n.ToString("000") + "\\s+Chip \\[LevelChip\\]" + (enabled ? " \\*" : "") + "\\s+Text \"\\d+\"\\s+Stars\\s+" + stars;
	}

	[Fact]
	public void BrowseTheMap() {
		using (Game game = new Game()) {
			game.WaitFor("item0");
			game.SetPlayer("Level", 17);
			// Keys are level numbers and values are earned stars. Levels not listed have none.
			game.SetPlayer("Stars", new Dictionary<int, int> { { 1, 3 }, { 2, 1 }, { 16, 2 } });
			string screen = OpenMap(game);
			Assert.Contains("KN_03PrfSelectMap001", screen);
			Assert.Matches(Button(1, "star01 \\[Star\\]\\s+star02 \\[Star\\]\\s+star03 \\[Star\\]", true), screen);
			Assert.Matches(Button(2, "star01 \\[Star\\]\\s+star02\\s+star03\\s", true), screen);
			Assert.Matches(Button(15, "star01\\s+star02\\s+star03\\s", true), screen);
			Assert.Contains("lifeNum \"5\"", screen);
			// The first stage's map has no way down.
			Assert.DoesNotContain("ArrowDown", screen);
			game.Do("wait 20", "click ArrowUp");
			// Waits first for the second map's prefab, then for its chips, before checking them.
			screen = game.WaitFor("KN_03PrfSelectMap002");
			screen = game.WaitFor("Button_015");
			// On the second map, chip 1 is level 16 (2 stars), chip 2 is level 17, the player's
			// level (open with no stars), and chip 3 is level 18, still locked.
			Assert.Matches(Button(1, "star01 \\[Star\\]\\s+star02 \\[Star\\]\\s+star03\\s", true), screen);
			Assert.Matches(Button(2, "star01\\s+star02\\s+star03\\s", true), screen);
			Assert.Matches(Button(3, "star01\\s+star02\\s+star03\\s", false), screen);
			Assert.Contains("Text \"30\"", screen);
			Assert.Contains("ArrowDown", screen);
			Assert.Contains("res/and/kn_03prfselectmap002", game.Log);
			// getLevelInfo is requested once for each map shown, so two.
			Assert.Equal(2, game.Log.Split(new[] { "Request   == getLevelInfo" }, System.StringSplitOptions.None).Length - 1);
		}
	}

	[Fact]
	public void StartALevel() {
		using (Game game = new Game()) {
			game.WaitFor("item0");
			game.SetPlayer("Level", 6);
			OpenMap(game);
			string screen = Open(game, "click Button_006/Chip", "StartContents");
			Assert.Contains("Title \"Level 6\"", screen);
			Assert.Matches("Score \"\\d+\"", screen);
			Assert.Contains("TextPoint \"0\"", screen);
			// The first booster is open at level 6 (past its unlock level, not a tutorial level), the other two later.
			Assert.Matches("Item0\\s+Icon \\[Ats00_Item_05\\]\\s+Badge\\s+Num \"1\"", screen);
			Assert.Matches("Item1\\s+Icon \\[Ats00_Item_06\\]\\s+Lock", screen);
			// Selecting the open booster marks it with a check before the level starts.
			screen = game.Do("click Item0/ItemButton", "wait 2", "screen");
			Assert.Matches("Item0\\s+Icon \\[Ats00_Item_05\\]\\s+Check \\[Check\\]", screen);
			game.Do("click StartButton", "wait 40");
			Assert.Contains("Request   == checkLife", game.Log);
			Assert.Contains("Request   == getStartLevel", game.Log);
		}
	}

	[Fact]
	public void Lives() {
		using (Game game = new Game()) {
			string screen = OpenMap(game);
			Assert.Contains("lifeNum \"5\"", screen);
			screen = Open(game, "click heart_btn", "LifeFullContents");
			// The newline straight after the name shows that the ask button is printed without the
			// enabled mark when no Facebook account is linked.
			Assert.Contains("PleaseButton [PleaseButton]\n", screen);
			game.Do("click CloseButton", "wait 20");
			// No lives left, the next one in 3 s: starting a level shows LifeNoWindow.
			game.SetPlayer("Life", 0);
			// The refill timer reads 30:00 just after a refill, so a LifeTime 1797 s in the past
			// leaves 3 s until the next life.
			game.SetPlayer("LifeTime", System.DateTime.UtcNow.AddSeconds(3 - 1800));
			Open(game, "click Button_001/Chip", "StartContents");
			screen = Open(game, "click StartButton", "LifeNoContents");
			Assert.Contains("Request   == checkLife", game.Log);
			// With no lives, the server is asked only for checkLife and never to start the level.
			Assert.DoesNotContain("getStartLevel", game.Log);
			Assert.Contains("lifeNum \"0\"", screen);
			Assert.Matches("NextTime \"00:0[0-3]\"", screen);
			// After 120 frames the life has come back and the timer has started a new 30 minutes.
			// 29:5x allows for the frames already passed.
			screen = game.Do("wait 120", "screen");
			Assert.Contains("lifeNum \"1\"", screen);
			Assert.Matches("time \"(30:00|29:5\\d)\"", screen);
			// Closing it goes back to the start window; with one life the heart opens LifeSmallWindow.
			game.Do("click CloseButton");
			game.WaitFor("StartContents");
			game.Do("wait 20", "click CloseButton", "wait 20");
			screen = Open(game, "click heart_btn", "LifeSmallContents");
			Assert.Matches("NextTime \"(30:00|29:5\\d)\"", screen);
			game.Do("click BuyButton", "wait 20");
			// BuyButton opens the item buy window, which shows up in the log.
			Assert.Contains("generateWindow type is BUY_ITEM_WINDOW", game.Log);
		}
	}

	[Fact]
	public void DailyBonus() {
		using (Game game = new Game()) {
			game.WaitFor("item0");
			game.SetPlayer("Level", 9);
			OpenMap(game);
			string screen = game.WaitFor("StopButton");
			Assert.Contains("dairy_btn [DailyButton] *", screen);
			game.Do("wait 20", "click StopButton");
			screen = game.WaitFor("DailyResultWindow", 300);
			// The drawn lot's id is taken from the log, one digit.
			System.Text.RegularExpressions.Match lot = System.Text.RegularExpressions.Regex.Match(game.Log, "lot id:(\\d)");
			Assert.True(lot.Success);
			string[] icons = { "05", "06", "02", "01", "00", "11" };
			// The icon name is looked up by lot id minus one. Example: lot id 1 expects
			// Ats00_Item_05. An id outside 1 to 6 throws here.
			Assert.Contains("Icon [Ats00_Item_" + icons[int.Parse(lot.Groups[1].Value) - 1] + "]", screen);
			// (?s) lets . cross lines, and the lazy .*? ties the check to the first decrypts-text
			// line after the setDailyBonus request.
			Assert.Matches("(?s)Request   == setDailyBonus.*?decrypts-text = [^\\n]*\"item_num\":2", game.Log);
			game.Do("wait 20", "click OkButton", "wait 30");
			screen = game.Do("screen");
			Assert.DoesNotContain("DailyBonus", screen);
			// After the bonus, the daily button loses its enabled mark.
			Assert.Contains("dairy_btn [DailyButton]\n", screen);
		}
	}

	[Fact]
	public void UnlockTheNextStageWithCoins() {
		using (Game game = new Game()) {
			game.WaitFor("item0");
			game.SetPlayer("Level", 15);
			game.SetPlayer("ClearF", 1);
			game.SetPlayer("Stars", new Dictionary<int, int> { { 1, 3 }, { 2, 2 } });
			string screen = OpenMap(game);
			Assert.Contains("Chip [UnLockGate] *", screen);
			screen = Open(game, "click Button_UnLock/Chip", "UnLockWin");
			// 3 + 2 stars from the two levels set above give 5.
			Assert.Contains("StarLabel \"5/25\"", screen);
			Assert.Matches("StarButton \\[StarButton\\]\\n", screen);
			Assert.Matches("FriendButton \\[FriendButton\\]\\n", screen);
			// RainbowButton opens the payment check for unlocking with coins, priced at 30.
			screen = Open(game, "click RainbowButton", "CheckPayContents");
			Assert.Contains("Explan \"x 30\"", screen);
			game.Do("click OkButton");
			screen = game.WaitFor("KN_03PrfSelectMap002", 400);
			screen = game.WaitFor("Button_015");
			Assert.Contains("Request   == setOrderItem", game.Log);
			Assert.Contains("Request   == setUnlock", game.Log);
			// The gate leads to the second map, where only level 16 (chip 1) is open.
			Assert.Matches(Button(1, "star01\\s+star02\\s+star03\\s", true), screen);
			Assert.Matches(Button(2, "star01\\s+star02\\s+star03\\s", false), screen);
			// The log records stored_free_rc_value as 70 after the purchase.
			Assert.Matches("\"stored_free_rc_value\":70", game.Log);
		}
	}

	[Fact]
	public void Achievements() {
		using (Game game = new Game()) {
			game.WaitFor("item0");
			game.SetPlayer("Level", 17);
			game.SetPlayer("Stars", new Dictionary<int, int> { { 1, 3 }, { 2, 3 }, { 3, 3 }, { 4, 2 } });
			OpenMap(game);
			game.Do("click Achievement_btn");
			string screen = game.WaitFor("KN_Prf03AchievementGuest000");
			// 3 + 3 + 3 + 2 stars give 11.
			Assert.Contains("LabelGetStarNum \"11\"", screen);
			Assert.Contains("LabelProfesName \"Cafe Apprentice\"", screen);
			Assert.Contains("LabelPage \"1 / 2\"", screen);
			Assert.Contains("KN_Prf03AchievementGuest001(Clone) [AchievementGuest001]", screen);
			// Page 1 shows five secret entries and page 2 six. Each page has only the arrow that
			// leads away from it.
			Assert.Equal(5, screen.Split(new[] { "[AchievementSecret]" }, System.StringSplitOptions.None).Length - 1);
			Assert.DoesNotContain("PrevArrow", screen);
			screen = game.Do("wait 10", "click NextArrow", "wait 10", "screen");
			Assert.Contains("LabelPage \"2 / 2\"", screen);
			Assert.Equal(6, screen.Split(new[] { "[AchievementSecret]" }, System.StringSplitOptions.None).Length - 1);
			Assert.DoesNotContain("NextArrow", screen);
			screen = game.Do("click PrevArrow", "wait 10", "screen");
			Assert.Contains("LabelPage \"1 / 2\"", screen);
			screen = game.Do("click EndButton", "wait 30", "screen");
			Assert.DoesNotContain("AchievementWindow", screen);
		}
	}

	[Fact]
	public void WinterEvent() {
		// Game passes events=2 to the host along with its own save= argument. The title must then
		// show the winter logo.
		using (Game game = new Game("events=2")) {
			string screen = game.WaitFor("item0");
			Assert.Contains("Logo [TitleLogoWinter]", screen);
			game.SetPlayer("Level", 2);
			// The event window shows this count as LabelNum.
			game.SetPlayer("EraserRest", 987);
			OpenMap(game);
			screen = game.WaitFor("EventChristmasWindow");
			screen = game.Do("wait 20", "screen");
			Assert.Contains("LabelMessage1 \"The winter event has begun!\"", screen);
			Assert.Contains("LabelNum \"987\"", screen);
			screen = game.Do("click EndButton", "wait 30", "screen");
			Assert.DoesNotContain("EventChristmasWindow", screen);
			screen = Open(game, "click Evebt_btn", "LabelMessage2");
			Assert.Contains("LabelMessage2 \"Collect snowflakes", screen);
			game.Do("click EndButton", "wait 30");
			Open(game, "click Button_002/Chip", "StartContents");
			game.Do("click StartButton");
			// Starting a level during the event shows the winter reel cap.
			screen = game.WaitFor("ReelCapWinter", 300);
			Assert.Contains("ReelCap [ReelCapWinter]", screen);
		}
	}

	[Fact]
	public void MapSettings() {
		using (Game game = new Game()) {
			OpenMap(game);
			string screen = Open(game, "click config_btn", "HELPButton");
			Assert.Matches("BGMButton \\[BGMButton\\] \\*\\n\\s+SEButton", screen);
			screen = game.Do("click BGMButton", "wait 5", "screen");
			// The Off child appears under BGMButton once it is clicked.
			Assert.Matches("BGMButton \\[BGMButton\\] \\*\\n\\s+Off \\[Off\\]", screen);
			game.Do("click HELPButton", "wait 5");
			Assert.Matches("OpenURL: https://example.com/\\S*help", game.Log);
			game.Do("click CloseButton", "wait 20");
			screen = Open(game, "click config_btn", "HELPButton");
			// The BGM setting is kept after the config window is closed and opened again.
			Assert.Matches("BGMButton \\[BGMButton\\] \\*\\n\\s+Off \\[Off\\]", screen);
			game.Do("click QUITButton");
			screen = game.WaitFor("item0", 900);
			Assert.Contains("StartButton", screen);
			// By the time the title is back, the log holds exactly two setLoginInfo requests.
			Assert.Equal(2, game.Log.Split(new[] { "Request   == setLoginInfo" }, System.StringSplitOptions.None).Length - 1);
		}
	}

	[Fact]
	public void BrowseTheMapWithFacebookAndAskFriendsForLives() {
		using (Game game = new Game()) {
			game.WaitFor("item0");
			// The same title steps as LoginToInbox in FriendsTests, without setting lives.
			game.Do("wait 15", "click CloseButton", "wait 15", "click FBButton", "wait 20", "click DecideButton", "wait 15", "click StartButton", "wait 15", "click Button1");
			// The inbox and the friends' help list open first, as after every start from the title.
			game.WaitFor("InboxRequestWindow");
			game.Do("wait 20", "click CloseButton");
			game.WaitFor("InboxHelpWindow");
			string screen = game.Do("wait 20", "click CloseButton", "wait 20", "screen");
			Assert.Contains("Request   == getFriendLevelStatus", game.Log);
			// The friends at levels 5 and 12 are on the first stage's map, the one at level 20 is not.
			Assert.Equal(2, screen.Split(new[] { "KN_03PrfFriendIcon(Clone)" }, System.StringSplitOptions.None).Length - 1);
			Assert.Matches("KN_03PrFaceBookIcon\\(Clone\\)\\s+Icon\\s+FaceIcon", screen);
			screen = Open(game, "click heart_btn", "LifeFullContents");
			// With Facebook linked, the ask button is enabled, unlike in Lives.
			Assert.Contains("PleaseButton [PleaseButton] *", screen);
			screen = Open(game, "click PleaseButton", "SendButton");
			Assert.Contains("InboxHelpWindow", screen);
			Assert.Contains(" Stand-in\"", screen);
		}
	}

	[Fact]
	public void TheLastOpenStagesGateShowsComingSoon() {
		using (Game game = new Game()) {
			game.WaitFor("item0");
			// Level 30 with the cleared flag set places the player at the second map's gate.
			game.SetPlayer("Level", 30);
			game.SetPlayer("ClearF", 1);
			OpenMap(game);
			game.Do("wait 20", "click ArrowUp");
			game.WaitFor("KN_03PrfSelectMap002");
			game.WaitFor("Button_015");
			string screen = Open(game, "click Button_UnLock/Chip", "CmgSnContents");
			Assert.DoesNotContain("UnLockWin", screen);
			// The coming-soon window opens without any checkLevelLock request to the server.
			Assert.DoesNotContain("checkLevelLock", game.Log);
		}
	}
}
