using System.Collections.Generic;
using Xunit;

/// <summary>The shop's jobs: buy an item with coins, buy coins.</summary>
public class ShopTests {
	/// <summary>From the title to the start window of level 1, for a player at level 5 who owns no Spread
	/// (Item0), so its BuyButton shows; returns the start window's screen.</summary>
	static string OpenStartWindow(Game game) {
		game.WaitFor("item0");
		game.SetPlayer("Level", 5);
		Dictionary<uint, int> items = new Dictionary<uint, int>();
		foreach (uint type in new uint[] { 11003, 12001, 12002, 12003, 15002, 11002, 15001, 13002, 13001 }) {
			items[type] = 1;
		}
		items[11001] = 0;
		game.SetPlayer("Items", items);
		game.Do("wait 15", "click CloseButton", "wait 15", "click StartButton", "wait 15", "click Button1");
		game.WaitFor("Button_015");
		return Open(game, "click Button_001/Chip", "StartContents");
	}

	/// <summary>A window opened by a click, once it takes clicks.</summary>
	static string Open(Game game, string click, string shows) {
		game.Do(click);
		game.WaitFor(shows);
		return game.Do("wait 20", "screen");
	}

	[Fact]
	public void BuyAnItemWithCoins() {
		using (Game game = new Game()) {
			string screen = OpenStartWindow(game);
			Assert.Matches("Item0\\s+Icon \\[Ats00_Item_05\\]\\s+ItemButton \\[ItemButton\\] \\*\\s+BuyButton \\[BuyButton\\] \\*", screen);
			screen = Open(game, "click Item0/BuyButton", "Text \"100\"");
			Assert.Contains("ItemIcon [Ats00_Item_05]", screen);
			Assert.Contains("ItemText \"Spread\"", screen);
			Assert.Contains("ItemComment \"Start the level with a white special piece on the board.\"", screen);
			Assert.Contains("UseRcText \"10 RC\"", screen);
			Assert.Contains("Request   == getPaymentItemList", game.Log);
			screen = Open(game, "click BuyItem/BuyButton", "NoButton");
			Assert.Contains("OkButton *", screen);
			screen = Open(game, "click OkButton", "Bought");
			Assert.Contains("Text \"You bought Spread!\"", screen);
			// The server took 10 of the 100 free coins.
			Assert.Contains("\"stored_paid_rc_value\":0,\"stored_free_rc_value\":90,\"item_info\":[{\"item_type_id\":11001", game.Log);
			screen = game.Do("click OkButton", "wait 20", "screen");
			Assert.DoesNotContain("BoughtItemWindow", screen);
			Assert.Matches("Item0\\s+Icon \\[Ats00_Item_05\\]\\s+Badge\\s+Num \"1\"", screen);
		}
	}

	[Fact]
	public void BuyCoins() {
		using (Game game = new Game()) {
			OpenStartWindow(game);
			game.SetPlayer("FreeCoins", 5u);
			Open(game, "click Item0/BuyButton", "Text \"5\"");
			// Too few coins for the item: the coin shop opens with the server's products at the store's prices.
			string screen = Open(game, "click BuyItem/BuyButton", "item2");
			Assert.Contains("Num \"x5\"", screen);
			Assert.Matches("item0 \\[ChargeListBg\\] \\*\\s+Icon \\[CoinIcon\\]\\s+Num \"100\"\\s+Price \"￥120\"", screen);
			Assert.Matches("item1 \\[ChargeListBg\\] \\*\\s+Icon \\[CoinIcon\\]\\s+Num \"550\"", screen);
			screen = Open(game, "click BDButton", "CautionTxt");
			Assert.Matches("Free\\s+Num \"x5\"\\s+Paid\\s+Num \"x0\"", screen);
			game.Do("click OkButton", "wait 20", "click ActButton", "click SCTButton", "wait 1");
			Assert.Contains("OpenURL: https://example.com/payment", game.Log);
			Assert.Contains("OpenURL: https://example.com/sct", game.Log);
			// The store answers unpaid: back to the list, no coins.
			Open(game, "click item1", "NoButton");
			screen = Open(game, "click OkButton", "item2");
			Assert.Contains("IAB Purchase faile", game.Log);
			Assert.DoesNotContain("setBuyRC", game.Log);
			Assert.Contains("Num \"x5\"", screen);
			// The store pays: the server adds the paid coins, the purchase is consumed, the item window shows the sum.
			game.StorePays = true;
			Open(game, "click item1", "NoButton");
			screen = Open(game, "click OkButton", "Bought");
			Assert.Contains("Text \"You bought Coins!\"", screen);
			Assert.Contains("Request   == setBuyRC", game.Log);
			Assert.Contains("IAB Consume success", game.Log);
			screen = Open(game, "click OkButton", "Text \"555\"");
			Assert.Contains("ItemText \"Spread\"", screen);
			screen = Open(game, "click BuyItem/BuyButton", "NoButton");
			Assert.DoesNotContain("ChargeWindow", screen);
		}
	}

	[Fact]
	public void BuyLivesFromTheLifeWindow() {
		using (Game game = new Game()) {
			OpenStartWindow(game);
			game.SetPlayer("Life", 0);
			game.SetPlayer("LifeTime", System.DateTime.UtcNow);
			Open(game, "click StartButton", "LifeNoContents");
			string screen = Open(game, "click LifeNoContents/BuyButton", "Text \"100\"");
			Assert.Contains("ItemText \"Life Refill\"", screen);
			Assert.Contains("UseRcText \"20 RC\"", screen);
			Open(game, "click BuyItem/BuyButton", "NoButton");
			screen = Open(game, "click OkButton", "Bought");
			Assert.Contains("Text \"You bought Life Refill!\"", screen);
			Assert.Contains("lifeNum \"5\"", screen);
			Assert.Contains("\"stored_free_rc_value\":80", game.Log);
		}
	}

	[Fact]
	public void APendingPurchaseIsSettledWhenTheShopOpensAgain() {
		using (Game game = new Game()) {
			OpenStartWindow(game);
			game.SetPlayer("FreeCoins", 5u);
			Open(game, "click Item0/BuyButton", "Text \"5\"");
			Open(game, "click BuyItem/BuyButton", "item2");
			game.StorePays = true;
			Open(game, "click item1", "NoButton");
			// The server answers "pending" to the paid purchase: it is not consumed, and no coins come.
			game.ForcedCode = 6301;
			game.Do("click OkButton");
			for (int i = 0; i < 300 && !game.Log.Contains("\"response_code\":6301"); i++) {
				game.Do("wait 1");
			}
			game.ForcedCode = 0;
			// The coin shop opens again, finds the purchase in the store's inventory and settles it: the
			// server adds the coins, and only after the consume does the shop show the balance.
			string screen = game.WaitFor("Num \"x555\"");
			Assert.Contains("item2", screen);
			Assert.Equal(2, game.Log.Split(new[] { "Request   == setBuyRC" }, System.StringSplitOptions.None).Length - 1);
			Assert.DoesNotContain("BoughtItemWindow", screen);
		}
	}
}
