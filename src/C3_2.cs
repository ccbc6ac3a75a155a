/*
 * Builds a sliding-circle puzzle level: two circles of radius R centred at ±x with a slide between
 * them, three orbits of pieces, the board face, and a per-piece solved test. The constructor
 * creates the tracks, whose lambdas let each one move only while the others are at rest. It fills
 * orbits 0 and 1 through the base Level's initializers, builds orbit 2 by hand as a grey slab, and
 * then reshapes the shared "face" object. Test reads the same x, colour ids and defaultPoss
 * layout, so the band limits there must stay in step with those positions.
 */
using UnityEngine;
public class C3_2 : Level
{
    /// <summary>
    /// Tools.sqrt2 is taken as √2, so with R = 1.6, x ≈ 1.131 and the two circle centres are 2x =
    /// √2·R ≈ 2.26 apart.
    /// </summary>
    static readonly float R = 1.6f,
                          x = R / Tools.sqrt2;
    public C3_2()
    {
        // The circles turn only while the slide and the other circle are at rest. The sign of the
        // slide's state picks which circle may turn: circle 0 needs state ≤ 0, circle 1 needs
        // state ≥ 0, and at 0 both may.
        tracks = new Track[] {
                new Circle(new Vector3(-x, 0, 0), R, 4, () => tracks[1].onRightPosition && tracks[2].onRightPosition && (tracks[2] as Slide).state <= 0),
                new Circle(new Vector3(x, 0, 0), R, 4, () => tracks[0].onRightPosition && tracks[2].onRightPosition && (tracks[2] as Slide).state >= 0),
                new Slide(Vector3.zero,Vector3.right, -1, 1, 2 * x, x, 2 * x, () => tracks[0].onRightPosition && tracks[1].onRightPosition)
        };
        colors = new Color[] { Color.cyan, Color.yellow, Color.magenta };
        (Color, Color)[] pairedColors = new (Color, Color)[]
        {
            (colors[0],colors[0]),
            (colors[0],colors[1]),
            (colors[1],colors[0]),
            (colors[1],colors[1]),
            (colors[1],colors[2]),
            (colors[2],colors[1]),
            (colors[2],colors[2]),
        };
        orbits = new Orbit[3];
        Transform ground = Camera.main.GetComponent<Menu>().ground.transform;
        Init_LC2_Orbit(0, R * Tools.sqrt2, new int[] { 2, 4, 6, 8, 10, 12, 14 }, new Vector4[] { new Vector4(-0.6f, 0, Tools.sqrt2 / 2, 1), new Vector4(1, 0, -0.1f, 1) }, pairedColors);
        orbits[0].sym = 1;
        orbits[0].Scramble = orbits[0].DefaultScramble;
        // Copies defaultPoss by index, so orbit 0 must hold no more than its 14 entries.
        for (int i = 0; i < orbits[0].pieces.Count; i++)
        { orbits[0].pieces[i].defaultPos = defaultPoss[i]; }


        Init_C4_2_Orbit(1, R * Tools.sqrt2, new int[] { 0, 1, 1, 1, 2, 2, 2 }, new Vector4[] { new Vector4(1, 0, Tools.sqrt2 / 2, -1), new Vector4(0, 1, Tools.sqrt2 / 2, -1), new Vector4(-1, 0, Tools.sqrt2 / 2, -1), new Vector4(0, -1, Tools.sqrt2 / 2, -1) }, pairedColors);
        orbits[1].sym = 4;
        orbits[1].Scramble = orbits[1].SelfRotScramble;
        // Euler(90, 0, 90) turns the up axis onto -x, the orientation Test accepts for orbit 1.
        orbits[1].pieces[0].defaultPos = (new Vector3(-x, 0, 0), Quaternion.Euler(90, 0, 90));
        orbits[1].pieces[1].defaultPos = (new Vector3(x, 0, 0), Quaternion.Euler(90, 0, 90));

        orbits[2] = new Orbit();
        // d1 reaches past the face outline's far ends, which lie at x + 1.3R, by PuzzleFace.P.
        float d1 = 1.3f * R + x + PuzzleFace.P;
        GameObject p2 = new GameObject("p2_0");
        p2.transform.SetParent(ground);
        // Builds two quads: a top at y = -0.005 across z from -x to x, and a front wall at z = -x
        // dropping to y = -0.295. Vertices 2–3 and 4–5 repeat the same points so the top and the
        // front can carry separate normals.
        p2.AddComponent<MeshFilter>().mesh = new Mesh
        {
            vertices = new Vector3[] { new Vector3(-d1, -.005f, x), new Vector3(d1, -.005f, x), new Vector3(-d1, -.005f, -x), new Vector3(d1, -.005f, -x), new Vector3(-d1, -.005f, -x), new Vector3(d1,-.005f,-x), new Vector3(-d1,-.295f,-x),new Vector3(d1,-.295f,-x) },
            normals = new Vector3[] { Vector3.up, Vector3.up, Vector3.up, Vector3.up, Vector3.back, Vector3.back, Vector3.back, Vector3.back },
            triangles = new int[] { 0, 1, 2, 1, 3, 2, 4, 5, 6, 5, 7, 6 }
        };
        Material material = p2.AddComponent<MeshRenderer>().material;
        material.color = Color.gray;
        material.SetFloat("_Glossiness", 0.3f);
        material.SetFloat("_Metallic", 0.3f);
        // colorId 7 matches no pair, and Test returns before its colour switch for orbit 2, so the
        // slab never reaches the default band.
        orbits[2].pieces.Add(new Piece { colorId = pairedColors.Length, orbitId = 2, bias = new Vector3(0, 4, 0), defaultPos = default, gameObject = p2 });
        orbits[2].sym = 1;
        // Scrambling this orbit runs Solve instead, leaving the slab in place.
        orbits[2].Scramble = orbits[2].Solve;
        SetFaceAndLogo();
    }
    public override bool Test(Piece p)
    {
        // The fixed slab of orbit 2 always counts as placed. Orbit 1 is judged by orientation
        // alone: solved when the local up axis points along -x.
        if (p.orbitId == 2) return true;
        if (p.orbitId == 1)
        { return Tools.IsClose(p.LocalRotation * Vector3.up, Vector3.left); }
        switch (p.colorId)
        {
            case 0:
                return p.LocalPosition.x < -1.5f * x;
            case 1:
                // Colours 1 and 2 sit in the left circle's band; z / x lying 1 away from 0.2 for
                // colour 1, or from -0.2 for colour 2, tells the two halves of a pair apart.
                return p.LocalPosition.x < -0.5f * x && p.LocalPosition.x > -1.5f * x && Mathf.Abs(Mathf.Abs(p.LocalPosition.z / x - 0.2f) - 1) < 0.1f;
            case 2:
                // Worked example: z = 0.8x gives |0.8 + 0.2| = 1, which passes for colour 2. z =
                // 1.2x gives |1.2 + 0.2| = 1.4, which fails.
                return p.LocalPosition.x < -0.5f * x && p.LocalPosition.x > -1.5f * x && Mathf.Abs(Mathf.Abs(p.LocalPosition.z / x + 0.2f) - 1) < 0.1f;
            case 3:
                // Colour 3 occupies the central band between the circles, |x| < 0.5x, with no z
                // condition.
                return p.LocalPosition.x < 0.5f * x && p.LocalPosition.x > -0.5f * x;
            case 4:
                return p.LocalPosition.x < 1.5f * x && p.LocalPosition.x > 0.5f * x && Mathf.Abs(Mathf.Abs(p.LocalPosition.z / x - 0.2f) - 1) < 0.1f;
            case 5:
                return p.LocalPosition.x < 1.5f * x && p.LocalPosition.x > 0.5f * x && Mathf.Abs(Mathf.Abs(p.LocalPosition.z / x + 0.2f) - 1) < 0.1f;
            default:
                return p.LocalPosition.x > 1.5f * x;
        }
    }
    static void SetFaceAndLogo()
    {
        CombineInstance[] instances = new CombineInstance[4];
        Vector3[] face = new Vector3[12];
        Vector3[] normal = new Vector3[12];
        MeshFilter faceFilter = GameObject.Find("face").GetComponent<MeshFilter>();
        float Rx = 1.3f * R;
        // x / Rx = 1 / (1.3·√2) ≈ 0.544, so acos ≈ 0.995 rad, split into five steps of about
        // 11.4°.
        float angle = Mathf.Acos(x / Rx) / 5;
        for (int i = 0; i < 6; i++)
        {
            // Right arc, i = 0..5: runs from the point at z = x on the far right up to (x, 0, Rx)
            // above the right centre. The left arc, at i + 6, continues from (-x, 0, Rx) down to z
            // = x on the far left, giving the top half of the outline.
            face[i] = new Vector3(x + Rx * Mathf.Sin(angle * (5 - i)), 0, Rx * Mathf.Cos(angle * (5 - i)));
            // The normals fan in fixed pi/10 (18 degree) steps and do not track the vertex angle.
            normal[i] = new Vector3(Mathf.Sin(Mathf.PI / 10 * (5 - i)), 0, Mathf.Cos(Mathf.PI / 10 * (5 - i)));
            face[i + 6] = new Vector3(-x + Rx * Mathf.Sin(angle * -i), 0, Rx * Mathf.Cos(angle * -i));
            normal[i + 6] = new Vector3(Mathf.Sin(Mathf.PI / 10 * -i), 0, Mathf.Cos(Mathf.PI / 10 * -i));
        }
        Mesh tmp = PuzzleFace.CurveOutsideMeshNoRing(face, normal);
        instances[0] = new CombineInstance { mesh = tmp, transform = Matrix4x4.identity };
        // The z-mirrored copy supplies the bottom half of the outline.
        instances[1] = new CombineInstance { mesh = tmp, transform = Matrix4x4.Scale(new Vector3(1, 1, -1)) };
        tmp = PuzzleFace.CurveInsideMesh(face, new Vector3(0, 0, 1.2f * x));
        instances[2] = new CombineInstance { mesh = tmp, transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        instances[3] = new CombineInstance { mesh = tmp, transform = Matrix4x4.TRS(PuzzleFace.dY * Vector3.down, Quaternion.identity, new Vector3(1, 1, -1)) };
        // The collider is a plain 6R × 2.6R rectangle rather than the curved outline.
        faceFilter.GetComponent<MeshCollider>().sharedMesh = PuzzleFace.RectMesh(6 * R, 2.6f * R);
        faceFilter.mesh.CombineMeshes(instances);
        faceFilter.transform.Find("logo").localPosition = new Vector3(0, 0, -1.1f * R);
    }
    /// <summary>
    /// Listed in pairs ordered by increasing x, and the k-th pair lies inside the band Test accepts
    /// for colour k. For example, pair 1 sits at z = 1.2x and -0.8x, and pair 2 at 0.8x and -1.2x.
    /// </summary>
    private static readonly (Vector3, Quaternion)[] defaultPoss = new (Vector3, Quaternion)[] {
                (new Vector3(-2.2f*x, 0, 0),Quaternion.Euler(90,0,180)),(new Vector3(-1.8f*x, 0, 0),Quaternion.Euler(90, 0, 0)),
                (new Vector3(-x, 0, 1.2f* x),Quaternion.Euler(90, 0, 90)),(new Vector3(-x, 0, -0.8f* x),Quaternion.Euler(90, 0, 90)),
                (new Vector3(-x, 0, 0.8f* x),Quaternion.Euler(90, 0, -90)),(new Vector3(-x, 0, -1.2f* x),Quaternion.Euler(90, 0, -90)),
                (new Vector3(-0.2f*x, 0, 0),Quaternion.Euler(90,0,180)),(new Vector3( 0.2f*x, 0, 0),Quaternion.Euler(90, 0, 0)),
                (new Vector3(x, 0, 1.2f* x),Quaternion.Euler(90, 0, 90)),(new Vector3(x, 0, -0.8f* x),Quaternion.Euler(90, 0, 90)),
                (new Vector3(x, 0, 0.8f* x),Quaternion.Euler(90, 0, -90)),(new Vector3(x, 0, -1.2f* x),Quaternion.Euler(90, 0, -90)),
                (new Vector3(1.8f*x, 0, 0),Quaternion.Euler(90,0,180)),(new Vector3(2.2f*x, 0, 0),Quaternion.Euler(90, 0, 0))
            };
}
