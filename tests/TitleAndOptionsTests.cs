/*
 * Drives the title menu and the options screen with key presses and checks the resulting scene,
 * settings and saved files. Private title fields are read through Play.Field reflection. Menu rows
 * are reached by counting Down presses from the top, so these tests depend on the order of menu
 * rows and option rows.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Six_Sided_Sanctuary.Tests
{
    public class TitleAndOptionsTests
    {
        [Fact]
        public void DownAndUpTurnTheMenuCubeAndXOnOptionsOpensTheOptionsScreen()
        {
            Play play = new Play();
            // Scene 0 is the title, and the test expects X on menu entry 1 to switch to scene 2.
            Assert.Equal(0, Game1.scene);
            object title = Play.Field(play.game, "title");
            float rot = (float)Play.Field(title, "rot");
            play.Press(Keys.Down);
            // Each Down turns the title cube by -90 degrees. The comparison is made to three
            // decimal places.
            Assert.Equal(rot - MathHelper.ToRadians(90), (float)Play.Field(title, "rot"), 3);
            play.Press(Keys.Down);
            play.Press(Keys.Up);
            // Down, Down, Up leaves the selection on row 1.
            Assert.Equal((byte)1, Play.Field(title, "sel"));
            play.Press(Keys.X);
            Assert.Equal(2, Game1.scene);
        }

        [Fact]
        public void XOnQuitEndsTheProgram()
        {
            Play play = new Play();
            play.Press(Keys.Down);
            play.Press(Keys.Down);
            // Three Downs from the top reach the quit entry.
            play.Press(Keys.Down);
            Assert.False(play.exited);
            play.Press(Keys.X);
            Assert.True(play.exited);
        }

        [Fact]
        public void OptionsScreenTogglesEachSettingAndCWritesThemAndReturnsToTheTitle()
        {
            Play play = new Play();
            play.Press(Keys.Down);
            play.Press(Keys.X);
            // On each of the first six option rows, the loop toggles the row with X and then moves
            // down.
            for (int row = 0; row < 6; row++)
            {
                play.Press(Keys.X);
                play.Press(Keys.Down);
            }
            Assert.Equal(new[] { true, true, true, true, true, true }, new[] { Options.selected[0], Options.selected[1], Options.selected[2], Options.selected[3], Options.selected[4], Options.selected[5] });
            Assert.True(Game1.graphics.IsFullScreen);
            // Up goes back to row 5, the last one toggled. Toggling it again switches fullscreen
            // off, so fullscreen is row 5.
            play.Press(Keys.Up);
            play.Press(Keys.X);
            Assert.False(Game1.graphics.IsFullScreen);
            play.Press(Keys.C);
            Assert.Equal(0, Game1.scene);
            string saved = File.ReadAllText("options.xml");
            // The options are saved as elements with an Enabled attribute of True or False.
            Assert.Contains("<hints Enabled=\"True\" />", saved);
            Assert.Contains("<fullscreen Enabled=\"False\" />", saved);
        }

        [Fact]
        public void LeftAndRightChangeTheSoundVolumeAndTheResolution()
        {
            Play play = new Play();
            play.Press(Keys.Down);
            play.Press(Keys.X);
            // Six Downs reach the volume row, and one Left press is expected to give 0.9 for both
            // Title.volume and SoundEffect.MasterVolume.
            for (int row = 0; row < 6; row++)
                play.Press(Keys.Down);
            play.Press(Keys.Left);
            Assert.Equal(0.9f, Title.volume, 3);
            Assert.Equal(0.9f, SoundEffect.MasterVolume, 3);
            play.Press(Keys.Down);
            // The next row down is resolution. Right is expected to set 800x600, resize the
            // viewport and set the stretch matrix scale M11 to 1.25.
            play.Press(Keys.Right);
            Assert.Equal(new Vector2(800, 600), Game1.screensize);
            Assert.Equal(800, play.game.GraphicsDevice.Viewport.Width);
            Assert.Equal(1.25f, Game1.screenstretchmatrix.M11, 3);
        }

        [Fact]
        public void ARekeyedControlIsSavedAndReadBackAtTheNextStart()
        {
            Play play = new Play();
            play.Press(Keys.Down);
            play.Press(Keys.X);
            // Eight Downs reach the first control binding. Pressing J is then expected to bind
            // controlkeys[0] to J.
            for (int row = 0; row < 8; row++)
                play.Press(Keys.Down);
            play.Press(Keys.X);
            play.Press(Keys.X);
            play.Press(Keys.J);
            Assert.Equal(Keys.J, Options.controlkeys[0]);
            play.Press(Keys.C);
            Assert.Equal(0, Game1.scene);

            // A new Play on the same folder reads back the files that C wrote. Binding 1 is still
            // Up, so only the first binding changed.
            new Play(play.folder);
            Assert.Equal(Keys.J, Options.controlkeys[0]);
            Assert.Equal(Keys.Up, Options.controlkeys[1]);
        }
    }
}
