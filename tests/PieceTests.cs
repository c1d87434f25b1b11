/*
 * Exercises pieces that move the cube or move themselves, each in a small level loaded through
 * Play.Level and run for a fixed number of frames. Where a piece settles on a cell, positions are
 * checked with Assert.Equal. While it is still moving, or only bounds are known, Assert.InRange or
 * comparisons are used instead. Several tests keep the PhysObj found at the start and check that
 * same object later.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Six_Sided_Sanctuary.Tests
{
    public class PieceTests
    {
        const string Start = "<start x='0' y='2' z='0' />";

        [Fact]
        public void ACratePushedOneCellMovesOnAndOneFallenOffAppearsWhereItBegan()
        {
            Play play = new Play();
            play.Level(2, Start + Play.Row(0, 4) + "<crate x='2' y='2' z='0' />");
            PhysObj crate = Play.Find<Crate>();
            play.Press(Keys.Right);
            Assert.Equal(new Vector3(4, 2, 0), crate.POS);
            Assert.Equal(new Vector3(2, 2, 0), Play.player.POS);
            play.Press(Keys.Right, 10);
            Assert.True(crate.POS.X > 4);
            play.Frames(60);
            // The reference taken before the push is the object found back at (2, 2, 0), so the
            // fallen crate is moved back rather than replaced.
            Assert.Equal(new Vector3(2, 2, 0), crate.POS);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AConveyorCarriesWhatStandsOnItOneCellButWaitsShortOfATakenCell(bool taken)
        {
            Play play = new Play();
            // The conveyor under the start carries toward -Z, as the expected (0, 2, -2) shows.
            // When taken is set, the wall fills that cell.
            play.Level(2, Start + "<conveyor x='0' y='0' z='0' r='90' />" + Play.Row(0, 0, 0, -2) + (taken ? "<wall x='0' y='2' z='-2' />" : ""));
            play.Frames(80);
            if (taken)
                Assert.InRange(Play.player.POS.Z, -1, 0);
            else
                Assert.Equal(new Vector3(0, 2, -2), Play.player.POS);
        }

        [Fact]
        public void AnElevatorRisesToItsTopWithThePlayerAndSinksBackWhenLeft()
        {
            Play play = new Play();
            play.Level(2, Start + "<elevator x='0' y='0' z='0' max='4' />" + Play.Row(-2, -2));
            PhysObj elevator = Play.Find<Elevator>();
            play.Frames(60);
            // The ranges allow the elevator and its rider to stop up to 0.1 past their marks.
            Assert.InRange(elevator.POS.Y, 4, 4.1f);
            Assert.InRange(Play.player.POS.Y, 6, 6.1f);
            play.Press(Keys.Left, 60);
            Assert.Equal(new Vector3(-2, 2, 0), Play.player.POS);
            Assert.InRange(elevator.POS.Y, -0.1f, 0.1f);
        }

        [Fact]
        public void AVentBlowsACubeLandingOnItUpward()
        {
            Play play = new Play();
            play.Level(2, Start + Play.Row(0, 0) + "<vent x='2' y='0' z='0' />");
            play.Press(Keys.Right, 25);
            Assert.Equal(2, Play.player.POS.X);
            Assert.True(Play.player.POS.Y > 3);
        }

        [Fact]
        public void ACartCarriesItsRiderAlongTheTrackAndTurnsBackAtItsEnd()
        {
            Play play = new Play();
            // The track runs from x 2 to x -2 under a cart that starts with the player on it.
            // After 180 frames both are at the x -2 end, and 90 frames later they are one cell
            // back.
            play.Level(2, "<start x='2' y='2' z='0' /><cart x='2' y='0' z='0' /><track x='2' y='0' z='0' /><track x='0' y='0' z='0' /><track x='-2' y='0' z='0' />");
            PhysObj cart = Play.Find<Cart>();
            play.Frames(180);
            Assert.Equal(new Vector3(-2, 0, 0), cart.POS);
            Assert.Equal(new Vector3(-2, 2, 0), Play.player.POS);
            play.Frames(90);
            Assert.Equal(new Vector3(0, 0, 0), cart.POS);
            Assert.Equal(new Vector3(0, 2, 0), Play.player.POS);
        }

        [Fact]
        public void ATeleporterSendsTheCubeStandingOnItToItsDestination()
        {
            Play play = new Play();
            play.Level(2, Start + Play.Row(0, 0) + "<teleporter x='2' y='0' z='0' wx='8' wy='2' wz='4' />" + Play.Row(8, 8, 0, 4));
            play.Press(Keys.Right, 30);
            Assert.Equal(new Vector3(8, 2, 4), Play.player.POS);
        }

        [Fact]
        public void AShooterSendsAnArrowEvery300MsThatGoesFortyUnits()
        {
            Play play = new Play();
            // The start stands on its own wall at z 10, outside the arrows' lane at z 0. With
            // f='0' the arrows travel toward -X, as the Min taken below shows.
            play.Level(2, "<start x='0' y='2' z='10' />" + Play.Row(0, 0, 0, 10) + "<arrowshooter x='0' y='2' z='0' f='0' />");
            play.Frames(38);
            Assert.Equal(2, GameState.objects.OfType<Arrow>().Count());
            float farthest = 0;
            for (int i = 0; i < 200; i++)
            {
                play.Frames(1);
                // Min throws on an empty sequence, so every one of the 200 frames also needs at
                // least one arrow in flight.
                farthest = System.Math.Min(farthest, GameState.objects.OfType<Arrow>().Min(a => a.POS.X));
            }
            Assert.True(farthest > -40 && farthest <= -39);
        }

        [Fact]
        public void AGravityChangerFlipsOnlyOnArrivalAndBackOnTheNext()
        {
            Play play = new Play();
            play.Level(2, Start + Play.Row(0, 4) + "<gravchanger x='2' y='2' z='0' />" + Play.Row(2, 4, 4));
            play.Press(Keys.Right, 60);
            Assert.Equal(new Vector3(2, 2, 0), Play.player.POS);
            Assert.Equal(1, Player.gravity.Y);
            // With gravity flipped, Left rolls the cube toward +X. Leaving the changer is not an
            // arrival, so gravity stays at 1 until the cube rolls back on.
            play.Press(Keys.Left);
            Assert.Equal(new Vector3(4, 2, 0), Play.player.POS);
            Assert.Equal(1, Player.gravity.Y);
            play.Press(Keys.Right, 30);
            Assert.Equal(new Vector3(2, 2, 0), Play.player.POS);
            Assert.Equal(-1, Player.gravity.Y);
            Assert.Equal(15, Player.camy);
        }
    }
}
