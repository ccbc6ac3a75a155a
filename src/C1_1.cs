/*
 * Builds a puzzle level from two overlapping circle tracks of radius R with six positions each,
 * three colors, three orbits of pieces and a curved outline. Each track's lambda reads the other
 * track's onRightPosition through the tracks array, so the two tracks depend on each other. Every
 * orbit is set up in the same order: InitOrbit, then sym, then Scramble, then InitDefaultState
 * with Test and the starting placements. Test uses which circles contain a piece's position to
 * decide whether its color belongs there.
 */
using System.Collections.Generic;
using UnityEngine;

public class C1_1 : Level {

    /// <summary>
    /// Both centers sit at x = ±R/√2, so they are R·√2 apart, about 2.55 for R = 1.8.
    /// </summary>
    private static readonly float R = 1.8f;

    public C1_1() {
        // The lambdas capture this instance, so tracks[0] and tracks[1] are read only when a
        // lambda runs, after this array has been assigned.
        tracks = new Track[]
        {
            new Circle(new Vector3(-R / Tools.sqrt2, 0, 0), R, 6, () => tracks[1].onRightPosition),
            new Circle(new Vector3(R / Tools.sqrt2, 0, 0), R, 6, () => tracks[0].onRightPosition)
        };

        colors = new Color[] { Color.red, Color.green, Color.yellow };

        orbits = new Orbit[3];
        // The second argument works out to R·(√2 − √6/3), about 1.08 for R = 1.8.
        InitOrbit(0, R * (Tools.sqrt2 - Tools.sqrt6 / 3), new int[] { 4, 8, 10 }, new Vector4[]
        {
            new Vector4(0, (Tools.sqrt3 + 1) / 2, (Tools.sqrt6 + 3 * Tools.sqrt2) / 4, 1),
            new Vector4(0.75f + Tools.sqrt3 / 4, -(1 + Tools.sqrt3) / 4, (Tools.sqrt6 + 3 * Tools.sqrt2) / 4, 1),
            new Vector4(-0.75f - Tools.sqrt3 / 4, -(1 + Tools.sqrt3) / 4, (Tools.sqrt6 + 3 * Tools.sqrt2) / 4, 1),
        });
        orbits[0].sym = 3;
        orbits[0].Scramble = orbits[0].DefaultScramble;
        // Both circles get the same arguments, distance R·√6/3 (about 1.47), so the starting
        // placements are mirror images across the two tracks.
        orbits[0].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[0] as Circle, R * Tools.sqrt6 / 3, 30, 0),
            Orbit.FromCircle(tracks[1] as Circle, R * Tools.sqrt6 / 3, 30, 0),
        });

        InitOrbit(1, (2 - Tools.sqrt2) * R, new int[] { 5, 10, 11 }, new Vector4[]
        {
            new Vector4(0, 0.5f + Tools.sqrt2 / 2, 1 + Tools.sqrt2 / 2, 1),
            new Vector4(0, -0.5f - Tools.sqrt2 / 2, 1 + Tools.sqrt2 / 2, 1),
            new Vector4((Tools.sqrt6 + Tools.sqrt3) / 2, 0, 1 + Tools.sqrt2 / 2, -1),
            new Vector4(-(Tools.sqrt6 + Tools.sqrt3) / 2, 0, 1 + Tools.sqrt2 / 2, -1),
        });
        orbits[1].sym = 2;
        orbits[1].Scramble = orbits[1].DefaultScramble;
        orbits[1].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[0] as Circle, R / Tools.sqrt2, 0, 90),
            Orbit.FromCircle(tracks[1] as Circle, R / Tools.sqrt2, 0, 90),
        });

        InitOrbit(2, R * (Tools.sqrt3 - 1) * Tools.sqrt2, new int[] { 1, 2 }, new Vector4[]
        {
            new Vector4((1 + Tools.sqrt3) / 2, 0, (Tools.sqrt6 + Tools.sqrt2) / 4, -1),
            new Vector4(-(1 + Tools.sqrt3) / 2, 0, (Tools.sqrt6 + Tools.sqrt2) / 4, -1),
            new Vector4((1 + Tools.sqrt3) / 4, (3 + Tools.sqrt3) / 4, (Tools.sqrt6 + Tools.sqrt2) / 4, -1),
            new Vector4((1 + Tools.sqrt3) / 4, -(3 + Tools.sqrt3) / 4, (Tools.sqrt6 + Tools.sqrt2) / 4, -1),
            new Vector4(-(1 + Tools.sqrt3) / 4, (3 + Tools.sqrt3) / 4, (Tools.sqrt6 + Tools.sqrt2) / 4, -1),
            new Vector4(-(1 + Tools.sqrt3) / 4, -(3 + Tools.sqrt3) / 4, (Tools.sqrt6 + Tools.sqrt2) / 4, -1),
        });
        orbits[2].sym = 6;
        // Orbit 2 scrambles with Solve, while orbits 0 and 1 use DefaultScramble.
        orbits[2].Scramble = orbits[2].Solve;
        // Orbit 2 gets explicit placements: one piece at each circle center, both turned 90° about
        // x.
        orbits[2].InitDefaultState(Test, new IEnumerable<(Vector3, Quaternion)>[]
        {
            new[]
            {
                ((tracks[0] as Circle).center, Quaternion.Euler(90, 0, 0)),
                ((tracks[1] as Circle).center, Quaternion.Euler(90, 0, 0)),
            },
        });

        // The outline is two half-circles of radius hr = 1.2R, with 16 samples each at steps of
        // π/15, so i = 15 lands exactly on π. The first runs around the right center from (R/√2,
        // 0, −hr) through +x to (R/√2, 0, hr). The second continues around the left center back to
        // −z, which closes the loop. The normals are the unit radial directions.
        Vector3[] curvePoints = new Vector3[32], curveNormals = new Vector3[32];
        float hr = 1.2f * R;
        for (int i = 0; i < 16; ++i) {
            curvePoints[i] = new Vector3(R / Tools.sqrt2 + hr * Mathf.Sin(i * Mathf.PI / 15), 0, hr * -Mathf.Cos(i * Mathf.PI / 15));
            curveNormals[i] = new Vector3(Mathf.Sin(i * Mathf.PI / 15), 0, -Mathf.Cos(i * Mathf.PI / 15));
            curvePoints[i + 16] = new Vector3(-R / Tools.sqrt2 + hr * -Mathf.Sin(i * Mathf.PI / 15), 0, hr * Mathf.Cos(i * Mathf.PI / 15));
            curveNormals[i + 16] = new Vector3(-Mathf.Sin(i * Mathf.PI / 15), 0, Mathf.Cos(i * Mathf.PI / 15));
        }
        // The third argument at z = −1.1R lies inside the outline, whose arcs reach z = −1.2R.
        PuzzleFace.SetCurveFaceAndLogo(curvePoints, curveNormals, new Vector3(0, 0, -1.1f * R));
    }

    /// <summary>
    /// Both comparisons must hold. For example, color 0 (even, not &gt; 0) must be inside track 0
    /// only, color 1 inside track 1 only, and color 2 (even, &gt; 0) inside both.
    /// </summary>
    public override bool Test(Piece p) => p.colorId % 2 == 0 == tracks[0].Test(p.LocalPosition) && p.colorId > 0 == tracks[1].Test(p.LocalPosition);
}
