using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The puzzle: play a level, the slot bonus, items, win, out of moves and give up, the story.</summary>
public class PuzzleTests {
	/// <summary>Title → map → the level's Chip → StartWindow → StartButton; returns the board once play begins.</summary>
	static string Start(Game game, int level) {
		Open(game, level);
		if (level == 1) {
			game.WaitFor("NextButton");
			game.Do("wait 20", "click SkipButton");
		}
		game.WaitFor("MoveLabel");
		return game.Do("wait 60", "screen");
	}

	static void Open(Game game, int level) {
		game.WaitFor("item0");
		if (level > 1) {
			game.SetPlayer("Level", level);
		}
		game.Do("wait 20", "click CloseButton", "wait 20", "click StartButton", "wait 10", "click Button1");
		game.WaitFor("Button_015");
		game.Do("wait 10", string.Format("click Button_{0:000}/Chip", (level - 1) % 15 + 1));
		game.WaitFor("StartContents");
		game.Do("wait 20", "click StartContents/StartButton");
	}

	/// <summary>Three same-coloured cells (row*9+col, the pieces' names), each next to the one before.</summary>
	static int[] Chain(string screen) {
		Dictionary<int, int> board = new Dictionary<int, int>();
		foreach (Match m in Regex.Matches(screen, @"\n +(\d+)\n +NormalPiece\n +piece \[Ats04_Piece_(\d+)_")) {
			board[int.Parse(m.Groups[1].Value)] = int.Parse(m.Groups[2].Value);
		}
		foreach (int a in board.Keys) {
			foreach (int b in board.Keys) {
				foreach (int c in board.Keys) {
					if (a != c && board[a] == board[b] && board[b] == board[c] && Next(a, b) && Next(b, c)) {
						return new[] { a, b, c };
					}
				}
			}
		}
		return null;
	}

	/// <summary>Screen pixels (y up) of a cell's centre: 64-pixel cells, left edge 64, bottom edge 89, row 0 at the top.</summary>
	static string At(int cell) {
		return (96 + 64 * (cell % 9)) + " " + (633 - 64 * (cell / 9));
	}

	static bool Next(int a, int b) {
		return a != b && Math.Abs(a % 9 - b % 9) <= 1 && Math.Abs(a / 9 - b / 9) <= 1;
	}

	internal static string Trace(Game game, params int[] cells) {
		game.Do("down " + At(cells[0]), "wait 2");
		for (int i = 1; i < cells.Length; i++) {
			game.Do("move " + At(cells[i]), "wait 2");
		}
		return game.Do("up", "wait 20", "screen");
	}

	[Fact]
	public void TracingThreePiecesClearsThemScoresAndSpendsAMove() {
		using (Game game = new Game()) {
			string screen = Start(game, 2);
			Assert.Contains("MoveLabel \"20\"", screen);
			Assert.Contains("ScoreLabel \"000000000000\"", screen);
			Assert.Matches("getStartLevel(.|\n)*Request   == getItemList", game.Log);
			Assert.Equal(70, Regex.Matches(screen, "NormalPiece").Count);
			screen = Trace(game, Chain(screen));
			// 20 a piece for a chain of 3.
			Assert.Contains("MoveLabel \"19\"", screen);
			Assert.Contains("ScoreLabel \"000000000060\"", screen);
			Assert.Equal(3, Regex.Matches(screen, "Label \"\\+20\"").Count);
			// The top row's squares make new pieces: the board is full again.
			Assert.Equal(70, Regex.Matches(game.Do("wait 60", "screen"), "NormalPiece").Count);
		}
	}

