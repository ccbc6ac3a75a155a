/*
 * Builds a puzzle level from four circular tracks whose centres and radii grow by the same factor
 * x, the square root of the golden ratio, so each track is a copy of the previous one scaled about
 * the point (dx, 0, 0). The constructor fills tracks, colours and twelve orbits. Orbits 5, 6 and 7
 * scramble together with orbits 0, 1 and 2 by sharing one index mapping. Test decides whether a
 * piece sits in the region matching its colour, checking the larger circles first, and is handed
 * to every orbit's InitDefaultState.
 */
using UnityEngine;
using static Tools;

public class C2_4 : Level
{
    /// <summary>
    /// x2 is the golden ratio (about 1.618), x is its square root (about 1.272) and x3 = x2 * x
    /// (about 2.058), so R = 1.6 / x3 (about 0.777) makes the largest track's radius R * x3 exactly
    /// 1.6.
    /// </summary>
    static readonly float x2 = (sqrt5 + 1) / 2, x = Mathf.Sqrt(x2), x3 = x2 * x, R = 1.6f / x3;
    /// <summary>
    /// Track k sits at dx + d * x^k with radius R * x^k, so radius over distance from dx stays R /
    /// d = 1 / (sqrt5 + 2) for every track; d is about 3.29.
    /// </summary>
    static readonly float d = (sqrt5 + 2) * R, dx = -5.5f;
    /// <summary>
    /// A fifth circle one step further out (x2 * x2 = x^4) that is not a track; Test uses it only
    /// to recognise the colour 4 region.
    /// </summary>
    readonly Circle extra = new Circle(new Vector3(dx + d * x2 * x2, 0), R * x2 * x2, 2, () => true);

