using System.IO;
using Xunit;

/// <summary>The title's jobs: news, licence and start, Facebook connect, settings.</summary>
public class TitleTests {
	[Fact]
	public void NewsOpensAfterTheFadeInAndShowsAnItem() {
		using (Game game = new Game()) {
			string screen = game.WaitFor("item0");
			Assert.Matches("Date \"\\d{4}/\\d{2}/\\d{2}\"", screen);
			Assert.Contains("Message \"Welcome\"", screen);
			screen = game.Do("click item0", "wait 15", "screen");
			Assert.Contains("Title \"Welcome to the game\"", screen);
			Assert.Contains("Message \"Trace chains", screen);
			game.Do("click DetailButton", "wait 1");
			Assert.Contains("OpenURL: https://example.com/news/1", game.Log);
			screen = game.Do("click CloseButton", "wait 15", "click CloseButton", "wait 15", "screen");
			Assert.DoesNotContain("InfoListWindow", screen);
			Assert.Contains("StartButton", screen);
		}
	}
}