	[Fact]
	public void ReachingTheGoalShowsTheResultAndOpensTheNextLevel() {
		using (Game game = new Game()) {
			// Level 1 is a tutorial: the overlay lets only the lowest three pieces of column 3 be traced.
			Assert.Contains("TutorialFilter [Filter]\n            Message \"Trace three or more", Start(game, 1));
			for (int i = 0; i < 3; i++) {
				Trace(game, 57, 66, 75);
				game.Do("wait 40");
			}
			// The tutorial over, the goal (80, no missions) is reached; the clear plays after the next move.
			string screen = game.Do("wait 200", "screen");
			for (int i = 0; i < 3 && !screen.Contains("ResultWindow"); i++) {
				Trace(game, Chain(game.Do("screen")));
				screen = game.WaitFor("OkButton", 900);
			}
			Assert.Contains("Title \"Level 1\"", screen);
			Assert.Equal(3, Regex.Matches(screen, @"Star\d\n +Star \[").Count);
			Assert.Matches("Score \"[1-9]\\d{2,}\"", screen);
			Assert.Contains("Request   == setLevelResult", game.Log);
			game.Do("wait 60", "click OkButton");
			game.WaitFor("Button_015", 900);
			screen = game.Do("wait 200", "screen");
			Assert.Matches(@"Button_002\n +Chip \[LevelChip\] \*", screen);
			Assert.Contains("\"user_level\":2", game.Log);
		}
	}

	/// <summary>A first clear by ActionMain's debug switch (bClear), then OK on the result.</summary>
	static void Clear(Game game, int level) {
		Start(game, level);
		game.Do("set ActionMain ActionMain.bClear true");
		game.WaitFor("OkButton", 600);
		game.Do("wait 30", "click OkButton");
	}

	[Fact]
	public void AFirstClearOfLevel4UnlocksSpread() {
		using (Game game = new Game()) {
			Clear(game, 4);
			string screen = game.WaitFor("ItemUnlockContents", 900);
			Assert.Contains("ItemName \"Spread\"", screen);
			Assert.Contains("Explain \"You can now use this item!\"", screen);
		}
	}

	[Fact]
	public void OutOfMovesOffersMovesThenFailsAndRetries() {
		using (Game game = new Game()) {
			string screen = Start(game, 2);
			screen = game.Do("set ActionMain ActionMain.nMove 1", "wait 5", "screen");
			Assert.Contains("MoveLabel \"01\"", screen);
			Trace(game, Chain(screen));
			game.WaitFor("CheckFailContents", 900);
			screen = game.Do("wait 30", "screen");
			Assert.Contains("LabelTop \"Out of moves!\"", screen);
			Assert.Matches("BuyDrowButton .*\\*", screen);
			Assert.Matches("ContinuButton .*\\*\n +ContinuNum\n +Num \"1\"", screen);
			// +5 moves bought with coins (the item buy window), then the owned Draw-3: +3, once a play.
			game.Do("click BuyDrowButton");
			game.WaitFor("UseRcText");
			game.Do("wait 20", "click BuyItem/BuyButton");
			game.WaitFor("NoButton");
			game.Do("wait 20", "click OkButton");
			game.WaitFor("Bought");
			screen = game.Do("wait 20", "click OkButton", "wait 20", "screen");
			Assert.Contains("MoveLabel \"05\"", screen);
			screen = game.Do("set ActionMain ActionMain.nMove 1", "wait 5", "screen");
			Trace(game, Chain(screen));
			game.WaitFor("CheckFailContents", 900);
			screen = game.Do("wait 30", "click ContinuButton", "wait 30", "screen");
			Assert.Contains("MoveLabel \"03\"", screen);
			Assert.DoesNotContain("CheckFailWindow", screen);
			screen = game.Do("set ActionMain ActionMain.nMove 1", "wait 5", "screen");
			Trace(game, Chain(screen));
			game.WaitFor("CheckFailContents", 900);
			screen = game.Do("wait 30", "screen");
			Assert.DoesNotMatch("ContinuButton .*\\*", screen);
			Assert.DoesNotContain("Request   == setLevelResult", game.Log);
			screen = game.Do("click GameEndButton", "wait 30", "screen");
			Assert.Contains("Title \"Level 2\"", screen);
			Assert.Matches("RetryButton .*\\*", screen);
			Assert.Contains("Request   == setLevelResult", game.Log);
			game.Do("click RetryButton");
			Assert.Contains("Title \"Level 2\"", game.WaitFor("StartContents"));
			game.Do("wait 20", "click StartContents/StartButton");
			Assert.Contains("MoveLabel \"20\"", game.WaitFor("MoveLabel \"20\"", 900));
		}
	}

