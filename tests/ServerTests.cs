/*
 * Drives a Game through the cases where the server's answer decides what the player sees: a forced
 * response code, a port with no listener, a timeout, the canvas sign-in, a shortened check
 * interval and repeated trips back to the map. Each test starts its own Game, sets ForcedCode or a
 * startup option, and waits for a screen text. It then checks the screen dump returned by WaitFor
 * or Do, and counts requests in Log with Count. ForcedCode keeps acting until a test sets it back
 * to 0.
 */
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Server-driven jobs: maintenance, forced update, network errors and retries, hourly restart, interstitial ad, the canvas start.</summary>
public class ServerTests {
	static int Count(string log, string request) {
		// The trailing newline makes the name match whole, so getUserID is not also counted for a
		// longer request name that starts with it.
		return Regex.Matches(log, "Request   == " + request + "\n").Count;
	}

	[Fact]
	public void MaintenanceWaitsForTheServer() {
		using (Game game = new Game()) {
			game.ForcedCode = 6002;
			string screen = game.WaitFor("RetryButton");
			Assert.Contains("Message \"The game is under maintenance.", screen);
			Assert.Matches("NoticeButton .*\\*", screen);
			Assert.DoesNotContain("CloseButton", screen);
			// With 6002 still forced, the notice opens an https page and the retry sends a second
			// getUserID that ends on the same window.
			game.Do("wait 20", "click NoticeButton", "click RetryButton", "wait 10");
			Assert.Contains("OpenURL: https://", game.Log);
			Assert.Equal(2, Count(game.Log, "getUserID"));
			Assert.Contains("RetryButton", game.Do("screen"));
			// Only once the forced code is cleared does a retry get through to the title, with a
			// third getUserID and then getStoredRC.
			game.ForcedCode = 0;
			game.Do("click RetryButton");
			screen = game.WaitFor("StartButton");
			Assert.DoesNotContain("Maintenance", screen);
			Assert.Equal(3, Count(game.Log, "getUserID"));
			Assert.Contains("Request   == getStoredRC", game.Log);
		}
	}

	[Fact]
	public void ForcedUpdate() {
		// a Japanese device: the phone build speaks its language, the canvas build the Facebook profile's (en_US)
		using (Game game = new Game("language=Japanese")) {
			game.ForcedCode = 6005;
			string screen = game.WaitFor("UpdateWindow");
			Assert.Contains("Message \"新しいバージョンがあります。Google Playからアップデートしてください。\"", screen);
			Assert.DoesNotContain("UpdateButton", screen);
			Assert.DoesNotContain("CloseButton", screen);
		}
		// The canvas build shows English and an Update button even though the device language is
		// Japanese.
		using (Game game = new Game("platform=WebGL", "language=Japanese")) {
			game.ForcedCode = 6005;
			string screen = game.WaitFor("UpdateButton", 900);
			Assert.Contains("Message \"A new version is available. Tap Update to get it.\"", screen);
		}
	}

