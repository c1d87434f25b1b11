/*
 * Exercises the player cube's movement through the Play harness. Each test loads a level from
 * inline XML, drives keys or frames, and then checks the static Play.player for its position and
 * its face order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Six_Sided_Sanctuary.Tests
{
    public class RollingTests
    {
        const string Start = "<start x='0' y='2' z='0' />";
        /// <summary>
        /// Joins five Play.Row strips, whose last argument runs from -4 to 4 in steps of 2 where
        /// given. This puts floor around the start in every direction that a single roll can reach.
        /// </summary>
        static readonly string Floor = Play.Row(-4, 4, 0, -4) + Play.Row(-4, 4, 0, -2) + Play.Row(-4, 4) + Play.Row(-4, 4, 0, 2) + Play.Row(-4, 4, 0, 4);

        /// <summary>
        /// Each roll moves the cube 2 units and permutes its six sides. For example, Right gives
        /// {4, 5, 2, 3, 1, 0}, so sides 2 and 3 keep their places while the other four swap around
        /// them.
        /// </summary>
        [Theory]
        [InlineData(Keys.Right, 2, 0, new[] { 4, 5, 2, 3, 1, 0 })]
        [InlineData(Keys.Left, -2, 0, new[] { 5, 4, 2, 3, 0, 1 })]
        [InlineData(Keys.Up, 0, -2, new[] { 2, 3, 1, 0, 4, 5 })]
        [InlineData(Keys.Down, 0, 2, new[] { 3, 2, 0, 1, 4, 5 })]
        public void ARollTurnsTheFacesTheWayTheCubeRolls(Keys key, int x, int z, int[] sides)
        {
            Play play = new Play();
            play.Level(2, Start + Floor);
            play.Press(key);
            Assert.Equal(new Vector3(x, 2, z), Play.player.POS);
            Assert.Equal(sides, Play.player.sides);
        }

        [Fact]
        public void AFallingCubeSpeedsUpAndLandsExactlyOnTheFloor()
        {
            Play play = new Play();
            play.Level(2, "<start x='0' y='12' z='0' />" + Play.Row(0, 0));
            play.Frames(8);
            float early = Play.player.POS.Y;
            play.Frames(8);
            float late = Play.player.POS.Y;
            // Falling from 12, the drop in the second 8 frames has to be larger than the drop in
            // the first 8, which shows the fall is speeding up.
            Assert.True(12 - early < early - late);
            play.Frames(60);
            // After 60 more frames the height must be exactly 2, neither short of the floor tile
            // nor past it.
            Assert.Equal(new Vector3(0, 2, 0), Play.player.POS);
        }

        /// <summary>
        /// Two A presses change Left from (-2, 0) to (0, -2), a quarter turn, and four presses
        /// reverse it to (2, 0), so each press turns the camera by half a quarter.
        /// </summary>
        [Theory]
        [InlineData(Keys.A, 2, 0, -2)]
        [InlineData(Keys.A, 4, 2, 0)]
        [InlineData(Keys.D, 2, 0, 2)]
        public void AfterTheCameraTurnsAKeyRollsTheWayItPointsOnScreen(Keys turn, int turns, int x, int z)
        {
            Play play = new Play();
            play.Level(2, Start + Floor);
            for (int i = 0; i < turns; i++)
                play.Press(turn);
            play.Press(Keys.Left);
            Assert.Equal(new Vector3(x, 2, z), Play.player.POS);
        }
    }
}
