/*
 * Builds a two-ring coin puzzle. Two rings centred at ±x span radii R − r to R + r, and each may
 * move only while the other is at rest. The constructor places 30 red and yellow coins on one
 * orbit, skipping one slot per colour because the rings share two slots. SetFaceAndLogo computes a
 * stadium outline and the angles where the rings' inner and outer edges cross. It merges ten
 * meshes into the shared "face" object: rim, groove floor and walls, the central lens, and the
 * island inside each ring. Test accepts a coin on its own ring, with the shared slots split by the
 * sign of z.
 */
using UnityEngine;
public class C4_1 : Level
{
    /// <summary>
    /// r = R·sin(π/16) is half the chord between slots 22.5° apart on radius R. With R = 1.6, r ≈
    /// 0.312 and coinHeight ≈ 0.104.
    /// </summary>
    static readonly float R = 1.6f,
                        r = R * Mathf.Sin(Mathf.PI / 16),
                        x = R / Tools.sqrt2,
                        coinHeight = r / 3;
    public C4_1()
    {
        tracks = new Ring[] {
                new Ring(new Vector3(-x, 0, 0), R - r, R + r, 16, () => tracks[1].onRightPosition),
                new Ring(new Vector3(x, 0, 0), R - r, R + r, 16, () => tracks[0].onRightPosition)
        };
        colors = new Color[] { Color.red, Color.yellow };
        orbits = new Orbit[] { new Orbit { sym = 1 } };
        orbits[0].Scramble = orbits[0].DefaultScramble;

        Transform ground = GameObject.Find("ground").transform;
        Mesh raw_mesh = Tools.GetCoinMesh(r, coinHeight);
        for (int i = 0; i < colors.Length; i++)
        {
            for (int j = 0; j < 16; j++)
            {
                // The circles cross at (0, 0, ±x). Red slot 2 (45°) and yellow slot 6 (135°) both
                // fall on (0, 0, x); red 14 and yellow 10 both fall on (0, 0, -x). Skipping red 2
                // and yellow 10 leaves one coin per shared slot, 32 − 2 = 30 coins, with yellow on
                // top and red below.
                if (i == 0 && j == 2 || i == 1 && j == 10)
                { continue; }
                GameObject p = new GameObject($"p0_{orbits[0].pieces.Count}");
                p.transform.SetParent(ground);
                p.AddComponent<MeshFilter>().mesh = raw_mesh;
                Material material = p.AddComponent<MeshRenderer>().material;
                material.color = colors[i];
                material.SetFloat("_Glossiness", 0.5f);
                material.SetFloat("_Metallic", 1);
                // x·(2i − 1) puts red coins around -x and yellow around +x, matching track indices
                // 0 and 1.
                orbits[0].pieces.Add(new Piece
                {
                    colorId = i,
                    orbitId = 0,
                    defaultPos = (new Vector3(x * (2 * i - 1) + R * Mathf.Cos(22.5f * Mathf.Deg2Rad * j), 0, R * Mathf.Sin(22.5f * Mathf.Deg2Rad * j)), Quaternion.identity),
                    gameObject = p
                });
            }
        }
        SetFaceAndLogo();
    }
    /// <summary>
    /// colorId doubles as the track index and ^1 picks the other ring, so only ids 0 and 1 are
    /// valid. A coin on both rings must lie at z &lt; 0 if red or z &gt; 0 if yellow, as the
    /// skipped slots set up.
    /// </summary>
    public override bool Test(Piece p)
    { return tracks[p.colorId].Test(p.LocalPosition) && (!tracks[p.colorId ^ 1].Test(p.LocalPosition) || p.LocalPosition.z * (2 * p.colorId - 1) > 0); }
    static void SetFaceAndLogo()
    {
        float Rx = 1.3f * R;
        float c = Mathf.Sin(Mathf.PI / 16);
        Vector3[] face = new Vector3[60];
        Vector3[] normal = new Vector3[60];
        // Builds a closed 60-point loop with angles rising in π/20 (9°) steps: an arc around +x
        // from 0° to 81°, a top edge, an arc around -x from 90° to 261°, a bottom edge, and an arc
        // back around +x from 270° to 351°.
        for (int i = 0; i < face.Length; i++)
        {
            if (i < 10)
            {
                face[i] = new Vector3(x + Rx * Mathf.Cos(Mathf.PI / 20 * i), 0, Rx * Mathf.Sin(Mathf.PI / 20 * i));
                normal[i] = new Vector3(Mathf.Cos(Mathf.PI / 20 * i), 0, Mathf.Sin(Mathf.PI / 20 * i));
            }
            else if (i < 20)
            {
                // Ten points run the top edge from x down to -0.8x, with the outward normal +z.
                face[i] = new Vector3(x * (15 - i) / 5, 0, Rx);
                normal[i] = Vector3.forward;
            }
            else if (i < 40)
            {
                face[i] = new Vector3(-x + Rx * Mathf.Cos(Mathf.PI / 20 * (i - 10)), 0, Rx * Mathf.Sin(Mathf.PI / 20 * (i - 10)));
                normal[i] = new Vector3(Mathf.Cos(Mathf.PI / 20 * (i - 10)), 0, Mathf.Sin(Mathf.PI / 20 * (i - 10)));
            }
            else if (i < 50)
            {
                // The bottom edge runs from -x to 0.8x at z = -Rx, meeting the arcs at 270°.
                face[i] = new Vector3(x * (i - 45) / 5, 0, -Rx);
                normal[i] = Vector3.back;
            }
            else
            {
                face[i] = new Vector3(x + Rx * Mathf.Cos(Mathf.PI / 20 * (i - 20)), 0, Rx * Mathf.Sin(Mathf.PI / 20 * (i - 20)));
                normal[i] = new Vector3(Mathf.Cos(Mathf.PI / 20 * (i - 20)), 0, Mathf.Sin(Mathf.PI / 20 * (i - 20)));
            }
        }
        GameObject plate = GameObject.Find("face");
        plate.GetComponent<MeshCollider>().sharedMesh = PuzzleFace.CurveInsideMesh(face);
        CombineInstance[] instances = new CombineInstance[10];
        instances[0] = new CombineInstance { mesh = PuzzleFace.CurveOutsideMesh(face, normal), transform = Matrix4x4.identity };
        // The floor drops by coinHeight, the depth the groove walls below reach.
        instances[1] = new CombineInstance { mesh = PuzzleFace.CurveInsideMesh(face), transform = Matrix4x4.Translate(coinHeight * Vector3.down) };
        Vector3[,] vertices = new Vector3[60, 2], normals = new Vector3[60, 2];
        // 15a is the angle around +x at which the two outer circles of radius R + r cross at x =
        // 0. That is where cos = -x/(R+r), with x/(R+r) = 1/(√2(1+c)).
        float a = (Mathf.PI / 2 + Mathf.Asin(1 / Tools.sqrt2 / (1 + c))) / 15;
        // 5b is the angle at which the inner circles of radius R − r meet at x = 0, where cos =
        // x/(R−r).
        float b = Mathf.Acos(1 / Tools.sqrt2 / (1 - c)) / 5;
        // 15·_a is the angle around +x at which the right inner circle meets the left outer
        // circle. By the law of cosines, cos = −(1−2c)/(√2(1−c)). 5·_b is the matching angle on
        // the outer circle.
        float _a = (Mathf.PI - Mathf.Acos((1 - 2 * c) / (1 - c) / Tools.sqrt2)) / 15;
        float _b = Mathf.Acos((1 + 2 * c) / (1 + c) / Tools.sqrt2) / 5;
        for (int i = 0; i < 60; i++)
        {
            // Traces the outline of the union of the outer circles, 60 points long to pair
            // index-for-index with face. i = 15 and i = 45 land on the crossings (0, 0, ±z).
            vertices[i, 0] = i < 15 ? new Vector3(x + (R + r) * Mathf.Cos(a * i), 0, (R + r) * Mathf.Sin(a * i))
                : i < 45 ? new Vector3(-x - (R + r) * Mathf.Cos(a * (i - 30)), 0, -(R + r) * Mathf.Sin(a * (i - 30)))
                : new Vector3(x + (R + r) * Mathf.Cos(a * (i - 60)), 0, (R + r) * Mathf.Sin(a * (i - 60)));
            normals[i, 0] = Vector3.up;
            vertices[i, 1] = face[i];
            normals[i, 1] = Vector3.up;
        }
        // Rows 0 and 1 hold the rings' outer outline and the stadium edge, giving the top surface
        // between them, lowered by dY.
        instances[2] = new CombineInstance { mesh = PuzzleFace.ParamRingMesh(vertices, normals), transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        for (int i = 0; i < 60; i++)
        {
            vertices[i, 1] = vertices[i, 0];
            // Each wall runs from dY below the surface down to coinHeight, where instances[1] lays
            // the floor.
            vertices[i, 0] = vertices[i, 0] + (coinHeight - PuzzleFace.dY) * Vector3.down;
            // The normals point toward the circle being traced, so the walls face into the groove.
            normals[i, 0] = normals[i, 1] = i < 15 ? new Vector3(-Mathf.Cos(a * i), 0, -Mathf.Sin(a * i))
                : i < 45 ? new Vector3(Mathf.Cos(a * (i - 30)), 0, Mathf.Sin(a * (i - 30)))
                : new Vector3(-Mathf.Cos(a * (i - 60)), 0, -Mathf.Sin(a * (i - 60)));
        }
        instances[3] = new CombineInstance { mesh = PuzzleFace.ParamRingMesh(vertices, normals), transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        vertices = new Vector3[20, 2];
        normals = new Vector3[20, 2];
        Vector3[] _face = new Vector3[20];
        for (int i = 0; i < 20; i++)
        {
            // Traces the lens where the two inner disks overlap: the left circle's right arc to
            // the top crossing, the right circle's left arc to the bottom crossing, then back.
            vertices[i, 0] = _face[i] = i < 5 ? new Vector3(-x + (R - r) * Mathf.Cos(b * i), 0, (R - r) * Mathf.Sin(b * i))
                                : i < 15 ? new Vector3(x - (R - r) * Mathf.Cos(b * (i - 10)), 0, -(R - r) * Mathf.Sin(b * (i - 10)))
                                : new Vector3(-x + (R - r) * Mathf.Cos(b * (i - 20)), 0, (R - r) * Mathf.Sin(b * (i - 20)));
            normals[i, 0] = i < 5 ? new Vector3(Mathf.Cos(b * i), 0, Mathf.Sin(b * i))
                : i < 15 ? new Vector3(-Mathf.Cos(b * (i - 10)), 0, -Mathf.Sin(b * (i - 10)))
                : new Vector3(Mathf.Cos(b * (i - 20)), 0, Mathf.Sin(b * (i - 20)));
            vertices[i, 1] = vertices[i, 0] + (coinHeight - PuzzleFace.dY) * Vector3.down;
            normals[i, 1] = normals[i, 0];
        }
        instances[4] = new CombineInstance { mesh = PuzzleFace.ParamRingMesh(vertices, normals), transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        // Caps the central lens at the lowered surface height.
        instances[5] = new CombineInstance { mesh = PuzzleFace.CurveInsideMesh(_face), transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        vertices = new Vector3[40, 2];
        normals = new Vector3[40, 2];
        _face = new Vector3[40];
        for (int i = 0; i < 40; i++)
        {
            // Traces the island inside the right ring: the inner circle from 0 to ±15·_a, notched
            // by the left outer circle over ±5·_b.
            vertices[i, 0] = _face[i] = i < 15 ? new Vector3(x + (R - r) * Mathf.Cos(_a * i), 0, (R - r) * Mathf.Sin(_a * i))
                                : i < 25 ? new Vector3(-x + (R + r) * Mathf.Cos(_b * (20 - i)), 0, (R + r) * Mathf.Sin(_b * (20 - i)))
                                : new Vector3(x + (R - r) * Mathf.Cos(_a * (i - 40)), 0, (R - r) * Mathf.Sin(_a * (i - 40)));
            vertices[i, 1] = vertices[i, 0] + (coinHeight - PuzzleFace.dY) * Vector3.down;
            normals[i, 0] = i < 15 ? new Vector3(Mathf.Cos(_a * i), 0, Mathf.Sin(_a * i))
                : i < 25 ? new Vector3(-Mathf.Cos(_b * (20 - i)), 0, -Mathf.Sin(_b * (20 - i)))
                : new Vector3(Mathf.Cos(_a * (i - 40)), 0, Mathf.Sin(_a * (i - 40)));
            normals[i, 1] = normals[i, 0];
        }
        instances[6] = new CombineInstance { mesh = PuzzleFace.ParamRingMesh(vertices, normals), transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        instances[7] = new CombineInstance { mesh = PuzzleFace.CurveInsideMesh(_face, x * Vector3.right), transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        for (int i = 0; i < 40; i++)
        {
            // Traces the same island mirrored for the left ring.
            vertices[i, 0] = _face[i] = i < 5 ? new Vector3(x - (R + r) * Mathf.Cos(_b * -i), 0, -(R + r) * Mathf.Sin(_b * -i))
                                : i < 35 ? new Vector3(-x - (R - r) * Mathf.Cos(_a * (i - 20)), 0, -(R - r) * Mathf.Sin(_a * (i - 20)))
                                : new Vector3(x - (R + r) * Mathf.Cos(_b * (40 - i)), 0, -(R + r) * Mathf.Sin(_b * (40 - i)));
            vertices[i, 1] = vertices[i, 0] + (coinHeight - PuzzleFace.dY) * Vector3.down;
            normals[i, 0] = i < 5 ? new Vector3(Mathf.Cos(_b * -i), 0, Mathf.Sin(_b * -i))
                : i < 35 ? new Vector3(-Mathf.Cos(_a * (i - 20)), 0, -Mathf.Sin(_a * (i - 20)))
                : new Vector3(Mathf.Cos(_b * (40 - i)), 0, Mathf.Sin(_b * (40 - i)));
            normals[i, 1] = normals[i, 0];
        }
        instances[8] = new CombineInstance { mesh = PuzzleFace.ParamRingMesh(vertices, normals), transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        instances[9] = new CombineInstance { mesh = PuzzleFace.CurveInsideMesh(_face, x * Vector3.left), transform = Matrix4x4.Translate(PuzzleFace.dY * Vector3.down) };
        plate.GetComponent<MeshFilter>().mesh.CombineMeshes(instances);
        plate.transform.Find("logo").localPosition = new Vector3(0, 0, -1.2f * R);
    }
}
