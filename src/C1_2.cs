/*
 * Sets up a level of two circles of radius R centered at x = ±R/2, each with six positions, two
 * colors and two orbits, followed by a half-circle outline. Each track's lambda reads the other
 * track's onRightPosition through the tracks array after construction. Test checks only the second
 * circle.
 */
using UnityEngine;

public class C1_2 : Level {

    /// <summary>
    /// With centers at ±R/2, the circles are R apart, 1.8 here.
    /// </summary>
    private static readonly float R = 1.8f;

    public C1_2() {
        tracks = new Track[]
        {
            new Circle(new Vector3(-R / 2, 0, 0), R, 6, () => tracks[1].onRightPosition),
            new Circle(new Vector3(R / 2, 0, 0), R, 6, () => tracks[0].onRightPosition)
        };

        colors = new Color[] { Color.blue, Color.cyan };

        orbits = new Orbit[2];
        // Orbit 0 needs four starting placements, two per circle, at distances R/2 and R·√3/2.
        InitOrbit(0, R, new int[] { 7, 19 }, new Vector4[]
        {
            new Vector4(-Tools.sqrt3 / 2, 0, 1, 1),
            new Vector4(Tools.sqrt3 / 2, 0, 1, 1),
        });
        orbits[0].sym = 2;
        orbits[0].Scramble = orbits[0].DefaultScramble;
        orbits[0].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[0] as Circle, R / 2, 0, 90),
            Orbit.FromCircle(tracks[0] as Circle, R * Tools.sqrt3 / 2, 30, 30),
            Orbit.FromCircle(tracks[1] as Circle, R / 2, 0, 90),
            Orbit.FromCircle(tracks[1] as Circle, R * Tools.sqrt3 / 2, 30, 30),
        });

        // The second argument is R·2/√3, about 2.08 for R = 1.8.
        InitOrbit(1, R * 2 / Tools.sqrt3, new int[] { 4, 10 }, new Vector4[]
        {
            new Vector4(-Tools.sqrt3 / 2, 0.5f, Tools.sqrt3 / 2, -1),
            new Vector4(Tools.sqrt3 / 2, 0.5f, Tools.sqrt3 / 2, -1),
            new Vector4(0, -1, Tools.sqrt3 / 2, -1),
            new Vector4(0, 0, 0.5f, 1),
        });
        orbits[1].sym = 3;
        orbits[1].Scramble = orbits[1].DefaultScramble;
        orbits[1].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[0] as Circle, R / Tools.sqrt3, 30, 0),
            Orbit.FromCircle(tracks[1] as Circle, R / Tools.sqrt3, 30, 0),
        });

        // The two half-circles of radius 1.2R run around centers at ±R/2. They go from −z through
        // +x on the right and back from +z through −x on the left.
        Vector3[] curvePoints = new Vector3[32], curveNormals = new Vector3[32];
        float hr = 1.2f * R;
        for (int i = 0; i < 16; ++i) {
            curvePoints[i] = new Vector3(R / 2 + hr * Mathf.Sin(i * Mathf.PI / 15), 0, hr * -Mathf.Cos(i * Mathf.PI / 15));
            curveNormals[i] = new Vector3(Mathf.Sin(i * Mathf.PI / 15), 0, -Mathf.Cos(i * Mathf.PI / 15));
            curvePoints[i + 16] = new Vector3(-R / 2 + hr * -Mathf.Sin(i * Mathf.PI / 15), 0, hr * Mathf.Cos(i * Mathf.PI / 15));
            curveNormals[i + 16] = new Vector3(-Mathf.Sin(i * Mathf.PI / 15), 0, Mathf.Cos(i * Mathf.PI / 15));
        }
        PuzzleFace.SetCurveFaceAndLogo(curvePoints, curveNormals, new Vector3(0, 0, -1.1f * R));
    }

    /// <summary>
    /// Color 1 must lie inside track 1 and color 0 outside it. The position relative to track 0 is
    /// never checked.
    /// </summary>
    public override bool Test(Piece p) => p.colorId == 1 == tracks[1].Test(p.LocalPosition);
}
