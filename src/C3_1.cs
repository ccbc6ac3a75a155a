/*
 * Builds a level from one circle of radius R at the origin and a straight slide below it, with
 * four orbits. The last orbit holds a single piece whose mesh is built here to fit the slide. The
 * constructor then reshapes the shared "face" object: its visible mesh becomes an arc outline and
 * its collider two rectangles, one for the circle area and a wider one for the slide strip. Test
 * compares each piece's colour with the region its position falls in and is handed to
 * InitDefaultState for orbits 0 to 2.
 */
using UnityEngine;
public class C3_1 : Level
{
    /// <summary>
    /// a = R * sqrt(3/13), about 0.769; a / sqrt3 = R / sqrt13 is the depth at which the collider
    /// switches from the narrow rectangle to the wide one.
    /// </summary>
    static readonly float R = 1.6f, a = R * Mathf.Sqrt(3f / 13f);

    public C3_1()
    {
        // The circle's lambda depends on the slide, and the slide's lambda depends on both tracks.
        tracks = new Track[]
        {
            new Circle(default, R, 3, () => tracks[1].onRightPosition),
            new Slide(new Vector3(0, 0, -a / Tools.sqrt3 - R * 0.7f), Vector3.right, -1, 1, 2 * a, R * 0.7f, 2 * a,
            () => tracks[0].onRightPosition && tracks[1].onRightPosition)
        };
        // One colour per region Test tells apart, ids 0 to 3.
        colors = new Color[] { new Color(1, 0.5f, 0), new Color(0, 1, 0.5f), new Color(0.5f, 0, 1), Color.white };

        orbits = new Orbit[4];
        // Ground is fetched from the Menu on the main camera, so it must exist before this
        // constructor runs.
        Transform Ground = Camera.main.GetComponent<Menu>().ground.transform;

        // Three pieces go on the circle, plus four fixed ones in a row at z = -a*sqrt3/2, at x =
        // ±2.5a and ±3.5a, with alternating ±120 degree turns.
        Init_L2C2_Orbit(0, R, new int[] { 2, 6, 8, 13 }, new Vector4[]
        {
            new Vector4(0, -a * Tools.sqrt3 / R, 1, 1), new Vector4(0, 0, 0, 0), new Vector4(Tools.sqrt3, 1, -a / Tools.sqrt3 / R, 1),
            new Vector4(-Tools.sqrt3, 1, -a / Tools.sqrt3 / R, 1)
        });
        orbits[0].sym = 1;
        orbits[0].Scramble = orbits[0].DefaultScramble;
        orbits[0].InitDefaultState(Test,
            Orbit.FromCircle(tracks[0] as Circle, a, 0, 0),
            Orbit.FromCircle(tracks[0] as Circle, a * Tools.sqrt3, -30, -120),
            Orbit.FromCircle(tracks[0] as Circle, a, -60, 120),
            new (Vector3, Quaternion)[]
            {
                (new Vector3(a * 2.5f, 0, a * -Tools.sqrt3/2f), Quaternion.Euler(90, 0, 120)),
                (new Vector3(a * 3.5f, 0, a * -Tools.sqrt3/2f), Quaternion.Euler(90, 0, -120)),
                (new Vector3(a * -3.5f, 0, a * -Tools.sqrt3/2f), Quaternion.Euler(90, 0, 120)),
                (new Vector3(a * -2.5f, 0, a * -Tools.sqrt3/2f), Quaternion.Euler(90, 0, -120))
            }
            );

        // Two pieces sit on the circle at radius a*sqrt(21)/3, with angles from GetA, and two
        // fixed ones at x = ±3a, z = -2a/sqrt3.
        Init_L2C2_Orbit(1, R, new int[] { 1, 3, 4, 8 }, new Vector4[]
        {
            new Vector4(-a / R, -a * 2 / Tools.sqrt3 / R, 1, 1), new Vector4(a / R, -a * 2 / Tools.sqrt3 / R, 1, 1), new Vector4(Tools.sqrt3, 1, -a / Tools.sqrt3 / R, 1),
            new Vector4(-Tools.sqrt3, 1, -a / Tools.sqrt3 / R, 1)
        });
        orbits[1].sym = 1;
        orbits[1].Scramble = orbits[1].DefaultScramble;
        orbits[1].InitDefaultState(Test,
            Orbit.FromCircle(tracks[0] as Circle, a * Mathf.Sqrt(21f / 9), -Tools.GetA(3 * Tools.sqrt3, 1), -60),
            Orbit.FromCircle(tracks[0] as Circle, a * Mathf.Sqrt(21f / 9), -Tools.GetA(Tools.sqrt3, 2), 180),
            new (Vector3, Quaternion)[]
            {
                (new Vector3(a * 3, 0, -a * 2 / Tools.sqrt3), Quaternion.Euler(90, 0, 180)),
                (new Vector3(-a * 3, 0, -a * 2 / Tools.sqrt3), Quaternion.Euler(90, 0, 180))
            });


        // Orbit 2 uses plain InitOrbit: one piece at radius R/2 and angle -90 on the circle, plus
        // FromSlide placements starting at (-2a, 0, -R/2) with vector (2a, 0, 0).
        InitOrbit(2, R, new int[] { 1, 2, 3, 5 }, new Vector4[]
        {
            new Vector4(0, 0.5f, 1, 1), new Vector4(a * 2 / R, 0.5f, 1, -1), new Vector4(-a * 2 / R, 0.5f, 1, -1)
        });
        orbits[2].sym = 1;
        orbits[2].Scramble = orbits[2].DefaultScramble;
        orbits[2].InitDefaultState(Test, Orbit.FromCircle(tracks[0] as Circle, R / 2, -90, 0), Orbit.FromSlide(new Vector3(-a * 2, 0, -R / 2), new Vector3(a * 2, 0, 0), 3, 0));

        // Orbit 3 is built by hand: it has no InitOrbit call, gets one piece added directly, and
        // binds Scramble to Solve.
        orbits[3] = new Orbit { sym = 1 };
        orbits[3].Scramble = orbits[3].Solve;

        // The piece's GameObject is created under Ground and takes the material of the scene
        // object named "face", so that object must be findable here.
        GameObject skin = new GameObject("p3_0");
        skin.transform.SetParent(Ground);
        skin.AddComponent<MeshFilter>().mesh = GetSlideMesh();
        skin.AddComponent<MeshRenderer>().material = GameObject.Find("face").GetComponent<MeshRenderer>().material;

        // colorId 4 makes Test accept this piece anywhere; its bias of 1.3R along -z matches the
        // arc radius X in GetSlideMesh.
        orbits[3].pieces.Add(new Piece { colorId = 4, orbitId = 3, bias = new Vector3(0, 0, -1.3f * R), gameObject = skin});
        // Runs after all orbits are set up and rewrites the face and collider meshes.
        SetFaceAndLogo();
    }

