/*
 * Builds a level from two circles of radius R at x = ±R/2, each with four positions, two colors
 * and four orbits, followed by the same half-circle outline as the six-position variant. Orbits 1
 * and 2 share their Vector4 data and differ only in the int array, and their starting placements
 * swap the roles of the two circles. Test requires color 1 inside the second circle and color 0
 * outside it.
 */
using UnityEngine;

public class C1_4 : Level {

    private static readonly float R = 1.8f;

    public C1_4() {
        tracks = new Track[]
        {
            new Circle(new Vector3(-R / 2, 0, 0), R, 4, () => tracks[1].onRightPosition),
            new Circle(new Vector3(R / 2, 0, 0), R, 4, () => tracks[0].onRightPosition)
        };

        colors = new Color[] { new Color(1, 0.5f, 0), Color.white };

        orbits = new Orbit[4];
        // Orbit 0 starts from one placement per circle at distance R/2.
        InitOrbit(0, R, new int[] { 3, 7 }, new Vector4[]
        {
            new Vector4(1, 0.5f, 1, -1),
            new Vector4(1, -0.5f, 1, -1),
            new Vector4(-1, 0.5f, 1, -1),
            new Vector4(-1, -0.5f, 1, -1),
        });
        orbits[0].sym = 2;
        orbits[0].Scramble = orbits[0].DefaultScramble;
        orbits[0].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[0] as Circle, R / 2, 0, 90),
            Orbit.FromCircle(tracks[1] as Circle, R / 2, 0, 90),
        });

        // d and s are the angle and length of an offset of 3R/4 by R/4. Here atan(1/3) ≈ 18.43°
        // and √((3R/4)² + (R/4)²) = R·√10/4 ≈ 1.42 for R = 1.8.
        float d = Mathf.Atan(1f / 3) * Mathf.Rad2Deg;
        float s = R * Mathf.Sqrt(10) / 4;
        InitOrbit(1, R / 2, new int[] { 6, 10 }, new Vector4[]
        {
            new Vector4(1.5f, 1.5f, 2, -1),
            new Vector4(1.5f, -0.5f, 2, 1),
            new Vector4(-0.5f, 1.5f, 2, 1),
        });
        orbits[1].sym = 2;
        orbits[1].Scramble = orbits[1].DefaultScramble;
        // Two placements on track 0 use ±d with different final angles, and a third on track 1
        // sits at R·√2/4 ≈ 0.64.
        orbits[1].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[0] as Circle, s, d, 90),
            Orbit.FromCircle(tracks[0] as Circle, s, -d, 180),
            Orbit.FromCircle(tracks[1] as Circle, R * Tools.sqrt2 / 4, 45, 0),
        });

        // Orbit 2 mirrors orbit 1 with tracks 0 and 1 swapped in its placements; only the int
        // array differs, {2, 10} instead of {6, 10}.
        InitOrbit(2, R / 2, new int[] { 2, 10 }, new Vector4[]
        {
            new Vector4(1.5f, 1.5f, 2, -1),
            new Vector4(1.5f, -0.5f, 2, 1),
            new Vector4(-0.5f, 1.5f, 2, 1),
        });
        orbits[2].sym = 2;
        orbits[2].Scramble = orbits[2].DefaultScramble;
        orbits[2].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[1] as Circle, s, d, 90),
            Orbit.FromCircle(tracks[1] as Circle, s, -d, 180),
            Orbit.FromCircle(tracks[0] as Circle, R * Tools.sqrt2 / 4, 45, 0),
        });

        // Orbit 3 is the only orbit here with sym = 4. Its placements sit at R/√2 ≈ 1.27 on each
        // circle at 45°.
        InitOrbit(3, R, new int[] { 2, 6 }, new Vector4[]
        {
            new Vector4(0.5f, 0.5f, 1, 1),
            new Vector4(0.5f, -0.5f, 1, 1),
            new Vector4(-0.5f, 0.5f, 1, 1),
            new Vector4(-0.5f, -0.5f, 1, 1),
        });
        orbits[3].sym = 4;
        orbits[3].Scramble = orbits[3].DefaultScramble;
        orbits[3].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[0] as Circle, R / Tools.sqrt2, 45, 0),
            Orbit.FromCircle(tracks[1] as Circle, R / Tools.sqrt2, 45, 0),
        });

        // The outline matches the six-position two-circle level with centers at ±R/2.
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

    public override bool Test(Piece p) => p.colorId == 1 == tracks[1].Test(p.LocalPosition);
}
