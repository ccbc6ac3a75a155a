/*
 * Sets up a level of two overlapping tracks of radius R = 1.8 centered at x = ±0.9, with two
 * orbits, a face outline and a distance-based Test. Tracks are assigned before the orbits because
 * Orbit.FromCircle receives them, and the outline is built last.
 */
using UnityEngine;


public class C2_1 : Level
{
    static readonly float R = 1.8f;
    public C2_1()
    {

        // Joins two half-circles of radius 2.16 around the track centers at x = ±0.9 into one
        // 32-point outline, and places the logo at z = -1.98.
        void FaceAndLogo()
        {
            Vector3[] points = new Vector3[32];
            Vector3[] normals = new Vector3[32];
            float inner = 1.2f * R;
            for (int i = 0; i < 16; i++)
            {
                points[i] = new Vector3(R / 2 + inner * Mathf.Sin(Mathf.PI / 15f * i), 0, inner * -Mathf.Cos(Mathf.PI / 15f * i));
                normals[i] = new Vector3(Mathf.Sin(Mathf.PI / 15f * i), 0, -Mathf.Cos(Mathf.PI / 15f * i));
                points[16 + i] = new Vector3(-R / 2 + inner * -Mathf.Sin(Mathf.PI / 15f * i), 0, inner * Mathf.Cos(Mathf.PI / 15f * i));
                normals[16 + i] = new Vector3(-Mathf.Sin(Mathf.PI / 15f * i), 0, Mathf.Cos(Mathf.PI / 15f * i));
            }
            PuzzleFace.SetCurveFaceAndLogo(points, normals, new Vector3(0, 0, -R * 1.1f));
        }

        //tracks
        tracks = new Circle[]
        {
            new Circle(new Vector3(-R/2, 0, 0), R, 6, ()=> tracks[1].onRightPosition),
            new Circle(new Vector3(R/2, 0, 0), R, 6, ()=> tracks[0].onRightPosition)
        };
        //colors
        colors = new Color[]
        {
            Color.yellow,
            new Color(0.2f, 0.2f, 0.8f),
            Color.white
        };
        //orbits
        orbits = new Orbit[2];
        InitOrbit(0, R, new int[] { 6, 12, 19 },
            new Vector4(-Tools.sqrt3 / 2, 0, 1, 1),
            new Vector4(Tools.sqrt3 / 2, 0, 1, 1)
            );
        orbits[0].sym = 2;
        orbits[0].Scramble = orbits[0].DefaultScramble;
        // The second piece of each track uses radius R*Tools.sqrt3/2, which is the distance Test
        // checks. These are therefore the pieces Test assigns to colors 0 and 1.
        orbits[0].InitDefaultState(Test,
            Orbit.FromCircle(tracks[0] as Circle, R / 2, 0, 90),
            Orbit.FromCircle(tracks[0] as Circle, R * Tools.sqrt3 / 2, 30, 30),
            Orbit.FromCircle(tracks[1] as Circle, R / 2, 0, 90),
            Orbit.FromCircle(tracks[1] as Circle, R * Tools.sqrt3 / 2, 30, 30));

        InitOrbit(1, R * 2 / Tools.sqrt3, new int[] { 0, 0, 10 },
            new Vector4(-Tools.sqrt3 / 2, 0.5f, Tools.sqrt3 / 2, -1),
            new Vector4(Tools.sqrt3 / 2, 0.5f, Tools.sqrt3 / 2, -1),
            new Vector4(0, -1, Tools.sqrt3 / 2, -1),
            new Vector4(0, 0, 1 / 2f, 1)
            );
        orbits[1].sym = 3;
        orbits[1].Scramble = orbits[1].DefaultScramble;
        orbits[1].InitDefaultState(Test,
            Orbit.FromCircle(tracks[0] as Circle, R / Tools.sqrt3, 30),
            Orbit.FromCircle(tracks[1] as Circle, R / Tools.sqrt3, 30));

        FaceAndLogo(); //Face and logo
    }

    public override bool Test(Piece p)
    {
        // Classifies a piece by its distance to the track centers. Lying within 0.01 of
        // R/2*Tools.sqrt3 from track 0 gives class 0, otherwise the same check against track 1
        // gives 1, and anything else gives 2 (white). The piece passes only if that class equals
        // its colorId. Track 0 is checked first, so a piece at that distance from both centers
        // counts as class 0.
        return (Mathf.Abs(Vector3.Distance(p.LocalPosition, (tracks[0] as Circle).center) - R / 2 * Tools.sqrt3) < 0.01f ? 0
            : Mathf.Abs(Vector3.Distance(p.LocalPosition, (tracks[1] as Circle).center) - R / 2 * Tools.sqrt3) < 0.01f ? 1 : 2) == p.colorId;
    }
}
