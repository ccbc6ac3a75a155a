/*
 * Groups pieces that share candidate poses and records each piece's solved pose. The static
 * generators produce evenly spaced poses on circles, lines or curves for InitDefaultState. That
 * method assigns the poses to pieces, and afterwards Scramble and Solve move the pieces among
 * those poses or back to them. Scramble is a delegate that must be assigned before Level.Scramble
 * runs. DefaultScramble and SelfRotScramble are two ready strategies for it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Orbit
{
    public List<Piece> pieces = new List<Piece>();
    public int sym = -1;
    public Action Scramble;
    /// <summary>
    /// Each pose goes to the first unplaced piece that passes test when moved there, so test
    /// decides which piece belongs where. A pose close to one already taken is skipped, and a pose
    /// no piece accepts stays unused. Every piece that is tried is left at the last pose it was
    /// tried at.
    /// </summary>
    public void InitDefaultState(Predicate<Piece> test, params IEnumerable<(Vector3, Quaternion)>[] tss)
    {
        List<Piece> left = new List<Piece>(pieces);
        List<Piece> plan = new List<Piece>();
        foreach (IEnumerable<(Vector3, Quaternion)> ts in tss)
            foreach ((Vector3, Quaternion) t in ts)
            {
                foreach (Piece p in plan)
                    if (Tools.IsClose(t.Item1, p.defaultPos.pos)) goto next;
                foreach (Piece p in left)
                {
                    p.LocalPosition = t.Item1;
                    p.LocalRotation = t.Item2;
                    if (test(p))
                    {
                        left.Remove(p);
                        plan.Add(p);
                        p.defaultPos = t;
                        break;
                    }
                }
                continue;
                next:;
            }
    }
    public static IEnumerable<(Vector3, Quaternion)> FromCircle(Circle c, float r, float phase = 0, float rot = 0)
    {
        // The step is 360 / c.sym in integer division: sym 6 gives 60 degrees and sym 7 gives 51.
        for (int i = 0; i < c.sym; ++i)
            yield return (c.center + r * Tools.FromAngle(360 / c.sym * i + phase),
                Quaternion.Euler(90, 0, 360 / c.sym * i + rot));
    }
    public static IEnumerable<(Vector3, Quaternion)> FromCircleNoLay(Circle c, float r, float phase, float rot)
    {
        for (int i = 0; i < c.sym; ++i)
            yield return (c.center + r * Tools.FromAngle(360 / c.sym * i + phase),
                Quaternion.Euler(0, 360 / c.sym * i + rot, 0));
    }
    public static IEnumerable<(Vector3, Quaternion)> FromSlide(Vector3 start, Vector3 dir, int num, float rot)
    {
        for (int i = 0; i < num; ++i)
            yield return (start + i * dir,
                Quaternion.Euler(90, 0, rot));
    }
    public static IEnumerable<(Vector3, Quaternion)> FromSlideNoLay(Vector3 start, Vector3 dir, int num, float rot)
    {
        for (int i = 0; i < num; ++i)
            yield return (start + i * dir,
                Quaternion.Euler(0, rot, 0));
    }
    public static IEnumerable<(Vector3, Quaternion)> FromCurveNoLay(Curve c)
    {
        // Gives one pose per period unit, sampled at the midpoints i + .5.
        for (int i = 0; i < c.period; ++i)
            yield return (c.At(i + .5f), Quaternion.identity);
    }
    public void DefaultScramble()
    {
        // Tools.GetScr supplies one index per piece, and piece i takes the solved pose of piece
        // tr[i].
        int[] tr = Tools.GetScr(pieces.Count);
        for (int i = 0; i < pieces.Count; ++i)
        {
            pieces[i].LocalPosition = pieces[tr[i]].defaultPos.pos;
            pieces[i].LocalRotation = pieces[tr[i]].defaultPos.rot;
        }
    }
    public void SelfRotScramble()
    {
        foreach (Piece p in pieces)
        {
            p.LocalPosition = p.defaultPos.pos;
            // The integer Random.Range excludes sym, so sym 4 rotates by 0, 90, 180 or 270 degrees
            // about local z.
            p.LocalRotation = p.defaultPos.rot * Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, sym) * 360f / sym);
        }
    }
    public void Solve()
    {
        foreach (Piece p in pieces)
        {
            p.LocalPosition = p.defaultPos.pos;
            p.LocalRotation = p.defaultPos.rot;
        }
    }
}