    public override bool Test(Piece p)
    {
        if (p.colorId == 4) return true;
        // Inside the circle, a piece expects colour 1 if it is also on the slide and 3 otherwise.
        // Outside it expects 0 on the left (x < 0) and 2 on the right, with x = 0 counted as
        // right.
        return p.colorId == (tracks[0].Test(p.LocalPosition) ? (tracks[1].Test(p.LocalPosition) ? 1 : 3) : p.LocalPosition.x < 0 ? 0 : 2);
    }


    static Mesh GetSlideMesh()
    {
        // A 14-point outline: two arcs of radius X = 1.3R centred at x = -2a and x = +2a, joined
        // at the bottom by the straight edge from vertex 6 to vertex 7.
        Vector3[] vertices = new Vector3[14];
        Vector3[] normals = new Vector3[14];
        float X = 1.3f * R, A = Mathf.Atan(Tools.sqrt3 * 2.6f) / 5;
        // Step i moves both arcs outward from their bottom points (z = -X) by angle A*i. The left
        // arc fills indices 6 down to 1 and the right arc 7 up to 12, so the outline runs left to
        // right; at i = 5 the angle is atan(2.6*sqrt3), about 77.5 degrees.
        for (int i = 0; i <= 5; i++)
        {
            vertices[6 - i] = new Vector3(-2 * a - X * Mathf.Sin(A * i), 0, -X * Mathf.Cos(A * i));
            normals[6 - i] = new Vector3(-Mathf.Sin(A * i), 0, -Mathf.Cos(A * i));
            vertices[i + 7] = new Vector3(2 * a + X * Mathf.Sin(A * i), 0, -X * Mathf.Cos(A * i));
            normals[i + 7] = new Vector3(Mathf.Sin(A * i), 0, -Mathf.Cos(A * i));
        }
        // The end points repeat at indices 0 and 13 with sideways normals, so each end carries a
        // second normal besides the radial one.
        vertices[0] = vertices[1];
        normals[0] = Vector3.left;
        vertices[13] = vertices[12];
        normals[13] = Vector3.right;

        Mesh m = new Mesh();

        // The outer curve stays in place; the inner one, built around (0, 0, -a/sqrt3 - R/2), is
        // lowered by PuzzleFace.dY.
        m.CombineMeshes(new CombineInstance[]
        {
            new CombineInstance { mesh = PuzzleFace.CurveOutsideMesh(vertices, normals), transform = Matrix4x4.identity },
            new CombineInstance { mesh = PuzzleFace.CurveInsideMesh(vertices, new Vector3(0, 0, -a / Tools.sqrt3 - R / 2)),
            transform = Matrix4x4.Translate(new Vector3(0, -PuzzleFace.dY, 0))}
        });
        return m;
    }