    public C2_4()
    {
        // Each track's lambda reads onRightPosition of its direct neighbours in the chain 0-1-2-3,
        // so the end tracks depend on one neighbour and the middle two on both.
        tracks = new Circle[]
        {
            new Circle(new Vector3(dx + d, 0, 0), R, 2, () => tracks[1].onRightPosition),
            new Circle(new Vector3(dx + d * x, 0, 0), R * x, 2, () => tracks[0].onRightPosition && tracks[2].onRightPosition),
            new Circle(new Vector3(dx + d * x2, 0, 0), R * x2, 2, () => tracks[1].onRightPosition && tracks[3].onRightPosition),
            new Circle(new Vector3(dx + d * x3, 0, 0), R * x3, 2, () => tracks[2].onRightPosition)
        };
        // One colour per result of Test, index 0 to 4.
        colors = new Color[] { Color.blue, Color.green, Color.yellow, new Color(1, 0.5f, 0), Color.red };

        orbits = new Orbit[12];
        // d * (x - 1), used throughout, is the gap between the centres of tracks 0 and 1; arr1
        // stores it divided by A1, once on each side.
        float A1 = R * 2;
        Vector4[] arr1 = new Vector4[]
        {
            new (d * (x - 1) / A1, 0, 0.5f * x, 1), new (-d * (x - 1) / A1, 0, 0.5f * x, 1)
        };
        InitOrbit(0, A1, new int[] { 0, 1, 2, 3, 4 }, arr1);
        orbits[0].sym = 2;
        // Scramble is bound to Solve, so for orbits 0 to 3 and 8 to 11 scrambling runs the same
        // routine as solving.
        orbits[0].Scramble = orbits[0].Solve;
        // The track 3 radius d*(x3 - 2x2 + 2x - 1) is the alternating sum gap(3,2) - gap(2,1) +
        // gap(1,0) of centre distances; with d about 3.29 it comes to about 1.21.
        orbits[0].InitDefaultState(Test, Orbit.FromCircle(tracks[1] as Circle, d * (x - 1), 0, 0),
            Orbit.FromCircle(tracks[3] as Circle, d * (x3 - x2 * 2 + x * 2 - 1), 0, 0));

        // Orbits 1 to 3 repeat orbit 0 at sizes scaled by x, x2 and x3, with the int table shifted
        // one place right each step, a leading 0 added and the last entry dropped.
        InitOrbit(1, A1 * x, new int[] { 0, 0, 1, 2, 3 }, arr1);
        orbits[1].sym = 2;
        orbits[1].Scramble = orbits[1].Solve;
        // The track 1 piece now sits at radius 0, and the track 3 radius drops the last term,
        // leaving gap(3,2) - gap(2,1).
        orbits[1].InitDefaultState(Test, Orbit.FromCircle(tracks[1] as Circle, 0, 0, 0),
            Orbit.FromCircle(tracks[3] as Circle, d * (x3 - x2 * 2 + x), 0, 0));

        InitOrbit(2, A1 * x2, new int[] { 0, 0, 0, 1, 2 }, arr1);
        orbits[2].sym = 2;
        orbits[2].Scramble = orbits[2].Solve;
        // A single piece on track 3 at radius gap(3,2) = d*(x3 - x2).
        orbits[2].InitDefaultState(Test, Orbit.FromCircle(tracks[3] as Circle, d * (x3 - x2), 0, 0));

        InitOrbit(3, A1 * x3, new int[] { 0, 0, 0, 0, 1 }, arr1);
        orbits[3].sym = 2;
        orbits[3].Scramble = orbits[3].Solve;
        // At the centre of track 3.
        orbits[3].InitDefaultState(Test, Orbit.FromCircle(tracks[3] as Circle, 0, 0, 0));

        // Orbit 4's table adds a third entry whose last component is -1, and it uses
        // DefaultScramble instead of Solve.
        InitOrbit(4, A1, new int[] { 1, 2, 3, 4, 5 }, new Vector4[]
            {
                new (-1f/4, 0, 0.5f, 1), new (-1f/4 + d * (x - 1) / A1, 0, 0.5f * x, 1),
                new (-1f/4 - d * (x - 1) / A1, 0, 0.5f * x, -1)
            });
        orbits[4].sym = 1;
        orbits[4].Scramble = orbits[4].DefaultScramble;
        // One piece sits at R/2 on track 0; the other two are pulled in by R/2 from the matching
        // orbit 0 radii and turned to angle 180.
        orbits[4].InitDefaultState(Test, Orbit.FromCircle(tracks[0] as Circle, R/2, 0, 0),
            Orbit.FromCircle(tracks[1] as Circle, d*(x-1)-R/2, 180, 0),
            Orbit.FromCircle(tracks[3] as Circle, d*(x3 - x2 * 2 + x * 2 - 1) - R / 2, 180, 0));

        // Orbits 5 to 7 share arr2, four entries with second component -1/5.
        float A2 = R * 4;
        Vector4[] arr2 = new Vector4[]
        {
            new (-1f/20, -1f/5, 1f/4, 1), new (-1f/20 + d * (x - 1) / A2, -1f/5, 0.25f * x, 1),
            new (-1f/20 - d * (x - 1) / A2, -1f/5, 0.25f * x, -1), new (-1f/20 + d * (1 - 1 / x) / A2, -1f/5, 0.25f / x, -1)
        };
        InitOrbit(5, A2 * x, new int[] { 0, 1, 2, 3, 4 }, arr2);
        orbits[5].sym = 1;
        // Scrambling orbit 5 also moves orbit 0: each piece i of both takes the default position
        // and rotation of piece scr[i]. The loop bound comes from orbit 5, so orbit 0 needs at
        // least as many pieces; both get two placements. Reading defaultPos rather than live
        // positions keeps earlier in-place writes from feeding later iterations.
        orbits[5].Scramble = () =>
        {
            int[] scr = GetScr(orbits[5].pieces.Count);
            for (int i = 0; i < orbits[5].pieces.Count; i++)
            {
                orbits[0].pieces[i].LocalPosition = orbits[0].pieces[scr[i]].defaultPos.pos;
                orbits[0].pieces[i].LocalRotation = orbits[0].pieces[scr[i]].defaultPos.rot;
                orbits[5].pieces[i].LocalPosition = orbits[5].pieces[scr[i]].defaultPos.pos;
                orbits[5].pieces[i].LocalRotation = orbits[5].pieces[scr[i]].defaultPos.rot;
            }
        };
        // Each position is given as offsets of 0.2 and 0.8 of the track's scaled radius and turned
        // into a radius and angle with GetR and GetA; the track 3 piece adds the orbit 1 radius
        // gap(3,2) - gap(2,1) to the first offset.
        orbits[5].InitDefaultState(Test, Orbit.FromCircle(tracks[1] as Circle, GetR(R*0.2f*x, R*0.8f*x), GetA(1, 4), 0),
            Orbit.FromCircle(tracks[3] as Circle, GetR(d * (x3 - x2 * 2 + x)+R * x * 0.2f, R*x*0.8f),
            GetA(d*(x3 - x2*2 + x)+R*x*0.2f, R*x*0.8f), 0));


        InitOrbit(6, A2 * x2, new int[] { 0, 0, 1, 2, 3 }, arr2);
        orbits[6].sym = 1;
        // Same pairing as orbit 5: orbit 6 scrambles together with orbit 1.
        orbits[6].Scramble = () =>
        {
            int[] scr = GetScr(orbits[6].pieces.Count);
            for (int i = 0; i < orbits[6].pieces.Count; i++)
            {
                orbits[1].pieces[i].LocalPosition = orbits[1].pieces[scr[i]].defaultPos.pos;
                orbits[1].pieces[i].LocalRotation = orbits[1].pieces[scr[i]].defaultPos.rot;
                orbits[6].pieces[i].LocalPosition = orbits[6].pieces[scr[i]].defaultPos.pos;
                orbits[6].pieces[i].LocalRotation = orbits[6].pieces[scr[i]].defaultPos.rot;
            }
        };
        // The track 3 offset subtracts gap(3,2) = d*(x3 - x2) from its first coordinate.
        orbits[6].InitDefaultState(Test, Orbit.FromCircle(tracks[2] as Circle, GetR(R*0.2f*x2, R*0.8f*x2), GetA(1, 4), 0),
            Orbit.FromCircle(tracks[3] as Circle, GetR(R*0.2f*x2 - d*(x3 - x2), R*0.8f*x2), GetA(R*0.2f*x2 - d*(x3 - x2), R*0.8f*x2), 0));


        InitOrbit(7, A2 * x3, new int[] { 0, 0, 0, 1, 2 }, arr2);
        orbits[7].sym = 1;
        // Orbit 7 pairs with orbit 2, each holding one piece.
        orbits[7].Scramble = () =>
        {
            int[] scr = GetScr(orbits[7].pieces.Count);
            for (int i = 0; i < orbits[7].pieces.Count; i++)
            {
                orbits[2].pieces[i].LocalPosition = orbits[2].pieces[scr[i]].defaultPos.pos;
                orbits[2].pieces[i].LocalRotation = orbits[2].pieces[scr[i]].defaultPos.rot;
                orbits[7].pieces[i].LocalPosition = orbits[7].pieces[scr[i]].defaultPos.pos;
                orbits[7].pieces[i].LocalRotation = orbits[7].pieces[scr[i]].defaultPos.rot;
            }
        };
        orbits[7].InitDefaultState(Test, Orbit.FromCircle(tracks[3] as Circle, GetR(R*0.2f*x3, R*0.8f*x3), GetA(1, 4), 0));


        // Orbits 8 to 11 each hold one piece, placed 0.8 of a track radius from that track's
        // centre along z and turned 90 degrees about x.
        float A4 = R * 4;
        Vector4[] arr4 = new Vector4[]
        {
            new (0, -1f/5, 1f/4, 1), new (d * (x - 1) / A4, -1f / 5, 0.25f * x, -1), new (-d * (x - 1) / A4, -1f / 5, 0.25f * x, -1)
        };
        // The number of leading zeros in the int table equals the index of the track the piece
        // sits on: none here for track 0, three for track 3.
        InitOrbit(8, A4, new int[] { 1, 1, 1, 1, 1 }, arr4);
        orbits[8].sym = 1;
        orbits[8].Scramble = orbits[8].Solve;
        orbits[8].InitDefaultState(Test, new (Vector3, Quaternion)[] { ((tracks[0] as Circle).center + new Vector3(0, 0, 0.8f * R), Quaternion.Euler(90, 0, 0)) });

        InitOrbit(9, A4 * x, new int[] { 0, 1, 1, 1, 1 }, arr4);
        orbits[9].sym = 1;
        orbits[9].Scramble = orbits[9].Solve;
        orbits[9].InitDefaultState(Test, new (Vector3, Quaternion)[] { ((tracks[1] as Circle).center + new Vector3(0, 0, 0.8f * R*x), Quaternion.Euler(90, 0, 0)) });

        InitOrbit(10, A4 * x2, new int[] { 0, 0, 1, 1, 1 }, arr4);
        orbits[10].sym = 1;
        orbits[10].Scramble = orbits[10].Solve;
        orbits[10].InitDefaultState(Test, new (Vector3, Quaternion)[] { ((tracks[2] as Circle).center + new Vector3(0, 0, 0.8f * R * x2), Quaternion.Euler(90, 0, 0)) });

        InitOrbit(11, A4 * x3, new int[] { 0, 0, 0, 1, 1 }, arr4);
        orbits[11].sym = 1;
        orbits[11].Scramble = orbits[11].Solve;
        orbits[11].InitDefaultState(Test, new (Vector3, Quaternion)[] { ((tracks[3] as Circle).center + new Vector3(0, 0, 0.8f * R * x3), Quaternion.Euler(90, 0, 0)) });

        PuzzleFace.SetRectFaceAndLogo(6.3f, 3.6f);
    }

    /// <summary>
    /// Regions are checked from the largest circle down, so a point inside overlapping circles
    /// expects the larger one's colour; for example, a point in both tracks 2 and 3 expects 3. A
    /// point outside extra and tracks 3, 2 and 1 expects 0, and track 0 is never tested.
    /// </summary>
    public override bool Test(Piece p) =>
        p.colorId == (extra.Test(p.LocalPosition) ? 4 : tracks[3].Test(p.LocalPosition) ? 3 :
        tracks[2].Test(p.LocalPosition) ? 2 : tracks[1].Test(p.LocalPosition) ? 1 : 0);
}
