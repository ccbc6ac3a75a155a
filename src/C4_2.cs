/*
 * Sets up a puzzle level with four tracks around three circles in a row on the xz-plane: a
 * 24-position curve made of four arcs, two 12-position rings centred at ±x, and a 4-position
 * circle at the origin whose index parity chooses which of the others is enabled. Orbit 0 carries
 * coins along the curve, while orbit 1 holds one gray disc built by GetCenterCircleMesh. The
 * constructor then calls SetFaceAndLogo, which rebuilds the collider and mesh of the scene object
 * named "face" from a stadium outline, grooves and mirrored copies. Test decides each piece's
 * expected color from where it sits.
 */
using UnityEngine;

public class C4_2 : Level {
    public C4_2() {
        // Indices 0, 1 and 2 match the colorId values Test expects on the left half, on the right
        // half and inside tracks[3]; id 3, used by the center disc, has no entry here.
        colors = new Color[] { Color.blue, Color.green, new Color(0.9f, 0.3f, 0.6f) };
        // Track order matters: every predicate below casts tracks[3] to Circle, so that slot must
        // keep the Circle. The lambdas read the field only when called, so they can refer to the
        // array being built here.
        tracks = new Track[] { new Curve(
            new Curve.Segment[] { // layed at right, top, left, bottom
                Curve.FromArc(new Vector3(x, 0f, 0f), R, r, -135f, 270f, 0, 9),
                Curve.FromArc(new Vector3(0f, 0f, x), R, r, -45f, -90f, 9, 12),
                Curve.FromArc(new Vector3(-x, 0f, 0f), R, r, 45f, 270f, 12, 21),
                Curve.FromArc(new Vector3(0f, 0f, -x), R, r, 135f, -90f, 21, 24)
            }, r, 24, Vector3.zero, 2f, () => {
                // The curve is enabled when the center circle's canonical index is even; the rings
                // check for odd, so the curve and the rings are not enabled together.
                return (tracks[3] as Circle).GetCanonicalIndex() % 2 == 0;
            }),
            new Ring(new Vector3(-x, 0f, 0f), R - r, R + r, 12, () => {
                return (tracks[3] as Circle).GetCanonicalIndex() % 2 == 1;
            }),
            new Ring(new Vector3(x, 0f, 0f), R - r, R + r, 12, () => {
                return (tracks[3] as Circle).GetCanonicalIndex() % 2 == 1;
            }),
            new Circle(Vector3.zero, R, 4, () => {
                // For an even index this returns the curve's onRightPosition, for an odd one that
                // of tracks[1], the ring at -x.
                return (tracks[3] as Circle).GetCanonicalIndex() % 2 == 0 ? tracks[0].onRightPosition : tracks[1].onRightPosition;
            }),
        };

        orbits = new Orbit[2];
        // Orbit 0 is set up with curve indices 9, 18 and 24 and a coin mesh built from r and
        // coinHeight.
        InitCoinOrbit(0, new int[] { 9, 18, 24 }, Tools.GetCoinMesh(r, coinHeight));
        orbits[0].sym = 1;
        orbits[0].Scramble = orbits[0].DefaultScramble;
        orbits[0].InitDefaultState(Test, Orbit.FromCurveNoLay(tracks[0] as Curve));

        // The center disc is a plain child of the menu's ground object, gray and matte with
        // shadows off; its Orbit and Piece are filled in by hand below rather than through
        // InitCoinOrbit.
        GameObject p1_1 = new GameObject("p1_1");
        p1_1.transform.SetParent(Camera.main.GetComponent<Menu>().ground.transform);
        p1_1.AddComponent<MeshFilter>().mesh = GetCenterCircleMesh();
        MeshRenderer r1_1 = p1_1.AddComponent<MeshRenderer>();
        r1_1.material.color = Color.gray;
        r1_1.material.SetFloat("_Glossiness", 0f);
        r1_1.material.SetFloat("_Metallic", 0f);
        r1_1.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        r1_1.receiveShadows = false;
        orbits[1] = new Orbit { sym = 2 };
        // Scramble for this orbit is the same delegate as Solve.
        orbits[1].Scramble = orbits[1].Solve;
        // colorId 3 makes Test accept this piece wherever it is.
        orbits[1].pieces.Add(new Piece { colorId = 3, orbitId = 1, defaultPos = (Vector3.zero, Quaternion.identity), gameObject = p1_1 });

        SetFaceAndLogo();
    }

