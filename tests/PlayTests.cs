/*
 * Plays through the title, the overworld and single levels with the Play helper. Tests check scene
 * changes, rolling, camera keys, restarts, music and the score and time files. Tests that begin at
 * the title use Start or EnterTheTutorial and depend on the shipped overworld copied into each
 * Play's folder. The others write their own level through Play.Level. Score files are checked by
 * counting regex matches in the files the game writes to the working folder.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Six_Sided_Sanctuary.Tests
{
    public class PlayTests
    {
        const string Floor = "<start x='0' y='2' z='0' /><wall x='0' y='0' z='0' /><wall x='2' y='0' z='0' /><wall x='4' y='0' z='0' />";

        /// <summary>
        /// The pattern is taken as a regular expression and matches are counted over the whole
        /// file. The patterns here hold no special characters.
        /// </summary>
        static int Count(string file, string pattern)
        {
            return Regex.Matches(File.ReadAllText(file), pattern).Count;
        }

        /// <summary>
        /// Play, two cells right to the first level's pad, and X on it.
        /// </summary>
        static Play EnterTheTutorial()
        {
            Play play = new Play();
            play.Start();
            play.Press(Keys.Right);
            play.Press(Keys.Right);
            play.Press(Keys.X, 120);
            return play;
        }

        [Fact]
        public void PlayLoadsTheOverworldBehindTheCurtainsAndCreatesTheScoreFiles()
        {
            Play play = new Play();
            // Thirty frames after X the curtain transition is still running on scene 0, and the
            // further 90 frames let it finish.
            play.Press(Keys.X, 30);
            Assert.True(TransitionHandler.transitioning);
            Assert.Equal(0, Game1.scene);
            play.Frames(90);
            Assert.False(TransitionHandler.transitioning);
            Assert.Equal(1, Game1.scene);
            Assert.Equal(17, GameState.currentlevel);
            Assert.Equal(new Vector3(0, 2, 0), Play.player.POS);
            // Each level gets one default entry, score 999 and time 0, so both counts equal
            // levels.Count.
            Assert.Equal(GameState.levels.Count, Count("scores.xml", "<lev score=\"999\" />"));
            Assert.Equal(GameState.levels.Count, Count("times.xml", "<lev time=\"0\" />"));
        }

        [Fact]
        public void ArrowKeysRollOneCellAMoveAreBlockedBySolidPiecesAndFallWithoutFloor()
        {
            Play play = new Play();
            // The wall at (4, 2, 0) stands at rolling height beyond the second cell, so the second
            // Right leaves the cube at x 2.
            play.Level(2, Floor + "<wall x='4' y='2' z='0' />");
            play.Press(Keys.Right);
            Assert.Equal(new Vector3(2, 2, 0), Play.player.POS);
            Assert.Equal(1, Player.movecount);
            play.Press(Keys.Right);
            Assert.Equal(new Vector3(2, 2, 0), Play.player.POS);
            // Up rolls toward -Z, off the floor, so the cube drops below y 2 at x 2, z -2.
            play.Press(Keys.Up);
            Assert.True(Play.player.POS.Y < 2);
            Assert.Equal(new Vector3(2, 2, -2), new Vector3(Play.player.POS.X, 2, Play.player.POS.Z));
        }

        [Fact]
        public void ADTurnTheCameraAndWSLowerAndRaiseIt()
        {
            Play play = new Play();
            play.Level(2, Floor);
            play.Press(Keys.A);
            Assert.Equal(MathHelper.ToRadians(-45), Player.rot, 3);
            play.Press(Keys.D);
            play.Press(Keys.D);
            Assert.Equal(MathHelper.ToRadians(45), Player.rot, 3);
            play.Hold(Keys.W, 5);
            Assert.Equal(10, Player.camy);
            // Going from 10 to 18 in eight held frames of S works out to one unit of camy per
            // frame.
            play.Hold(Keys.S, 8);
            Assert.Equal(18, Player.camy);
        }

        [Fact]
        public void ALockedGateBlocksTheWayUntilItsSectionIsOpen()
        {
            Play play = new Play();
            play.Start();
            for (int i = 0; i < 5; i++)
                play.Press(Keys.Right);
            Assert.Equal(new Vector3(8, 2, 0), Play.player.POS);
            play.Press(Keys.Right);
            Assert.Equal(new Vector3(8, 2, 0), Play.player.POS);
            // Adding 2 to progress without reloading lets the next press pass, so the gate reads
            // progress when the cube moves.
            GameState.progress.Add(2);
            play.Press(Keys.Right);
            play.Press(Keys.Right);
            Assert.Equal(new Vector3(12, 2, 0), Play.player.POS);
        }

        [Fact]
        public void XOnALevelPadEntersThatLevel()
        {
            Play play = EnterTheTutorial();
            Assert.Equal(1, GameState.currentlevel);
            // owlevel and mappos keep the overworld level and the pad cell, and C uses them to put
            // the cube back at (4, 2, 0).
            Assert.Equal(17, GameState.owlevel);
            Assert.Equal(new Vector3(4, 2, 0), GameState.mappos);
            Assert.NotNull(Play.Find<GameTextBox>());
            Assert.Equal(new Vector3(0, 2, 0), Play.player.POS);
        }

        [Fact]
        public void RRestartsTheLevelAndSoDoesFallingOffIt()
        {
            Play play = new Play();
            play.Level(2, Floor);
            play.Press(Keys.Right);
            play.Press(Keys.R, 80);
            Assert.Equal(new Vector3(0, 2, 0), Play.player.POS);
            Assert.Equal(0, Player.movecount);
            play.Press(Keys.Down, 130);
            Assert.Equal(new Vector3(0, 2, 0), Play.player.POS);
            // A start more than 15 above every wall read so far dies as it is placed.
            play.Level(3, "<start x='0' y='18' z='0' /><wall x='0' y='0' z='0' />");
            Assert.NotNull(Play.Find<Particle>());
        }

        [Theory]
        [InlineData(18)]
        [InlineData(29)]
        public void WithMusicOnACityOrTempleLevelPlaysItsOwnSong(int level)
        {
            Play play = new Play();
            // Options.selected[4] is set before Level so that the load sees it.
            Options.selected[4] = true;
            play.Level(level, Floor);
            play.Frames(5);
            // Level 18 may pick any of four songs, so the test accepts any of them rather than
            // one.
            Song[] own = level == 29 ? new[] { Resources.templesong } : new[] { Resources.metasong1, Resources.metasong2, Resources.citysong1, Resources.citysong2 };
            Assert.Contains(Player.song, own);
            // MediaPlayer here only records its state, so Playing shows that Play was called with
            // a song.
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void CLeavesALevelForTheOverworldAndCOnTheOverworldGoesBackToTheTitle()
        {
            Play play = EnterTheTutorial();
            Assert.Equal(1, GameState.currentlevel);
            play.Press(Keys.C, 40);
            Assert.Equal(17, GameState.currentlevel);
            Assert.Equal(new Vector3(4, 2, 0), Play.player.POS);
            Assert.NotNull(Play.Find<Maptele>());
            play.Press(Keys.C, 120);
            Assert.Equal(0, Game1.scene);
        }

        [Fact]
        public void RollingOntoTheFinishKeepsABetterScoreAndTimeAndReturnsToTheOverworld()
        {
            Play play = EnterTheTutorial();
            foreach (Keys key in new[] { Keys.Right, Keys.Right, Keys.Down, Keys.Right, Keys.Right, Keys.Up, Keys.Right, Keys.Right, Keys.Right })
                play.Press(key);
            play.Frames(20);
            Assert.Equal(17, GameState.currentlevel);
            Assert.Equal(new Vector3(4, 2, 0), Play.player.POS);
            Assert.Equal(9, GameState.scores[0]);
            // Nine presses give a score of 9, and exactly one entry changes from the default 999.
            Assert.Equal(1, Count("scores.xml", "<lev score=\"9\" />"));
            Assert.True(GameState.times[0] > 0);
            // Times are written as whole numbers, hence the int cast when building the pattern.
            Assert.Equal(1, Count("times.xml", "<lev time=\"" + (int)GameState.times[0] + "\" />"));
            Assert.Contains(1, GameState.progress);
            Assert.Equal(1f, Play.Find<Maptele>().cubeToDraw.sides[2, 1]);
        }
    }
}
