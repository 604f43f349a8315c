/*
 * Exercises the title screen's windows through clicks and screen dumps: the news list and a news
 * page, the terms prompt, Facebook connect and the settings. Tests wait for item0, the first news
 * row, before acting, and close the news with CloseButton to reach the title buttons. The licence
 * and settings tests each run a second Game on the first one's SaveFolder, to prove that the
 * choice or sound switch made in the first run is kept.
 */
using System.IO;
using Xunit;

/// <summary>The title's jobs: news, licence and start, Facebook connect, settings.</summary>
public class TitleTests {
	// The news in the device's language: two items, the second opens its own page.
	[Theory]
	[InlineData("English", "Welcome", "Lives", "Lives from friends", "Friends can send you lives")]
	[InlineData("Japanese", "ようこそ", "ライフ", "フレンドからライフ", "フレンドから届いたライフ")]
	public void NewsOpensAfterTheFadeInAndShowsItsItemsInTheDevicesLanguage(string language, string first, string second, string title, string text) {
		using (Game game = new Game("language=" + language)) {
			string screen = game.WaitFor("item0");
			// Each news row is a yyyy/mm/dd date line followed by the message line.
			string row = " *Date \"\\d{4}/\\d{2}/\\d{2}\"\\n *Message \"";
			// item0 must come before item1, each with its own row, so the order of the two items
			// is fixed.
			Assert.Matches("item0 .*\\n" + row + first + "\"\\n *item1 .*\\n" + row + second + "\"\\n", screen);
			Assert.DoesNotContain("item2", screen);
			screen = game.Do("click item1", "wait 15", "screen");
			Assert.Contains("Title \"" + title + "\"", screen);
			Assert.Contains("Message \"" + text, screen);
			game.Do("click DetailButton", "wait 1");
			Assert.Contains("OpenURL: https://example.com/news/2", game.Log);
			// The first CloseButton leaves the news page and the second closes the list, back to
			// the title.
			screen = game.Do("click CloseButton", "wait 15", "click CloseButton", "wait 15", "screen");
			Assert.DoesNotContain("InfoListWindow", screen);
			Assert.Contains("StartButton", screen);
		}
	}

	[Fact]
	public void LicenceRefusedStaysAcceptedStartsAndIsKeptForTheNextStart() {
		string folder;
		using (Game game = new Game()) {
			folder = game.SaveFolder;
			game.WaitFor("item0");
			game.Do("wait 10", "click CloseButton", "wait 15");
			string screen = game.Do("click StartButton", "wait 15", "screen");
			Assert.Contains("Title \"Terms of Service\"", screen);
			// Button2 refuses the terms: the prompt closes, no level data is requested and the
			// title stays.
			screen = game.Do("click Button2", "wait 15", "screen");
			Assert.DoesNotContain("MessageWindow", screen);
			Assert.DoesNotContain("getLevelInfo", game.Log);
			// Button1 accepts, and getLevelInfo follows as the game leaves the title.
			game.Do("click StartButton", "wait 15", "click Button1", "wait 40");
			Assert.Contains("Request   == getLevelInfo", game.Log);
			Assert.DoesNotContain("StartButton", game.Do("screen"));
		}
		using (Game game = new Game("save=" + folder)) {
			game.WaitFor("item0");
			// On the second start the prompt no longer appears after StartButton.
			string screen = game.Do("wait 10", "click CloseButton", "wait 15", "click StartButton", "wait 2", "screen");
			Assert.DoesNotContain("MessageWindow", screen);
			game.Do("wait 40");
			Assert.Contains("Request   == getLevelInfo", game.Log);
		}
	}

	[Fact]
	public void FacebookConnectsFromTheTitleAndLogsOutFromTheSettings() {
		using (Game game = new Game()) {
			game.WaitFor("item0");
			game.Do("wait 10", "click CloseButton", "wait 15");
			string screen = game.Do("click FBButton", "wait 20", "screen");
			Assert.Contains("FBConnectWindow", screen);
			Assert.Contains("You are now logged in with Facebook!", screen);
			string log = game.Log;
			// setUserFbInfo must be sent before the last setLoginInfo, so the account is tied to
			// Facebook before the new sign-in.
			Assert.True(log.IndexOf("Request   == setUserFbInfo") < log.LastIndexOf("Request   == setLoginInfo"));
			screen = game.Do("click DecideButton", "wait 15", "screen");
			Assert.DoesNotContain("FBButton", screen);
			// After connecting, the title's FBButton is gone and the settings' Facebook entry
			// offers Logout.
			screen = game.Do("click ConfigButton", "wait 15", "click FBButton", "wait 15", "screen");
			Assert.Contains("Label \"Logout\"", screen);
			screen = game.Do("click LoginButton", "wait 15", "screen");
			Assert.Contains("You have logged out of Facebook.", screen);
			screen = game.Do("click DecideButton", "wait 15", "click FBButton", "wait 15", "screen");
			Assert.Contains("Label \"Login\"", screen);
		}
	}

	[Fact]
	public void SettingsSwitchSoundOffKeepItAndOpenThePages() {
		string folder;
		using (Game game = new Game()) {
			folder = game.SaveFolder;
			game.WaitFor("item0");
			string screen = game.Do("wait 10", "click CloseButton", "wait 15", "click ConfigButton", "wait 15", "screen");
			// A fresh save starts with both sounds on, so no Off marker is shown.
			Assert.DoesNotContain("Off [Off]", screen);
			screen = game.Do("click BGMButton", "click SEButton", "wait 1", "screen");
			Assert.Matches("BGMButton .*\\n *Off \\[Off\\]", screen);
			Assert.Matches("SEButton .*\\n *Off \\[Off\\]", screen);
			screen = game.Do("click FAQButton", "wait 15", "screen");
			Assert.Contains("FAQWindow", screen);
			// Each of the three pages is opened by a separate button, and the log must show every
			// URL.
			game.Do("click VisitButton", "click CloseButton", "wait 15", "click PPButton", "click EULAButton", "click CloseButton", "wait 15");
			Assert.Contains("OpenURL: https://example.com/faq", game.Log);
			Assert.Contains("OpenURL: https://example.com/policy", game.Log);
			Assert.Contains("OpenURL: https://example.com/terms", game.Log);
		}
		using (Game game = new Game("save=" + folder)) {
			game.WaitFor("item0");
			string screen = game.Do("wait 10", "click CloseButton", "wait 15", "click ConfigButton", "wait 15", "screen");
			// Both switches are still off after the restart on the same save.
			Assert.Matches("BGMButton .*\\n *Off \\[Off\\]", screen);
			Assert.Matches("SEButton .*\\n *Off \\[Off\\]", screen);
		}
	}
}
