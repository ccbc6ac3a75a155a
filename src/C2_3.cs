/*
 * Sets up a level of four small tracks of radius r = 0.8 at (±x, 0, ±x) inside one big track of
 * radius R = 1.6 at the origin, with four orbits and a four-arc outline. Each small track's lambda
 * reads only the big track, while the big track's lambda reads all four small ones. The locals
 * radius, d and d2 are reassigned between orbits, so each InitOrbit call depends on the
 * assignments just before it.
 */
using System;
using UnityEngine;

public class C2_3 : Level
{
    static readonly float R = 1.6f;
    static readonly float r = R / 2f;
    static readonly float x = r * Tools.sqrt6 / 2;

    public C2_3()
    {
        // Builds four quarter arcs of radius 0.96, each with 10 points at angles 0 to PI/2 in
        // steps of PI/18. The arcs go around the small tracks at (x,x), (-x,x), (-x,-x) and (x,-x)
        // in that order. Each arc's directions are the previous arc's directions turned by 90 in
        // the x-z plane.
        void FaceAndLogo()
        {
            Vector3[] points = new Vector3[40];
            Vector3[] normals = new Vector3[40];
            float inner = 1.2f * r, cosA, sinA;
            for (int i = 0; i < 10; i++)
            {
                cosA = Mathf.Cos(Mathf.PI / 18 * i); sinA = Mathf.Sin(Mathf.PI / 18 * i);
                points[i] = new Vector3(x + inner * cosA, 0, x + inner * sinA);
                normals[i] = new Vector3(cosA, 0, sinA);

                points[i + 10] = new Vector3(-x + inner * -sinA, 0, x + inner * cosA);
                normals[i + 10] = new Vector3(-sinA, 0, cosA);

                points[i + 20] = new Vector3(-x + inner * -cosA, 0, -x + inner * -sinA);
                normals[i + 20] = new Vector3(-cosA, 0, -sinA);

                points[i + 30] = new Vector3(x + inner * sinA, 0, -x + inner * -cosA);
                normals[i + 30] = new Vector3(sinA, 0, -cosA);
            }
            PuzzleFace.SetCurveFaceAndLogo(points, normals, new Vector3(0, 0, -r * 1.1f - x));
        }

        //tracks
        tracks = new Circle[]
        {
            new Circle(new Vector3(x, 0, x), r, 4, ()=> tracks[4].onRightPosition),
            new Circle(new Vector3(-x, 0, x), r, 4, ()=> tracks[4].onRightPosition),
            new Circle(new Vector3(-x, 0, -x), r, 4, ()=> tracks[4].onRightPosition),
            new Circle(new Vector3(x, 0, -x), r, 4, ()=> tracks[4].onRightPosition),
            new Circle(default, R, 4, ()=> tracks[0].onRightPosition && tracks[1].onRightPosition && tracks[2].onRightPosition && tracks[3].onRightPosition)
        };
        //colors
        colors = new Color[]
        {
            new Color(0.9f, 0.6f, 0), new Color(0, 0.4f, 1), new Color(0.3f, 1, 0.5f), new Color(1, 0.2f, 0.9f), Color.white
        };
        //orbits
        orbits = new Orbit[4];
        float d = (Mathf.Sqrt(15) + 3) / 4, radius = (Mathf.Sqrt(10) - Tools.sqrt6) / 2 * R;
        InitOrbit(0, radius, new int[] { 1, 2, 3, 4, 4 },
            new Vector4(d, d, R / radius, 1),
            new Vector4(-d, d, R / radius, 1),
            new Vector4(-d, -d, R / radius, 1),
            new Vector4(d, -d, R / radius, 1));
        orbits[0].sym = 4;
        // Cycles the first four pieces by a random offset from 0 to 3. With add = 1, piece 0 moves
        // to piece 1's default position and piece 3 to piece 0's, while add = 0 leaves all four at
        // their defaults. Only positions are set. Indexing pieces 0..3 requires this orbit to hold
        // at least four pieces.
        orbits[0].Scramble = () =>
        {
            int add = UnityEngine.Random.Range(0, 4);
            for (int i = 0; i < 4; i++) orbits[0].pieces[i].LocalPosition = orbits[0].pieces[(i + add) % 4].defaultPos.pos;
        };
        orbits[0].InitDefaultState(Test,
            Orbit.FromCircle(tracks[4] as Circle, x * Tools.sqrt2, 45f));
        radius = r;
        d = (x + r / 2) / radius;
        float d2 = (x - r / 2) / radius;
        InitOrbit(1, radius, new int[] { 4, 8, 12, 16, 16 },
            new Vector4(-d, -d, R / radius, -1),
            new Vector4(d2, -d, R / radius, 1),
            new Vector4(-d, d2, R / radius, 1));
        orbits[1].sym = 1;
        orbits[1].Scramble = orbits[1].DefaultScramble;
        orbits[1].InitDefaultState(Test,
            Orbit.FromCircle(tracks[0] as Circle, r / Tools.sqrt2, 45f),
            Orbit.FromCircle(tracks[1] as Circle, r / Tools.sqrt2, 45f),
            Orbit.FromCircle(tracks[2] as Circle, r / Tools.sqrt2, 45f),
            Orbit.FromCircle(tracks[3] as Circle, r / Tools.sqrt2, 45f));

        // radius is now 2r = R, so the third vector works out to (-0.25, 0, 0.5, 1) and R/radius
        // to 1.
        radius = r * 2; d = (x + r / 2) / radius; d2 = x / radius;
        InitOrbit(2, radius, new int[] { 4, 8, 12, 16, 16 },
            new Vector4(-d, d2, R / radius, -1),
            new Vector4(-d, -d2, R / radius, -1),
            new Vector4(-r / 2 / radius, 0, r / radius, 1));
        orbits[2].sym = 1;
        orbits[2].Scramble = orbits[2].DefaultScramble;
        orbits[2].InitDefaultState(Test,
            Orbit.FromCircle(tracks[0] as Circle, r / 2, 0, 0),
            Orbit.FromCircle(tracks[1] as Circle, r / 2, 0, 0),
            Orbit.FromCircle(tracks[2] as Circle, r / 2, 0, 0),
            Orbit.FromCircle(tracks[3] as Circle, r / 2, 0, 0));

        // With radius 2R = 3.2, each of the first four vectors equals a small track's center and
        // radius divided by radius (d2 = 0.8/3.2 = 0.25). The last vector equals the big track's
        // values: the origin and R/2R = 0.5.
        radius = R * 2; d = x / radius; d2 = r / radius;
        InitOrbit(3, radius, new int[] { 0, 0, 0, 0, 1 },
            new Vector4(d, d, d2, -1), new Vector4(-d, d, d2, -1), new Vector4(-d, -d, d2, -1), new Vector4(d, -d, d2, -1),
            new Vector4(0, 0, 0.5f, 1));
        orbits[3].sym = 4;
        orbits[3].Scramble = orbits[3].Solve;
        orbits[3].InitDefaultState(Test, new (Vector3, Quaternion)[]
        {
            (((Circle)tracks[4]).center, Quaternion.Euler(90, 0, 0))
        });

        FaceAndLogo(); //Faces and logo
    }

    public override bool Test(Piece p)
    {
        // White (colorId 4) passes anywhere. Colors 0..3 must lie inside the small track with the
        // same index.
        return p.colorId == 4 || tracks[p.colorId].Test(p.LocalPosition);
    }
}
