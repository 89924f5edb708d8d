using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void MenuShowsTheCoinsOfTheSaveFile()
        {
            using (var play = new Play())
            {
                // Checking the starting value of 1000 first means the later 4321 can only come
                // from the edited save file.
                Assert.Contains("MoneyText=\"1000\"", play.Run("show MoneyText"));
                // Only the digits after "MONEY": are replaced in the save file, so the second run
                // must read 4321 from disk.
                File.WriteAllText(play.SavePath, Regex.Replace(File.ReadAllText(play.SavePath), "\"MONEY\":\\d+", "\"MONEY\":4321"));
                string output = play.Run("show MoneyText");
                Assert.Contains("Scene loaded: menu", output);
                Assert.Contains("MoneyText=\"4321\"", output);
            }
        }

        [Fact]
        public void PlayButtonReportsTheStartAndLoadsTheGame()
        {
            using (var play = new Play())
            {
                string output = play.Run("tap PlayButton", "show LoadingPanel", "wait 1");
                // The pattern allows no line between the two analytics entries, so it checks their
                // order and that StartLevel comes directly after TapPlayGame.
                Assert.Matches("Analytics: TapPlayGame[^\n]*\n[^\n]*Analytics: StartLevel level=1", output);
                Assert.Contains("LoadingPanel: active", output);
                Assert.Contains("Scene loaded: game", output);
                Assert.DoesNotContain("Exception", output);
            }
        }
    }
}
