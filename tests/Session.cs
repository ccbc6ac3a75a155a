using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in's scene, input and prefs are global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary> Starts the game as the example does, on a fresh scene and fresh prefs, and drives it with its commands. </summary>
static class Session
{
    public static Commands Start()
    {
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        return new Commands();
    }

    /// <summary> Opens level <paramref name="slot"/> of category <paramref name="category"/> through the menu. </summary>
    public static Commands Open(int category, int slot)
    {
        Commands run = Start();
        run.Run("play");
        run.Run($"category {category}");
        run.Run($"level {slot}");
        return run;
    }

    /// <summary> The level MainGame plays. </summary>
    public static Level Level(this Commands run) =>
        (Level)typeof(MainGame).GetField("game", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(run.scene.game);

    public static Piece Piece(this Level level, string name) => level.GetPieces().Single(p => p.gameObject.name == name);

    /// <summary> A drag through board points (x, z), 100 pixels a unit from the screen centre. </summary>
    public static void Drag(this Commands run, params float[] board) =>
        run.Run("drag " + string.Join(" ", board.Select((v, i) => ((i % 2 == 0 ? 960 : 540) + 100 * v).ToString(CultureInfo.InvariantCulture))));

    /// <summary> A drag along an arc about a board point, from one angle to another in degrees. </summary>
    public static void Arc(this Commands run, float x, float z, float radius, float from, float to) =>
        run.Drag(Enumerable.Range(0, 13).SelectMany(i =>
        {
            float a = (from + (to - from) * i / 12) * Mathf.Deg2Rad;
            return new[] { x + radius * Mathf.Cos(a), z + radius * Mathf.Sin(a) };
        }).ToArray());

    public static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, was {actual}");
}
