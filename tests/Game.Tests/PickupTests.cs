/*
 * Checks chests, pickups, a bot's weapon drop and totems by running Play and reading both its
 * output and the JSON save it writes. Save and Potions read that file after a run. Several tests
 * edit the save between two Run calls, so the second run starts with a changed luck level, totem
 * time or consumable. Gains are measured against the default save's 1000 money and one health
 * potion.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class PickupTests
    {
        /// <summary>
        /// Parses the save as it stands after the last Run.
        /// </summary>
        static JObject Save(Play play)
        {
            return JObject.Parse(File.ReadAllText(play.SavePath));
        }

        /// <summary>
        /// Returns the amount of the consumable named HEALTH POTION. First throws if the save has
        /// no such entry.
        /// </summary>
        static int Potions(JObject save)
        {
            return (int)save["Consumables"].First(c => (string)c["name"] == "HEALTH POTION")["amount"];
        }

        [Fact]
        public void ChestOpensItsPrizeIsTakenAndTheSunkChestClosesAgainWhenTheHeroIsFar()
        {
            using (var play = new Play())
            {
                // The chest is opened and its prize taken. The hero then moves away with the stick
                // for 7 seconds, and the chest is read sunk and then risen before it is opened
                // again.
                string output = play.Run("tap PlayButton", "wait 1", "show OpenChestButton", "walk Chest(Clone)", "show OpenChestButton",
                    "tap OpenChestButton", "show SoundManager", "show OpenChestButton", "wait 2", "walk Gold(Clone)", "walk HealthPotion(Clone)",
                    "show GamePanel", "stick -1 0 7", "show Chest(Clone)", "wait 4", "show Chest(Clone)", "walk Chest(Clone)", "show OpenChestButton",
                    "tap OpenChestButton", "show SoundManager");
                // Each OpenChestButton line becomes true when it reads active. The expected
                // sequence is: hidden far from the chest, shown beside it, hidden once opened, and
                // shown again at the reset chest.
                var shown = output.Split('\n').Where(l => l.StartsWith("OpenChestButton:")).Select(l => l.StartsWith("OpenChestButton: active"));
                Assert.Equal(new[] { false, true, false, true }, shown);
                // Opened twice, each time with the chest's sound: it sank, then closed and rose once the hero was 20 units away.
                Assert.Equal(2, output.Split('\n').Count(l => l.StartsWith("SoundManager:") && l.Contains("Sound1 plays a one-shot")));
                // The chest sinks to y -1 and later returns to 0.02.
                Assert.Contains("Chest(Clone): active at (-12.00, -1.00, 0.00)", output);
                Assert.Contains("Chest(Clone): active at (-12.00, 0.02, 0.00)", output);

                // The prize is coins (1 or 2) or a potion, on the HUD and in the save.
                JObject save = Save(play);
                // A gold prize shows as money above 1000; otherwise the potion count has gone from
                // 1 to 2. The != check fails if both happened or neither did.
                bool gold = (int)save["MONEY"] > 1000;
                Assert.True(gold != (Potions(save) == 2));
                // For gold, the HUD shows the new total and the gain, so money 1002 reads "+2
                // ingots". For a potion, the count reads 2.
                Assert.Contains(gold ? "MoneyText=\"" + (int)save["MONEY"] + "\" EventText=\"+" + ((int)save["MONEY"] - 1000) + " ingots\"" : "HealthPotionText=\"2\"", output);
            }
        }

        /// <summary>The coins and potions the hero takes from the chest opened twice, with the LUCK skill at the level.</summary>
        static int ChestPrizes(int luck)
        {
            using (var play = new Play())
            {
                // An empty run creates the default save, so its LUCK level can be edited before
                // the real run.
                play.Run();
                JObject save = Save(play);
                // Sets the LUCK stat level of the first hero.
                save["Heroes"][0]["stats"].First(s => (string)s["name"] == "LUCK")["level"] = luck;
                File.WriteAllText(play.SavePath, save.ToString());
                play.Run("tap PlayButton", "wait 1", "walk Chest(Clone)", "tap OpenChestButton", "wait 2", "walk Gold(Clone)", "walk HealthPotion(Clone)",
                    "stick 1 0 7", "wait 9", "walk Chest(Clone)", "tap OpenChestButton", "wait 2", "walk Gold(Clone)", "walk HealthPotion(Clone)");
                save = Save(play);
                // Coins gained plus potions gained, against 1000 and 1: two coins and one potion
                // give 3.
                return (int)save["MONEY"] - 1000 + Potions(save) - 1;
            }
        }

        [Fact]
        public void SomeChestsAreEmptyAndFewerForALuckierHero()
        {
            // Runs repeat exactly, so the same openings roll the same: an empty one holds a prize for luck.
            Assert.True(ChestPrizes(0) < ChestPrizes(2));
        }

        [Fact]
        public void PickupsGiveCoinsAPotionAndANamedConsumableWithTheirTextsAndEffects()
        {
            using (var play = new Play())
            {
                // The hero walks over three bonus pickups, then to a training bot, and drinks a
                // potion there.
                string output = play.Run("tap PlayButton", "wait 1", "walk GoldBonus", "show EventText", "show MoneyText", "show GoldPickEffect",
                    "walk PotionBonus", "show EventText", "show HealthPotionText", "show PotionPickEffect",
                    "walk ConsumableBonus", "show EventText", "show HealthPotionText", "show GoldPickEffect",
                    "walk TrainingBot", "wait 1", "tap HealthPotionButton", "wait 0.6", "show HealthPotionText");
                // The gold bonus adds 5 ingots, taking money to 1005, and shows its effect at the
                // pickup's spot.
                Assert.Contains("EventText=\"+5 ingots\"", output);
                Assert.Contains("MoneyText=\"1005\"", output);
                Assert.Contains("GoldPickEffect: active at (0.00, 0.00, -5.00)", output);
                Assert.Contains("EventText=\"+1 HEALTH POTION\"", output);
                Assert.Contains("HealthPotionText=\"2\"", output);
                Assert.Contains("PotionPickEffect: active at (0.00, 0.00, -8.00)", output);
                // The named consumable's event uses its own spelling, and it shows the gold pick
                // effect.
                Assert.Contains("EventText=\"+1 Health Potion\"", output);
                Assert.Contains("HealthPotionText=\"3\"", output);
                Assert.Contains("GoldPickEffect: active at (0.00, 0.00, -11.00)", output);
                // The round counts the named one too: one drunk of the three leaves two.
                Assert.EndsWith("HealthPotionText=\"2\"", output.TrimEnd());
                // The save agrees with the HUD: 1005 money and 2 potions.
                JObject save = Save(play);
                Assert.Equal(1005, (int)save["MONEY"]);
                Assert.Equal(2, Potions(save));
            }
        }

        [Fact]
        public void KilledBotDropsOneStickWhichIsPickedChangedToAndWornAtTheRoundsEnd()
        {
            using (var play = new Play())
            {
                // The first weapon switch comes before any stick is picked up, so that button is
                // not interactable. Two attacks kill the armed bot, its stick is picked up, and
                // the hero switches to it and hits the training bot before leaving the round from
                // the pause menu.
                string output = play.Run("tap PlayButton", "wait 1", "tap NextWeaponButton", "walk ArmedBot", "tap AttackButton", "wait 1",
                    "tap AttackButton", "wait 0.3", "show ArmedBot", "show BotStick", "walk StickItem(Clone)", "show SoundManager",
                    "tap NextWeaponButton", "walk TrainingBot", "tap AttackButton", "wait 0.5", "show TrainingBot", "tap PauseButton", "tap PauseMenuButton");
                Assert.Contains("NextWeaponButton is not interactable", output);
                // The armed bot is down to 0 of its 30 health.
                Assert.Contains("HealthSprite=0/30", output);
                // Its own stick falls from its hand (WeaponCustomize.WeaponCheck).
                Assert.Matches("BotStick: active at \\([0-9.]+, 1\\.00, ", output);
                Assert.Contains("OneShot plays pick_weapon", output);
                // The stick hits for 20 + the DAMAGE stat's 10.
                Assert.Contains("HealthSprite=20/50", output);
                JObject save = Save(play);
                // Each weapon's state and the stick's durability are checked in the save after the
                // round, along with the hero's current weapon index.
                Assert.Equal(new[] { 1, 2, 0 }, save["Weapons"].Select(w => (int)w["state"]));
                Assert.Equal(0f, (float)save["Weapons"][1]["durability"]);
                Assert.Equal(1, (int)save["Heroes"][0]["currentWeapon"]);
            }
        }

        [Fact]
        public void ASaveWithoutTheStaminaTotemOrAHealthConsumableCountsTheDamageTotemAndAPotionRight()
        {
            using (var play = new Play())
            {
                // A short run creates the save. The damage totem is then given 10 seconds, the
                // third totem entry is removed and the first consumable's ability is set to HEAL.
                play.Run("wait 0.1");
                JObject save = Save(play);
                save["Totems"][0]["time"] = 10f;
                save["Totems"][2].Remove();
                save["Consumables"][0]["ability"] = "HEAL";
                File.WriteAllText(play.SavePath, save.ToString());

                string output = play.Run("tap PlayButton", "wait 1", "wait 3", "show DamageTotemItem", "show StaminaTotemItem",
                    "walk PotionBonus", "show HealthPotionText");
                // The damage totem's countdown starts from the edited time.
                Assert.Contains("DamageTotemText=\"7\"", output);
                // With its entry gone, the stamina totem is hidden.
                Assert.Contains("StaminaTotemItem: not active", output);
                Assert.Contains("HealthPotionText=\"1\"", output);
                // The edited save must load and play without an exception.
                Assert.DoesNotContain("Exception", output);
            }
        }

        [Fact]
        public void BoughtDamageTotemHitsHarderForItsTimeOnTheHudAndThenTheDamageGoesBack()
        {
            using (var play = new Play())
            {
                play.Run("wait 0.1");
                JObject save = Save(play);
                // Bought, with most of its 60 seconds gone, to see it end soon.
                save["Totems"][0]["time"] = 4f;
                File.WriteAllText(play.SavePath, save.ToString());

                // Two hits on the training bot fall while the totem runs. After it ends, the armed
                // bot is hit once unboosted.
                string output = play.Run("tap PlayButton", "wait 1", "walk TrainingBot", "show DamageTotemItem", "tap AttackButton", "wait 0.6",
                    "show TrainingBot", "tap AttackButton", "wait 0.6", "show TrainingBot", "wait 3", "show DamageTotemItem",
                    "walk ArmedBot", "tap AttackButton", "wait 0.6", "show ArmedBot", "tap PauseButton");
                // Its seconds left of 60 on the HUD.
                Assert.Matches("DamageTotemItem: active at [^\n]* DamageTotemText=\"[1-3]\" DamageTotemBar=0\\.0[1-5]", output);
                // Boosted by 20 %: 24 then 26 (the combo's 22 + 4) kill the 50-health bot.
                Assert.Contains("HealthSprite=26/50", output);
                // 24 + 26 = 50, so the second hit kills the training bot.
                Assert.Contains("HealthSprite=0/50", output);
                // Once its time runs out, the totem item disappears from the HUD.
                Assert.Contains("DamageTotemItem: not active", output);
                // Unboosted, the hit deals 20, leaving the armed bot at 10 of 30.
                Assert.Contains("HealthSprite=10/30", output);
                // The save keeps the totem's remaining time at 0.
                Assert.Equal(0f, (float)Save(play)["Totems"][0]["time"]);
            }
        }
    }
}
