using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game scene's enemies: the roaming mobs, the boss, the stand-alone truant, the titans, the
    /// hit alarm, an enemy's death and the kill points.
    /// </summary>
    public class EnemyTests
    {
        /// <summary>Where the things shown as name stood, in the order shown; with all, those shown as name#k too.</summary>
        static List<float[]> Where(string output, string name, bool all = false)
        {
            return Regex.Matches(output, "^" + Regex.Escape(name) + (all ? "(?:#\\d+)?" : "") + ": active at \\(([-\\d.]+), ([-\\d.]+), ([-\\d.]+)\\)", RegexOptions.Multiline)
                .Select(m => Enumerable.Range(1, 3).Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray())
                .ToList();
        }

        static float Apart(float[] a, float[] b)
        {
            return (float)Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[2] - b[2]) * (a[2] - b[2]));
        }

        static string[] ShowAll(string name, int count)
        {
            return Enumerable.Range(1, count).Select(i => "show " + name + "#" + i).ToArray();
        }

        static string[] Repeat(int times, params string[] commands)
        {
            return Enumerable.Repeat(commands, times).SelectMany(c => c).ToArray();
        }

        static string Part(string output, string from, string to = null)
        {
            int start = output.IndexOf("> " + from, StringComparison.Ordinal);
            int end = to == null ? output.Length : output.IndexOf("> " + to, start, StringComparison.Ordinal);
            return output.Substring(start, end - start);
        }

        [Fact]
        public void MobsAppearOnTheRingAroundTheHeroWithTheSheetsStatsKeepNearItAndGoOffFarAway()
        {
            using (var play = new Play())
            {
                string output = play.Run(new[] { "tap PlayButton", "wait 3" }.Concat(ShowAll("Bully(Clone)", 6))
                    .Concat(new[] { "stick 0 -1 10", "wait 2", "show Uniform(Clone)" }).Concat(ShowAll("Bully(Clone)", 5))
                    .Concat(new[] { "stick 1 0 23", "wait 1", "show Uniform(Clone)", "show Bully(Clone)" }).ToArray());
                Assert.DoesNotContain("Exception", output);

                // add_stats: 5 mobs drawn on waypoints 20 to 40 units from the hero, with the mobs
                // sheet's level 0 health, roaming their ground west of x -20.
                string start = Part(output, "show Bully(Clone)#1", "stick 0 -1 10");
                List<float[]> mobs = Where(start, "Bully(Clone)", true);
                Assert.Equal(5, mobs.Count);
                Assert.Contains("Bully(Clone)#6: not active", start);
                Assert.Equal(5, Regex.Matches(start, "HealthSprite=60/60").Count);
                float[] spawn = { 0f, 0f, 0f };
                Assert.All(mobs, m => Assert.InRange(Apart(m, spawn), 17f, 43f));
                Assert.All(mobs, m => Assert.True(m[0] <= -17f));

                // The hero went 40 units south: those left beyond 40 units were put on the ring again.
                string south = Part(output, "show Uniform(Clone)", "stick 1 0 23");
                float[] hero = Where(south, "Uniform(Clone)").Single();
                Assert.Equal(new[] { 0f, 0f, -40f }, hero);
                Assert.Contains(mobs, m => Apart(m, hero) > 45f);
                List<float[]> moved = Where(south, "Bully(Clone)", true);
                Assert.Equal(5, moved.Count);
                Assert.All(moved, m => Assert.True(Apart(m, hero) <= 42.5f));

                // Over 100 units (twice the camera's 50) from the hero, with no waypoint near it, the
                // mobs are switched off.
                string east = Part(output, "stick 1 0 23");
                Assert.Equal(new[] { 92f, 0f, -40f }, Where(east, "Uniform(Clone)").Single());
                Assert.Contains("Bully(Clone): not active", east);

                // A mobs sheet whose levels start at 1 is read by its rows: its first row's health.
                play.UseBook(text => text.Replace("\n0,60,5\n1,90,8\n2,120,12", "\n1,60,5\n2,90,8\n3,120,12"));
                output = play.Run("tap PlayButton", "wait 3", "show Bully(Clone)");
                Assert.DoesNotContain("Exception", output);
                Assert.Matches("Bully\\(Clone\\): active at [^\n]* HealthSprite=60/60", output);
            }
        }

        [Fact]
        public void TheBossRollsOutOfSightNamedWithTheSheetsStatsAndItsDeathCountsInTheRecordAndTheQuests()
        {
            using (var play = new Play())
            {
                // The hero carries the bat (as bought and equipped in the shop) to beat 300 health.
                play.Run("quit");
                JsonNode save = JsonNode.Parse(File.ReadAllText(play.SavePath));
                save["Weapons"][0]["state"] = 1;
                save["Weapons"][2]["state"] = 2;
                save["Weapons"][2]["durability"] = 100;
                File.WriteAllText(play.SavePath, save.ToJsonString());

                string output = play.Run(new[] { "tap PlayButton", "wait 3", "show Boss(Clone)", "show TaskBossText", "show BossCursor",
                    "show Henchman(Clone)", "walk Boss(Clone)", "show Henchman(Clone)" }
                    .Concat(Repeat(12, "tap AttackButton", "wait 1", "show EventText"))
                    .Concat(new[] { "show Boss(Clone)", "tap QuestButton", "show BossKillsText", "tap CloseQuestButton", "wait 2", "show TaskBossText",
                        "show PenaltyText", "level lose", "wait 1", "show ResultMoneyText" })
                    .ToArray());
                Assert.DoesNotContain("Exception", output);

                // Rolled at once at its point 60 units south, beyond the camera's 50; named from
                // boss_names, with the bosses sheet's level 0 health; on the HUD's task and cursor.
                Match boss = Regex.Match(output, "Boss\\(Clone\\): active at \\(0.00, 0.00, -60.00\\) BossName=\"(Headmaster|Janitor|Coach)\" HealthSprite=300/300");
                Assert.True(boss.Success, output);
                string name = boss.Groups[1].Value;
                Assert.Contains("TaskBossText=\"Defeat  " + name.ToUpperInvariant() + "\"", output);
                Assert.Contains("BossCursor: active", output);

                // Its henchmen (mobs sheet) are switched on only within the camera's view of the hero.
                Assert.Contains("Henchman(Clone): not active", output);
                Assert.Matches("Henchman\\(Clone\\): active at \\(-1[1-3]\\.\\d\\d, 0.00, -6[5-7]\\.\\d\\d\\) HealthSprite=60/60", output);

                Assert.Contains("HealthSprite=0/300", output);
                Assert.Contains("EventText=\"You've defeated " + name + "\"", output);
                Assert.Contains("BossKillsText=\"1\"", output);
                Assert.EndsWith("TaskBossText=\"\"", Part(output, "show TaskBossText", "show PenaltyText").TrimEnd());
                Assert.Equal(1, (int)JsonNode.Parse(File.ReadAllText(play.PrefsPath))["BossKills"]);

                // The death pays the kill points at 100 and the boss at 550.
                int points = int.Parse(Regex.Match(output, "PENALTY POINTS: (\\d+)\"\n> level lose").Groups[1].Value);
                Assert.Contains("ResultMoneyText=\"" + (points * 100 + 550) + "\"", output);
            }
        }

        [Fact]
        public void TheTruantPatrolsChasesAndHitsTheHeroShowsItsHealthAndDies()
        {
            using (var play = new Play())
            {
                string output = play.Run(new[] { "tap PlayButton", "wait 1", "show Truant", "wait 1", "show Truant",
                    "stick -1 0 2", "stick 0 1 8", "walk Truant", "wait 3", "show HealthBar", "stick 0 -1 1", "show Uniform(Clone)", "wait 4", "show Truant" }
                    .Concat(Repeat(4, "tap AttackButton", "wait 0.8", "show Truant")).Concat(new[] { "show PenaltyText" }).ToArray());
                Assert.DoesNotContain("Exception", output);

                // It walks between its waypoints at z 45 to 52.
                List<float[]> truant = Where(output, "Truant");
                Assert.True(Apart(truant[0], truant[1]) > 1.5f);
                Assert.All(truant.Take(2), p => Assert.True(p[2] >= 44f));

                // It hit the hero (8 a hit of 100), and followed it when it stepped back.
                Assert.Matches("HealthBar=0\\.(92|84)", output);
                float[] hero = Where(output, "Uniform(Clone)").Single();
                Assert.True(Apart(truant[2], hero) <= 2f);

                // Its health bar, and its death (BotDead on its onDead: analytics, a kill point).
                Assert.Contains("HealthSprite=40/40", output);
                Assert.Matches("Truant: active at [^\n]* HealthSprite=(1|2)\\d/40", output);
                Assert.Contains("HealthSprite=0/40", output);
                Assert.Contains("Analytics: EscapeKill", output);
                Assert.Contains("PenaltyText=\"PENALTY POINTS: 1\"", output);
            }
        }

        [Fact]
        public void TheTruantLeavesADeadHeroAndFallsWhereItDies()
        {
            using (var play = new Play())
            {
                // The hero dies beside it while it hits: it goes back to its patrol.
                string output = play.Run("tap PlayButton", "wait 1", "stick -1 0 2", "stick 0 1 8", "walk Truant", "wait 3", "level lose", "wait 7", "show Truant", "show Uniform(Clone)");
                Assert.DoesNotContain("Exception", output);
                Assert.True(Apart(Where(output, "Truant").Single(), Where(output, "Uniform(Clone)").Single()) > 3f);

                // Struck down as it comes at the hero, it stays where it fell.
                output = play.Run(new[] { "tap PlayButton", "wait 1", "stick -1 0 2", "stick 0 1 10", "wait 7" }
                    .Concat(Repeat(4, "tap AttackButton", "wait 0.3", "show Truant")).Concat(new[] { "wait 1", "show Truant" }).ToArray());
                List<float[]> dead = Regex.Matches(output, "Truant: active at [^\n]* HealthSprite=0/40").Select(m => Where(m.Value, "Truant").Single()).ToList();
                Assert.True(dead.Count >= 2, output);
                Assert.All(dead, p => Assert.Equal(dead[0], p));
            }
        }

        [Fact]
        public void TitansWalkTheirPathAndRiseAtTheirPit()
        {
            using (var play = new Play())
            {
                string output = play.Run("tap PlayButton", "wait 1", "show Titan(Clone)", "show Titan(Clone)#2", "wait 2", "show Titan(Clone)",
                    "tap PauseButton", "wait 2", "show Titan(Clone)", "tap ResumeButton", "wait 19", "show Titan(Clone)#2");
                Assert.DoesNotContain("Exception", output);
                List<float[]> walking = Where(output, "Titan(Clone)");
                Assert.All(walking, p => Assert.Equal(60f, p[0]));
                Assert.True(walking[1][2] - walking[0][2] >= 9f);
                // A pause stops them.
                Assert.Equal(walking[1], walking[2]);
                List<float[]> standing = Where(output, "Titan(Clone)#2");
                Assert.Equal(new[] { 80f, 0f, 0f }, standing[0]);
                Assert.InRange(standing[1][1], 8f, 30f);
            }
        }

        [Fact]
        public void AHitOnABotSetsTheBotsNearItOnTheHeroAndGivesTheFirstKillPoint()
        {
            using (var play = new Play())
            {
                string output = play.Run("tap PlayButton", "wait 1", "stick 0 -1 5", "wait 2", "walk Henchman(Clone)", "show Henchman(Clone)#2",
                    "show PenaltyText", "tap AttackButton", "wait 0.3", "show PenaltyText", "show Henchman(Clone)#2", "wait 1", "show Henchman(Clone)#2", "show Uniform(Clone)");
                Assert.DoesNotContain("Exception", output);
                // The second henchman, 4 to 8 units behind the first, too far to see the hero, stood
                // idle until the hero hit the first; then it came at the hero.
                Assert.Matches("Henchman\\(Clone\\)#2: active at [^\n]* state=Idle\n[^$]*PENALTY POINTS: 0", output);
                Assert.Matches("PENALTY POINTS: 1\"\n> show Henchman\\(Clone\\)#2\nHenchman\\(Clone\\)#2: active at [^\n]* state=Chase", output);
                List<float[]> second = Where(output, "Henchman(Clone)#2");
                float[] hero = Where(output, "Uniform(Clone)").Single();
                Assert.True(Apart(second[2], hero) < Apart(second[0], hero) - 2f);
            }
        }

        [Fact]
        public void AMobsDeathCountsPlaysDropsLootTicksTheKillQuestTakesItsMarkAndSinksTheBody()
        {
            using (var play = new Play())
            {
                // The cheat completes a kill quest; its prize gives the next quest: the bully.
                string output = play.Run(new[] { "tap PlayButton", "wait 1", "level win", "tap QuestButton", "tap PrizeButton1", "tap PrizeButton2", "show QuestPanel",
                    "tap CloseQuestButton", "wait 1", "walk Bully(Clone)", "show Bully(Clone)" }.Concat(ShowAll("EnemyMark", 8))
                    .Concat(Repeat(6, "tap AttackButton", "wait 0.6", "show Bully(Clone)")).Concat(new[] { "show PenaltyText", "show GoldLoot(Clone)" })
                    .Concat(ShowAll("EnemyMark", 8)).Concat(new[] { "tap QuestButton", "show QuestPanel", "tap CloseQuestButton" })
                    .Concat(Repeat(14, "wait 1", "show Bully(Clone)")).ToArray());
                Assert.DoesNotContain("Exception", output);
                Assert.Matches("QuestText=\"Defeat Bully 0/\\d\"", output);

                // Its mark stood over it on the map.
                string before = Part(output, "show Bully(Clone)", "tap AttackButton");
                float[] alive = Where(before, "Bully(Clone)").Single();
                Assert.Contains(Where(before, "EnemyMark", true), m => Apart(m, alive) < 0.01f && m[1] > 40f);

                // The death: its sound, analytics, a kill point (after the first hit's), gold dropped
                // where it fell, its map mark gone and the bully quest ticked.
                Match dead = Regex.Match(output, "Bully\\(Clone\\): active at \\(([-\\d.]+), 0.00, ([-\\d.]+)\\) HealthSprite=0/60[^\n]*");
                Assert.True(dead.Success, output);
                Assert.Contains("plays a one-shot", dead.Value);
                float[] body = Where(dead.Value, "Bully(Clone)").Single();
                Assert.Contains("Analytics: EscapeKill", output);
                Assert.Matches("PENALTY POINTS: [23]", output);
                Assert.Contains("GoldLoot(Clone): active at (" + dead.Groups[1].Value + ", 1.00, " + dead.Groups[2].Value + ")", output);
                string after = Part(output, "show GoldLoot(Clone)", "tap QuestButton");
                Assert.DoesNotContain(Where(after, "EnemyMark", true), m => Apart(m, body) < 0.01f);
                Assert.Matches("QuestText=\"Defeat Bully 1/\\d\"", output);

                // Ten seconds on the body sinks, then goes.
                string later = Part(output, "tap CloseQuestButton\n> wait 1");
                List<float[]> sinking = Where(later, "Bully(Clone)").Where(p => Apart(p, body) < 0.01f).ToList();
                Assert.Contains(sinking, p => p[1] < -0.5f);
                Assert.True(Apart(Where(later, "Bully(Clone)").Last(), body) > 0.01f);
            }
        }

        [Fact]
        public void KillPointsRiseWithKillsAndFallAMinuteWithoutDamage()
        {
            using (var play = new Play())
            {
                // A pupil (a first hit, its point), then the truant (a kill point) far from the others.
                string output = play.Run(new[] { "tap PlayButton", "wait 1", "walk Schoolkid(Clone)" }
                    .Concat(Repeat(3, "tap AttackButton", "wait 0.6")).Concat(new[] { "walk Truant" })
                    .Concat(Repeat(4, "tap AttackButton", "wait 0.8")).Concat(new[] { "show PenaltyText", "wait 75", "show PenaltyText" }).ToArray());
                Assert.DoesNotContain("Exception", output);


                int[] points = Regex.Matches(output, "PENALTY POINTS: (\\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
                Assert.True(points[0] >= 2);
                Assert.Equal(points[0] - 1, points[1]);
            }
        }
    }
}
