using System.Collections.Generic;
using Xunit;

/// <summary>The stage map's jobs: browse, start a level, lives, daily bonus, unlock, achievements, winter event, map settings.</summary>
public class MapTests {
	/// <summary>From the title (news closed, licence accepted) to the map of the player's stage; returns the map's screen.</summary>
	static string OpenMap(Game game) {
		game.WaitFor("item0");
		game.Do("wait 15", "click CloseButton", "wait 15", "click StartButton", "wait 15", "click Button1");
		return game.WaitFor("Button_015");
	}

	/// <summary>A window opened by a click, once it takes clicks.</summary>
	static string Open(Game game, string click, string shows) {
		game.Do(click);
		game.WaitFor(shows);
		return game.Do("wait 20", "screen");
	}

	static string Button(int n, string stars, bool enabled) {
		return "Button_" + n.ToString("000") + "\\s+Chip \\[LevelChip\\]" + (enabled ? " \\*" : "") + "\\s+Text \"\\d+\"\\s+Stars\\s+" + stars;
	}

	[Fact]
	public void BrowseTheMap() {
		using (Game game = new Game()) {
			game.WaitFor("item0");
			game.SetPlayer("Level", 17);
			game.SetPlayer("Stars", new Dictionary<int, int> { { 1, 3 }, { 2, 1 }, { 16, 2 } });
			string screen = OpenMap(game);
			Assert.Contains("KN_03PrfSelectMap001", screen);
			Assert.Matches(Button(1, "star01 \\[Star\\]\\s+star02 \\[Star\\]\\s+star03 \\[Star\\]", true), screen);
			Assert.Matches(Button(2, "star01 \\[Star\\]\\s+star02\\s+star03\\s", true), screen);
			Assert.Matches(Button(15, "star01\\s+star02\\s+star03\\s", true), screen);
			Assert.Contains("lifeNum \"5\"", screen);
			Assert.DoesNotContain("ArrowDown", screen);
			game.Do("wait 20", "click ArrowUp");
			screen = game.WaitFor("KN_03PrfSelectMap002");
			screen = game.WaitFor("Button_015");
			Assert.Matches(Button(1, "star01 \\[Star\\]\\s+star02 \\[Star\\]\\s+star03\\s", true), screen);
			Assert.Matches(Button(2, "star01\\s+star02\\s+star03\\s", true), screen);
			Assert.Matches(Button(3, "star01\\s+star02\\s+star03\\s", false), screen);
			Assert.Contains("Text \"30\"", screen);
			Assert.Contains("ArrowDown", screen);
			Assert.Contains("res/and/kn_03prfselectmap002", game.Log);
			Assert.Equal(2, game.Log.Split(new[] { "Request   == getLevelInfo" }, System.StringSplitOptions.None).Length - 1);
		}
	}

	[Fact]
	public void StartALevel() {
		using (Game game = new Game()) {
			game.WaitFor("item0");
			game.SetPlayer("Level", 2);
			OpenMap(game);
			string screen = Open(game, "click Button_002/Chip", "StartContents");
			Assert.Contains("Title \"Level 2\"", screen);
			Assert.Contains("Score \"1000\"", screen);
			Assert.Matches("Item0\\s+Icon \\[Ats00_Item_05\\]", screen);
			Assert.Contains("TextPoint \"0\"", screen);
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
			Assert.Contains("PleaseButton [PleaseButton]\n", screen);
			game.Do("click CloseButton", "wait 20");
			// No lives left, the next one in 3 s: starting a level shows LifeNoWindow.
			game.SetPlayer("Life", 0);
			game.SetPlayer("LifeTime", System.DateTime.UtcNow.AddSeconds(3 - 1800));
			Open(game, "click Button_001/Chip", "StartContents");
			screen = Open(game, "click StartButton", "LifeNoContents");
			Assert.Contains("Request   == checkLife", game.Log);
			Assert.DoesNotContain("getStartLevel", game.Log);
			Assert.Contains("lifeNum \"0\"", screen);
			Assert.Matches("NextTime \"00:0[0-3]\"", screen);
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
			Assert.Contains("generateWindow type is BUY_ITEM_WINDOW", game.Log);
		}
	}
}
