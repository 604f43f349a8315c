/*
 * Tests the game's debug scenes and switches end to end. Each test starts a Game with key=value
 * switches and sends it text commands through Do: clicks, presses, typing, keys, waits, field sets
 * and screen dumps. It then checks the returned screen dump or the accumulated Log. Menu is the
 * shared way into the debug menu. Every Game sits in a using block, so it is disposed before the
 * test ends. Dumps are matched as literal text, so their indentation and line breaks are part of
 * each assertion.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The developer jobs: debug menu, level chooser and test play, level editor, slot and episode tests,
/// console, switches, UIEditScene and TestScene.</summary>
public class DebugToolsTests {
	/// <summary>
	/// The debug-scene switches come first and the caller's extras after them, so
	/// Menu("platform=WebGL") gives firstScene=DebugScene, bDummyData=true, platform=WebGL; waiting
	/// for LevelTest means every test starts on a built menu.
	/// </summary>
	static Game Menu(params string[] args) {
		Game game = new Game(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(new[] { "firstScene=DebugScene", "bDummyData=true" }, args)));
		game.WaitFor("LevelTest");
		return game;
	}

	[Fact]
	public void LevelChooserStepsByLevelAndStageGoesBackAndNeedsAnAccount() {
		using (Game game = Menu()) {
			game.Do("click LevelTest", "wait 2");
			// The chooser opens on the first level.
			Assert.Contains("Select \"Level:001\"", game.Do("screen"));
			// A step past either end keeps the choice.
			game.Do("click SubLevel", "wait 2", "click AddStage", "wait 2", "click AddLevel", "wait 2");
			// SubLevel at 001 cannot go lower, and AddStage then AddLevel reach 017.
			Assert.Contains("Select \"Level:017\"", game.Do("screen"));
			game.Do("click AddStage", "wait 2");
			Assert.Contains("Select \"Level:017\"", game.Do("screen"));
			game.Do("click BackBtn", "wait 2");
			string screen = game.Do("screen");
			// Back closes the chooser, so its OkBtn leaves the dump and the menu's LevelEdit line
			// shows its * mark again.
			Assert.DoesNotContain("OkBtn", screen);
			Assert.Matches("LevelEdit .*\\*", screen);
			// Without an account kept by an earlier start, the server refuses the level.
			game.Do("click LevelTest", "wait 2", "click OkBtn");
			// Menu passes no save switch, so no account exists; 400 bounds the wait for the
			// refusal window.
			Assert.Contains("Message \"Your account could not be verified. Please try again.\"", game.WaitFor("MessageWindow", 400));
		}
	}

	[Fact]
	public void LevelEditorPaintsCellsAndDumpsTheGrid() {
		using (Game game = Menu("platform=WebGL")) {
			game.Do("click LevelEdit", "wait 2", "click Piece", "wait 10");
			Assert.Contains("DebugPieceSelectWindow", game.Do("screen"));
			game.Do("click Piece_2", "wait 10", "click Piece_9", "wait 2", "click Square", "wait 10", "click SquareBase", "wait 10",
				"click Piece_10", "wait 2", "key Mouse2", "wait 2");
			string screen = game.Do("screen");
			// Piece_9 took the chosen piece sprite; Piece_10 took the square base and the piece on
			// top of it.
			Assert.Contains("Piece_9 *\n            PuzzleSp [Ats04_Piece_2_0_0]\n            Frame", screen);
			Assert.Contains("Piece_10 *\n            Square [Ats04_PBase_0]\n            PuzzleSp [Ats04_Piece_2_0_0]", screen);
			// The Mouse2 key press makes the editor write the grid's rows to the log; this is one
			// of those rows.
			Assert.Contains("0, 1, 1, 0, 0, 0, 0, 0, \n", game.Log);
		}
	}

	[Fact]
	public void LevelEditorKettleTakesTwoByTwoOnce() {
		using (Game game = Menu()) {
			game.Do("click LevelEdit", "wait 2", "click Piece", "wait 10", "click PieceKettle", "wait 10", "click Piece_7", "wait 2");
			// The log says a kettle cannot be placed at that position.
			Assert.Contains("その位置にケトルを配置することはできません。", game.Log);
			game.Do("click Piece_0", "wait 2", "click Piece_20", "wait 2");
			// After Piece_0 takes a kettle, the one at Piece_20 is refused because a kettle is
			// already placed.
			Assert.Contains("ケトルがすでに配置されています。", game.Log);
			string screen = game.Do("screen");
			Assert.Contains("Piece_0 *\n            PuzzleSp [Ats04_Gmk_4]", screen);
			// Piece_9 stays a bare frame: the second, refused kettle changed nothing there.
			Assert.Contains("Piece_9 *\n            Frame", screen);
		}
	}

	[Fact]
	public void LevelEditorLongPressOpensTheOptionAndNumberWindows() {
		using (Game game = Menu()) {
			game.Do("click LevelEdit", "wait 2", "click Gimmick", "wait 10", "click WarpOut", "wait 10",
				"click Piece", "wait 10", "click PieceTimer", "wait 10", "click Piece_11", "wait 2",
				"press Piece_11", "wait 20", "release Piece_11", "wait 10");
			string screen = game.Do("screen");
			// The two labels are the kitchen timer's value change and the warp exit's number
			// change, one per gimmick placed on that cell.
			Assert.Contains("Label \"キッチンタイマーの値変更\"", screen);
			Assert.Contains("Label \"ワープ出口の番号変更\"", screen);
			game.Do("click Piece", "wait 15");
			Assert.Contains("DebugNumberWindow", game.Do("screen"));
			// The sample number window answers 0, which the timer refuses.
			game.Do("click OkButton", "wait 10");
			// The log asks for a value between 1 and 8.
			Assert.Contains("レベル1～8までの間で入力してください。", game.Log);
		}
	}

	[Fact]
	public void EpisodeTestTogglesTheChoiceAndExits() {
		using (Game game = Menu()) {
			game.Do("click EpisodeTest", "wait 30");
			// The episode window opens with Prologue's check box ticked.
			Assert.Contains("Prologue\n              CheckBox [CheckBox] *\n                Check", game.Do("screen"));
			game.Do("click Input", "type 2", "wait 2", "click CheckBox", "wait 2");
			string screen = game.Do("screen");
			Assert.Contains("Epilogue\n              CheckBox [CheckBox] *\n                Check", screen);
			// Typing 2 and toggling the check box moves the tick to Epilogue and leaves the input
			// showing 2.
			Assert.Contains("Value \"2\"", screen);
			game.Do("click CheckButton");
			string line = "Message \"The counter is clean and the kettles are cooling down.\"";
			Assert.Contains(line, game.WaitFor(line));
			// Skip closes the episode window that the check opened.
			game.Do("wait 20", "click SkipButton", "wait 20");
			Assert.DoesNotContain("EpisodeWindow", game.Do("screen"));
			// A stage with no lines opens nothing.
			game.Do("click Input", "type 9", "wait 2", "click CheckButton", "wait 20");
			Assert.Contains("Message is Nothing!", game.Log);
			game.Do("click ExitButton", "wait 40");
			// Exit returns to the debug menu, where EpisodeTest again shows its * mark.
			Assert.Matches("EpisodeTest .*\\*", game.Do("screen"));
		}
	}

	[Fact]
	public void LevelTestPlaysTheChosenLevelWithTheInspectorCheats() {
		// The debug scenes skip the sign-in: they use the account an earlier start kept.
		string save;
		using (Game boot = new Game()) {
			boot.WaitFor("StartButton");
			// The first game is disposed before the second opens, so the save folder is handed
			// over, not shared by two running games.
			save = boot.SaveFolder;
		}
		using (Game game = new Game("save=" + save, "firstScene=DebugScene", "bDummyData=true")) {
			game.WaitFor("LevelTest");
			// Level 17, past level 16's tutorial.
			game.Do("click LevelTest", "wait 2", "click AddStage", "wait 2", "click AddLevel", "wait 2", "click OkBtn");
			string screen = game.WaitFor("MoveLabel \"", 400);
			Assert.Contains("Bg [PuzzleBg002]", screen);
			// Starting a level asks the server for the level and for the item list.
			Assert.Contains("Request   == getStartLevel", game.Log);
			Assert.Contains("Request   == getItemList", game.Log);
			// set takes an object, a field and a value; nMove 7 replaces the moves left, and the
			// label pads it to two digits.
			game.Do("wait 120", "set DebugActionMain DebugActionMain.nMove 7", "set DebugActionMain DebugActionMain.nShakeDebug 2", "wait 2");
			screen = game.Do("screen");
			Assert.Contains("MoveLabel \"07\"", screen);
			// The debug scene does not sign in, so at player level 0 the items and the shake stay locked.
			Assert.Contains("ItemBase1\n            Icon [Ats00_Item_01]\n            Lock [Lock]", screen);
			Assert.Contains("shakeButton [Ats00_Item_04]\n            Mask []\n        MorryMetter", screen);
			screen = game.Do("click ConfigButton", "wait 20", "click QUITButton", "wait 20", "screen");
			// QUIT asks before giving up, and Continue dismisses the question without quitting.
			Assert.Contains("LabelUnder \"If you give up now, you will lose a life.\"", screen);
			game.Do("click ContinueButton", "wait 20");
			// A forced fail, then the retry plays the level again.
			game.Do("set DebugActionMain DebugActionMain.bFail true");
			game.WaitFor("RetryButton");
			game.Do("wait 20", "click RetryButton");
			// The retry restarts with 25 moves, not the 7 set before, so the level really was
			// loaded again.
			game.WaitFor("MoveLabel \"25\"", 400);
			// Splitting on the request text gives one more part than its occurrences: 3 parts
			// means 2 requests, one per start.
			Assert.Equal(2, game.Log.Split(new[] { "Request   == getStartLevel" }, System.StringSplitOptions.None).Length - 1);
			// A forced clear, then the result's OK returns to the menu.
			game.Do("wait 120", "set DebugActionMain DebugActionMain.bClear true");
			game.WaitFor("OkButton");
			game.Do("wait 20", "click OkButton");
			Assert.Matches("LevelTest .*\\*", game.WaitFor("LevelTest", 200));
			// The added shakes went to the server as add_item_num.
			Assert.Contains("{\"item_type_id\":15002,\"item_sprite_id\":4,\"item_num\":3}", game.Log);
			// Level 7's tutorial shows its steps; its slot win turns pieces into crossfire as in a normal game.
			game.Do("click LevelTest", "wait 2", "click AddLevel", "wait 2", "click AddLevel", "wait 2", "click AddLevel", "wait 2",
				"click AddLevel", "wait 2", "click AddLevel", "wait 2", "click AddLevel", "wait 2", "click OkBtn");
			string tutorial = "TutorialFilter [Filter]\n            Message \"Trace the glowing pieces to spin the slot!\"";
			Assert.Contains(tutorial, game.WaitFor(tutorial, 600));
			// Traces pieces 57, 66 and 75, each 9 apart.
			PuzzleTests.Trace(game, 57, 66, 75);
			Assert.Contains("Crossfire pieces!", game.WaitFor("Crossfire pieces!", 900));
			// No exception was logged during the whole run, tutorial and slot included.
			Assert.DoesNotContain("Exception", game.Log);
		}
	}

	[Fact]
	public void SlotTestSpinsWithTheForcedBonusAndCounts() {
		using (Game game = Menu()) {
			game.Do("click SlotTest", "wait 30", "click DrawNum/Input", "type 1", "click Stock/Input", "type 2", "wait 2",
				"set SlotDebugUI SlotDebugMain.bonusType BONUS_BIG", "click PlayButton", "wait 5");
			string screen = game.Do("screen");
			Assert.Contains("Bonus\n                Value \"BIG\"", screen);
			// A draw number of 3 or less is raised to 3.
			Assert.Contains("DrawNum\n                Input *\n                  Value \"3\"", screen);
			game.Do("click HistoryButton", "wait 2");
			// The history counts one BIG of one spin so far.
			Assert.Contains("Big\n                Value \"1/1\"", game.Do("screen"));
			// Both spins play their step effect (flash or chance) and their reach to the end (the hunter's window
			// takes a click); the reels stop on BIG.
			for (int i = 0; i < 180; i++) {
				screen = game.Do("wait 10", "screen");
				if (screen.Contains("Window01 [HunterWindow] *")) {
					game.Do("click Window01");
				}
			}
			// After both spins, the history counts two BIGs of two.
			Assert.Contains("Big\n                Value \"2/2\"", screen);
			int chance = int.Parse(Regex.Match(screen, "Chance\n +Value \"(\\d)").Groups[1].Value);
			// Each spin plays exactly one step effect, so Flash plus Chance is 2 whatever the
			// split.
			Assert.Equal(2, int.Parse(Regex.Match(screen, "Flash\n +Value \"(\\d)").Groups[1].Value) + chance);
			// All three reels show the BIG picture.
			Assert.Equal(3, Regex.Matches(screen, "Image \\[ats04_ReelPanel_01\\]").Count);
			// PREMIUM plays the chance effect and stops on its own picture.
			game.Do("set SlotDebugUI SlotDebugMain.bonusType BONUS_PREMIUM", "click Stock/Input", "type 1", "click PlayButton");
			// One PREMIUM spin is the third, so Chance becomes one more than before, out of 3;
			// Premire is spelled as in the UI.
			Assert.Contains("Chance\n                Value \"" + (chance + 1) + "/3\"", game.WaitFor("Premire\n                Value \"1/3\"", 300));
			Assert.Equal(3, Regex.Matches(game.Do("wait 400", "screen"), "Image \\[ats04_ReelPanel_00\\]").Count);
			game.Do("click ResetButton", "wait 2");
			// Reset empties the stock input.
			Assert.Contains("Stock\n                Input *\n                  Value \"\"", game.Do("screen"));
			// The reach count starts again after the reset too.
			game.Do("set SlotDebugUI SlotDebugMain.bonusType BONUS_BIG", "click Stock/Input", "type 1", "click PlayButton");
			// After the reset, the BIG count and the reach count both start again at 1/1; \s+ lets
			// the dump's indentation vary.
			Assert.Matches("LizhiCount\\s+Value \"1/1\"", game.WaitFor("Big\n                Value \"1/1\"", 300));
			game.Do("click SlotResultWindow/CloseButton", "wait 2", "click Debug/ConfigButton", "wait 20");
			Assert.Contains("QUITButton", game.Do("screen"));
			game.Do("click WindowBase/CloseButton", "wait 20", "click ExitButton", "wait 40");
			Assert.Matches("SlotTest .*\\*", game.Do("screen"));
		}
	}

	[Fact]
	public void ConsoleDumpsAtTheTitleInADevelopmentBuildOnly() {
		// F2 opens the console, the typed command is submitted with Return, and then F2 opens it
		// again for the second command.
		string[] console = { "key F2", "wait 2", "type /version", "wait 1", "key Return", "wait 3",
			"key F2", "wait 2", "type /cmn -mes 400 1 -open", "wait 1", "key Return", "wait 3" };
		using (Game game = new Game("debugBuild=true")) {
			game.WaitFor("StartButton");
			game.Do(console);
			// The log lists the release version as 1 and the app version as 1.0.0.
			Assert.Contains("リリースバージョン:1\nアプリバージョン:1.0.0", game.Log);
			Assert.Contains("ファイル名:normal2", game.Log);
			// The /cmn command logged category 400, message 1.
			Assert.Contains("MessageData Category:400 MessageID:1", game.Log);
		}
		using (Game game = new Game()) {
			game.WaitFor("StartButton");
			game.Do(console);
			// Without debugBuild the same keys log nothing, so the console is off.
			Assert.DoesNotContain("リリースバージョン", game.Log);
		}
	}

	[Fact]
	public void ConfigureSwitchesTakeEffect() {
		using (Game game = Menu("bShowFps=true", "bDbgLbl=true", "sEnviroment=xampp")) {
			game.Do("wait 60");
			string screen = game.Do("screen");
			// The label shows frame rate and memory figures, then the environment given by
			// sEnviroment and user id 0, since no one signed in.
			Assert.Matches("fpsLabel \"FPS:[0-9.]+, J:\\d+MB N:\\d+MB Tex:0MB\nEnviroment:xampp\nUserID:0", screen);
			Assert.Contains("dbgLabel \"", screen);
		}
		// Without bShowFps the label is off; bSlotStop keeps the slot from spinning.
		using (Game game = Menu("bSlotStop=true")) {
			game.Do("wait 60");
			string screen = game.Do("screen");
			// The name followed straight by a line break means the label shows no text.
			Assert.Contains("fpsLabel\n", screen);
			Assert.Contains("dbgLabel\n", screen);
			game.Do("click SlotTest", "wait 30", "click PlayButton", "wait 5");
			// With bSlotStop the spin draws no bonus, so the Bonus value stays empty.
			Assert.Contains("Bonus\n                Value \"\"", game.Do("screen"));
		}
		// bThroughFBLogin: asking friends for lives without a Facebook login.
		using (Game game = new Game("bThroughFBLogin=true")) {
			game.WaitFor("item0");
			game.Do("wait 15", "click CloseButton", "wait 15", "click StartButton", "wait 15", "click Button1");
			game.WaitFor("Button_015");
			game.Do("click heart_btn");
			game.WaitFor("LifeFullContents");
			// The life window still offers the Please button to ask friends, with no Facebook
			// login done.
			Assert.Contains("PleaseButton [PleaseButton] *", game.Do("wait 20", "screen"));
		}
	}

	[Fact]
	public void UIEditSceneClearsToSolidColour() {
		using (Game game = new Game("firstScene=UIEditScene")) {
			// 30 bounds the wait for the camera's solid-colour clear.
			Assert.Contains("Camera (SolidColor)", game.WaitFor("Camera (SolidColor)", 30));
		}
	}

	[Fact]
	public void TestScenePlaysTheHorizontalEffectOnAClick() {
		using (Game game = new Game("firstScene=TestScene")) {
			game.WaitFor("panel", 30);
			// A press and release at 100, 100 is the click that starts the effect.
			game.Do("down 100 100", "wait 1", "up", "wait 2");
			Assert.Contains("panel\n        Horizontal\n          EffHorizontalSet", game.Do("screen"));
			game.Do("wait 40");
			// 40 later the effect has removed itself from the panel.
			Assert.DoesNotContain("Horizontal", game.Do("screen"));
		}
	}
}
