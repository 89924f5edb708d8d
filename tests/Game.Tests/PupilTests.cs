/*
 * Drives the game through Play, with a fresh process and save folder for each test, and checks the
 * school's pupils by reading the printed text back. Each test types commands, then turns every
 * "show Schoolkid(Clone)#n" reply into a regex Match carrying the pupil's position, health bar,
 * state, place and sitting flag, which X, Z and InClassrooms read. Where a test compares two
 * moments, it cuts the output at a command's "> " echo and parses each part on its own. Coin
 * checks start from a fresh save's 1000 coins, as the 990 left after the 10-coin kill shows.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>The school's pupils: the crowd, the places, fleeing, the armchairs, the hero's training and the penalty.</summary>
    public class PupilTests
    {
        /// <summary>The shown pupils (all made from the one prefab), each with where it stands, its health bar, state and place.</summary>
        static readonly Regex PupilLine = new Regex(@"Schoolkid\(Clone\)#\d+: active at \((?<x>-?[\d.]+), -?[\d.]+, (?<z>-?[\d.]+)\) HealthSprite=(?<health>\S+) state=(?<state>\w+) place=(?<place>\w+)(?<sitting> sitting)?");

        /// <summary>
        /// Builds one show command per pupil clone, numbered from 1 to count, so ShowPupils(3)
        /// gives #1, #2 and #3.
        /// </summary>
        static string[] ShowPupils(int count)
        {
            // Range starts at 1 because the clones are named from #1, not #0.
            return Enumerable.Range(1, count).Select(i => "show Schoolkid(Clone)#" + i).ToArray();
        }

        /// <summary>
        /// Collects every pupil line in the given text in output order; lines for pupils reported
        /// "not active" don't match and are left out.
        /// </summary>
        static Match[] Pupils(string output)
        {
            return PupilLine.Matches(output).Cast<Match>().ToArray();
        }

        /// <summary>
        /// InvariantCulture keeps the '.' decimal point printed by the game readable on any machine
        /// culture.
        /// </summary>
        static float X(Match pupil) { return float.Parse(pupil.Groups["x"].Value, CultureInfo.InvariantCulture); }

        static float Z(Match pupil) { return float.Parse(pupil.Groups["z"].Value, CultureInfo.InvariantCulture); }

        /// <summary>
        /// A pupil counts as in the classrooms only when both x and z are below these bounds, so
        /// one coordinate alone never qualifies it.
        /// </summary>
        static bool InClassrooms(Match pupil) { return X(pupil) < -14f && Z(pupil) < -8f; }

        [Fact]
        public void TheSchoolFillsUpWithPupilsOfThePupilsSheetAndHidesThemFarFromTheHero()
        {
            // Disposing Play deletes its temp folder, so no save carries over into another test.
            using (var play = new Play())
            {
                // The hero first walks a little, twelve pupils are shown, then it walks far away
                // and four pupils are shown again after four seconds.
                string near = play.Run(new[] { "tap PlayButton", "wait 1", "stick 1 0 9" }.Concat(ShowPupils(12)).Concat(new[] { "stick 1 0 19", "wait 4", "show Uniform(Clone)" }).Concat(ShowPupils(4)).ToArray());
                // The "> " echo of the far stick command splits the output into what was shown
                // near the school and what was shown after the walk.
                int far = near.IndexOf("> stick 1 0 19", StringComparison.Ordinal);
                // Each half is parsed separately so the counts below can't mix the two moments.
                Match[] before = Pupils(near.Substring(0, far)), after = Pupils(near.Substring(far));

                // Eight pupils (maxPupils) came in or were put in the places, three in the classrooms.
                Assert.Equal(11, before.Length);
                // Clone #12 is asked for but reported not active, so eleven is the full crowd at
                // that moment.
                Assert.Contains("Schoolkid(Clone)#12: not active", near);
                Assert.Equal(3, before.Count(InClassrooms));
                // Every shown pupil still has its full health bar, so none was hurt while the
                // school filled.
                Assert.All(before, p => Assert.Equal("30/30", p.Groups["health"].Value));

                // A hundred units away only the classrooms' pupils are left on.
                Assert.Matches(@"Uniform\(Clone\): active at \(1\d\d\.", near);
                // Only three pupils from #1 to #4 answer as active, and each of them must be in
                // the classrooms.
                Assert.Equal(3, after.Length);
                Assert.All(after, p => Assert.True(InClassrooms(p)));
                // Clone #4 is the one of the four that was switched off.
                Assert.Contains("Schoolkid(Clone)#4: not active", near);
            }
        }

        [Fact]
        public void TheSorterHandsPupilsToPlacesWithRoomAndRunnersTakeTheirOwnLanes()
        {
            using (var play = new Play())
            {
                // After 14 seconds the places have been filled, and each place prints its taken
                // and total pupil counts.
                string output = play.Run(new[] { "tap PlayButton", "wait 14", "show School", "show Stadium", "show SwimPool", "show TennisCourt" }.Concat(ShowPupils(11)).ToArray());
                Assert.Contains("School: active at (-17.00, 0.00, 2.00) pupils=1/1", output);
                Assert.Contains("Stadium: active at (-13.00, 0.00, 12.00) pupils=3/3", output);
                Assert.Contains("SwimPool: active at (-17.00, 0.00, 11.00) pupils=1/1", output);
                Assert.Contains("TennisCourt: active at (-16.00, 0.00, 19.00) pupils=2/2", output);

                Match[] pupils = Pupils(output);
                // Pupils outside the classrooms are sorted ordinally by place, so the expected
                // list is in char-code order and doesn't depend on culture.
                Assert.Equal(new[] { "None", "School", "Stadium", "Stadium", "Stadium", "Swimpool", "TennisCourt", "TennisCourt" },
                    pupils.Where(p => !InClassrooms(p)).Select(p => p.Groups["place"].Value).OrderBy(p => p, StringComparer.Ordinal));
                // The one left over waits at the sorter.
                Match left = pupils.Single(p => !InClassrooms(p) && p.Groups["place"].Value == "None");
                // The left-over pupil must stand inside a small box around the sorter, from -12 to
                // -8 in x and 2 to 6 in z.
                Assert.InRange(X(left), -12f, -8f);
                Assert.InRange(Z(left), 2f, 6f);

                // Two runners on the track's two lanes (x -13 and -7), the third watches from the stands.
                Match[] runners = pupils.Where(p => p.Groups["place"].Value == "Stadium" && p.Groups["state"].Value == "PatrolSubPoints").ToArray();
                Assert.Equal(2, runners.Length);
                // Runners more than 3 units apart in x are on different lanes; the output is
                // passed as the failure message to show what was printed.
                Assert.True(Math.Abs(X(runners[0]) - X(runners[1])) > 3f, output);
                Assert.Single(pupils, p => p.Groups["place"].Value == "Stadium" && p.Groups["state"].Value == "PatrolWaypoints");
            }
        }

        [Fact]
        public void AHitPupilAndThoseNearItFleeToTheEntranceAndLeave()
        {
            using (var play = new Play())
            {
                // Pupils are shown half a second after the hit and again eight seconds later; the
                // "show PenaltyPanel" echo marks the boundary.
                string output = play.Run(new[] { "tap PlayButton", "wait 8", "walk Schoolkid(Clone)", "tap AttackButton", "wait 0.5" }.Concat(ShowPupils(11)).Concat(new[] { "show PenaltyPanel", "wait 8" }).Concat(ShowPupils(11)).ToArray());
                int later = output.IndexOf("> show PenaltyPanel", StringComparison.Ordinal);
                // Right after the hit at least one pupil is running to a point while placed as
                // fleeing.
                Assert.Contains(Pupils(output.Substring(0, later)), p => p.Groups["place"].Value == "EscapeFromSchool" && p.Groups["state"].Value == "RunToPoint");
                // The hit reached DamageController, which the pupil was registered with.
                Assert.Contains("PenaltyText=\"PENALTY POINTS: 1\"", output);
                Match[] after = Pupils(output.Substring(later));
                // Without this check an empty list would pass the DoesNotContain below vacuously.
                Assert.NotEmpty(after);
                Assert.DoesNotContain(after, p => p.Groups["place"].Value == "EscapeFromSchool");
            }
        }

        [Fact]
        public void ClassroomPupilsSitOnTheFreeChairs()
        {
            using (var play = new Play())
            {
                // Twelve seconds gives the classroom pupils time to reach and take their chairs.
                Match[] pupils = Pupils(play.Run(new[] { "tap PlayButton", "wait 12" }.Concat(ShowPupils(11)).ToArray()));
                // One on each classroom chair's seat (at z -12.9), 0.2 ahead of it: a pupil that
                // first found a taken chair looks again.
                Match[] sitting = pupils.Where(p => p.Groups["sitting"].Success).OrderBy(X).ToArray();
                // Sorting by x makes the two sitting pupils' order fixed, at x -18 and -16.
                Assert.Equal(new[] { -18f, -16f }, sitting.Select(X));
                // -12.7 is the seat's -12.9 plus the 0.2 step ahead.
                Assert.All(sitting, p => Assert.Equal(-12.7f, Z(p)));
                Assert.Equal(3, pupils.Count(InClassrooms));
            }
        }

        [Fact]
        public void TheHeroTrainsInTheArmchairAndItsHealthLevelRises()
        {
            using (var play = new Play())
            {
                // The study button is shown before and after walking to the armchair, and the
                // panel is read during training, after it finishes, and after the hero stands up.
                string output = play.Run("tap PlayButton", "wait 1", "show StudyButton", "walk ArmChair", "show StudyButton", "tap StudyButton",
                    "show Uniform(Clone)", "wait 3", "show StudyPanel", "show MoveJoystick", "wait 5", "show StudyPanel", "wait 1.5", "show StudyPanel", "show Uniform(Clone)", "show MoveJoystick");
                Assert.Contains("StudyButton: not active", output);
                Assert.Contains("StudyButton: active at (0.00, 0.00, 0.00) Text=\"STUDY\"", output);
                Assert.Matches(@"Uniform\(Clone\): active at [^\n]* sitting", output);
                Assert.Contains("StudyPanel: active at (0.00, 0.00, 0.00) StudyText=\"Training: 5\"", output);
                Assert.Contains("MoveJoystick: not active", output);
                Assert.Contains("StudyText=\"Successful training!\"", output);
                // Everything from the "> wait 1.5" echo on is after the hero stood up, so
                // "sitting" must no longer appear there.
                string stoodUp = output.Substring(output.IndexOf("> wait 1.5", StringComparison.Ordinal));
                Assert.Contains("StudyPanel: not active", stoodUp);
                Assert.DoesNotContain("sitting", stoodUp);
                Assert.Contains("MoveJoystick: active", stoodUp);
                // The trained skill is written to the save file, which the test reads after the
                // process has exited.
                string save = File.ReadAllText(play.SavePath);
                Assert.Contains("{\"name\":\"HEALTH\",\"level\":2,", save);
                Assert.Contains("{\"name\":\"ENDURANCE\",\"level\":0,", save);
            }
        }

        [Fact]
        public void ARespawnedHeroIsOfferedTheArmchairToo()
        {
            using (var play = new Play())
            {
                // Losing a level and tapping resurrection respawns the hero, and the armchair
                // button must still appear when the hero walks to it.
                string output = play.Run("tap PlayButton", "wait 1", "level lose", "wait 1", "tap ResurrectionButton", "wait 2", "walk ArmChair", "show StudyButton");
                Assert.Contains("StudyButton: active", output);
            }
        }

        [Fact]
        public void KillingAPupilCostsCoins()
        {
            using (var play = new Play())
            {
                // The first classroom chair's pupil sits still under the blows.
                string output = play.Run("tap PlayButton", "wait 12", "walk StudyPlace(Clone)", "tap AttackButton", "wait 1", "tap AttackButton", "wait 1", "tap AttackButton", "wait 1",
                    "show MoneyText", "show EventText");
                // 990 is the fresh 1000 coins less the 10-coin penalty named in the event text.
                Assert.Contains("MoneyText=\"990\"", output);
                Assert.Contains("EventText=\"You killed a pupil! -10 coins\"", output);
            }
        }

        [Fact]
        public void AKilledYardPupilIsReplacedAlsoAfterAResurrection()
        {
            using (var play = new Play())
            {
                // After a resurrection (300 coins), the schoolyard's one free pupil is killed, and
                // then the one that comes in its place.
                string[] kill = { "tap AttackButton", "wait 0.5", "tap AttackButton", "wait 0.5", "tap AttackButton", "wait 0.5" };
                // The kill sequence runs twice: once on the yard pupil at the second yard point,
                // and after eight seconds once more at the first yard point, where the replacement
                // has come.
                string output = play.Run(new[] { "tap PlayButton", "wait 10", "level lose", "wait 1", "tap ResurrectionButton", "wait 2", "walk SchoolYardPoint#2" }.Concat(kill)
                    .Concat(new[] { "show MoneyText", "wait 8", "walk SchoolYardPoint" }).Concat(kill).Concat(new[] { "show MoneyText" }).ToArray());
                // Every printed coin total is collected in output order, so money[0] is read after
                // the first kill and money[1] after the second.
                int[] money = Regex.Matches(output, "MoneyText=\"(\\d+)\"").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
                // 690 is the fresh 1000 coins less 300 for the resurrection and 10 for the first
                // kill.
                Assert.Equal(690, money[0]);
                // A further drop proves that a second pupil was there to be killed, so a
                // replacement came after the resurrection.
                Assert.True(money[1] < money[0], output);
            }
        }
    }
}
