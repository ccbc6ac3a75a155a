/*
 * Sets up a level of three tracks of radius 1.2 whose centers form a triangle shifted along z by
 * dy, with three orbits and an outline. Each track's lambda combines the other two tracks'
 * onRightPosition. Because those lambdas read the tracks field only when invoked, they can refer
 * to the array while it is being built. Color ids encode a set of tracks, and Test requires a
 * piece to be inside exactly that set.
 */
using UnityEngine;

public class C2_2 : Level
{
    static readonly float R = 1.2f;
    /// <summary>
    /// dy is added to every track center's z and to the logo's z, moving the whole layout by -0.24.
    /// </summary>
    static readonly float dy = -0.24f;

    public C2_2()
    {

        // Builds three arcs of radius 1.44 with 11 points each at angle steps of 12. Track 0
        // covers angles 30..150, track 1 covers 150..270 and track 2 covers 270..390, so each arc
        // starts where the previous one ends. The function reads the track centers, so it must run
        // after tracks is assigned, which is why it is called last.
        void FaceAndLogo()
        {
            Vector3[] points = new Vector3[33];
            Vector3[] normals = new Vector3[33];
            float inner = 1.2f * R;
            for (int i = 0; i < 11; i++)
            {
                normals[i] = Tools.FromAngle(30 + 12 * i);
                points[i] = (tracks[0] as Circle).center + inner * normals[i];
                normals[i + 11] = Tools.FromAngle(150 + 12 * i);
                points[i + 11] = (tracks[1] as Circle).center + inner * normals[i + 11];
                normals[i + 22] = Tools.FromAngle(270 + 12 * i);
                points[i + 22] = (tracks[2] as Circle).center + inner * normals[i + 22];
            }
            PuzzleFace.SetCurveFaceAndLogo(points, normals, new Vector3(0, 0, -R / Tools.sqrt6 + dy - R * 1.1f));
        }

        //tracks
        tracks = new Circle[]
        {
            new Circle(new Vector3(0, 0, R * Tools.sqrt2 / Tools.sqrt3 + dy), R, 6, ()=> tracks[1].onRightPosition && tracks[2].onRightPosition),
            new Circle(new Vector3(-R / Tools.sqrt2, 0, -R / Tools.sqrt6 + dy), R, 6, ()=> tracks[0].onRightPosition && tracks[2].onRightPosition),
            new Circle(new Vector3(R / Tools.sqrt2, 0, -R / Tools.sqrt6 + dy), R, 6, ()=> tracks[0].onRightPosition && tracks[1].onRightPosition)
        };
        //colors
        colors = new Color[]
        {
            Color.red, Color.green ,Color.blue, Color.yellow, Color.cyan, Color.magenta, Color.white
        };
        //orbits
        orbits = new Orbit[3];
        // This int array has seven entries, as many as colors.
        InitOrbit(0, R * (Tools.sqrt2 - Tools.sqrt6 / 3), new int[] { 3, 6, 9, 10, 11, 12, 13 },
            new Vector4(0, (Tools.sqrt3 + 1) / 2, (Tools.sqrt6 + 3 * Tools.sqrt2) / 4, 1),
            new Vector4((3 + Tools.sqrt3) / 4, -(1 + Tools.sqrt3) / 4, (Tools.sqrt6 + 3 * Tools.sqrt2) / 4, 1),
            new Vector4(-(3 + Tools.sqrt3) / 4, -(1 + Tools.sqrt3) / 4, (Tools.sqrt6 + 3 * Tools.sqrt2) / 4, 1)
            );
        orbits[0].sym = 3;
        orbits[0].Scramble = orbits[0].DefaultScramble;
        orbits[0].InitDefaultState(Test,
            Orbit.FromCircle(tracks[0] as Circle, R * Tools.sqrt6 / 3, 30),
            Orbit.FromCircle(tracks[1] as Circle, R * Tools.sqrt6 / 3, 30),
            Orbit.FromCircle(tracks[2] as Circle, R * Tools.sqrt6 / 3, 30)
            );
        InitOrbit(1, R * (2 - Tools.sqrt2), new int[] { 4, 8, 12, 13, 14, 15, 15 },
            new Vector4(0, (1 + Tools.sqrt2) / 2, 1 + Tools.sqrt2 / 2, 1),
            new Vector4(0, -(1 + Tools.sqrt2) / 2, 1 + Tools.sqrt2 / 2, 1),
            new Vector4((Tools.sqrt6 + Tools.sqrt3) / 2, 0, 1 + Tools.sqrt2 / 2, -1),
            new Vector4(-(Tools.sqrt6 + Tools.sqrt3) / 2, 0, 1 + Tools.sqrt2 / 2, -1)
            );
        orbits[1].sym = 2;
        orbits[1].Scramble = orbits[1].DefaultScramble;
        orbits[1].InitDefaultState(Test,
            Orbit.FromCircle(tracks[0] as Circle, R / Tools.sqrt2, 0, 90),
            Orbit.FromCircle(tracks[1] as Circle, R / Tools.sqrt2, 0, 90),
            Orbit.FromCircle(tracks[2] as Circle, R / Tools.sqrt2, 0, 90)
            );
        InitOrbit(2, R * (Tools.sqrt3 - 1) * Tools.sqrt2, new int[] { 1, 2, 3, 3, 3, 3, 3},
            new Vector4((1 + Tools.sqrt3) / 2, 0, (Tools.sqrt6 + Tools.sqrt2) / 4, -1),
            new Vector4(-(1 + Tools.sqrt3) / 2, 0, (Tools.sqrt6 + Tools.sqrt2) / 4, -1),
            new Vector4((1 + Tools.sqrt3) / 4, (3 + Tools.sqrt3) / 4, (Tools.sqrt6 + Tools.sqrt2) / 4, -1),
            new Vector4((1 + Tools.sqrt3) / 4, -(3 + Tools.sqrt3) / 4, (Tools.sqrt6 + Tools.sqrt2) / 4, -1),
            new Vector4(-(1 + Tools.sqrt3) / 4, (3 + Tools.sqrt3) / 4, (Tools.sqrt6 + Tools.sqrt2) / 4, -1),
            new Vector4(-(1 + Tools.sqrt3) / 4, -(3 + Tools.sqrt3) / 4, (Tools.sqrt6 + Tools.sqrt2) / 4, -1)
            );
        orbits[2].sym = 6;
        // Unlike orbits 0 and 1, this orbit's Scramble is bound to Solve. Its default state is
        // given directly as the three track centers, each with a 90 rotation about x.
        orbits[2].Scramble = orbits[2].Solve;
        orbits[2].InitDefaultState(Test, new (Vector3, Quaternion)[]
        {
            (((Circle)tracks[0]).center, Quaternion.Euler(90, 0, 0)),
            (((Circle)tracks[1]).center, Quaternion.Euler(90, 0, 0)),
            (((Circle)tracks[2]).center, Quaternion.Euler(90, 0, 0))
        });

        FaceAndLogo(); //Faces and logo
    }

    public override bool Test(Piece p)
    {
        // Color ids match the additive color list. 0 red, 1 green and 2 blue stand for single
        // tracks; 3 yellow means tracks 0 and 1, 4 cyan means 1 and 2, 5 magenta means 0 and 2,
        // and 6 white means all three. Each line requires that being inside one track equals
        // membership in the set. For example, colorId 3 passes only inside tracks 0 and 1 and
        // outside track 2.
        return (p.colorId == 0 || p.colorId == 3 || p.colorId == 5 || p.colorId == 6) == tracks[0].Test(p.LocalPosition)
            && (p.colorId == 1 || p.colorId == 3 || p.colorId == 4 || p.colorId == 6) == tracks[1].Test(p.LocalPosition)
            && (p.colorId == 2 || p.colorId == 4 || p.colorId == 5 || p.colorId == 6) == tracks[2].Test(p.LocalPosition);
    }
}
