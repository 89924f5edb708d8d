/*
 * Checks the shop, missions and the no-money panel end to end: each test runs the game through
 * Play, then reads both the printed UI text and the JSON save that the process left behind. A
 * second Run in the same test starts a new process on the same save folder, so it shows what was
 * persisted, not just what the first run displayed. Saves are edited before a run through SetMoney
 * or by direct JObject changes, and one test swaps in an edited copy of the balance book through
 * UseBook. Expected coin totals follow from a fresh save's 1000 coins less the prices shown
 * elsewhere in these tests.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Prices used in the sums below, as printed by the shop: stick 200, athlete 1500, health
    /// upgrade 100 at level 0 and 150 at level 1, mission 200.
    /// </summary>
    public class ShopTests
    {
        /// <summary>
        /// Reads the save as it is on disk; called after Run returns, once the process has exited.
        /// </summary>
        static JObject Save(Play play)
        {
            return JObject.Parse(File.ReadAllText(play.SavePath));
        }

        /// <summary>Starts once so the save is seeded, then sets its coins.</summary>
        static void SetMoney(Play play, int money)
        {
            // A short first run makes the game write its default save, so the MONEY key exists to
            // overwrite.
            play.Run("wait 0.1");
            JObject save = Save(play);
            save["MONEY"] = money;
            // The whole edited JSON replaces the file, and the next Run loads it as the starting
            // save.
            File.WriteAllText(play.SavePath, save.ToString());
        }

        [Fact]
        public void WeaponIsBoughtAndEquippedThenAnOwnedOneIsEquippedForFree()
        {
            using (var play = new Play())
            {
                // The stick is bought and equipped, the hands card is tapped, and then the owned
                // stick is tapped again to re-equip it without paying.
                string output = play.Run("tap ShopButton", "tap StickCard", "show WeaponShopPanel", "tap HandsCard", "tap StickCard", "show ShopMoneyText");
                Assert.Contains("Analytics: BuyItem item_type=2 item_id=2", output);
                Assert.Contains("StickState=\"SELECTED\" BatName=\"BAT\" BatPrice=\"600\"", output);
                // 800 is 1000 less the stick's 200, so the re-equip cost nothing.
                Assert.Contains("ShopMoneyText=\"800\"", output);
                JObject save = Save(play);
                // Weapon states in save order; the stick, the second entry, is the equipped one.
                Assert.Equal(new[] { 1, 2, 0 }, save["Weapons"].Select(w => (int)w["state"]));
                Assert.Equal(1, (int)save["Heroes"][0]["currentWeapon"]);

                // A new process shows the same choice, so selection and ownership were both saved.
                Assert.Contains("HandsState=\"BOUGHTED\" StickName=\"STICK\" StickState=\"SELECTED\"", play.Run("tap ShopButton", "show WeaponShopPanel"));
            }
        }

        [Fact]
        public void HeroIsBoughtAndBecomesTheCurrentHeroAndTheFirstIsSelectedBack()
        {
            using (var play = new Play())
            {
                // 2000 coins covers the athlete's 1500, which a fresh save's 1000 does not.
                SetMoney(play, 2000);
                string output = play.Run("tap ShopButton", "tap HeroesTab", "tap HeroCard(Clone)#2", "show HeroesContent", "show ShopMoneyText");
                Assert.Contains("HeroName=\"PUPIL\" HeroPrice=\"BOUGHT\" HeroName=\"ATHLETE\" HeroPrice=\"SELECTED\"", output);
                // 500 is what is left of 2000 after the 1500 hero.
                Assert.Contains("ShopMoneyText=\"500\"", output);
                JObject save = Save(play);
                Assert.True((bool)save["Heroes"][1]["isBought"]);
                Assert.Equal(1, (int)save["CURRENT_HERO"]);

                // The second run first shows the athlete still selected, then taps the first hero
                // back.
                output = play.Run("tap ShopButton", "tap HeroesTab", "show HeroesContent", "tap HeroCard(Clone)#1", "show HeroesContent");
                Assert.Contains("HeroPrice=\"BOUGHT\" HeroName=\"ATHLETE\" HeroPrice=\"SELECTED\"", output);
                Assert.Contains("HeroPrice=\"SELECTED\" HeroName=\"ATHLETE\" HeroPrice=\"BOUGHT\"", output);
                // Selecting an owned hero only changes CURRENT_HERO, with no new purchase.
                Assert.Equal(0, (int)Save(play)["CURRENT_HERO"]);
            }
        }

        [Fact]
        public void SkinIsBoughtIntoTheHerosSkinsAndChosen()
        {
            using (var play = new Play())
            {
                // Next skin moves to the second skin, which is then bought.
                string output = play.Run("tap ShopButton", "tap SkinsTab", "tap NextSkinButton", "show SkinsShopPanel", "tap BuySkinButton", "show SkinsShopPanel", "show ShopMoneyText");
                Assert.Contains("SkinPriceText=\"300\"", output);
                Assert.Contains("Analytics: BuyItem item_type=1 item_id=2", output);
                // Only output after the buy tap is searched, so the state text read before the
                // purchase can't satisfy the check.
                Assert.Contains("SkinStateText=\"CHANGED\"", output.Substring(output.IndexOf("tap BuySkinButton")));
                // 700 is 1000 less the skin's price of 300 shown above.
                Assert.Contains("ShopMoneyText=\"700\"", output);
                JToken hero = Save(play)["Heroes"][0];
                Assert.Equal(1, (int)hero["currentSkin"]);
                Assert.True((bool)hero["skins"][1]["isBought"]);
                // Bought for this hero only, even in the run that seeded the save.
                Assert.False((bool)Save(play)["Heroes"][1]["skins"][1]["isBought"]);

                // A fresh process still shows the bought skin as chosen.
                output = play.Run("tap ShopButton", "tap SkinsTab", "tap NextSkinButton", "show SkinsShopPanel");
                Assert.Contains("SkinStateText=\"CHANGED\"", output);
            }
        }

        [Fact]
        public void SkillIsRaisedALevelForTheSheetPrice()
        {
            using (var play = new Play())
            {
                // Health is raised once from level 0, and the card then shows the price of the
                // next level.
                string output = play.Run("tap ShopButton", "tap CharacteristicsTab", "tap HealthUpgradeButton", "show HealthAbility", "show ShopMoneyText");
                Assert.Contains("Analytics: BuyUpgrade upgrade_type=1 item_id=1 progress=0.1", output);
                Assert.Contains("HealthPrice=\"150\"", output);
                // 900 is 1000 less the level-0 price of 100.
                Assert.Contains("ShopMoneyText=\"900\"", output);
                Assert.Equal(1, (int)Save(play)["Heroes"][0]["stats"][0]["level"]);
                // The upgrade belongs to the current hero only; the second hero's health stays at
                // level 0.
                Assert.Equal(0, (int)Save(play)["Heroes"][1]["stats"][0]["level"]);

                // In a new run the price is still the level-1 price, so the level was saved.
                Assert.Contains("HealthPrice=\"150\"", play.Run("tap ShopButton", "tap CharacteristicsTab", "show HealthAbility"));
            }
        }

        [Fact]
        public void SkillsFollowTheChosenHeroAndOneWithNoSavedStatIsStillBought()
        {
            using (var play = new Play())
            {
                // Before the run the second hero is owned, the first hero's health is set to level
                // 3, and one stat entry of the second hero is deleted.
                SetMoney(play, 1000);
                JObject save = Save(play);
                save["Heroes"][1]["isBought"] = true;
                save["Heroes"][0]["stats"][0]["level"] = 3;
                save["Heroes"][1]["stats"][4].Remove();
                File.WriteAllText(play.SavePath, save.ToString());
                string output = play.Run("tap ShopButton", "tap CharacteristicsTab", "show HealthAbility", "tap HeroesTab", "tap HeroCard(Clone)#2",
                    "tap CharacteristicsTab", "show HealthAbility", "tap HealthUpgradeButton", "tap LuckUpgradeButton", "show ShopMoneyText");
                // Level 3 shows 250, while the second hero's level 0 shows 100, so the price
                // follows the selected hero's level.
                Assert.Contains("HealthPrice=\"250\"", output);
                Assert.Contains("HealthPrice=\"100\"", output.Substring(output.IndexOf("tap HeroCard")));
                Assert.Contains("Analytics: BuyUpgrade upgrade_type=1 item_id=0 progress=0.1", output);
                // 1000 less 800 leaves 200 spent on the health and luck upgrades together, so the
                // hero with the deleted stat could still buy it.
                Assert.Contains("ShopMoneyText=\"800\"", output);
                save = Save(play);
                // The first hero's level 3 is untouched by upgrades bought for the second hero.
                Assert.Equal(3, (int)save["Heroes"][0]["stats"][0]["level"]);
                Assert.Equal(1, (int)save["Heroes"][1]["stats"][0]["level"]);
            }
        }

        [Fact]
        public void SheetRowsWithNoModelOrInMixedCaseStillMakeWorkingCards()
        {
            using (var play = new Play())
            {
                // The copied book has the potion row rewritten in mixed case, and a hero and a
                // skin row are appended that have no matching model.
                string book = play.UseBook(text => text.Replace("HEALTH POTION,100", "Health Potion,100"));
                File.AppendAllText(Path.Combine(book, "balance", "heroes.csv"), "TEACHER,500,A teacher\n");
                File.AppendAllText(Path.Combine(book, "balance", "skins.csv"), "CAPE,900,false\n");
                string output = play.Run("tap ShopButton", "tap SkinsTab", "show SkinsShopPanel", "tap HeroesTab", "tap HeroCard(Clone)#3", "show HeroesContent",
                    "tap ConsumablesTab", "tap BuyConsumableButton", "show ConsumablesShopPanel", "show ShopMoneyText");
                Assert.Contains("SkinStateText=\"CHANGED\"", output);
                Assert.Contains("HeroName=\"TEACHER\" HeroPrice=\"SELECTED\"", output);
                // The card shows the potion name in upper case, though the edited row is mixed
                // case.
                Assert.Contains("ConsumableName=\"HEALTH POTION\" ConsumableAmount=\"2/5\"", output);
                Assert.Contains("ShopMoneyText=\"400\"", output);
                Assert.Equal(2, (int)Save(play)["Consumables"][0]["amount"]);
            }
        }

        [Fact]
        public void PotionsAreBoughtByCardAndQuickButtonUpToTheMax()
        {
            using (var play = new Play())
            {
                // One potion is bought by the card and one by the quick button, then three more by
                // card to try to pass the limit.
                string output = play.Run("tap ShopButton", "tap ConsumablesTab", "tap BuyConsumableButton", "tap BuyPotionButton",
                    "show ConsumablesShopPanel", "tap BuyConsumableButton", "tap BuyConsumableButton", "tap BuyConsumableButton", "show ConsumablesShopPanel", "show ShopMoneyText");
                Assert.Contains("PotionNumberText=\"3\" PotionPriceText=\"1 \" ConsumableName=\"HEALTH POTION\" ConsumableAmount=\"3/5\"", output);
                // The amount stops at 5 of 5, whatever further taps are made.
                Assert.Contains("ConsumableAmount=\"5/5\"", output);
                Assert.Contains("ShopMoneyText=\"699\"", output);
                // The saved amount matches the displayed limit.
                Assert.Equal(5, (int)Save(play)["Consumables"][0]["amount"]);
            }
        }

        [Fact]
        public void TotemIsBoughtForItsCoinPriceAndItsTimeIsSaved()
        {
            using (var play = new Play())
            {
                // The damage totem is bought, and the totem panel is shown to check what it lists.
                string output = play.Run("tap ShopButton", "tap TotemsTab", "tap DamageTotemBuyButton", "show DamageTotem", "show ShopMoneyText", "show TotemShopPanel");
                Assert.Contains("DamageTotemBought=\"BOUGHT\" DamageTotemTime=1", output);
                // The resurrection row is the lose panel's price, not a totem to buy here.
                Assert.DoesNotContain("RESSURRECTION", output);
                // 850 is 1000 less the totem's coin price.
                Assert.Contains("ShopMoneyText=\"850\"", output);
                Assert.Equal(60f, (float)Save(play)["Totems"][0]["time"]);

                // The bought state survives a restart.
                Assert.Contains("DamageTotemBought=\"BOUGHT\"", play.Run("tap ShopButton", "tap TotemsTab", "show DamageTotem"));
            }
        }

        [Fact]
        public void MissionsFromTheSheetAreBoughtKeptAndStartTheGame()
        {
            using (var play = new Play())
            {
                // Tapping the mission card buys the mission priced at 200, which then shows START.
                string output = play.Run("tap MissionsButton", "show MissionsContent", "tap MissionCard(Clone)", "show MissionsContent");
                Assert.Contains("MissionName=\"cleanup\" MissionPrice=\"START\" MissionName=\"key hunt\" MissionPrice=\"200\"", output);
                Assert.Contains("MissionName=\"key hunt\" MissionPrice=\"START\"", output.Substring(output.IndexOf("tap MissionCard")));
                // 800 is 1000 less that mission's 200.
                Assert.Equal(800, (int)Save(play)["MONEY"]);

                // The second run taps the bought mission, which starts the game scene.
                output = play.Run("tap MissionsButton", "show MissionsContent", "tap MissionCard(Clone)", "wait 1", "show MissionsPanel");
                Assert.Contains("MissionName=\"key hunt\" MissionPrice=\"START\"", output);
                Assert.Contains("Scene loaded: game", output);
                // The choice is for that start only: once read it is cleared, so a plain PLAY draws at random.
                Assert.Contains("StepText=\"Find the key\"", output);
                // The mission choice in player prefs is emptied once the game has read it.
                Assert.Equal("", (string)JObject.Parse(File.ReadAllText(play.PrefsPath))["MISSIONS_changedItem"]);
                // Starting an owned mission doesn't take more coins.
                Assert.Equal(800, (int)Save(play)["MONEY"]);
            }
        }

        [Fact]
        public void TooFewCoinsOpenTheNoMoneyPanelAndTakeNothingAndRewardsGiveTheSettingsCoins()
        {
            using (var play = new Play())
            {
                // Buying the athlete with too few coins opens the no-money panel; two rewards are
                // then claimed and the panel is closed.
                string output = play.Run("tap ShopButton", "tap HeroesTab", "tap HeroCard(Clone)#2", "show NoMoneyPanel", "show HeroesContent",
                    "tap NoMoneyRewardButton", "show NoMoneyPanel", "tap FreeCoinsButton", "tap AddCoinsButton", "tap CloseNoMoneyButton", "show NoMoneyPanel", "show ShopMoneyText");
                Assert.Contains("Analytics: NoMoney menu=ShopWindow", output);
                Assert.Contains("NoMoneyPanel: active", output);
                Assert.Contains("HeroName=\"ATHLETE\" HeroPrice=\"1500\"", output);
                Assert.Contains("Analytics: CompleteReward menu=NoMoneyWindow type=2", output);
                Assert.Contains("Analytics: CompleteReward menu=ShopWindow type=1", output);
                // The close tap's echo must be followed by the analytics line and then by the
                // panel reported not active, so the order of steps is checked too.
                Assert.Matches("tap CloseNoMoneyButton\nAnalytics: TapShop menu=NoMoneyWindow[^\n]*\n> show NoMoneyPanel\nNoMoneyPanel: not active", output);
                // 1150 is the starting 1000 plus 150 from the rewards, while the hero is still not
                // bought.
                Assert.Contains("ShopMoneyText=\"1150\"", output);
                JObject save = Save(play);
                Assert.Equal(1150, (int)save["MONEY"]);
                Assert.False((bool)save["Heroes"][1]["isBought"]);
            }
        }

        [Fact]
        public void MenuOpenedFromTheGameOpensStraightIntoAFilledShop()
        {
            using (var play = new Play())
            {
                // A prefs file written before the run makes the menu open on the shop.
                File.WriteAllText(play.PrefsPath, "{\"openShop\": 1}");
                // Shop panels and buttons are shown first, and then the shop's play button is
                // tapped.
                string output = play.Run("show FirstScreen", "show WeaponShopPanel", "show HeroesShopPanel", "show ShopBackButton", "show ShopPlayButton",
                    "show ShopContinueButton", "tap ShopPlayButton", "wait 1");
                Assert.Contains("FirstScreen: not active", output);
                Assert.Contains("WeaponShopPanel: active at (0.00, 0.00, 0.00) HandsName=\"HANDS\" HandsState=\"SELECTED\" StickName=\"STICK\" StickPrice=\"200\"", output);
                Assert.Contains("HeroesShopPanel: not active", output);
                // The menu's shop buttons: back and play, which starts the game.
                Assert.Contains("ShopBackButton: active", output);
                Assert.Contains("ShopPlayButton: active", output);
                Assert.Contains("ShopContinueButton: not active", output);
                // The scene load must be the last text printed, straight after the wait.
                Assert.EndsWith("> wait 1\nScene loaded: game\n", output);
            }
        }
    }
}
