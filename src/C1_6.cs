/*
 * Sets up a level of four circular tracks, three orbits and a face outline. Two small tracks of
 * radius r sit on the z axis and two tracks of radius R sit on the x axis. Tracks and colors are
 * assigned first because the orbit setup reads tracks. Each orbit is then created by InitOrbit and
 * given its symmetry, scramble and default pieces, and the outline is built last. Every
 * InitDefaultState call receives Test, which decides from a piece's color which track region it
 * must lie in.
 */
using UnityEngine;


public class C1_6 : Level
{
    static readonly float R = 1.5f;
    /// <summary>
    /// With R = 1.5, r works out to 3 times Tools.sin15; it is used only as the radius of tracks 0
    /// and 1.
    /// </summary>
    static readonly float r = R * Tools.sin15 * 2;
    public C1_6()
    {
        // Builds one closed outline from two half-circles of radius 1.3R = 1.95. The angle PI/15*i
        // runs from 0 to PI over i = 0..15. The first 16 points sweep from -z through +x to +z
        // around a center at x = R/Tools.sqrt2, and the next 16 sweep back through -x around the
        // mirrored center. Each normal is the unit direction from its half's center, so each point
        // equals its center plus inner times its normal.
        void FacesAndLogo()
        {
            Vector3[] points = new Vector3[32];
            Vector3[] normals = new Vector3[32];
            float inner = 1.3f * R;
            for (int i = 0; i < 16; i++)
            {
                points[i] = new Vector3(R / Tools.sqrt2 + inner * Mathf.Sin(Mathf.PI / 15f * i), 0, inner * -Mathf.Cos(Mathf.PI / 15f * i));
                normals[i] = new Vector3(Mathf.Sin(Mathf.PI / 15f * i), 0, -Mathf.Cos(Mathf.PI / 15f * i));
                points[16 + i] = new Vector3(-R / Tools.sqrt2 + inner * -Mathf.Sin(Mathf.PI / 15f * i), 0, inner * Mathf.Cos(Mathf.PI / 15f * i));
                normals[16 + i] = new Vector3(-Mathf.Sin(Mathf.PI / 15f * i), 0, Mathf.Cos(Mathf.PI / 15f * i));
            }
            PuzzleFace.SetCurveFaceAndLogo(points, normals, new Vector3(R * 0.75f, 0, -R * 1.2f));
        }

        //tracks
        tracks = new Circle[]
        {
            new Circle(new Vector3(0, 0, R / Tools.sqrt2), r, 4, ()=> tracks[2].onRightPosition && tracks[3].onRightPosition),
            new Circle(new Vector3(0, 0, -R / Tools.sqrt2), r, 4, ()=> tracks[2].onRightPosition && tracks[3].onRightPosition),
            new Circle(new Vector3(-R / Tools.sqrt2, 0, 0), R, 4, ()=> tracks[0].onRightPosition && tracks[1].onRightPosition && tracks[3].onRightPosition),
            new Circle(new Vector3(R / Tools.sqrt2, 0, 0), R, 4, ()=> tracks[0].onRightPosition && tracks[1].onRightPosition && tracks[2].onRightPosition)
        };
        //colors
        colors = new Color[]
        {
            new Color(1, 0, 0.5f),
            new Color(0.5f, 0, 1),
            new Color(0, 1, 0.5f)
        };
        //orbits
        orbits = new Orbit[3];
        // The int array has as many entries as colors (three), and its values never decrease.
        InitOrbit(0, R / Tools.sqrt2, new int[] { 4, 8, 12 },
            new Vector4(-0.5f, 1.5f, Tools.sqrt2, -1),
            new Vector4(1.5f, -0.5f, Tools.sqrt2, -1),
            new Vector4(0.5f, 0.5f, Tools.sqrt3 - 1, 1)
            );
        orbits[0].sym = 1;
        orbits[0].Scramble = orbits[0].DefaultScramble;
        orbits[0].InitDefaultState(Test,
            Orbit.FromCircle(tracks[0] as Circle, R / 2, 45, 180f),
            Orbit.FromCircle(tracks[1] as Circle, R / 2, 45, 180f),
            Orbit.FromCircle(tracks[2] as Circle, R / 2, -135, 180f),
            Orbit.FromCircle(tracks[3] as Circle, R / 2, -135, 180f));
        // y and r2 are the angle and length of an offset of (0.7071R, 0.3536R), because tan y =
        // 0.5 and 0.7071² + 0.3536² = 0.625. With R = 1.5 that gives y ≈ 26.57 and r2 ≈ 1.186.
        // Each big track gets one piece at +y and one at -y.
        float y = Mathf.Atan(0.5f) * Mathf.Rad2Deg;
        float r2 = Mathf.Sqrt(0.625f) * R;
        InitOrbit(1, R / Tools.sqrt2, new int[] { 4, 8, 16 },
            new Vector4(0f, 0.5f, Tools.sqrt3 - 1, 1),
            new Vector4(-1, -0.5f, Tools.sqrt2, 1),
            new Vector4(1, -0.5f, Tools.sqrt2, 1)
            );
        orbits[1].sym = 1;
        orbits[1].Scramble = orbits[1].DefaultScramble;
        orbits[1].InitDefaultState(Test,
            Orbit.FromCircle(tracks[0] as Circle, R * Tools.sqrt2 / 4, 0, 90f),
            Orbit.FromCircle(tracks[1] as Circle, R * Tools.sqrt2 / 4, 0, 90f),
            Orbit.FromCircle(tracks[2] as Circle, r2, y), Orbit.FromCircle(tracks[2] as Circle, r2, -y, 180f),
            Orbit.FromCircle(tracks[3] as Circle, r2, y), Orbit.FromCircle(tracks[3] as Circle, r2, -y, 180f));

        InitOrbit(2, R / Tools.sqrt2, new int[] { 0, 0, 7},
            new Vector4(-1, 0, Tools.sqrt2, 1),
            new Vector4(1, 0, Tools.sqrt2, 1),
            new Vector4(0, -1, Tools.sqrt3 - 1, -1),
            new Vector4(0, 1, Tools.sqrt3 - 1, -1)
            );
        orbits[2].sym = 2;
        orbits[2].Scramble = orbits[2].DefaultScramble;
        orbits[2].InitDefaultState(Test,
            Orbit.FromCircle(tracks[2] as Circle, R / Tools.sqrt2), Orbit.FromCircle(tracks[3] as Circle, R / Tools.sqrt2));

        FacesAndLogo(); //Faces and logo
    }
    public override bool Test(Piece p)
    {
        // Colors 0 and 1 pass only inside track 0 or track 1 respectively, as judged by that
        // track's Test. Color 2 passes only when outside both small tracks, whatever its place
        // relative to tracks 2 and 3.
        return p.colorId < 2 ? tracks[p.colorId].Test(p.LocalPosition) : !tracks[0].Test(p.LocalPosition) && !tracks[1].Test(p.LocalPosition);
    }
}
