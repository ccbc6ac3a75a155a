/*
 * Builds procedural meshes for a flat puzzle face and installs them on the scene object named
 * "face". The face is a top surface (a rectangle or a fan-filled outline) plus a rounded bevel
 * that runs from its rim outward and downward. The bevel methods turn outline points and their
 * outward normals into a grid of samples, and ParamMesh or ParamRingMesh triangulates that grid
 * row by row. The Set methods combine the top, lowered by dY, with the bevel to make the visible
 * mesh, give the collider the unlowered top alone, and move the "logo" child. All heights come
 * from the shared constants, so the lowered top meets the bevel's first row exactly.
 */
using UnityEngine;

public static class PuzzleFace
{
    /// <summary>
    /// The bevel is a quarter ellipse with horizontal radius P and vertical radius Y - dY, centred
    /// Y below each outline point; vArcNum is the number of steps along it.
    /// </summary>
    public static readonly float P = 0.5f, dY = 0.01f, Y = 0.3f;
    public static readonly int vArcNum = 5;

    /// <summary>
    /// Makes a flat quad in the XZ plane, centred on the origin, facing up; it is two triangles
    /// sharing vertex 0.
    /// </summary>
    public static Mesh RectMesh(float width, float height)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] {
           new Vector3(width/2,0,height/2),new Vector3(-width/2,0,height/2),
           new Vector3(-width/2,0,-height/2),new Vector3(width/2,0,-height/2),
        };
        mesh.normals = new Vector3[] {
           Vector3.up, Vector3.up, Vector3.up, Vector3.up,
        };
        mesh.triangles = new int[] {
           0,2,1,0,3,2
        };
        return mesh;
    }

    /// <summary>
    /// Flattens a rows-by-columns grid into vertex index i*columns+j and emits two triangles per
    /// cell. For example, a 2x3 grid gives 6 vertices, 2 cells and 12 indices. The normals array
    /// must match the points array in shape.
    /// </summary>
    public static Mesh ParamMesh(Vector3[,] points,Vector3[,] normals)
    {
        Vector3[] ps = new Vector3[points.Length], ns = new Vector3[points.Length];
        int[] ts = new int[(points.GetLength(0) - 1) * (points.GetLength(1) - 1) * 6];
        int ti = -1;

        for (int i = 0; i < points.GetLength(0); i++)
            for (int j = 0; j < points.GetLength(1); j++)
            {
                ps[i * points.GetLength(1) + j] = points[i, j];
                ns[i * points.GetLength(1) + j] = normals[i, j];

                // The last row and the last column start no cell, so each cell's +1 neighbours
                // stay inside the grid.
                if (i != points.GetLength(0) - 1 && j != points.GetLength(1) - 1)
                {
                    ts[++ti] = i * points.GetLength(1) + j;
                    ts[++ti] = (i + 1) * points.GetLength(1) + j;
                    ts[++ti] = (i + 1) * points.GetLength(1) + j + 1;
                    ts[++ti] = i * points.GetLength(1) + j;
                    ts[++ti] = (i + 1) * points.GetLength(1) + j + 1;
                    ts[++ti] = i * points.GetLength(1) + j + 1;
                }
            }

        return new Mesh() { vertices = ps, normals = ns, triangles = ts };
    }

    /// <summary>
    /// Same as ParamMesh, but the last row is also joined to the first, which closes the surface
    /// into a loop; hence it needs rows rather than rows-1 cells of indices.
    /// </summary>
    public static Mesh ParamRingMesh(Vector3[,] points, Vector3[,] normals)
    {
        Vector3[] ps = new Vector3[points.Length], ns = new Vector3[points.Length];
        int[] ts = new int[points.GetLength(0) * (points.GetLength(1) - 1) * 6];
        int ti = -1;

        for (int i = 0; i < points.GetLength(0); i++)
            for (int j = 0; j < points.GetLength(1); j++)
            {
                ps[i * points.GetLength(1) + j] = points[i, j];
                ns[i * points.GetLength(1) + j] = normals[i, j];

                if (j != points.GetLength(1) - 1)
                {
                    int i2 = (i + 1) % points.GetLength(0);
                    ts[++ti] = i * points.GetLength(1) + j;
                    ts[++ti] = i2 * points.GetLength(1) + j;
                    ts[++ti] = i2 * points.GetLength(1) + j + 1;
                    ts[++ti] = i * points.GetLength(1) + j;
                    ts[++ti] = i2 * points.GetLength(1) + j + 1;
                    ts[++ti] = i * points.GetLength(1) + j + 1;
                }
            }

        return new Mesh() { vertices = ps, normals = ns, triangles = ts };
    }

    public static Mesh CurveInsideMesh(Vector3[] p)
    {
        return CurveInsideMesh(p, Vector3.zero);
    }

    /// <summary>
    /// Fills a closed outline as a triangle fan around center, which is stored after the outline as
    /// the last vertex.
    /// </summary>
    public static Mesh CurveInsideMesh(Vector3[] p,Vector3 center)
    {
        Vector3[] ps = new Vector3[p.Length+1], ns = new Vector3[p.Length+1];
        int[] ts = new int[p.Length * 3];

        ps[p.Length] = center;
        ns[p.Length] = Vector3.up;

        for (int i = 0; i < p.Length; i++)
        {
            ps[i] = p[i];
            ns[i] = Vector3.up;

            // Winding is center, next, current, and the modulo joins the last point back to the
            // first.
            ts[i * 3 + 0] = p.Length;
            ts[i * 3 + 1] = (i+1)%p.Length;
            ts[i * 3 + 2] = i;
        }

        return new Mesh() { vertices = ps, normals = ns, triangles = ts };
    }

    /// <summary>
    /// For each outline point i, samples the bevel from angle 0 to 90 degrees, uses point i's arc
    /// as grid row i, and closes the outline into a ring.
    /// </summary>
    public static Mesh CurveOutsideMesh(Vector3[] p,Vector3[] n)
    {
        Vector3[,] ps = new Vector3[p.Length,vArcNum+1], ns = new Vector3[p.Length,vArcNum+1];

        for (int i = 0; i < p.Length; i++)
            for (int j = 0; j <= vArcNum; j++)
            {
                // At j=0, sin is 0 and cos is 1, so the point sits dY below p. At j=vArcNum it
                // sits Y below p and P out along n[i].
                ps[i, j] = p[i] + Y * Vector3.down
                           + P * Mathf.Sin(Mathf.PI / 2 / vArcNum * j) * n[i]
                           + (Y - dY) * Mathf.Cos(Mathf.PI / 2 / vArcNum * j) * Vector3.up;
                // This is the ellipse normal: it swaps the two radii against the position terms,
                // turning from straight up at the rim to n[i] at the bottom.
                ns[i,j] = Vector3.Normalize(
                    P * Mathf.Cos(Mathf.PI / 2 / vArcNum * j) * Vector3.up
                    + (Y-dY) * Mathf.Sin(Mathf.PI / 2 / vArcNum * j) * n[i]
                    );
            }

        return ParamRingMesh(ps, ns);
    }

    /// <summary>
    /// Identical samples, but the outline stays open, so no faces join the last point to the first.
    /// </summary>
    public static Mesh CurveOutsideMeshNoRing(Vector3[] p, Vector3[] n)
    {
        Vector3[,] ps = new Vector3[p.Length, vArcNum + 1], ns = new Vector3[p.Length, vArcNum + 1];

        for (int i = 0; i < p.Length; i++)
            for (int j = 0; j <= vArcNum; j++)
            {
                ps[i, j] = p[i] + Y * Vector3.down
                           + P * Mathf.Sin(Mathf.PI / 2 / vArcNum * j) * n[i]
                           + (Y - dY) * Mathf.Cos(Mathf.PI / 2 / vArcNum * j) * Vector3.up;
                ns[i, j] = Vector3.Normalize(
                    P * Mathf.Cos(Mathf.PI / 2 / vArcNum * j) * Vector3.up
                    + (Y - dY) * Mathf.Sin(Mathf.PI / 2 / vArcNum * j) * n[i]
                    );
            }

        return ParamMesh (ps, ns);
    }

    /// <summary>
    /// The collider gets the top at the outline's own height. The visible top is lowered by dY so
    /// that it meets the bevel's first row, which starts dY below the outline.
    /// </summary>
    public static void SetCurveFaceAndLogo(Vector3[] p, Vector3[] n,Vector3 logoPos)
    {
        var face = GameObject.Find("face");
        var inside = CurveInsideMesh(p);
        face.GetComponent<MeshCollider>().sharedMesh = inside;
        CombineInstance[] combine = new CombineInstance[2];

        combine[0].mesh = inside;
        combine[0].transform = Matrix4x4.Translate(dY * Vector3.down);

        combine[1].mesh = CurveOutsideMesh(p, n);
        combine[1].transform = Matrix4x4.identity;

        var mesh = new Mesh();
        mesh.CombineMeshes(combine);

        face.GetComponent<MeshFilter>().mesh = mesh;
        face.transform.Find("logo").localPosition = logoPos;
    }

    /// <summary>
    /// Builds a rectangular face whose bevel has rounded corners. Each corner is repeated 7 times,
    /// with normals fanning through 90 degrees.
    /// </summary>
    public static void SetRectFaceAndLogo(float width,float height)
    {
        GameObject face = GameObject.Find("face");

        var rect = RectMesh(width, height);

        face.GetComponent<MeshCollider>().sharedMesh = rect;
        
        var ps = new Vector3[28];
        var ns = new Vector3[ps.Length];

        for (int i = 0; i < ps.Length; i++)
        {
            // The corner index is i/7: 0 is (+x,+z), 1 is (-x,+z), 2 is (-x,-z), 3 is (+x,-z).
            ps[i] = new Vector3((i / 7 == 0 || i/7==3 ? 1 : -1) * width / 2,0, (i / 7 < 2 ? 1 : -1) * height / 2);
            // The normal angle is 15 degrees times (corner*6 + i%7). For i=9 this is corner 1 at
            // 120 degrees. The last sample of one corner and the first of the next share a normal,
            // so the bevel between them is straight.
            ns[i] = new Vector3(Mathf.Cos(Mathf.PI / 12 * ((i / 7) * 6 + i % 7)),0, Mathf.Sin(Mathf.PI / 12 * ((i / 7) * 6 + i % 7)));
        }

        var cOut = CurveOutsideMesh(ps, ns);
        CombineInstance[] combine = new CombineInstance[2];

        combine[0].mesh = rect;
        combine[0].transform = Matrix4x4.Translate(dY * Vector3.down);

        combine[1].mesh = cOut;
        combine[1].transform = Matrix4x4.identity;

        var mesh = new Mesh();
        mesh.CombineMeshes(combine);
        mesh.Optimize(); // fix batch problem

        face.GetComponent<MeshFilter>().mesh = mesh;
        // Places the logo 0.5 in from the +x side and 0.4 in from the -z side.
        face.transform.Find("logo").localPosition =  
            new Vector3(width/2-0.5f,0,0.4f -height/2);
    }
}
