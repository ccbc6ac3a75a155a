/*
 * Holds shared numeric constants, a unit square mesh and a procedurally built coin mesh. It also
 * has small helpers: closeness tests, random permutations, and angles for vectors in the
 * horizontal XZ plane. The helpers keep no state beyond these static fields.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> Common functions and fields used in this task. </summary>
internal static class Tools
{
    public static float sqrt2 = Mathf.Sqrt(2), sqrt3 = Mathf.Sqrt(3), sqrt5 = Mathf.Sqrt(5), sqrt6 = sqrt2 * sqrt3;
    /// <summary>
    /// Sine and cosine of 15 degrees (PI/12 radians).
    /// </summary>
    public static float sin15 = Mathf.Sin(Mathf.PI / 12), cos15 = Mathf.Cos(Mathf.PI / 12);
    /// <summary>
    /// Same shape as PuzzleFace.RectMesh(1, 1).
    /// </summary>
    public static Mesh squareMesh = new Mesh()
    {
        vertices = new Vector3[] {
           new Vector3(0.5f,0,0.5f),new Vector3(-0.5f,0,0.5f),
           new Vector3(-0.5f,0,-0.5f),new Vector3(0.5f,0,-0.5f),
        },
        normals = new Vector3[] {
           Vector3.up, Vector3.up, Vector3.up, Vector3.up,
        },
        triangles = new int[] {
           0,2,1,0,3,2
        }
    };

    /// <summary>
    /// Builds a coin from 20 slices of 18 degrees each. Each slice has 9 vertices: the outer wall,
    /// the outer chamfer, the flat top ring, the inner chamfer, and one vertex for the recessed
    /// disc. Repeated positions carry different normals, which gives hard edges. Strips use 20*4*6
    /// = 480 indices and the disc fan 60, for 540 in total.
    /// </summary>
    public static Mesh GetCoinMesh(float R, float height)
    {
        // generate mesh
        Vector3[] ps = new Vector3[181], ns = new Vector3[ps.Length];
        int[] ts = new int[540];
        // For R=1: the wall reaches radius 1, the chamfer ends at 0.9, the flat ring runs to 0.7,
        // and the inner slope drops to radius 0.6 at depth 0.1.
        float r = R * 0.6f, h = R * 0.1f;
        // Index 180 is the centre of the disc, recessed h below the top.
        ps[180] = h * Vector3.down; ns[180] = Vector3.up;
        int ti = -1;
        for (int i = 0; i < 20; i++)
        {
            ps[i * 9 + 0] = new Vector3(R * Mathf.Cos(Mathf.PI / 10 * i), -height, R * Mathf.Sin(Mathf.PI / 10 * i));
            ps[i * 9 + 1] = new Vector3(R * Mathf.Cos(Mathf.PI / 10 * i), -h, R * Mathf.Sin(Mathf.PI / 10 * i));
            ns[i * 9 + 0] = ns[i * 9 + 1] = new Vector3(Mathf.Cos(Mathf.PI / 10 * i), 0, Mathf.Sin(Mathf.PI / 10 * i));

            ps[i * 9 + 2] = ps[i * 9 + 1];
            ps[i * 9 + 3] = new Vector3((R - h) * Mathf.Cos(Mathf.PI / 10 * i), 0, (R - h) * Mathf.Sin(Mathf.PI / 10 * i));
            // The chamfer normal tilts 45 degrees outward; the one at 244 tilts 45 degrees inward.
            ns[i * 9 + 2] = ns[i * 9 + 3] = new Vector3(Mathf.Cos(Mathf.PI / 10 * i) / sqrt2, sqrt2 / 2, Mathf.Sin(Mathf.PI / 10 * i) / sqrt2);

            ps[i * 9 + 4] = ps[i * 9 + 3];
            ps[i * 9 + 5] = new Vector3((r + h) * Mathf.Cos(Mathf.PI / 10 * i), 0, (r + h) * Mathf.Sin(Mathf.PI / 10 * i));
            ns[i * 9 + 4] = ns[i * 9 + 5] = Vector3.up;

            ps[i * 9 + 6] = ps[i * 9 + 5];
            ps[i * 9 + 7] = new Vector3(r * Mathf.Cos(Mathf.PI / 10 * i), -h, r * Mathf.Sin(Mathf.PI / 10 * i));
            ns[i * 9 + 6] = ns[i * 9 + 7] = new Vector3(Mathf.Cos(Mathf.PI / 10 * i) / -sqrt2, sqrt2 / 2, Mathf.Sin(Mathf.PI / 10 * i) / -sqrt2);

            // Strip j joins vertices 2j and 2j+1 to the same pair in the next slice, and the
            // modulo wraps slice 19 back to slice 0.
            for (int j = 0; j < 4; j++)
            {
                ts[++ti] = i * 9 + j * 2;
                ts[++ti] = i * 9 + j * 2 + 1;
                ts[++ti] = (i + 1) % 20 * 9 + j * 2 + 1;
                ts[++ti] = i * 9 + j * 2;
                ts[++ti] = (i + 1) % 20 * 9 + j * 2 + 1;
                ts[++ti] = (i + 1) % 20 * 9 + j * 2;
            }

            ps[i * 9 + 8] = ps[i * 9 + 7];
            ns[i * 9 + 8] = Vector3.up;
            ts[++ti] = i * 9 + 8;
            ts[++ti] = ps.Length - 1;
            ts[++ti] = (i + 1) % 20 * 9 + 8;
        }

        return new Mesh() { vertices = ps, normals = ns, triangles = ts };
    }

    public static bool IsClose(Vector3 a,Vector3 b)
    {
        return Vector3.Distance(a, b) < 0.01f;
    }

    /// <summary>
    /// Returns a random permutation of 0..n-1 by drawing without replacement; n=0 gives an empty
    /// array.
    /// </summary>
    public static int[] GetScr(int n)
    {
        int[] scr = new int[n];
        List<int> list = new List<int>();
        for (int i = 0; i < n; i++)
            list.Add(i);
        for (int i = 0; i < n; i++)
        {
            // The integer Random.Range excludes its maximum, so r always indexes one of the n-i
            // values still in the list.
            int r = Random.Range(0, n - i);
            scr[i] = list[r];
            list.RemoveAt(r);
        }

        return scr;
    }

    public static Vector3 FromAngle(float angle)
    {
        angle *= Mathf.Deg2Rad;
        return new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle));
    }

    /// <summary>
    /// Returns a signed angle in degrees. Turning from +x to +z gives a cross y of -1, so the
    /// result is +90.
    /// </summary>
    public static float DeltaAngle(Vector3 from, Vector3 to)
    {
        // vectors on horizon
        float signedAngle = Vector3.Angle(from, to);
        return Vector3.Cross(from, to).y <= 0 ? signedAngle : -signedAngle;
    }

    /// <summary>
    /// Gives the same angle but in the range 0 to 360. From +x to +z gives 90; from +z to +x gives
    /// 270.
    /// </summary>
    public static float CounterClockwiseAngle(Vector3 from, Vector3 to)
    {
        // vectors on horizon
        float signedAngle = Vector3.Angle(from, to);
        return Vector3.Cross(from, to).y <= 0 ? signedAngle : 360 - signedAngle;
    }

    /// <summary>
    /// Returns, in radians, the angle opposite side c. For sides 3, 4, 5, the cosine is 0, so the
    /// angle is PI/2.
    /// </summary>
    public static float CosineLaw(float a,float b,float c)
    {
        return Mathf.Acos((a * a + b * b - c * c) / 2 / a / b);
    }

    public static float GetR(float x,float y)
    {
        return Mathf.Sqrt(x * x + y * y);
    }

    /// <summary>
    /// Returns degrees in (-180, 180]; (0, 1) gives 90.
    /// </summary>
    public static float GetA(float x, float y)
    {
        return Mathf.Atan2(y, x) * Mathf.Rad2Deg;
    }
}