	[Fact]
	public void AServerThatDoesNotAnswerEndsInTheNetworkErrorAndRetries() {
		// Binding to port 0 lets the system pick a free port; stopping the listener right away
		// leaves that port with nothing answering on it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using (Game game = new Game("sApiUrl=http://127.0.0.1:" + port + "/api")) {
			string screen = game.WaitFor("Button1");
			Assert.Contains("Message \"Could not connect to the server.", screen);
			Assert.Contains("Code \"0010909\"", screen);
			// Five getUserID attempts come before the error window, and one retry makes five more,
			// for 10 in all.
			Assert.Equal(5, Count(game.Log, "getUserID"));
			game.Do("wait 20", "click Button1", "wait 60");
			Assert.Contains("Could not connect", game.WaitFor("Button1"));
			Assert.Equal(10, Count(game.Log, "getUserID"));
		}
	}

	[Fact]
	public void ATimeoutShowsItsMessageAndRetries() {
		using (Game game = new Game()) {
			game.ForcedCode = -1;
			// This wait is given a longer limit than the default, and a timeout sends only one
			// getUserID, unlike the five of a failed connection.
			string screen = game.WaitFor("Button1", 1500);
			Assert.Contains("Title \"Timeout\"", screen);
			Assert.Contains("Code \"0010911\"", screen);
			Assert.Equal(1, Count(game.Log, "getUserID"));
			game.ForcedCode = 0;
			game.Do("wait 20", "click Button1");
			screen = game.WaitFor("StartButton");
			Assert.Equal(2, Count(game.Log, "getUserID"));
		}
	}

	[Fact]
	public void TheCanvasBuildSignsInToFacebookAndShowsTheLogo() {
		using (Game game = new Game("platform=WebGL")) {
			string screen = game.WaitFor("LogoUI");
			Assert.True(screen.Contains("LogoUI [Logo]"), screen);
			// No getUserID has been sent by the time the logo shows.
			Assert.DoesNotContain("getUserID", game.Log);
			game.WaitFor("StartButton", 900);
			Assert.Contains("res/face/RES", game.Log);
			// signed in: the account is tied to the Facebook user
			Assert.Contains("\"facebook_id\":\"100000000000001\",\"img_url\"", game.Log);
			Assert.Contains("\"name\":\"Stand-in User\"", game.Log);
		}
	}

	/// <summary>
	/// Closes the news, presses Start and accepts the terms with Button1 to reach the map.
	/// </summary>
	static void OpenMap(Game game) {
		game.WaitFor("item0");
		game.Do("wait 15", "click CloseButton", "wait 15", "click StartButton", "wait 15", "click Button1");
	}

	/// <summary>Waits for the text, lets the window settle, clicks.</summary>
	static void Click(Game game, string shows, string click) {
		game.WaitFor(shows);
		game.Do("wait 20", "click " + click);
	}

	[Fact]
	public void TheHourlyCheckRestartsThroughBoot() {
		// nCheckInterval=1 makes the check fire while the map is open; it must end in the new game
		// data message.
		using (Game game = new Game("nCheckInterval=1")) {
			OpenMap(game);
			string screen = game.WaitFor("Message \"New game data");
			Assert.Contains("Button_015", screen);
			// SOBAD0 is fetched once before the restart and once again after it, and a second
			// setLoginInfo shows the game signed in again.
			Assert.Single(Regex.Matches(game.Log, "res/and/SOBAD0"));
			game.Do("wait 20", "click Button1");
			screen = game.WaitFor("StartButton");
			Assert.DoesNotContain("Button_015", screen);
			Assert.Equal(2, Regex.Matches(game.Log, "res/and/SOBAD0").Count);
			Assert.Equal(2, Count(game.Log, "setLoginInfo"));
		}
	}

	[Fact]
	public void AnInterstitialShowsOnEverySecondReturnToTheMap() {
		using (Game game = new Game()) {
			OpenMap(game);
			for (int round = 1; round <= 2; round++) {
				Click(game, "Button_015", "Button_001/Chip");
				Click(game, "StartContents", "StartButton");
				Click(game, "SkipButton", "SkipButton");
				game.WaitFor("MoveLabel");
				game.Do("wait 100", "click ConfigButton");
				Click(game, "QUITButton", "QUITButton");
				Click(game, "EndButton", "EndButton");
				Click(game, "FailContents", "CloseButton");
				game.WaitFor("Button_015");
				// One getLevelInfo comes from opening the map and each round adds one, so after
				// round 1 the count is 2.
				Assert.Equal(round, Count(game.Log, "getLevelInfo") - 1);
				// Both rounds expect exactly one interstitial shown, so it appears on round 1's
				// return to the map and not on round 2's.
				Assert.Single(Regex.Matches(game.Log, "Admob: interstitial shown"));
				// preloaded at the start and again by the map once shown
				Assert.Equal(2, Regex.Matches(game.Log, "Admob: interstitial loaded").Count);
			}
		}
	}
}
