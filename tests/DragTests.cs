/*
 * Opens levels through the menu with Session and feeds drags to the game as pixel paths, either
 * straight through board points or sampled along an arc. It then checks what the release leaves
 * behind: track state (degrees for circles, steps for slides and curves), the onRightPosition snap
 * flag and piece positions within 0.01 units.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DragTests
{
    [Fact]
    public void ADragTurnsACircleWithItsPiecesAndSnapsOnRelease()
    {
        Commands run = Session.Open(4, 2);
        Level level = run.Level();
        // An 80-degree arc round the centre with radius 0.2; the expected 90 shows the release
        // carries the turn on to the next snap angle.
        run.Arc(0, 0, 0.2f, 0, 80);
        Assert.Equal(90, level.tracks[3].state, 3);
        Assert.True(level.tracks[3].onRightPosition);
        // The centre piece turns with the centre circle.
        Session.Near(Vector3.forward, level.Piece("p1_1").LocalRotation * Vector3.right);
    }

    [Fact]
    public void ADragTurnsARing()
    {
        Commands run = Session.Open(4, 1);
        Level level = run.Level();
        Vector3 centre = new Vector3(-1.131f, 0, 0), top = centre + 1.6f * Vector3.forward;
        // Picks the one piece at the ring's 90-degree point, so its move can be traced after the
        // turn.
        Piece coin = level.GetPieces().Single(p => Vector3.Distance(p.LocalPosition, top) < 0.01f);
        // A 20-degree arc that the release rounds up to a 22.5-degree step, so the coin ends at 90
        // + 22.5 = 112.5 degrees.
        run.Arc(centre.x, 0, 1.6f, 90, 110);
        Assert.Equal(22.5f, level.tracks[0].state, 3);
        Session.Near(centre + 1.6f * new Vector3(Mathf.Cos(112.5f * Mathf.Deg2Rad), 0, Mathf.Sin(112.5f * Mathf.Deg2Rad)), coin.LocalPosition);
    }

    [Fact]
    public void ASlowDragAlongASlideInsideACirclePushesTheSlide()
    {
        Commands run = Session.Open(3, 1);
        Level level = run.Level();
        // A step of the slide is 2a, about 1.54; 1.5 snaps to it.
        run.Drag(0, -1.55f, 1.5f, -1.55f);
        Assert.Equal(1, level.tracks[1].state);
        Assert.Equal(0, level.tracks[0].state);
        Session.Near(new Vector3(2 * 1.6f * Mathf.Sqrt(3f / 13f), 0, 0), level.Piece("p3_0").LocalPosition);
    }

    [Fact]
    public void ADragAcrossASlideInsideACircleTurnsTheCircle()
    {
        Commands run = Session.Open(3, 1);
        Level level = run.Level();
        // The first step, along z, picks the circle; the rest turns it 115 of its 120 degrees.
        run.Drag(1, -0.6f, 1, -0.52f, 0.12f, 1.16f);
        Assert.Equal(120, level.tracks[0].state, 3);
        Assert.Equal(0, level.tracks[1].state);
    }

    [Fact]
    public void ADragRunsTheCoinsAlongTheCurve()
    {
        Commands run = Session.Open(4, 2);
        Level level = run.Level();
        // The cast holds because level 4_2 puts a Curve first; At maps a curve parameter to a
        // board point, one unit per step as the asserts use it.
        Curve curve = (Curve)level.tracks[0];
        Vector3 start = curve.At(0.5f);
        Piece coin = level.GetPieces().Single(p => Vector3.Distance(p.LocalPosition, start) < 0.01f);
        // The curve reads the pointer's angle about the centre with z doubled; 15 degrees are a step.
        float rho = new Vector3(start.x, 0, 2 * start.z).magnitude, a = Mathf.Atan2(2 * start.z, start.x) + 14 * Mathf.Deg2Rad;
        // Ends at the same doubled-z radius 14 degrees further on, so the release snaps 14 degrees
        // to one 15-degree step and the coin goes from At(0.5) to At(1.5).
        run.Drag(start.x, start.z, rho * Mathf.Cos(a), rho * Mathf.Sin(a) / 2);
        Assert.True(curve.onRightPosition);
        Session.Near(curve.At(1.5f), coin.LocalPosition);
    }

    [Fact]
    public void ATurnShortOfAStepStaysOffPositionAndHoldsTheOverlappingCircle()
    {
        Commands run = Session.Open(1, 1);
        Level level = run.Level();
        // A 30-degree turn of the left circle; the release leaves it unsnapped at -30.
        run.Arc(-1.27f, 0, 1, 180, 150);
        Assert.False(level.tracks[0].onRightPosition);
        Assert.Equal(-30, level.tracks[0].state, 0);
        run.Arc(1.27f, 0, 1, 0, 60);
        // While the left circle is off position, turning the right circle, which overlaps it,
        // changes nothing.
        Assert.Equal(0, level.tracks[1].state);
        run.Arc(-1.27f, 0, 1, 150, 125);
        Assert.True(level.tracks[0].onRightPosition);
        // 25 degrees more make -55, which snaps to -60; after that the right circle turns freely.
        Assert.Equal(-60, level.tracks[0].state, 3);
        run.Arc(1.27f, 0, 1, 0, 60);
        Assert.Equal(60, level.tracks[1].state, 3);
    }

    [Fact]
    public void Level3_2TellsTheTwoHalvesOfAPairApart()
    {
        Commands run = Session.Open(3, 2);
        Level level = run.Level();
        level.Solve();
        Piece one = level.GetPieces().First(p => p.orbitId == 0 && p.colorId == 1), two = level.GetPieces().First(p => p.orbitId == 0 && p.colorId == 2);
        Assert.True(level.Test(one) && level.Test(two));
        (one.LocalPosition, two.LocalPosition) = (two.LocalPosition, one.LocalPosition);
        // Swapping the two halves fails both Tests, so Test checks each piece's own place and not
        // only its colour.
        Assert.False(level.Test(one) || level.Test(two));
    }
}