    /// <summary>
    /// A piece passes when its colorId matches the region of its local position: any position
    /// tracks[3].Test accepts needs 2, otherwise x &gt; 0 needs 1 and x &lt;= 0 needs 0. For
    /// example a piece with colorId 0 at x = 2 outside the circle fails, because 1 is expected.
    /// </summary>
    public override bool Test(Piece p) {
        return p.colorId == 3 
            || p.colorId == (tracks[3].Test(p.LocalPosition) ? 2 : p.LocalPosition.x > 0 ? 1 : 0);
    }

    static void SetFaceAndLogo() {
        // The outline's end caps use 1.3 times the circle radius, so with R = 1.4 each cap has
        // radius 1.82.
        float ratio = 1.3f;
        float R2 = ratio * R;

        Vector3[] vertices = new Vector3[60];
        Vector3[] normals = new Vector3[60];
        // Builds a closed stadium outline in steps of π/20: i 0..9 sweep the right cap from 0 to
        // 81°, i 10..19 run along z = R2 from x to -0.8x, i 20..39 sweep the left cap from 90° to
        // 261°, i 40..49 run along z = -R2 from -x to 0.8x, and i 50..59 finish the right cap from
        // 270° to 351°, so each part starts where the previous one ended.
        for (int i = 0; i < vertices.Length; i++) {
            if (i < 10) {
                vertices[i] = new Vector3(x + R2 * Mathf.Cos(Mathf.PI / 20f * i), 0f, R2 * Mathf.Sin(Mathf.PI / 20f * i));
                normals[i] = new Vector3(Mathf.Cos(Mathf.PI / 20f * i), 0f, Mathf.Sin(Mathf.PI / 20f * i));
            }
            else if (i < 20) {
                vertices[i] = new Vector3(x * (15 - i) / 5f, 0f, R2);
                normals[i] = Vector3.forward;
            }
            else if (i < 40) {
                vertices[i] = new Vector3(-x + R2 * Mathf.Cos(Mathf.PI / 20f * (i - 10)), 0f, R2 * Mathf.Sin(Mathf.PI / 20f * (i - 10)));
                normals[i] = new Vector3(Mathf.Cos(Mathf.PI / 20f * (i - 10)), 0f, Mathf.Sin(Mathf.PI / 20f * (i - 10)));
            }
            else if (i < 50) {
                vertices[i] = new Vector3(x*(i-45)/5f, 0f, -R2);
                normals[i] = Vector3.back;
            }
            else {
                vertices[i] = new Vector3(x + R2 * Mathf.Cos(Mathf.PI / 20f * (i - 20)), 0f, R2 * Mathf.Sin(Mathf.PI / 20f * (i - 20)));
                normals[i] = new Vector3(Mathf.Cos(Mathf.PI / 20f * (i - 20)), 0f, Mathf.Sin(Mathf.PI / 20f * (i - 20)));
            }
        }

        GameObject face = GameObject.Find("face");
        // The collider gets the filled outline, while combine[0] takes CurveOutsideMesh of the
        // same points with their outward normals.
        face.GetComponent<MeshCollider>().sharedMesh = PuzzleFace.CurveInsideMesh(vertices);

        CombineInstance[] combine = new CombineInstance[10];
        combine[0] = new CombineInstance { mesh = PuzzleFace.CurveOutsideMesh(vertices, normals), transform = Matrix4x4.identity };

        // The first ring joins an inner contour in column 0 to the stadium outline in column 1,
        // index for index; the inner contour follows the outer edge of the right ring, the top of
        // the center circle, the left ring and the bottom of the center circle.
        Vector3[,] vertices2 = new Vector3[60, 2], normals2 = new Vector3[60, 2];
        // deg and deg2 are angular steps, each a twelfth of π minus a Tools.CosineLaw angle, used
        // at radii R+r and R-r; deg3 is a third of another such angle.
        float deg = (Mathf.PI - Tools.CosineLaw(1f + Tools.sin15, Tools.sqrt2, 1f)) / 12f;
        float deg2 = (Mathf.PI - Tools.CosineLaw(1f - Tools.sin15, Tools.sqrt2, 1f)) / 12f;
        float deg3 = Tools.CosineLaw(1f, Tools.sqrt2, 1f - Tools.sin15) / 3f;

        for (int i = 0; i < 60; i++) {
            // At i = 15 the center-top branch gives (0, 0, R) and at i = 30 the left branch gives
            // (-x-(R+r), 0, 0), the leftmost point; i = 0 and i = 60 would both land on (x+R+r, 0,
            // 0), which closes the loop.
            vertices2[i,0] = (i < 12) ? new Vector3(x + (R + r) * Mathf.Cos(deg * i), 0f, (R + r) * Mathf.Sin(deg * i))
                : (i < 18) ? new Vector3(R * -Mathf.Sin(deg * (i - 15)), 0f, R * Mathf.Cos(deg * (i - 15)))
                : (i < 42) ? new Vector3(-x - (R + r) * Mathf.Cos(deg * (i - 30)), 0f, -(R + r) * Mathf.Sin(deg * (i - 30)))
                : (i < 48) ? new Vector3(R * Mathf.Sin(deg * (i - 45)), 0f, -R * Mathf.Cos(deg * (i - 45)))
                : new Vector3(x + (R + r) * Mathf.Cos(deg * (i - 60)), 0f, (R + r) * Mathf.Sin(deg * (i - 60)));
            normals2[i, 0] = Vector3.up;
            vertices2[i, 1] = vertices[i];
            normals2[i, 1] = Vector3.up;
        }

        // Every part of the face is lowered by PuzzleFace.dY.
        combine[1] = new CombineInstance { mesh = PuzzleFace.ParamRingMesh(vertices2, normals2), transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };

        vertices2 = new Vector3[25, 2];
        normals2 = new Vector3[25, 2];
        // big_inner is the outer wall of the right groove: 25 points at radius R+r spanning
        // ±12·deg, dropped by coinHeight - dY, with normals pointing toward the right circle's
        // centre.
        for (int i = 0; i < 25; i++) {
            vertices2[i,1] = new Vector3(x + (R + r) * Mathf.Cos(deg * (i - 12)), 0f, (R + r) * Mathf.Sin(deg * (i - 12)));
            vertices2[i,0] = vertices2[i,1] + (coinHeight - PuzzleFace.dY) * Vector3.down;
            normals2[i,0] = new Vector3(-Mathf.Cos(deg * (i - 12)), 0f, -Mathf.Sin(deg * (i - 12)));
            normals2[i,1] = normals2[i,0];
        }
        Mesh big_inner = PuzzleFace.ParamMesh(vertices2, normals2);

        combine[2] = new CombineInstance { mesh = big_inner, transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        // Scaling x by -1 mirrors a right-side part onto the left ring, so each of these meshes is
        // built once.
        combine[3] = new CombineInstance { mesh = big_inner, transform = Matrix4x4.TRS(PuzzleFace.dY * Vector3.down, Quaternion.identity, new Vector3(-1f,1f,1f)) };

        // small_inner is the groove floor, from the bottom edge of the wall just built inward to
        // radius R-r at height dY - coinHeight, spanning ±12·deg2.
        for (int i = 0; i < 25; i++) {
            vertices2[i,1] = vertices2[i,0];
            vertices2[i,0] = new Vector3(x + (R - r) * Mathf.Cos(deg2 * (i - 12)), PuzzleFace.dY - coinHeight, (R - r) * Mathf.Sin(deg2 * (i - 12)));
            normals2[i,0] = normals2[i,1] = Vector3.up;
        }
        Mesh small_inner = PuzzleFace.ParamMesh(vertices2, normals2);

        combine[4] = new CombineInstance { mesh = small_inner, transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        combine[5] = new CombineInstance { mesh = small_inner, transform = Matrix4x4.TRS(PuzzleFace.dY * Vector3.down, Quaternion.identity, new Vector3(-1f, 1f, 1f)) };

        // small_side is the groove's inner wall, rising from the floor's inner edge to y = 0 with
        // normals pointing away from the right centre; its top edge is also kept in
        // vertices[0..24] for the next fill.
        vertices = new Vector3[30];
        for (int i = 0; i < 25; i++) {
            vertices2[i,1] = vertices2[i,0];
            vertices[i] = vertices2[i,0] = new Vector3(vertices2[i,1].x, 0f, vertices2[i,1].z);
            normals2[i,0] = normals2[i,1] = new Vector3(Mathf.Cos(deg2 * (i - 12)), 0f, Mathf.Sin(deg2 * (i - 12)));
        }
        Mesh small_side = PuzzleFace.ParamMesh(vertices2, normals2);

        combine[6] = new CombineInstance { mesh = small_side, transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        combine[7] = new CombineInstance { mesh = small_side, transform = Matrix4x4.TRS(PuzzleFace.dY * Vector3.down, Quaternion.identity, new Vector3(-1, 1, 1)) };

        // Five points on the radius R center circle, from angle 2·deg3 down to -2·deg3, close the
        // outline, so right covers the region between the groove's inner edge and the center
        // circle.
        for (int i = 25; i < 30; i++) {
            vertices[i] = new Vector3(R * Mathf.Cos(deg3 * (27 - i)), 0f, R * Mathf.Sin(deg3 * (27 - i)));
        }

        Mesh right = PuzzleFace.CurveInsideMesh(vertices, x * Vector3.right);

        combine[8] = new CombineInstance { mesh = right, transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        combine[9] = new CombineInstance { mesh = right, transform = Matrix4x4.TRS(PuzzleFace.dY * Vector3.down, Quaternion.identity, new Vector3(-1, 1, 1)) };

        // CombineMeshes replaces the face mesh's contents with all ten parts.
        face.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        // The logo sits on the lower side at z = -1.2R, inside the outline's edge at -1.3R.
        face.transform.Find("logo").localPosition = new Vector3(0f, 0f, -1.2f * R);
    }

    static Mesh GetCenterCircleMesh() {
        CombineInstance[] combine = new CombineInstance[9];
        Vector3[] vertices = new Vector3[40];
        // deg1, deg2 and deg3 split three Tools.CosineLaw angles into 5 steps each, used for the
        // outer arc at R+r, the center circle at R and the inner arc at R-r.
        float deg1 = Tools.CosineLaw(x, R + r, R) / 5f;
        float deg2 = Tools.CosineLaw(R, x, R - r) / 5f;
        float deg3 = Tools.CosineLaw(x, R - r, R) / 5f;
        for (int i = 0; i < 40; i++) {
            // The disc outline has 40 points: i 0..9 follow radius R+r around (0, 0, x), i 10..19
            // the left side of the radius R circle, i 20..29 radius R+r around (0, 0, -x), and i
            // 30..39 the right side. At i = 5 the first branch gives (0, 0, x-(R+r)).
            vertices[i] = (i < 10) ? new Vector3((R + r) * Mathf.Sin(deg1 * (5 - i)), 0f, x + (R + r) * -Mathf.Cos(deg1 * (5 - i))) 
                : (i < 20) ? new Vector3(R * -Mathf.Cos(deg2 * (i - 15)), 0f, R * -Mathf.Sin(deg2 * (i - 15)))
                : (i < 30) ? new Vector3((R + r) * -Mathf.Sin(deg1 * (25 - i)), 0f, -x + (R + r) * Mathf.Cos(deg1 * (25 - i)))
                : new Vector3(R * Mathf.Cos(deg2 * (i - 35)), 0f, R * Mathf.Sin(deg2 * (i - 35)));
        }

        combine[0] = new CombineInstance { mesh = PuzzleFace.CurveInsideMesh(vertices), transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };

        Vector3[,] vertices2 = new Vector3[11, 2], normals2 = new Vector3[11, 2];

        // Each wall, floor and top strip uses points 0..10 along the top arc, and scaling z by -1
        // copies it to the bottom arc; outer_wall drops from y = 0 by coinHeight - dY with normals
        // pointing toward (0, 0, x).
        for (int i = 0; i < 11; i++) {
            vertices2[i, 0] = vertices[i];
            vertices2[i, 1] = vertices[i] + (coinHeight - PuzzleFace.dY) * Vector3.down;
            normals2[i, 0] = new Vector3(Mathf.Sin(deg1 * (5 - i)), 0f, Mathf.Cos(deg1 * (5 - i)));
            normals2[i, 1] = normals2[i,0];
        }
        Mesh outer_wall = PuzzleFace.ParamMesh(vertices2, normals2);
        combine[1] = new CombineInstance { mesh = outer_wall, transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        combine[2] = new CombineInstance { mesh = outer_wall, transform = Matrix4x4.TRS(PuzzleFace.dY * Vector3.down, Quaternion.identity, new Vector3(1f, 1f, -1f)) };

        // floor runs from the wall's bottom edge to radius R-r around (0, 0, x) at height dY -
        // coinHeight.
        for (int i = 0; i < 11; i++) {
            vertices2[i,0] = vertices2[i,1];
            vertices2[i,1] = new Vector3((R-r)*Mathf.Sin(deg3 * (5 - i)), PuzzleFace.dY - coinHeight, x + (R - r) * -Mathf.Cos(deg3 * (5 - i)));
            normals2[i,0] = normals2[i,1] = Vector3.up;
        }

        Mesh floor = PuzzleFace.ParamMesh(vertices2, normals2);
        combine[3] = new CombineInstance { mesh = floor, transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        combine[4] = new CombineInstance { mesh = floor, transform = Matrix4x4.TRS(PuzzleFace.dY * Vector3.down, Quaternion.identity, new Vector3(1f, 1f, -1f)) };

        // inner_wall climbs back up by coinHeight - dY with normals facing away from (0, 0, x).
        for (int i = 0; i < 11; i++) {
            vertices2[i, 0] = vertices2[i, 1];
            vertices2[i,1] = vertices2[i,0] + (coinHeight - PuzzleFace.dY) * Vector3.up;
            normals2[i,0] = normals2[i,1] = new Vector3(- Mathf.Sin(deg3 * (5 - i)), 0f, -Mathf.Cos(deg3 * (5 - i)));
        }

        Mesh inner_wall = PuzzleFace.ParamMesh(vertices2, normals2);
        combine[5] = new CombineInstance { mesh = inner_wall, transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        combine[6] = new CombineInstance { mesh = inner_wall, transform = Matrix4x4.TRS(PuzzleFace.dY * Vector3.down, Quaternion.identity, new Vector3(1f, 1f, -1f)) };

        // top bridges the inner wall's top edge and the radius R circle at y = 0.
        for (int i = 0; i < 11; i++) {
            vertices2[i,0] = vertices2[i,1];
            vertices2[i,1] = new Vector3(R * Mathf.Sin(deg2 * (5 - i)), 0f, R * Mathf.Cos(deg2 * (5 - i)));
            normals2[i,0] = normals2[i,1] = Vector3.up;
        }

        Mesh top = PuzzleFace.ParamMesh(vertices2, normals2);
        combine[7] = new CombineInstance { mesh = top, transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        combine[8] = new CombineInstance { mesh = top, transform = Matrix4x4.TRS(PuzzleFace.dY * Vector3.down, Quaternion.identity, new Vector3(1f, 1f, -1f)) };

        Mesh all = new Mesh();
        all.CombineMeshes(combine);
        return all;
    }

    /// <summary>
    /// Static initializers run in textual order, so R must stay above r and x, and r above
    /// coinHeight, or a derived value would read 0. Each ring spans R-r to R+r around a centre at
    /// distance x from the origin.
    /// </summary>
    private static readonly float R = 1.4f;
    private static readonly float r = R * Tools.sin15;
    private static readonly float x = R * Tools.sqrt2;
    private static readonly float coinHeight = r / 3f;
}
