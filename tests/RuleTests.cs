/*
 * Checks game rules end to end through Play, covering powered doors, map unlocking from stored
 * scores, finishing a level, XML loading and key-to-text conversion. State is read from statics
 * such as GameState.objects, scores, times and currentlevel. Some tests also read scores.xml and
 * times.xml in the working folder, and they write those files before the level or start screen
 * loads.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Six_Sided_Sanctuary.Tests
{
    public class PowerTests
    {
        [Fact]
        public void AButtonPowersTheDoorWithItsUidOnlyWhilePressed()
        {
            Play play = new Play();
            // The button sits at x=2, one roll right of the start. Only the first door is expected
            // to open while the player is on the button, and it closes again once the player rolls
            // off.
            play.Level(2, "<start x='0' y='2' z='0' /><door x='6' y='2' z='0' r='90' /><door x='6' y='2' z='2' r='90' /><button x='2' y='2' z='0' c='1' />" + Play.Row(0, 6));
            // Indexing doors[0] and doors[1] relies on the doors appearing in GameState.objects in
            // the order they appear in the XML.
            MechDoor[] doors = GameState.objects.OfType<MechDoor>().ToArray();
            play.Press(Keys.Right);
            Assert.False(doors[0].solid);
            Assert.True(doors[1].solid);
            play.Press(Keys.Left);
            Assert.True(doors[0].solid);
        }

        [Fact]
        public void AProximityDoorOpensWhileThePlayerIsWithinFourUnits()
        {
            Play play = new Play();
            // The door is at x=6. The player starts 6 units away, which keeps it solid, and after
            // one Right roll is 4 units away, which opens it, so exactly four counts as within
            // range.
            play.Level(2, "<start x='0' y='2' z='0' /><door x='6' y='2' z='0' p='True' />" + Play.Row(0, 6));
            MechDoor door = Play.Find<MechDoor>();
            Assert.True(door.solid);
            play.Press(Keys.Right);
            Assert.False(door.solid);
            play.Press(Keys.Left);
            Assert.True(door.solid);
        }
    }

    public class MapTests
    {
        [Fact]
        public void StoredScoresOpenTheSectionsOfTheLevelsFinished()
        {
            Play play = new Play();
            // Writes 34 score entries where index 1 holds 5, index 3 holds 7 and every other index
            // holds 999. The test then expects progress to contain 1 and 3, and also 2 and 4.
            File.WriteAllText("scores.xml", "<Scores>" + string.Concat(Enumerable.Range(0, 34).Select(i => "<lev score='" + (i == 1 ? 5 : i == 3 ? 7 : 999) + "' />")) + "</Scores>");
            File.WriteAllText("times.xml", "<Times>" + string.Concat(Enumerable.Range(0, 34).Select(i => "<lev time='0' />")) + "</Times>");
            play.Start();
            play.Frames(100);
            Assert.Equal(5, GameState.scores[1]);
            Assert.Equal(34, GameState.times.Count);
            Assert.Contains(1, GameState.progress);
            Assert.Contains(3, GameState.progress);
            Assert.Contains(2, GameState.progress);
            Assert.Contains(4, GameState.progress);
            foreach (Mapgate gate in GameState.objects.OfType<Mapgate>())
            {
                Assert.False(gate.solid);
                // Every open map gate must sit at height 0, within 0.1.
                Assert.InRange(gate.POS.Y, -0.1f, 0.1f);
            }
            Assert.All(GameState.objects.OfType<Mappath>(), path => Assert.False(path.solid));
            // Starting the game must not rewrite the stored score of 5.
            Assert.Contains("score='5'", File.ReadAllText("scores.xml"));
        }
    }

    public class FinishTests
    {
        /// <summary>
        /// The player starts on a wall at the origin, with the finish tile one roll to the right.
        /// </summary>
        const string Finish = "<start x='0' y='2' z='0' /><wall x='0' y='0' z='0' /><finish x='2' y='0' z='0' />";

        [Fact]
        public void ANotBetterScoreOrTimeLeavesTheStoredOnes()
        {
            Play play = new Play();
            File.WriteAllText("scores.xml", "<Scores>" + string.Concat(Enumerable.Range(0, 34).Select(i => "<lev score='1' />")) + "</Scores>");
            File.WriteAllText("times.xml", "<Times>" + string.Concat(Enumerable.Range(0, 34).Select(i => "<lev time='5' />")) + "</Times>");
            play.Level(2, Finish);
            // The level is finished by a Right press followed by frames. A stored score of 1 and
            // time of 5 count as no worse than this run, so neither the statics nor the scores.xml
            // file may change.
            play.Press(Keys.Right, 40);
            Assert.Equal(17, GameState.currentlevel);
            Assert.Equal(1, GameState.scores[1]);
            Assert.Equal(5, GameState.times[1]);
            Assert.Contains("<lev score='1' />", File.ReadAllText("scores.xml"));
        }

        [Theory]
        [InlineData(5, 17)]
        [InlineData(22, 28)]
        [InlineData(30, 33)]
        public void AFinishReturnsToTheOverworldTheHubOrTheCredits(int level, int next)
        {
            Play play = new Play();
            play.Level(28, "<start x='0' y='2' z='0' />" + Play.Row(0, 0));
            play.Level(level, Finish);
            play.Press(Keys.Right, 40);
            Assert.Equal(next, GameState.currentlevel);
            // The Credits object is expected after the finish only when the next level is 33.
            Assert.Equal(next == 33, Play.Find<Credits>() != null);
        }
    }

    public class LoadingTests
    {
        [Fact]
        public void AMissingRequiredAttributeStopsTheLoadWithWhatWasReadSoFar()
        {
            Play play = new Play();
            play.Level(2, "<start x='0' y='2' z='0' /><wall x='0' y='0' z='0' />");
            // The second wall has no z attribute.
            File.WriteAllText(Path.Combine("Levels", "broken.xml"), "<level><wall x='2' y='0' z='0' /><wall x='4' y='0' /><wall x='6' y='0' z='0' /></level>");
            Assert.Throws<ArgumentNullException>(() => GameState.load("broken.xml"));
            // After the throw, the objects from the earlier level are gone and only the first wall
            // of the broken file has been added. The third wall is never read.
            Assert.Equal(new Vector3(2, 0, 0), GameState.objects.Single().POS);
        }

        [Fact]
        public void OptionalAttributesFallBackToZeroOrFalse()
        {
            Play play = new Play();
            play.Level(2, "<start x='0' y='2' z='0' /><door x='6' y='2' z='0' /><door x='8' y='2' z='0' f='True' p='True' r='90' /><crate x='2' y='2' z='0' /><vent x='4' y='0' z='0' /><mapt x='0' y='2' z='2' l='1' />");
            MechDoor[] doors = GameState.objects.OfType<MechDoor>().ToArray();
            // The first door omits f and p, so both fall back to false, while the second sets both
            // to true.
            Assert.Equal(new[] { false, false, true, true }, new[] { doors[0].flip, doors[0].proximity, doors[1].flip, doors[1].proximity });
            Assert.Equal(new[] { 0, 90 }, doors.Select(d => d.rotation));
            Assert.Equal(0, Play.Find<Crate>().theme);
            Assert.Equal(0, Play.Find<Vent>().theme);
            Assert.Equal(0, Play.Find<Maptele>().theme);
        }

        /// <summary>
        /// Shift changes letters and D1 but not NumPad1, and a key that types nothing, such as
        /// Left, gives an empty string.
        /// </summary>
        [Theory]
        [InlineData(Keys.A, false, "a")]
        [InlineData(Keys.A, true, "A")]
        [InlineData(Keys.D1, true, "!")]
        [InlineData(Keys.NumPad1, true, "1")]
        [InlineData(Keys.OemTilde, false, "`")]
        [InlineData(Keys.Left, false, "")]
        public void KeygetGivesTheTextAKeyTypes(Keys key, bool shift, string text)
        {
            Assert.Equal(text, Keyget.ConvertKeyToChar(key, shift));
        }
    }
}
