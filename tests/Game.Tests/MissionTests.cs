/*
 * Plays rounds through Play to check the mission flow, the doors and the kill quests. The round's
 * mission can be either of two unless prefs name one, so the first check accepts both, and the Key
 * Hunt run writes its choice into prefs before starting. The quest test depends on runs repeating
 * exactly. It reads the required kill count from one run and replays that many numbered Vandals in
 * the next. Money checks count from the save's starting 1000.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The round's mission, the doors and the kill quests.</summary>
    public class MissionTests
    {
        [Fact]
        public void TheRoundsMissionOrTheChosenOneIsPlayedStepByStepToTheWin()
        {
            using (var play = new Play())
            {
                string output = play.Run("tap PlayButton", "wait 2", "show MissionsPanel");
                // Either the two-troublemaker mission or the one-troublemaker-and-key mission is
                // accepted.
                Assert.Matches("MissionsPanel: active [^\n]*(StepText=\"Defeat the troublemakers\" StepProgress=\"0/2\"|"
                    + "StepText=\"Defeat the troublemaker\" StepProgress=\"0/1\" StepText=\"Find the key\")", output);

                // Key Hunt, as if started from the missions screen.
                File.WriteAllText(play.PrefsPath, "{\"MISSIONS_changedItem\": \"key hunt\"}");
                // Each show follows the event it checks. Killing the troublemaker must raise an
                // event text and hide the target marker, and picking up the key must move the
                // second step forward. The final walk to the storeroom passes the key door.
                output = play.Run("tap PlayButton", "wait 2", "show MissionsPanel",
                    "show MissionKey(Clone)", "show TargetParticle", "walk Troublemaker", "tap AttackButton", "wait 0.6", "show EventText",
                    "show TargetParticle", "walk MissionKey(Clone)", "wait 0.1", "show EventText", "show MissionsPanel",
                    "walk Storeroom", "wait 0.1", "show StoreroomDoorLeaf", "show WinLosePanel");
                Assert.Contains("MissionsPanel: active at (0.00, 0.00, 0.00) StepText=\"Defeat the troublemaker\" StepProgress=\"0/1\" "
                    + "StepText=\"Find the key\" StepProgress=\"0/1\" StepText=\"Open the storeroom\" StepProgress=\"0/1\"", output);
                // The mission key is spawned at (20, 0.5, 20).
                Assert.Contains("MissionKey(Clone): active at (20.00, 0.50, 20.00)", output);
                Assert.Contains("TargetParticle: active", output);
                Assert.Contains("EventText=\"You've defeated a TROUBLEMAKER\"", output);
                Assert.Contains("TargetParticle: not active", output);
                Assert.Contains("EventText=\"You've found a KEY\"", output);
                // The defeat step and the key step both read 1/1 while the storeroom step still
                // reads 0/1.
                Assert.Contains("StepProgress=\"1/1\" StepText=\"Find the key\" StepProgress=\"1/1\" StepText=\"Open the storeroom\" StepProgress=\"0/1\"", output);
                // The KEY door opened for the hero with the key on the way to the storeroom.
                Assert.DoesNotContain("StoreroomDoorLeaf: active at (26.00, 0.00, 20.00)", output);
                // Reaching the storeroom wins the round, and the result panel shows a reward of
                // 500.
                Assert.Contains("WinLosePanel: active at (0.00, 0.00, 0.00) HeaderText=\"WIN\" DescText=\"\" ResultMoneyText=\"+500\"", output);
                // 1000 and its reward of 500.
                Assert.Contains("\"MONEY\":1500", File.ReadAllText(play.SavePath));
            }
        }

        [Fact]
        public void DoorsOpenForTheHeroAndBotsAndTheKeyDoorOnlyWithTheKey()
        {
            using (var play = new Play())
            {
                // Doors are shown at rest, then again after the hero walks to a troublemaker
                // through the simple door. The storeroom door is then reached without the key.
                string output = play.Run("tap PlayButton", "wait 1", "show SimpleDoorLeaf", "show BackDoorLeaf", "walk Troublemaker",
                    "show SimpleDoorLeaf", "walk StoreroomDoorLeaf", "show EventText", "wait 1", "show StoreroomDoorLeaf", "show BackDoorLeaf");
                // At rest, each leaf's middle sits at these points.
                Assert.Contains("SimpleDoorLeaf: active at (10.00, 0.00, 5.00)", output);
                Assert.Contains("BackDoorLeaf: active at (35.00, 0.00, 30.00)", output);
                // A quarter turn swings each leaf's middle from the wall to beside its hinge.
                Assert.Matches("SimpleDoorLeaf: active at \\((9|11)\\.00, 0\\.00, 4\\.00\\)", output);
                Assert.Matches("BackDoorLeaf: active at \\(34\\.00, 0\\.00, (29|31)\\.00\\)", output);
                // Without the key, the storeroom door shows this text and stays at rest for a
                // second afterwards.
                Assert.Contains("EventText=\"Need a key\"", output);
                Assert.Contains("StoreroomDoorLeaf: active at (26.00, 0.00, 20.00)", output);

                // The entrance door, along x, swings away from the hero coming from its north.
                output = play.Run("tap PlayButton", "wait 2", "walk PupilSorter", "wait 2", "show EntranceDoorLeaf");
                Assert.Contains("EntranceDoorLeaf: active at (-11.00, 0.00, 1.00)", output);
            }
        }

        [Fact]
        public void KilledQuestMonstersCountAndThePrizePaysAndDrawsANewQuest()
        {
            using (var play = new Play())
            {
                // The first quest row asks for a number of Vandal kills, and its prize text shows
                // the same number. At 0 kills, the prize button is not interactable.
                string output = play.Run("tap PlayButton", "wait 2", "tap QuestButton", "show QuestPanel", "tap PrizeButton1");
                Match quest = Regex.Match(output, "QuestText=\"Defeat Vandal 0/(\\d)\" Text=\"(\\d)\" QuestText=\"Defeat Troublemaker 0/\\d\"");
                Assert.True(quest.Success, output);
                // kills is a single digit by the pattern. The money check below shows it is also
                // the coin prize.
                int kills = int.Parse(quest.Groups[1].Value);
                Assert.Equal(kills.ToString(), quest.Groups[2].Value);
                Assert.Contains("PrizeButton1 is not interactable", output);

                // Runs repeat exactly, so the same quest asks for the same kills.
                var commands = new List<string> { "tap PlayButton", "wait 2" };
                // The Vandals are addressed #1 to #kills, and each walk, attack and 0.6-second
                // wait kills one.
                for (int i = 1; i <= kills; i++) commands.AddRange(new[] { "walk Vandal#" + i, "tap AttackButton", "wait 0.6" });
                // The two shows of the quest button, half a second apart, catch the blink in both
                // states.
                commands.AddRange(new[] { "show QuestButton", "wait 0.5", "show QuestButton", "tap QuestButton", "show QuestPanel",
                    "tap PrizeButton1", "show QuestPanel", "tap CloseQuestButton", "show MoneyText" });
                output = play.Run(commands.ToArray());
                // Done: the button blinks between bright and dim.
                Assert.Contains("QuestButton: active at (0.00, 0.00, 0.00) Text=\"QUESTS\"\n", output);
                Assert.Contains("Text=\"QUESTS\" alpha=0.1", output);
                // Claiming the prize must draw a Bully quest starting at 0.
                Assert.Contains("QuestText=\"Defeat Vandal " + kills + "/" + kills + "\"", output);
                Assert.Matches("QuestText=\"Defeat Bully 0/\\d\"", output);
                // One coin per required kill: with 3 kills, money goes from 1000 to 1003.
                Assert.Contains("MoneyText=\"" + (1000 + kills) + "\"", output);

                // Quests done by the debug panel's win and claimed, until one past the top target
                // comes back with a lower one: its kills start again from 0.
                commands = new List<string> { "tap PlayButton", "wait 2" };
                // Seventeen cycles of a debug win followed by claiming both prize buttons push the
                // targets up until the Vandal quest comes back at 0/5.
                for (int i = 0; i < 17; i++) commands.AddRange(new[] { "level win", "tap QuestButton", "show QuestPanel", "tap PrizeButton1", "tap PrizeButton2", "tap CloseQuestButton" });
                output = play.Run(commands.ToArray());
                Assert.Contains("QuestText=\"Defeat Vandal 0/5\"", output);
                // No row may ever show more kills than its target, which is how the restart from 0
                // is checked.
                foreach (Match m in Regex.Matches(output, "Defeat \\w+ (\\d+)/(\\d+)"))
                    Assert.True(int.Parse(m.Groups[1].Value) <= int.Parse(m.Groups[2].Value), m.Value);
            }
        }
    }
}
