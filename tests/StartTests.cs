/*
 * Walks the start-up from launch to the title screen and checks the server requests it makes. A
 * fresh save sends getUserID to create an account. A second Game started with the first one's
 * SaveFolder reuses that account and sends setLoginInfo instead, on both the phone and the canvas
 * build. Dummy data skips the table download.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The start: Boot → AppInitCheck → Title, signing in on the server stand-in.</summary>
public class StartTests {
	[Fact]
	public void FirstStartCreatesAnAccountAndShowsTheTitle() {
		using (Game game = new Game()) {
			string screen = game.WaitFor("StartButton");
			Assert.Contains("Version \"Ver 1.0.0\"", screen);
			Assert.Matches("StartButton .*\\*", screen);
			Assert.Matches("ConfigButton .*\\*", screen);
			Assert.Matches("FBButton .*\\*", screen);
			// The account code is ten digits, a hyphen and six uppercase hex digits.
			Assert.Matches("Code \"\\d{10}-[0-9A-F]{6}\"", screen);
			Assert.Contains("Request   == getUserID", game.Log);
			Assert.Contains("Request   == getStoredRC", game.Log);
		}
	}

	// The phone build keeps the account in files, the canvas build in PlayerPrefs.
	[Theory]
	[InlineData("platform=Android")]
	[InlineData("platform=WebGL")]
	public void SecondStartLogsInWithTheSavedAccount(string platform) {
		string folder;
		string code;
		using (Game game = new Game(platform)) {
			folder = game.SaveFolder;
			// Group 1 captures the code so the second start can be checked against it.
			code = Regex.Match(game.WaitFor("StartButton"), "Code \"([^\"]*)\"").Groups[1].Value;
		}
		using (Game game = new Game(platform, "save=" + folder)) {
			Assert.Contains("Code \"" + code + "\"", game.WaitFor("StartButton"));
			Assert.DoesNotContain("Request   == getUserID", game.Log);
			Assert.Contains("Request   == setLoginInfo", game.Log);
		}
	}

	[Fact]
	public void DummyDataStartReadsTheTablesFromResourcesAndShowsTheTitle() {
		using (Game game = new Game("bDummyData=true")) {
			Assert.Matches("StartButton .*\\*", game.WaitFor("StartButton"));
			// With bDummyData set, nothing under res/and/SOBAD is requested.
			Assert.DoesNotContain("res/and/SOBAD", game.Log);
		}
	}
}