	[Fact]
	public void GivingUpFromTheConfigWindow() {
		using (Game game = new Game()) {
			Start(game, 2);
			game.Do("click ConfigButton", "wait 30", "click QUITButton", "wait 30");
			string screen = game.Do("click ContinueButton", "wait 30", "screen");
			Assert.DoesNotContain("GiveupWindow", screen);
			game.Do("click ConfigButton", "wait 30", "click QUITButton", "wait 30");
			Assert.Contains("LabelUnder \"If you give up now", game.Do("screen"));
			screen = game.Do("click EndButton", "wait 30", "screen");
			Assert.Contains("FailContents", screen);
			Assert.Contains("Request   == setLevelResult", game.Log);
		}
	}

	/// <summary>A game on level 9 (the slot runs from level 7) whose slot shows a reach, a miss forced to a
	/// reach (Slot.bHazureLizhi). A spin that wins (about 1 in 11) may have no reach,
	/// and a chain traced while its bonus plays is not taken: another chain spins again.</summary>
	static Game StartReach(out string screen) {
		Game game = new Game();
		Start(game, 9);
		game.Do("set Slot Slot.bHazureLizhi true");
		screen = "";
		for (int i = 0; i < 4 && !screen.Contains("SkipButton [SkipButton] *"); i++) {
			Trace(game, Chain(game.Do("screen")));
			screen = game.WaitFor("SkipButton [SkipButton] *", 400);
		}
		game.Do("set Slot Slot.bHazureLizhi false");
		return game;
	}

	/// <summary>Frames until the reach slot has slid out; returns every screen seen.</summary>
	static string UntilReachEnds(Game game) {
		string all = "", screen = "Slot_L";
		for (int i = 0; i < 120 && screen.Contains("Slot_L"); i++) {
			all += screen = game.Do("wait 10", "screen");
			if (screen.Contains("Window01 [HunterWindow] *")) {
				game.Do("click Window01");
			}
		}
		return all;
	}

	[Fact]
	public void AMoveStocksASpinAndTheReachPlaysToItsEnd() {
		string screen;
		using (Game game = StartReach(out screen)) {
			Assert.Matches("ChanceText0 \\[", screen);
			string all = game.WaitFor("Slot_L", 300) + UntilReachEnds(game);
			Assert.Matches("Molly|KettleSet|KN_04PrfSlotLizhi03_Start", all);
			Assert.Contains("ResultLabel", all);
			screen = game.Do("screen");
			Assert.DoesNotMatch("Slot_L|SkipButton", screen);
			string moves = Regex.Match(screen, "MoveLabel \"(\\d+)\"").Groups[1].Value;
			// A chain traced while a won bonus still plays is not taken.
			for (int i = 0; i < 4 && screen.Contains("MoveLabel \"" + moves + "\""); i++) {
				screen = Trace(game, Chain(game.Do("wait 100", "screen")));
			}
			Assert.DoesNotContain("MoveLabel \"" + moves + "\"", screen);
		}
	}

	[Fact]
	public void TheReachCanBeSkipped() {
		string screen;
		using (Game game = StartReach(out screen)) {
			Assert.Contains("SkipButton [SkipButton] *", screen);
			game.Do("click SkipButton");
			Assert.DoesNotMatch("Molly|KettleSet|Lizhi03_Start", UntilReachEnds(game));
			Assert.DoesNotMatch("Slot_L|SkipButton", game.Do("screen"));
		}
	}

