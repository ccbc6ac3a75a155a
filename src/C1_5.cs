/*
 * Builds a level around one large circle of radius R with six positions and two small circles of
 * radius r with three positions each, sitting up and to the sides. Each small circle waits on the
 * large one, and the large one waits on both small ones. Three colors and three orbits are added,
 * then an outline made of two small arcs joined by one large arc. Test requires colors 0 and 1 to
 * lie inside the small circle of the same index and color 2 outside both.
 */
using UnityEngine;

public class C1_5 : Level {

    private static readonly float R = 1.6f;
    /// <summary>
    /// r = R·(√6 − √2)/2 ≈ 0.83 for R = 1.6. The small centers sit at distance √(3R²/4 + R²/4) = R
    /// from the large center.
    /// </summary>
    private static readonly float r = R * (Tools.sqrt6 - Tools.sqrt2) / 2;
    /// <summary>
    /// All three centers and the outline's third argument are shifted along z by dy.
    /// </summary>
    private static readonly float dy = -0.0625f;

    public C1_5() {
        tracks = new Track[]
        {
            new Circle(new Vector3(-R * Tools.sqrt3 / 2, 0, R / 2 + dy), r, 3, () => tracks[2].onRightPosition),
            new Circle(new Vector3(R * Tools.sqrt3 / 2, 0, R / 2 + dy), r, 3, () => tracks[2].onRightPosition),
            new Circle(new Vector3(0, 0, dy), R, 6, () => tracks[0].onRightPosition && tracks[1].onRightPosition)
        };

        colors = new Color[] { Color.cyan, Color.yellow, Color.white };

        orbits = new Orbit[3];
        // The second argument is (2 − √3)·R, about 0.43.
        InitOrbit(0, (2 - Tools.sqrt3) * R, new int[] { 3, 6, 8}, new Vector4[]
        {
            new Vector4(-1 - Tools.sqrt3 / 2, 0, (Tools.sqrt6 + Tools.sqrt2) / 2, 1),
            new Vector4(1 + Tools.sqrt3 / 2, 0, (Tools.sqrt6 + Tools.sqrt2) / 2, 1),
        });
        orbits[0].sym = 2;
        orbits[0].Scramble = orbits[0].DefaultScramble;
        orbits[0].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[0] as Circle, R / 2, 30, 30),
            Orbit.FromCircle(tracks[1] as Circle, R / 2, 30, 30),
            Orbit.FromCircle(tracks[2] as Circle, R * Tools.sqrt3 / 2, 0, 90),
        });

        // d and s are the angle and length of an offset of R·√3/2 by R/4: atan(1/(2√3)) ≈ 16.1°
        // and √(13/16)·R ≈ 1.44.
        float d = Mathf.Atan(0.5f / Tools.sqrt3) * Mathf.Rad2Deg;
        float s = Mathf.Sqrt(13f / 16) * R;
        InitOrbit(1, R / 2, new int[] { 3, 6, 14 }, new Vector4[]
        {
            new Vector4(1.5f, 0, Tools.sqrt6 - Tools.sqrt2, -1),
            new Vector4(0.5f, -Tools.sqrt3, 2, 1),
            new Vector4(0.5f, Tools.sqrt3, 2, 1),
        });
        orbits[1].sym = 2;
        orbits[1].Scramble = orbits[1].DefaultScramble;
        orbits[1].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[0] as Circle, R / 4, 30, 30),
            Orbit.FromCircle(tracks[1] as Circle, R / 4, 30, 30),
            Orbit.FromCircle(tracks[2] as Circle, s, d, -90),
            Orbit.FromCircle(tracks[2] as Circle, s, -d, 90),
        });

        InitOrbit(2, r * Tools.sqrt2, new int[] { 3, 6, 10 }, new Vector4[]
        {
            new Vector4((Tools.sqrt3 + 1 + Tools.sqrt2) / 4, (3 + Tools.sqrt3) / 4, (Tools.sqrt3 + 1) / 2, -1),
            new Vector4((Tools.sqrt3 + 1 + Tools.sqrt2) / 4, -(3 + Tools.sqrt3) / 4, (Tools.sqrt3 + 1) / 2, -1),
            new Vector4(Tools.sqrt2 / 4, 0, Tools.sqrt2 / 2, 1),
        });
        // Orbit 2 is the only orbit with sym = 1.
        orbits[2].sym = 1;
        orbits[2].Scramble = orbits[2].DefaultScramble;
        orbits[2].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[0] as Circle, r / 2, 90, -90),
            Orbit.FromCircle(tracks[1] as Circle, r / 2, 90, -90),
            Orbit.FromCircle(tracks[2] as Circle, R - r / 2, 30, 30),
        });

        // The 45 points form one loop. Indices 0–12 run around the right small circle from 108° up
        // to straight +z, and indices 13–25 continue around the left small circle down to 108° on
        // its side. Indices 26–44 sweep the large circle from near −x through −z to near +x. The
        // small arcs use radius hr = 1.2r and the large arc uses hR = 1.3R.
        Vector3[] curvePoints = new Vector3[45], curveNormals = new Vector3[45];
        float hr = 1.2f * r, hR = 1.3f * R;
        for (int i = 0; i < 13; ++i) {
            // Set changes the array element in place, which works because Vector3 elements of an
            // array are variables.
            curveNormals[12 - i].Set(Mathf.Sin(i * Mathf.PI / 20), 0, Mathf.Cos(i * Mathf.PI / 20));
            curvePoints[12 - i] = (tracks[1] as Circle).center + hr * curveNormals[12 - i];
            curveNormals[13 + i].Set(-Mathf.Sin(i * Mathf.PI / 20), 0, Mathf.Cos(i * Mathf.PI / 20));
            curvePoints[13 + i] = (tracks[0] as Circle).center + hr * curveNormals[13 + i];
        }
        // The loop starts at i = 1 and stops before 20, so the large arc leaves out its 0° and
        // 180° ends, where it would meet the small arcs.
        for (int i = 1; i < 20; ++i) {
            curveNormals[i + 25].Set(-Mathf.Cos(i * Mathf.PI / 20), 0, -Mathf.Sin(i * Mathf.PI / 20));
            curvePoints[i + 25] = (tracks[2] as Circle).center + hR * curveNormals[i + 25];
        }
        PuzzleFace.SetCurveFaceAndLogo(curvePoints, curveNormals, new Vector3(0, 0, dy - 1.2f * R));
    }

    public override bool Test(Piece p) {
        // For example, color 1 passes only inside track 1, while color 2 passes only when neither
        // small circle contains the position. Track 2 is never tested.
        return p.colorId < 2 ? tracks[p.colorId].Test(p.LocalPosition) : !tracks[0].Test(p.LocalPosition) && !tracks[1].Test(p.LocalPosition);
    }
}