    static void SetFaceAndLogo()
    {
        Vector3[] vertices = new Vector3[21];
        Vector3[] normals = new Vector3[21];
        // 21 points on an arc of radius X around the origin, symmetric about +z. The half-angle
        // 10*A = pi - atan(2*sqrt3) has cosine -1/sqrt13, so both ends sit at z = -X/sqrt13, just
        // below the x axis.
        float X = 1.3f * R, A = (Mathf.PI - Mathf.Atan(Tools.sqrt3 * 2)) / 10;
        for (int i = 0; i < 21; i++)
        {
            vertices[i] = new Vector3(X * -Mathf.Sin(A * (i - 10)), 0, X * Mathf.Cos(A * (i - 10)));
            normals[i] = new Vector3(-Mathf.Sin(A*(i-10)), 0, Mathf.Cos(A * (i - 10)));
        }

        GameObject o = GameObject.Find("face");
        // The shared face mesh is cleared and rebuilt in place from the outer arc and the inner
        // curve lowered by dY.
        o.GetComponent<MeshFilter>().mesh.Clear();
        o.GetComponent<MeshFilter>().mesh.CombineMeshes(new CombineInstance[]
        {
            new CombineInstance { mesh = PuzzleFace.CurveOutsideMesh(vertices, normals), transform = Matrix4x4.identity },
            new CombineInstance { mesh = PuzzleFace.CurveInsideMesh(vertices),
            transform = Matrix4x4.Translate(new Vector3(0, -PuzzleFace.dY))}
        });
        var mc = o.GetComponent<MeshCollider>();

        Mesh m = new Mesh();
        // The collider is simpler than the visible mesh: a rectangle 2X wide from z = X down to z
        // = -a/sqrt3, then a wider one, 2(2a + X) across, from there down to z = -X, covering the
        // slide.
        m.vertices = new Vector3[] 
        {
            new Vector3(-X, 0, X), new Vector3(X, 0, X), new Vector3(X, 0, -a/Tools.sqrt3), new Vector3(-X, 0, -a/Tools.sqrt3),
            new Vector3(-2*a-X, 0, -a/Tools.sqrt3), new Vector3(2*a+X, 0, -a/Tools.sqrt3), new Vector3(2*a+X, 0, -X), new Vector3(-2*a-X, 0, -X)
        };
        // Two triangles per rectangle, over vertices 0-3 and 4-7.
        m.triangles = new int[] { 0, 1, 2, 0, 2, 3, 4, 5, 6, 4, 6, 7 };
        mc.sharedMesh = m;
        // The face object must have a child named "logo"; it is moved to local (0, -1, 0).
        o.transform.Find("logo").localPosition = new Vector3(0, -1, 0);
    }
}