	[Fact]
	public void CrossfireIsChosenCancelledAndAppliedAndShakeMixesTheBoard() {
		using (Game game = new Game()) {
			// Crossfire unlocks after level 11, Shake after 7; the server gives one of each.
			Start(game, 19);
			string screen = game.Do("click ItemBase0/ItemButton", "wait 10", "screen");
			Assert.Matches(@"ItemBase0\n +Icon .*\n +Check \[Check\]", screen);
			Assert.Contains("ExplanationLabel \"Tap a piece to clear", screen);
			Assert.DoesNotMatch(@"Explanation|ItemBase0\n +Icon .*\n +Check", game.Do("click ItemBase0/ItemButton", "wait 10", "screen"));
			game.Do("click ItemBase0/ItemButton", "wait 10");
			screen = game.Do("down " + At(40), "wait 2", "up", "wait 60", "screen");
			Assert.DoesNotContain("Explanation", screen);
			Assert.Matches(@"ItemBase0\n( .*\n)*? +BuyButton \[BuyButton\] \*\n +ItemBase1", screen);
			Assert.DoesNotContain("ScoreLabel \"000000000000\"", screen);
			Assert.Contains("Message \"Use one Shake", game.Do("click shakeButton", "wait 20", "screen"));
			screen = game.Do("click Button2", "wait 20", "screen");
			Assert.Matches("shakeButton .*\\*\n +Num \"0\"", screen);
			Assert.Contains("ShakeIcon", game.WaitFor("ShakeIcon", 200));
			Assert.DoesNotContain("ShakeIcon", game.Do("wait 150", "screen"));
		}
	}

	[Fact]
	public void PrologueBeforeAStageAndEpilogueAfterItsLastLevel() {
		using (Game game = new Game()) {
			Open(game, 1);
			game.WaitFor("NextButton");
			Assert.Contains("Message \"Welcome to my cafe!", game.Do("wait 30", "screen"));
			Assert.Contains("res/and/kn_prf04_prologue_guest_001", game.Log);
			Assert.Contains("Bgm/KN_Snd038_Story", game.Log);
			string screen = game.Do("click NextButton", "wait 30", "screen");
			Assert.Matches("Guest_001\n( .*\n)+ +Message \"Molly, the kitchen is a mess!", screen);
			Assert.DoesNotContain("Request   == getStartLevel", game.Log);
			game.Do("click SkipButton");
			Assert.Contains("MoveLabel \"20\"", game.WaitFor("MoveLabel"));
		}
		using (Game game = new Game()) {
			Clear(game, 15);
			game.WaitFor("NextButton", 600);
			Assert.Contains("Message \"Everything is tidy again.", game.Do("wait 30", "screen"));
			Assert.Contains("res/and/kn_prf04_epilogue_guest_001", game.Log);
			Assert.Contains("Message \"Thank you for helping!", game.Do("click NextButton", "wait 30", "screen"));
			Assert.DoesNotContain("EpisodeWindow", game.Do("click SkipButton", "wait 30", "screen"));
			Assert.Contains("\"clear_f\":1", game.Log);
		}
	}

	[Fact]
	public void ASlotWinPaysItsScoreAndTurnsPiecesIntoSpecials() {
		using (Game game = new Game()) {
			// Level 7's tutorial makes its first spin a big win; it asks for the chain after its first step.
			Start(game, 7);
			game.Do("wait 130");
			Trace(game, 57, 66, 75);
			string screen = game.WaitFor("Label \"+2000\"", 600);
			Assert.Contains("ScoreLabel \"000000002060\"", screen);
			Assert.Contains("piece [Ats00_Item_00]", game.WaitFor("piece [Ats00_Item_00]", 300));
			// The tutorial goes on: the crossfire pieces are shown, go off and score, then the shake is shown.
			Assert.Contains("Crossfire pieces!", game.WaitFor("Crossfire pieces!", 300));
			Assert.Contains("They go off by themselves", game.WaitFor("They go off by themselves", 600));
			screen = game.WaitFor("the Shake button", 600);
			Assert.Contains("the Shake button", screen);
			Assert.DoesNotContain("ScoreLabel \"000000002060\"", screen);
			// The score is past the first star: the level is cleared and its result shows.
			Assert.Contains("Title \"Level 7\"", game.WaitFor("OkButton", 1800));
		}
	}
}
