/*
 * Plays scripted rounds through Play and checks the map: the minimap camera following the hero,
 * the boss icon on a fixed radius toward the boss, the positions of the map marks, the full map's
 * pan and zoom limits, and the legend. Each test passes commands to Play.Run and asserts on the
 * text it returns. In that text, an object's line reads "Name: active at (x, y, z)" followed by
 * extra fields. At pulls those three numbers out so that positions which vary from run to run can
 * be compared as numbers.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class MapTests
    {
        /// <summary>
        /// Matches the regex prefix followed by a parenthesised triple of signed decimals and
        /// returns the three values, parsed with the invariant culture so the local decimal
        /// separator cannot change them. The prefix is a regex, so callers escape parentheses such
        /// as Boss\\(Clone\\). A prefix spanning several lines ties the match to the output of one
        /// particular command. If nothing matches, the test fails and the whole output goes into
        /// the message.
        /// </summary>
        static float[] At(string output, string pattern)
        {
            Match m = Regex.Match(output, pattern + @"\((-?[\d.]+), (-?[\d.]+), (-?[\d.]+)\)");
            Assert.True(m.Success, pattern + " not found in:\n" + output);
            return new[] { 1, 2, 3 }.Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void MinimapFollowsTheHeroPointsAtTheFarBossAndMarksStandOverTheirOwnersTillTheirBotDies()
        {
            using (var play = new Play())
            {
                // The last show of EnemyMapMark comes after the attack on the marked bot, so its
                // mark can be checked once the bot is dead.
                string output = play.Run("tap PlayButton", "wait 1", "show MapCamera", "show BossIcon", "show Boss(Clone)",
                    "show MapMark(Clone)", "show ChestMapMark", "show DoorMarkIcon", "show EnemyMapMark(Clone)",
                    "walk MarkedBot", "show MapCamera", "tap AttackButton", "wait 1", "show EnemyMapMark(Clone)");
                // Before any movement, the minimap camera sits 50 units above the origin.
                Assert.Contains("MapCamera: active at (0.00, 50.00, 0.00)", output);
                // The boss's picture sits at the cursor's tip, 85 units out toward the boss on the map.
                float[] boss = At(output, "Boss\\(Clone\\): active at "), icon = At(output, "BossIcon: active at ");
                // far is the boss's distance from the origin on the ground plane, ignoring height.
                // The icon's x and y are the boss's x and z scaled to length 85: a boss at (30, 0,
                // 40) is 50 away, so the icon is expected at (51, 68). Both are compared to one
                // decimal place.
                float far = (float)Math.Sqrt(boss[0] * boss[0] + boss[2] * boss[2]);
                Assert.Equal(85f * boss[0] / far, icon[0], 1);
                Assert.Equal(85f * boss[2] / far, icon[1], 1);
                // Every mark sits at height 45, between the ground and the camera at 50.
                Assert.Contains("MapMark(Clone): active at (14.00, 45.00, -4.00)", output);
                Assert.Contains("ChestMapMark: active at (14.00, 45.00, -14.00)", output);
                Assert.Contains("DoorMarkIcon: active at (17.00, 45.00, -7.90)", output);
                Assert.Contains("EnemyMapMark(Clone): active at (4.00, 45.00, -9.00)", output);
                // The hero line is the first "hero at" in the output, printed by the only walk.
                // The camera pattern starts at that walk's echo, so it reads the camera's position
                // right after that same walk.
                float[] hero = At(output, "hero at "), camera = At(output, "walk MarkedBot\nhero at [^\n]*\n> show MapCamera\nMapCamera: active at ");
                // The camera keeps the hero's x and z, 50 units above the hero. Assert.Equal on
                // float arrays needs the values to be exactly equal.
                Assert.Equal(new[] { hero[0], hero[1] + 50f, hero[2] }, camera);
                // Once the attack has killed the marked bot, its enemy mark is hidden.
                Assert.Contains("EnemyMapMark(Clone): not active", output);
            }
        }

        [Fact]
        public void FullMapOpensClampedPansAndZoomsWithinTheCornersAndClosesBackToTheMinimap()
        {
            using (var play = new Play())
            {
                // The stick moves the hero toward positive x and negative z before the map opens,
                // as the check on before confirms. The drag and the two pinches each run for half
                // a second, with a show after each to read the camera's position and size.
                string output = play.Run("tap PlayButton", "wait 1", "stick 1 -1 2", "show MapCamera", "tap MapButton", "show MinimapPanel",
                    "show MapCamera", "drag 100 0 0.5", "show MapCamera", "pinch 20 0.5", "show MapCamera",
                    "pinch -100 0.5", "show MapCamera", "tap CloseMapButton", "show MinimapPanel", "show MapCamera");
                // Before the map opens, the camera has followed the hero but has rendered only
                // once, at the origin with size 15.
                Assert.Contains("size=15 renders=1 last at (0.00, 50.00, 0.00) size 15", output);
                Assert.Contains("MinimapPanel: active", output);
                // Opening the full map renders a second time, with the camera held at (5, -5)
                // although the hero stands beyond that corner.
                Assert.Contains("MapCamera: active at (5.00, 50.00, -5.00) size=15 renders=2 last at (5.00, 50.00, -5.00) size 15", output);
                // A drag of 100 moves the camera's x from 5 to 1.25 and leaves z and the size
                // unchanged.
                Assert.Contains("MapCamera: active at (1.25, 50.00, -5.00) size=15", output);
                // Pinching by 20 zooms in to size 5 and keeps the position.
                Assert.Contains("MapCamera: active at (1.25, 50.00, -5.00) size=5", output);
                // Pinching out by 100 stops at size 20, with the camera back at the origin.
                Assert.Contains("MapCamera: active at (0.00, 50.00, 0.00) size=20", output);
                Assert.Contains("MinimapPanel: not active", output);
                // This is where the hero-following camera stood before the map opened.
                float[] before = At(output, "stick 1 -1 2\n> show MapCamera\nMapCamera: active at ");
                Assert.True(before[0] > 5f && before[2] < -5f);
                // After closing, the camera must return to exactly that spot.
                Assert.Equal(before, At(output, "show MinimapPanel\nMinimapPanel: not active\n> show MapCamera\nMapCamera: active at "));
            }
        }

        [Fact]
        public void LegendListsARowAMarkFromItsData()
        {
            using (var play = new Play())
            {
                string output = play.Run("tap PlayButton", "wait 1", "tap MapButton", "show LegendGrid");
                // The legend gives one description per kind of mark, in this order, all on
                // LegendGrid's single line.
                Assert.Contains("LegendGrid: active at (0.00, 0.00, 0.00) Description=\"Boss\" Description=\"Enemy\" Description=\"Chest\" Description=\"Door\" Description=\"Fountain\"", output);
            }
        }
    }
}
