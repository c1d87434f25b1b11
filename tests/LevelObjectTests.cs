/*
 * Each test loads a level built around one working object through the Play helper, then runs key
 * presses or frames. Play resets every static when it is constructed, writes the level from XML
 * elements and steps the game one frame at a time. Results are checked on public statics such as
 * GameState.objects, Player.gravity and Player.camy, or on fields read by name through Play.Field.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Six_Sided_Sanctuary.Tests
{
    public class LevelObjectTests
    {
        [Fact]
        public void ArrowsFlyAlongTheShootersFacingKillThePlayerInTheirLaneAndStopAtAWall()
        {
            Play play = new Play();
            play.Level(2, "<start x='0' y='2' z='0' />" + Play.Row(0, 0) + "<arrowshooter x='-6' y='2' z='0' f='1' /><wall x='4' y='2' z='0' />");
            // farthest starts at the shooter's X. It goes above 2 only if an arrow passed the
            // player at x 0, and staying below 4 shows that the arrows stopped short of the wall.
            float farthest = -6;
            for (int i = 0; i < 60; i++)
            {
                play.Frames(1);
                foreach (Arrow arrow in GameState.objects.OfType<Arrow>())
                {
                    Assert.Equal(0, arrow.POS.Z);
                    farthest = System.Math.Max(farthest, arrow.POS.X);
                }
            }
            Assert.True((bool)Play.Field(Play.player, "dead"));
            Assert.True(farthest > 2 && farthest < 4);
        }

        [Fact]
        public void AGravityChangerFlipsGravityTheCameraAndItsHeightOncePerArrival()
        {
            Play play = new Play();
            // Row(2, 4, 6) hangs walls at y 6 over x 2 and 4. Once gravity points up, the cube
            // comes to rest against them at y 4, the cell just below.
            play.Level(2, "<start x='0' y='2' z='0' />" + Play.Row(0, 4) + "<gravchanger x='2' y='2' z='0' />" + Play.Row(2, 4, 6));
            play.Press(Keys.Right, 60);
            Assert.Equal(new Vector3(0, 1, 0), Player.gravity);
            Assert.Equal(new Vector3(0, -1, 0), GameState.CameraUp);
            Assert.Equal(-15, Player.camy);
            Assert.Equal(new Vector3(2, 4, 0), Play.player.POS);
        }

        [Fact]
        public void ATimeButtonKeepsItsDoorOpenForEightSecondsAfterThePlayerLeaves()
        {
            Play play = new Play();
            // Right rolls the cube onto the button at x 2 and opens the door, and Left takes it
            // off again. The 401 frames of the long press must fall inside the open time and the
            // 80 frames after it must pass that time, so changing the time means retuning both
            // counts.
            play.Level(2, "<start x='0' y='2' z='0' /><door x='6' y='2' z='0' r='90' /><tbutton x='2' y='2' z='0' c='1' />" + Play.Row(0, 8));
            MechDoor door = Play.Find<MechDoor>();
            Assert.True(door.solid);
            play.Press(Keys.Right);
            Assert.False(door.solid);
            play.Press(Keys.Left, 400);
            Assert.False(door.solid);
            play.Frames(80);
            Assert.True(door.solid);
        }

        [Fact]
        public void ASpeakerBlocksTheWayAndLoopsTheHubSongUntilDeathStopsIt()
        {
            Play play = new Play();
            play.Level(2, "<start x='0' y='2' z='0' />" + Play.Row(0, 4) + "<speaker x='4' y='2' z='0' r='90' />");
            // Single throws unless exactly one sound instance exists, so the speaker's looping
            // song is the only one. After the restart the old instance is stopped and a new single
            // instance is playing.
            SoundEffectInstance song = Game1.seinstances.Single();
            Assert.True(song.IsLooped);
            Assert.Equal(SoundState.Playing, song.State);
            play.Press(Keys.Right);
            // This second Right is blocked by the speaker at x 4, so the cube stays at x 2.
            play.Press(Keys.Right);
            Assert.Equal(new Vector3(2, 2, 0), Play.player.POS);
            play.Press(Keys.R, 80);
            Assert.Equal(SoundState.Stopped, song.State);
            Assert.Equal(SoundState.Playing, Game1.seinstances.Single().State);
        }

        [Fact]
        public void FinishingLevel32LeadsToTheCreditsWhichScrollUp()
        {
            Play play = new Play();
            play.Level(32, "<start x='0' y='2' z='0' />" + Play.Row(0, 0) + "<finish x='2' y='0' z='0' />");
            play.Press(Keys.Right, 40);
            Assert.Equal(33, GameState.currentlevel);
            Credits credits = Play.Find<Credits>();
            // scroll is read before and after ten frames, and a smaller value counts as scrolling
            // up.
            float scroll = (float)Play.Field(credits, "scroll");
            play.Frames(10);
            Assert.True((float)Play.Field(credits, "scroll") < scroll);
            Assert.Equal(new Vector3(-4, 2, 4), Play.player.POS);
        }
    }
}
