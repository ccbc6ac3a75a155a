/*
 * Builds a level of four circles of radius R, one centered in each quadrant at (±R/√2, 0, ±R/√2),
 * each with four positions, plus four colors and two orbits. Orbit 0 is placed on the circles,
 * while orbit 1 goes through Init_C4_2_Orbit with color pairs and puts one rotated piece at each
 * center. Test checks orbit 0 pieces by the angle of their position and all other pieces by the
 * angle of their rotation.
 */
using System.Collections.Generic;
using UnityEngine;

public class C1_3 : Level {

    /// <summary>
    /// Each center is R = 1.2 from the origin, and neighbouring centers are R·√2 apart, about 1.70.
    /// </summary>
    private static readonly float R = 1.2f;

    public C1_3() {
        // Each track waits on its two neighbours, indices i ± 1 modulo 4. The diagonal partner,
        // for example track 2 for track 0, is never checked.
        tracks = new Track[]
        {
            new Circle(new Vector3(R / Tools.sqrt2, 0, R / Tools.sqrt2), R, 4, () => tracks[1].onRightPosition && tracks[3].onRightPosition),
            new Circle(new Vector3(-R / Tools.sqrt2, 0, R / Tools.sqrt2), R, 4, () => tracks[0].onRightPosition && tracks[2].onRightPosition),
            new Circle(new Vector3(-R / Tools.sqrt2, 0, -R / Tools.sqrt2), R, 4, () => tracks[1].onRightPosition && tracks[3].onRightPosition),
            new Circle(new Vector3(R / Tools.sqrt2, 0, -R / Tools.sqrt2), R, 4, () => tracks[0].onRightPosition && tracks[2].onRightPosition),
        };

        colors = new Color[] { new Color(0, 0.8f, 0), new Color(0.9f, 0.4f, 0), new Color(0.2f, 0, 0.7f), new Color(0.9f, 0, 0.4f) };

        orbits = new Orbit[2];
        InitOrbit(0, R * Tools.sqrt2, new int[] { 3, 6, 9, 12 }, new Vector4[]
        {
            new Vector4(-0.5f, 0, Tools.sqrt2 / 2, 1),
            new Vector4(0.5f, 0, Tools.sqrt2 / 2, 1),
        });
        orbits[0].sym = 2;
        orbits[0].Scramble = orbits[0].DefaultScramble;
        orbits[0].InitDefaultState(Test, new[]
        {
            Orbit.FromCircle(tracks[0] as Circle, R / Tools.sqrt2, 0, 0),
            Orbit.FromCircle(tracks[1] as Circle, R / Tools.sqrt2, 0, 0),
            Orbit.FromCircle(tracks[2] as Circle, R / Tools.sqrt2, 0, 0),
            Orbit.FromCircle(tracks[3] as Circle, R / Tools.sqrt2, 0, 0),
        });

        // Each pair couples colors[i + 1] with colors[i], wrapping to (colors[0], colors[3]) for
        // the last entry.
        Init_C4_2_Orbit(1, R * 2, new int[] { 1, 2, 3, 4 }, new Vector4[]
        {
            new Vector4(0.5f, 0.5f, 0.5f, -1),
            new Vector4(-0.5f, 0.5f, 0.5f, -1),
            new Vector4(-0.5f, -0.5f, 0.5f, -1),
            new Vector4(0.5f, -0.5f, 0.5f, -1),
        }, new (Color, Color)[]
        {
            (colors[1], colors[0]),
            (colors[2], colors[1]),
            (colors[3], colors[2]),
            (colors[0], colors[3]),
        });
        orbits[1].sym = 4;
        // Orbit 1 scrambles with SelfRotScramble, unlike orbit 0.
        orbits[1].Scramble = orbits[1].SelfRotScramble;
        // The z angle follows each center's quadrant: 45° for (+,+), 135° for (−,+), −135° for
        // (−,−) and −45° for (+,−).
        orbits[1].InitDefaultState(Test, new IEnumerable<(Vector3, Quaternion)>[]
        {
            new[]
            {
                ((tracks[0] as Circle).center, Quaternion.Euler(90, 0, 45)),
                ((tracks[1] as Circle).center, Quaternion.Euler(90, 0, 135)),
                ((tracks[2] as Circle).center, Quaternion.Euler(90, 0, -135)),
                ((tracks[3] as Circle).center, Quaternion.Euler(90, 0, -45)),
            },
        });

        // The outline is four quarter-arcs of radius hr = 1.2R, 10 samples each at 10° steps from
        // 0° to 90°. Each arc covers the outward quarter of its circle, 0–90° around track 0,
        // 90–180° around track 1 and so on, so the 40 points form one closed loop.
        Vector3[] curvePoints = new Vector3[40], curveNormals = new Vector3[40];
        float hr = 1.2f * R;
        for (int i = 0; i < 10; ++i) {
            float c = Mathf.Cos(i * Mathf.PI / 18);
            float s = Mathf.Sin(i * Mathf.PI / 18);
            curvePoints[i] = new Vector3(R / Tools.sqrt2 + hr * c, 0, R / Tools.sqrt2 + hr * s);
            curveNormals[i] = new Vector3(c, 0, s);
            curvePoints[i + 10] = new Vector3(-R / Tools.sqrt2 + hr * -s, 0, R / Tools.sqrt2 + hr * c);
            curveNormals[i + 10] = new Vector3(-s, 0, c);
            curvePoints[i + 20] = new Vector3(-R / Tools.sqrt2 + hr * -c, 0, -R / Tools.sqrt2 + hr * -s);
            curveNormals[i + 20] = new Vector3(-c, 0, -s);
            curvePoints[i + 30] = new Vector3(R / Tools.sqrt2 + hr * s, 0, -R / Tools.sqrt2 + hr * -c);
            curveNormals[i + 30] = new Vector3(s, 0, -c);
        }
        // The third argument is moved by R/√2 further along −z than in the two-circle levels,
        // matching the offset of the lower centers.
        PuzzleFace.SetCurveFaceAndLogo(curvePoints, curveNormals, new Vector3(0, 0, -1.1f * R - R / Tools.sqrt2));
    }

    public override bool Test(Piece p) {
        // For orbit 0, color is chosen by 90° sectors centered on the axes. For example, theta =
        // 60 falls in [45, 135) and needs color 1, and both theta < −135 and theta ≥ 135 need
        // color 2.
        if (p.orbitId == 0) {
            float theta = Tools.DeltaAngle(Vector3.right, p.LocalPosition);
            // For other orbits the required angle is colorId·90 − 315: −315 for color 0, −225,
            // −135 and −45 for color 3, with a tolerance of 0.01.
            return p.colorId == (theta < -135 ? 2 : theta < -45 ? 3 : theta < 45 ? 0 : theta < 135 ? 1 : 2);
        } else return Mathf.Abs(Tools.CounterClockwiseAngle(Vector3.right, p.LocalRotation * Vector3.right) - (p.colorId * 90 - 315)) < 0.01f;
    }
}
