/*
 * Checks that the first short run builds the save from the balance sheets: two heroes with only
 * the first bought, that hero's first skin owned, five stats at level 0, four totems and a health
 * potion. It then edits the save on disk and runs again. The edit must survive the second run and
 * the hero list must not grow.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class BalanceTests
    {
        [Fact]
        public void NewSaveIsSeededFromTheSheetsOnce()
        {
            using (var play = new Play())
            {
                play.Run("wait 0.1");
                JObject save = JObject.Parse(File.ReadAllText(play.SavePath));
                var heroes = (JArray)save["Heroes"];
                Assert.Equal(new[] { "PUPIL", "ATHLETE" }, heroes.Select(h => (string)h["heroName"]));
                Assert.True((bool)heroes[0]["isBought"]);
                Assert.False((bool)heroes[1]["isBought"]);
                Assert.Equal(new[] { true, false, false }, heroes[0]["skins"].Select(s => (bool)s["isBought"]));
                Assert.Equal(new[] { "HEALTH", "ENDURANCE", "SPEED", "DAMAGE", "LUCK" }, heroes[0]["stats"].Select(s => (string)s["name"]));
                Assert.All(heroes[0]["stats"], s => Assert.Equal(0, (int)s["level"]));
                Assert.Equal(new[] { "DAMAGE", "HEALTH", "STAMINA", "RESSURRECTION" }, save["Totems"].Select(t => (string)t["totem"]));
                Assert.Equal("HEALTH POTION", (string)save["Consumables"][0]["name"]);

                // Marking the second hero bought on disk tests that a later run keeps the edit
                // instead of seeding again; the count of 2 also catches the sheet's heroes being
                // appended a second time.
                heroes[1]["isBought"] = true;
                File.WriteAllText(play.SavePath, save.ToString());
                play.Run("wait 0.1");
                save = JObject.Parse(File.ReadAllText(play.SavePath));
                Assert.True((bool)save["Heroes"][1]["isBought"]);
                Assert.Equal(2, ((JArray)save["Heroes"]).Count);
            }
        }
    }
}
