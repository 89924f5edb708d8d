/*
 * Plays the game scene through scripted command lists and checks the printed transcript, the JSON
 * save and the prefs file. Tests that need a player's progress first call EditSave, which runs and
 * quits once so the save exists, then rewrites it for the next Run. Runs inside one Play share its
 * save and prefs, so later runs see the money, potions and weapon wear that earlier runs left. Saw
 * checks ordered lines in the transcript, where each command is echoed after "> " and the lines it
 * prints follow it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text.Json.Nodes;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game scene: the hero, the touch controls, the HUD, fighting, pause, death and the lose panel.</summary>
    public class GameTests
    {
        /// <summary>Runs the game once so the save exists, then changes it as a player's progress would have.</summary>
        static void EditSave(Play play, Action<JsonNode> edit)
        {
            // A first run is needed only to leave a save file to parse; the edit is written back
            // before the caller's next Run reads it.
            play.Run("quit");
            JsonNode save = JsonNode.Parse(File.ReadAllText(play.SavePath));
            edit(save);
            File.WriteAllText(play.SavePath, save.ToJsonString());
        }

        /// <summary>The lines, each a pattern, in this order with only printed lines (no other command) between them.</summary>
        static void Saw(string output, params string[] lines)
        {
            // The gap between patterns matches whole lines whose first character is not '>', so
            // only printed lines may separate them. For example, "> a" then "B" matches ">
            // a\nx\nB" but not "> a\n> c\nB". Each pattern is a regex, so a dot in "0.9" matches
            // any character.
            Assert.Matches(string.Join("\n(?:[^>\n][^\n]*\n)*", lines), output);
        }

        /// <summary>
        /// State 2 marks the equipped weapon and 1 an owned one, as the mixed-case test's save
        /// shows. Entry 2 is the bat, whose durability the death test sees fall from 100 to 99.
        /// Entry 0 is set to owned, leaving the bat as the one this edit equips.
        /// </summary>
        static void EquipBat(JsonNode save)
        {
            save["Weapons"][0]["state"] = 1;
            save["Weapons"][2]["state"] = 2;
            save["Weapons"][2]["durability"] = 100;
        }

        [Fact]
        public void TheSavedHeroSpawnsInItsSkinWithItsStatsAndTheHudShowsThem()
        {
            using (var play = new Play())
            {
                EditSave(play, save =>
                {
                    // Hero 1 is the second hero, the athlete in the seeded order, and skin 1 is
                    // why Sportswear(Clone) spawns instead of Uniform(Clone).
                    save["CURRENT_HERO"] = 1;
                    save["Heroes"][1]["currentSkin"] = 1;
                    foreach (JsonNode stat in save["Heroes"][1]["stats"].AsArray())
                    {
                        string name = (string)stat["name"];
                        // HEALTH and SPEED go to 10 and ENDURANCE to 5; every other stat stays at
                        // 0, so only these three shape the bars and the distance asserted below.
                        stat["level"] = name == "HEALTH" || name == "SPEED" ? 10 : name == "ENDURANCE" ? 5 : 0;
                    }
                });
                string output = play.Run("tap PlayButton", "wait 3", "show Sportswear(Clone)", "show Uniform(Clone)", "show GamePanel",
                    "stick 0 -1 1", "show Sportswear(Clone)", "walk TrainingBot", "wait 1", "tap AttackButton", "wait 0.6", "show GamePanel");
                Assert.Contains("Sportswear(Clone): active at (0.00, 0.00, 0.00)", output);
                Assert.Contains("Uniform(Clone): not active", output);
                // The money of 1000 and the single potion are what the untouched save starts with,
                // and both bars are full before the bot's first hit.
                Assert.Matches("GamePanel: active [^\n]*MoneyText=\"1000\"[^\n]*HealthPotionText=\"1\"[^\n]*HealthBar=1 StaminaBar=1", output);
                // SPEED 10 runs 1.5 times the 4 units a second once, however often the stats are applied.
                Assert.Contains("Sportswear(Clone): active at (0.00, 0.00, -6.00)", output);
                // HEALTH 10 gives 200, a hit of 10 leaves 0.95; ENDURANCE 5 gives 150, an attack of 10 leaves 0.933.
                Assert.Contains("HealthBar=0.95 StaminaBar=0.933", output);
                // An exception raised during the run is printed in the transcript, so this line
                // fails the test on it.
                Assert.DoesNotContain("Exception", output);
            }
        }

        [Fact]
        public void TheStickMovesTheHeroAndTheCameraFollowsIt()
        {
            using (var play = new Play())
            {
                string output = play.Run("tap PlayButton", "wait 3", "stick 0 1 1", "show Uniform(Clone)", "wait 1", "show Main Camera",
                    "tap ChangeCameraButton", "wait 0.1", "show Main Camera", "show TopPoint", "tap SensitivityButton", "show SensitivitySlider");
                // The full stick for one second moves the hero 4 units north (+z) at the default
                // sensitivity.
                Assert.Contains("Uniform(Clone): active at (0.00, 0.00, 4.00)", output);
                // The camera trails the hero: with the hero at z 4, the camera at (0, 3, -1) sits
                // 3 up and 5 behind.
                Assert.Contains("Main Camera: active at (0.00, 3.00, -1.00)", output);
                // The top view's expected position is read from TopPoint's own printed line, so
                // the check holds wherever that point is placed.
                string top = Regex.Match(output, "TopPoint: active at (\\([^)]*\\))").Groups[1].Value;
                Assert.Contains("Main Camera: active at " + top, output);
                // One tap sets sensitivity 0; the prefs regex accepts 0 or 0.0, and \b stops 0.5
                // from matching.
                Assert.Contains("SensitivitySlider=0", output);
                Assert.Matches("\"sensitivity\": 0(\\.0)?\\b", File.ReadAllText(play.PrefsPath));
            }
        }

        [Fact]
        public void TheSensitivityScalesTheStickAndRunHeldSprintsOnStamina()
        {
            using (var play = new Play())
            {
                string output = play.Run("tap PlayButton", "wait 3", "tap SensitivityButton", "stick 0 -0.5 1", "show Uniform(Clone)",
                    "tap SensitivityButton", "stick 0 -0.5 1", "show Uniform(Clone)", "hold RunButton 1", "show Uniform(Clone)", "show StaminaBar", "show RunButton");
                // Half the stick walks (2 a second) at sensitivity 0 and runs (4 a second) at 1.
                Assert.Contains("Uniform(Clone): active at (0.00, 0.00, -2.00)", output);
                // From -2, the second half stick, now at sensitivity 1, runs 4 more to -6; the
                // one-second sprint's 6 then brings the hero back to 0.
                Assert.Contains("Uniform(Clone): active at (0.00, 0.00, -6.00)", output);
                // RUN held sprints forward at 6 a second, farther than the full stick's 4, spending stamina.
                Assert.Contains("Uniform(Clone): active at (0.00, 0.00, 0.00)", output);
                // After one second of sprinting, stamina must be at or below 0.8x; a first decimal
                // of 9 is excluded.
                Assert.Matches("StaminaBar=0\\.[0-8]", output);
                // With the hold over, the run button's icon reads run_off.
                Assert.Contains("icon=run_off", output);
            }
        }

        [Fact]
        public void BlockHeldHalvesTheHits()
        {
            using (var play = new Play())
            {
                string output = play.Run("tap PlayButton", "wait 3", "walk TrainingBot", "wait 1", "hold DefenseButton 4", "show HealthBar", "show DefenseButton");
                // One hit of 10 before the block, then two halved by the hands' defense rate of 50.
                Assert.Matches("HealthBar=0\\.8\\b", output);
                // The block icon is back to block_off once the four-second hold ends.
                Assert.Contains("icon=block_off", output);
            }
        }

        [Fact]
        public void TheAttackButtonHitsTheLockedEnemyWithTheWeaponsComboDamage()
        {
            using (var play = new Play())
            {
                string output = play.Run("tap PlayButton", "wait 3", "show FocusButton", "walk TrainingBot", "wait 0.6", "show FocusButton", "show TargetMarker",
                    "tap AttackButton", "wait 0.6", "show TrainingBot", "show StaminaBar", "tap AttackButton", "wait 0.6", "show TrainingBot",
                    "tap AttackButton", "wait 0.6", "show TargetMarker", "show PenaltyText");
                // The focus button is hidden until the hero stands near the bot, and then shows
                // its label and the off icon.
                Assert.Contains("FocusButton: not active", output);
                Assert.Contains("FocusButton: active at (0.00, 0.00, 0.00) Text=\"FOCUS\" icon=focus_off", output);
                Assert.Contains("TargetMarker: active", output);
                // The combo's first hit takes 20 of the bot's 50, and the second takes 22 (30 to
                // 8); the third kills it, as EscapeKill shows.
                Assert.Contains("HealthSprite=30/50", output);
                // One attack spends a tenth of full stamina; \b keeps readings such as 0.95 from
                // matching.
                Assert.Matches("StaminaBar=0\\.9\\b", output);
                Assert.Contains("HealthSprite=8/50", output);
                Assert.Contains("Analytics: EscapeKill", output);
                // The marker leaves the dead bot (the lock may pass on to another enemy in reach).
                Assert.NotEqual("TargetMarker: active at (0.00, 0.10, 7.05) ", Regex.Matches(output, "TargetMarker: [^\n]*").Last().Value);
                // The bot's death gives the round its first penalty point.
                Assert.Contains("PenaltyText=\"PENALTY POINTS: 1\"", output);
            }
        }

        [Fact]
        public void APotionHealsTheHeroAndLowersTheSavedCount()
        {
            using (var play = new Play())
            {
                // A potion of 20 % (as a changed book gives) and a bought HEALTH totem of 20 % with 10 seconds left.
                EditSave(play, save => { save["Consumables"][0]["percents"] = 20; save["Totems"][1]["time"] = 10; });
                string output = play.Run("tap PlayButton", "wait 3", "walk TrainingBot", "wait 1", "show HealthBar", "wait 8", "show HealthBar",
                    "tap HealthPotionButton", "wait 0.6", "show HealthBar", "show HealthPotionText", "tap HealthPotionButton");
                // The totem makes 120 of 100 (a hit of 10 leaves 0.917), and 100 again once over (five hits leave 0.7);
                // the potion then heals 20 of 100.
                Saw(output, "> show HealthBar", "HealthBar: [^\n]*HealthBar=0.917", "> wait 8", "> show HealthBar", "HealthBar: [^\n]*HealthBar=0.7",
                    "> tap HealthPotionButton", "> wait 0.6", "> show HealthBar", "HealthBar: [^\n]*HealthBar=0.9\n");
                // The only potion is spent: the HUD shows 0, a second tap finds the button
                // disabled and the save records amount 0.
                Assert.Contains("HealthPotionText=\"0\"", output);
                Assert.Contains("HealthPotionButton is not interactable", output);
                Assert.Contains("\"name\":\"HEALTH POTION\",\"amount\":0", File.ReadAllText(play.SavePath));
            }
        }

        [Fact]
        public void PauseStopsTheGameUntilResumedAndLeadsToRestartOrTheMenu()
        {
            using (var play = new Play())
            {
                string output = play.Run("tap PlayButton", "wait 3", "tap PauseButton", "show GamePanel", "stick 0 1 1", "show Uniform(Clone)",
                    "tap ResumeButton", "stick 0 1 1", "show Uniform(Clone)", "tap PauseButton", "tap RestartButton", "wait 1",
                    "tap PauseButton", "tap PauseMenuButton", "wait 3");
                Saw(output, "> tap PauseButton", "Analytics: TapPause menu=GameWindow[^\n]*", "Ad request: pause", "> show GamePanel", "GamePanel: not active");
                // The stick moved nothing while paused; after Resume, the same one-second push
                // takes the hero to z 4.
                Assert.Contains("Uniform(Clone): active at (0.00, 0.00, 0.00)", output);
                Assert.Contains("Analytics: TapResume menu=PauseWindow", output);
                Assert.Contains("Uniform(Clone): active at (0.00, 0.00, 4.00)", output);
                // Restart reloads the game scene within a second, with no other command between
                // the tap and the load.
                Saw(output, "> tap RestartButton", "> wait 1", "Scene loaded: game");
                Saw(output, "> tap PauseMenuButton", "Analytics: TapMainMenu menu=PauseWindow[^\n]*", "> wait 3", "Scene loaded: menu");
            }
        }

        [Fact]
        public void DeathPaysTheKillPointsWearsTheWeaponAndTheLosePanelLeadsOn()
        {
            using (var play = new Play())
            {
                EditSave(play, EquipBat);
                string output = play.Run("tap PlayButton", "wait 3", "walk TrainingBot", "tap AttackButton", "wait 0.6", "tap AttackButton", "wait 0.6",
                    "show TrainingBot", "level lose", "show WinLosePanel", "wait 1", "show WinLosePanel");
                // Two hits with the bat take all of the bot's 50.
                Assert.Contains("HealthSprite=0/50", output);
                // The kill's one point is paid at 100, so the starting 1000 becomes 1100 in the
                // analytics and in the save.
                Saw(output, "> level lose", "Ad request: lose", "Analytics: Loselevel level=-1[^\n]*money=1100");
                // Right after the death the lose panel is still hidden; a second later it shows
                // the result and the price.
                Assert.Contains("WinLosePanel: not active", output);
                Assert.Contains("HeaderText=\"YOUR GAME IS OVER\" DescText=\"You can turn to life, but there will be no stuff with you.\" ResultPotionText=\"-1\" ResultMoneyText=\"100\"", output);
                Assert.Contains("ResurrectionPriceText=\"300\"", output);
                string save = File.ReadAllText(play.SavePath);
                Assert.Contains("\"MONEY\":1100", save);
                // One played round wears the equipped bat from durability 100 to 99.
                Assert.Matches("\"name\":\"BAT\",\"durability\":99", save);

                // The second run checks each of the lose panel's three ways on: continuing, the
                // menu and the shop.
                output = play.Run("tap PlayButton", "wait 3", "level lose", "wait 1", "tap ContinueButton", "wait 1", "show HealthPotionText",
                    "level lose", "wait 1", "tap ToMenuButton", "wait 1", "show PlayButton", "tap PlayButton", "wait 3", "level lose", "wait 1", "tap ToShopButton", "wait 1");
                // After Continue, the game scene reloads with no potion left, matching the panel's
                // -1, and the save holds amount 0.
                Saw(output, "> tap ContinueButton", "> wait 1", "Scene loaded: game", "> show HealthPotionText", "HealthPotionText: active[^\n]*\"0\"");
                Assert.Contains("\"name\":\"HEALTH POTION\",\"amount\":0", File.ReadAllText(play.SavePath));
                Saw(output, "> tap ToMenuButton", "Analytics: TapMainMenu menu=LoseWindow[^\n]*", "> wait 1", "Scene loaded: menu", "> show PlayButton", "PlayButton: active");
                Saw(output, "> tap ToShopButton", "Analytics: TapShop menu=LoseWindow[^\n]*", "> wait 1", "Scene loaded: menu");
                // The shop route loads the same menu scene as ToMenuButton; what sets it apart is
                // openShop 1 in the prefs.
                Assert.Matches("\"openShop\": 1", File.ReadAllText(play.PrefsPath));
            }
        }

        [Fact]
        public void WeaponsNamedInMixedCaseInTheBookWearWhenEquippedAndTheMenuOpens()
        {
            using (var play = new Play())
            {
                // Rewrites the book so the STICK and BAT rows begin with Stick and Bat; the save's
                // weapon names then follow the book's case, as the asserts below show.
                play.UseBook(text => text.Replace("\nSTICK,", "\nStick,").Replace("\nBAT,", "\nBat,"));
                // The stick equipped, the bat owned; the round changes to the bat and goes back to the menu.
                EditSave(play, save =>
                {
                    // Both weapons start at durability 100, so each one's 99 below shows a single
                    // round of wear.
                    save["Weapons"][0]["state"] = 1;
                    save["Weapons"][1]["state"] = 2;
                    save["Weapons"][1]["durability"] = 100;
                    save["Weapons"][2]["state"] = 1;
                    save["Weapons"][2]["durability"] = 100;
                });
                // NextWeaponButton switches to the bat mid-round, and both weapons used in the
                // round lose one durability when it ends through the pause menu.
                string output = play.Run("tap PlayButton", "wait 3", "tap NextWeaponButton", "tap PauseButton", "tap PauseMenuButton", "wait 3");
                Saw(output, "> tap PauseMenuButton", "Analytics: TapMainMenu menu=PauseWindow[^\n]*", "> wait 3", "Scene loaded: menu");
                string save = File.ReadAllText(play.SavePath);
                Assert.Contains("\"name\":\"Stick\",\"durability\":99", save);
                // The bat, switched to during the round, is now the saved equipped weapon (state
                // 2).
                Assert.Contains("\"state\":2,\"name\":\"Bat\",\"durability\":99", save);
            }
        }

        [Fact]
        public void ABoughtResurrectionBringsTheHeroBackArmedCarriesTheRoundOnAndWantsTheCoins()
        {
            using (var play = new Play())
            {
                // 350 coins pay for one resurrection: 350, plus 100 for the first death's point,
                // less the 300 price leaves the 150 asserted below.
                EditSave(play, save => save["MONEY"] = 350);
                // A first hit on a mob is a point, paid at the death; the round then goes on with the new hero.
                string output = play.Run("tap PlayButton", "wait 3", "walk Bully(Clone)", "tap AttackButton", "wait 0.6", "level lose", "wait 1",
                    "tap ResurrectionButton", "wait 1", "show MoneyText", "show Uniform(Clone)", "show PenaltyPanel", "walk TrainingBot", "tap AttackButton",
                    "wait 0.6", "show TrainingBot", "walk Bully(Clone)", "tap AttackButton", "wait 0.6", "tap AttackButton", "wait 0.6", "tap AttackButton",
                    "wait 1", "show Bully(Clone)#6", "show PenaltyText", "walk Boss(Clone)", "show Henchman(Clone)", "level lose", "wait 1", "show ResultMoneyText",
                    "tap ResurrectionButton", "wait 1", "level lose", "wait 1", "show WinLosePanel", "tap ResurrectionButton", "show NoMoneyPanel");
                Assert.Contains("MoneyText=\"150\"", output);
                Assert.Contains("Uniform(Clone): active at (0.00, 0.00, 0.00)", output);
                // The resurrected hero stands at the origin with the penalty points counted from 0
                // again.
                Assert.Contains("PenaltyPanel: active at (0.00, 0.00, 0.00) PenaltyText=\"PENALTY POINTS: 0\"", output);
                // Armed again: the first hit takes the training bot from 50 to 30, as in the
                // attack test.
                Assert.Contains("HealthSprite=30/50", output);
                // The killed mob is replaced, the boss's loop runs again (its henchmen wake near the hero),
                // and each death pays only the points won since the last.
                Assert.Contains("Bully(Clone)#6: active", output);
                Assert.Contains("Henchman(Clone): active", output);
                // Reads the points shown just before the walk to the boss; the next death must pay
                // that many hundreds, e.g. 3 points give ResultMoneyText "300".
                string points = Regex.Match(output, "PENALTY POINTS: ([1-9])\"\n> walk Boss").Groups[1].Value;
                Assert.Contains("ResultMoneyText=\"" + points + "00\"", output);
                // The death after the second resurrection pays 0, since no points were won after
                // it.
                Saw(output, "> show WinLosePanel", "WinLosePanel: active[^\n]*ResultMoneyText=\"0\"");
                // The next resurrection is refused, and the no-money panel opens instead.
                Assert.Contains("NoMoneyPanel: active at (0.00, 0.00, 0.00) NoMoneyText=\"NOT ENOUGH COINS\"", output);
                Assert.DoesNotContain("Exception", output);
            }
        }
    }
}
