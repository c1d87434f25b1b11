/*
 * Rolls the player cube over panel pickups and checks the flags on its faces, together with the
 * movement those faces cause. A face is looked up as panels[sides[i]]. Bottom uses sides[1], and
 * the tests read sides[0] as the top, with sides[4] and sides[5] as other faces. Most levels are
 * the start cell above a Row of floor walls, with the pickup one roll to the right at x 2.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Six_Sided_Sanctuary.Tests
{
    public class PanelTests
    {
        const string Start = "<start x='0' y='2' z='0' />";

        static PanelData Bottom
        {
            // sides is read afresh on every access, so the face reported as the bottom follows the
            // cube through each roll.
            get { return Play.player.panels[Play.player.sides[1]]; }
        }

        [Theory]
        [InlineData("swift", false)]
        [InlineData("hole", true)]
        public void OnlyABlankFaceTakesAPanelButAHoleFillsAnyFace(string second, bool taken)
        {
            Play play = new Play();
            // Both pickups share the cell (2, 2, 0). With swift, the velcro goes onto the blank
            // bottom and a Panel is left behind. With hole, no Panel is left and the bottom ends
            // solid rather than velcro.
            play.Level(2, Start + Play.Row(0, 4) + "<velcro x='2' y='2' z='0' /><" + second + " x='2' y='2' z='0' />");
            play.Press(Keys.Right, 30);
            Assert.Null(Play.Find<Velcro>());
            Assert.Equal(taken, GameState.objects.All(o => !(o is Panel)));
            Assert.Equal(!taken, Bottom.velcro);
            Assert.Equal(taken, Bottom.solid);
        }

        [Fact]
        public void AVelcroTopClimbsTheWallThatBlocksItAndAVelcroSideHoldsOnToIt()
        {
            Play play = new Play();
            // The first two Rights take the cube to x 4 and the third to x 6, where the velcro
            // picked up at x 2 has come round to sides[0]. Pushing against the two-high wall at x
            // 8 then lifts the cube to (6, 4, 0), with the velcro now on sides[5].
            play.Level(2, Start + Play.Row(0, 6) + "<velcro x='2' y='2' z='0' /><wall x='8' y='2' z='0' /><wall x='8' y='4' z='0' />");
            play.Press(Keys.Right);
            play.Press(Keys.Right);
            play.Press(Keys.Right);
            Assert.True(Play.player.panels[Play.player.sides[0]].velcro);
            play.Press(Keys.Right, 60);
            Assert.Equal(new Vector3(6, 4, 0), Play.player.POS);
            Assert.True(Play.player.panels[Play.player.sides[5]].velcro);
        }

        [Fact]
        public void ASwiftBottomRollsThreeTimesAsFast()
        {
            Play play = new Play();
            play.Level(2, Start + Play.Row(0, 6) + "<swift x='2' y='2' z='0' />");
            play.Press(Keys.Right);
            Assert.True(Bottom.swift);
            // The cube gets one held frame and four more, against the default 20 used elsewhere,
            // so reaching x 4 within five frames is what shows the speed.
            play.Press(Keys.Right, 4);
            Assert.Equal(new Vector3(4, 2, 0), Play.player.POS);
        }

        [Fact]
        public void ABounceBottomKicksTheCubeUpWhenItLands()
        {
            Play play = new Play();
            play.Level(2, Start + Play.Row(0, 2) + "<bounce x='2' y='2' z='0' />");
            play.Press(Keys.Right, 15);
            Assert.True(Bottom.bounce);
            play.Frames(8);
            Assert.True(Play.player.POS.Y > 4);
        }

        [Fact]
        public void AnAntigravityBottomHoversOverAGap()
        {
            Play play = new Play();
            // Row(0, 0) leaves no floor under x 2, so the cube stays at y 2 there only while the
            // antigrav bottom holds it.
            play.Level(2, Start + Play.Row(0, 0) + "<antigrav x='2' y='2' z='0' />");
            play.Press(Keys.Right, 60);
            Assert.True(Bottom.antigrav);
            Assert.Equal(new Vector3(2, 2, 0), Play.player.POS);
        }

        [Fact]
        public void AFireFaceRollsTheCubeOnOneMoreCellAndBurnsAwayWhenItStops()
        {
            Play play = new Play();
            play.Level(2, Start + Play.Row(0, 8) + "<fire x='2' y='2' z='0' />");
            play.Press(Keys.Right, 15);
            Assert.True(Bottom.fire);
            play.Frames(20);
            Assert.Equal(new Vector3(4, 2, 0), Play.player.POS);
            Assert.DoesNotContain(Play.player.panels, panel => panel.fire);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ACartTakesACubeWithATrackTopBelowItsNextCellAsTrack(bool trackpanel)
        {
            Play play = new Play();
            // Each Row(0, 0, -4, z) lays one wall at x 0, y -4, making a four-cell path from z -6
            // to z 0 below the start. Three Down rolls bring the cube to z 0, under the cell (0,
            // 0, 0) next to the cart. Two rolls after taking the track panel at z -4, that face is
            // on top.
            play.Level(2, "<start x='0' y='-2' z='-6' />" + Play.Row(0, 0, -4, -6) + Play.Row(0, 0, -4, -4) + Play.Row(0, 0, -4, -2) + Play.Row(0, 0, -4, 0)
                + (trackpanel ? "<trackpanel x='0' y='-2' z='-4' />" : "") + "<cart x='2' y='0' z='0' />");
            play.Press(Keys.Down);
            play.Press(Keys.Down);
            play.Press(Keys.Down, 100);
            Assert.Equal(trackpanel, Play.player.panels[Play.player.sides[0]].track);
            Assert.Equal(new Vector3(trackpanel ? 0 : 2, 0, 0), Play.Find<Cart>().POS);
        }

        [Theory]
        [InlineData("wood", 2)]
        [InlineData("", -1)]
        public void OnlyASolidFaceUnderneathFloatsOnWater(string panel, int above)
        {
            Play play = new Play();
            // Four rolls along one axis bring a face round to the bottom again, so wood taken at x
            // 2 is underneath again when the fifth roll reaches the water at x 10. Row(12, 12) is
            // floor beyond the water.
            play.Level(2, Start + Play.Row(0, 8) + "<water x='10' y='0' z='0' />" + Play.Row(12, 12) + (panel == "" ? "" : "<" + panel + " x='2' y='2' z='0' />"));
            for (int i = 0; i < 5; i++)
                play.Press(Keys.Right);
            play.Frames(30);
            Assert.Equal(10, Play.player.POS.X);
            // above also selects the check: 2 requires the cube to float at exactly y 2, and -1
            // requires it to have sunk below -1.
            Assert.True(above == 2 ? Play.player.POS.Y == 2 : Play.player.POS.Y < above);
        }

        [Fact]
        public void TheShopSwapsTheSelectedFaceWithTheHeldPanelAndLeftShiftRollsOn()
        {
            Play play = new Play();
            play.Level(2, Start + Play.Row(0, 2) + Play.Row(6, 6) + "<wood x='2' y='2' z='0' /><shop x='4' y='0' z='0' />");
            play.Press(Keys.Right);
            play.Press(Keys.Right);
            Assert.True(Play.player.panels[Play.player.sides[4]].solid);
            // On the shop, Right and Left move a selection instead of the cube, as the position
            // still at (4, 2, 0) afterwards shows. Space swaps the selected face, which takes the
            // wood off sides[4] and then puts it back on sides[0].
            for (int i = 0; i < 4; i++)
                play.Press(Keys.Right, 2);
            play.Press(Keys.Space, 2);
            Assert.False(Play.player.panels[Play.player.sides[4]].solid);
            for (int i = 0; i < 4; i++)
                play.Press(Keys.Left, 2);
            play.Press(Keys.Space, 2);
            Assert.True(Play.player.panels[Play.player.sides[0]].solid);
            Assert.Equal(new Vector3(4, 2, 0), Play.player.POS);
            play.Press(Keys.LeftShift, 30);
            Assert.Equal(new Vector3(6, 2, 0), Play.player.POS);
        }
    }
}
