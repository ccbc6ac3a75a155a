/*
 * Holds a puzzle's tracks, orbits and color palette, and builds each orbit's pieces as game
 * objects parented under the Menu's ground. Scramble and Solve forward to every orbit in turn, and
 * GetPieces flattens all orbits into one lazy sequence. Each Init method fills one slot of orbits,
 * so that array must already exist with enough entries. The Init methods that read colors need it
 * set before they run. Subclasses supply Test, the solved check for one piece.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class Level
{
    public Track[] tracks;
    public Orbit[] orbits;
    public Color[] colors;

    /// <summary>
    /// MainGame calls this on every piece after a finished move and ends the game only when all of
    /// them pass.
    /// </summary>
    public abstract bool Test(Piece p);

    public void Scramble()
    {
        foreach (var orbit in orbits)
            orbit.Scramble();
    }

    public void Solve()
    {
        foreach (var orbit in orbits)
            orbit.Solve();
    }

    /// <summary>
    /// The sequence is lazy, orbit by orbit, so two enumerations give the same order only while
    /// orbits and their piece lists stay unchanged in between.
    /// </summary>
    public IEnumerable<Piece> GetPieces()
    {
        foreach (Orbit orbit in orbits)
            foreach (Piece p in orbit.pieces)
                yield return p;
    }
    /// <summary>
    /// colorSep is a cumulative list of group boundaries, and its last entry is the piece count.
    /// Piece j gets the color index c of its group: {3, 5} makes five pieces, with j 0 to 2 in
    /// color 0 and j 3 to 4 in color 1. A repeated boundary skips a color, so {2, 2, 4} gives
    /// colors 0, 0, 2, 2.
    /// </summary>
    protected void InitOrbit(int id, float size, int[] colorSep, params Vector4[] shaderInfo)
    {
        orbits[id] = new Orbit();
        // There is one material per palette color, shared by every piece of that color in this
        // orbit.
        Material[] mats = new Material[colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            // More than four shader vectors selects the C6 shader, otherwise C4. Vector k is
            // written to property _C{k+1}.
            mats[i] = new Material(Shader.Find(shaderInfo.Length > 4 ? "Custom/C6" : "Custom/C4"));
            mats[i].SetColor("_Color", colors[i]);
            // _Line is scaled inversely to size, the same size that multiplies the object's scale
            // below.
            mats[i].SetFloat("_Line", .01f / size);
            for (int k = 0; k < shaderInfo.Length; k++)
                mats[i].SetVector($"_C{k + 1}", shaderInfo[k]);
            mats[i].SetFloat("_Glossiness", .3f);
            mats[i].SetFloat("_Metallic", .3f);
        }
        int c = 0;
        // The main camera's Menu supplies the parent and the sprite. All pieces become children of
        // ground, which MainGame.Quit destroys.
        Transform ground = Camera.main.GetComponent<Menu>().ground.transform;
        Sprite white = Camera.main.GetComponent<Menu>().white;
        // The while loop moves c past every boundary equal to j, so c counts the boundaries at or
        // below j.
        for (int j = 0; j < colorSep[colorSep.Length - 1]; ++j)
        {
            while (j == colorSep[c]) ++c;
            GameObject g = new GameObject($"p{id}_{j}");
            g.transform.SetParent(ground);
            // The scale ends slightly above size: size 1 gives 1.02.
            g.transform.localScale *= size * 1.02f;
            SpriteRenderer sr = g.AddComponent<SpriteRenderer>();
            sr.material = mats[c];
            sr.sprite = white;
            // colorId is the group index, which also indexes mats and colors.
            orbits[id].pieces.Add(new Piece { colorId = c, orbitId = id, gameObject = g });
        }
    }
    /// <summary>
    /// Uses the same color grouping as InitOrbit, but every piece shares one mesh. Reading
    /// r.material gives each renderer its own material instance, so color is set per piece, with
    /// matte values and shadows off.
    /// </summary>
    protected void Init3DOrbit(int id, int[] colorSep, Mesh mesh)
    {
        orbits[id] = new Orbit();
        int c = 0;
        Transform ground = Camera.main.GetComponent<Menu>().ground.transform;
        for (int j = 0; j < colorSep[colorSep.Length - 1]; ++j)
        {
            while (j == colorSep[c]) ++c;
            GameObject g = new GameObject($"p{id}_{j}");
            g.transform.SetParent(ground);
            g.AddComponent<MeshFilter>().mesh = mesh;
            MeshRenderer r = g.AddComponent<MeshRenderer>();
            r.material.color = colors[c];
            r.material.SetFloat("_Glossiness", 0);
            r.material.SetFloat("_Metallic", 0);
            r.receiveShadows = false;
            r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            orbits[id].pieces.Add(new Piece { colorId = c, orbitId = id, gameObject = g });
        }
    }
    /// <summary>
    /// Materials come from color2 pairs rather than colors. Piece colorIds are offset by
    /// colors.Length, so with {3, 5} and four palette colors they become 4 and 5, apart from the
    /// single-color ids 0 to 3.
    /// </summary>
    protected void Init_C4_2_Orbit(int id, float size, int[] colorSep, Vector4[] shaderInfo, (Color, Color)[] color2)
    {
        orbits[id] = new Orbit();
        Material[] mats = new Material[color2.Length];
        for (int i = 0; i < color2.Length; i++)
        {
            mats[i] = new Material(Shader.Find("Custom/C4_2"));
            mats[i].SetColor("_Color", color2[i].Item1);
            mats[i].SetColor("_Color2", color2[i].Item2);
            mats[i].SetFloat("_Line", .01f / size);
            for (int k = 0; k < shaderInfo.Length; k++)
                mats[i].SetVector($"_C{k + 1}", shaderInfo[k]);
            mats[i].SetFloat("_Glossiness", .3f);
            mats[i].SetFloat("_Metallic", .3f);
        }
        int c = 0;
        Transform ground = Camera.main.GetComponent<Menu>().ground.transform;
        Sprite white = Camera.main.GetComponent<Menu>().white;
        for (int j = 0; j < colorSep[colorSep.Length - 1]; ++j)
        {
            while (j == colorSep[c]) ++c;
            GameObject g = new GameObject($"p{id}_{j}");
            g.transform.SetParent(ground);
            g.transform.localScale *= size * 1.02f;
            SpriteRenderer sr = g.AddComponent<SpriteRenderer>();
            sr.material = mats[c];
            sr.sprite = white;
            orbits[id].pieces.Add(new Piece { colorId = colors.Length + c, orbitId = id, gameObject = g });
        }
    }
    /// <summary>
    /// A two-color variant that takes exactly two shader vectors: the first goes to _C1 and the
    /// second to _L1, so shaderInfo needs at least two entries. Unlike Init_C4_2, its colorIds
    /// start at 0 without offset.
    /// </summary>
    protected void Init_LC2_Orbit(int id, float size, int[] colorSep, Vector4[] shaderInfo, (Color, Color)[] color2)
    {
        orbits[id] = new Orbit();
        Material[] mats = new Material[color2.Length];
        for (int i = 0; i < color2.Length; i++)
        {
            mats[i] = new Material(Shader.Find("Custom/LC2"));
            mats[i].SetColor("_Color", color2[i].Item1);
            mats[i].SetColor("_Color2", color2[i].Item2);
            mats[i].SetFloat("_Line", .01f / size);
            mats[i].SetVector("_C1", shaderInfo[0]);
            mats[i].SetVector("_L1", shaderInfo[1]);
            mats[i].SetFloat("_Glossiness", .3f);
            mats[i].SetFloat("_Metallic", .3f);
        }
        int c = 0;
        Transform ground = Camera.main.GetComponent<Menu>().ground.transform;
        Sprite white = Camera.main.GetComponent<Menu>().white;
        for (int j = 0; j < colorSep[colorSep.Length - 1]; ++j)
        {
            while (j == colorSep[c]) ++c;
            GameObject g = new GameObject($"p{id}_{j}");
            g.transform.SetParent(ground);
            g.transform.localScale *= size * 1.02f;
            SpriteRenderer sr = g.AddComponent<SpriteRenderer>();
            sr.material = mats[c];
            sr.sprite = white;
            orbits[id].pieces.Add(new Piece { colorId = c, orbitId = id, gameObject = g });
        }
    }
    /// <summary>
    /// A mesh variant like Init3DOrbit, but with glossier, more metallic material values.
    /// </summary>
    protected void InitCoinOrbit(int id, int[] colorSep, Mesh coinMesh)
    {
        orbits[id] = new Orbit();
        int c = 0;
        Transform ground = Camera.main.GetComponent<Menu>().ground.transform;
        for (int j = 0; j < colorSep[colorSep.Length - 1]; ++j)
        {
            while (j == colorSep[c]) ++c;
            GameObject g = new GameObject($"p{id}_{j}");
            g.transform.SetParent(ground);
            g.AddComponent<MeshFilter>().mesh = coinMesh;
            MeshRenderer r = g.AddComponent<MeshRenderer>();
            r.material.color = colors[c];
            r.material.SetFloat("_Glossiness", .4f);
            r.material.SetFloat("_Metallic", .8f);
            r.receiveShadows = false;
            r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            orbits[id].pieces.Add(new Piece { colorId = c, orbitId = id, gameObject = g });
        }
    }
    /// <summary>
    /// One material per palette color with four fixed shader vectors. shaderInfo must hold at least
    /// four, mapped in order to _C1, _C2, _L1 and _L2.
    /// </summary>
    protected void Init_L2C2_Orbit(int id, float size, int[] colorSep, Vector4[] shaderInfo)
    {
        orbits[id] = new Orbit();
        Material[] mats = new Material[colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            mats[i] = new Material(Shader.Find("Custom/L2C2"));
            mats[i].SetColor("_Color", colors[i]);
            mats[i].SetFloat("_Line", .01f / size);
            mats[i].SetVector("_C1", shaderInfo[0]);
            mats[i].SetVector("_C2", shaderInfo[1]);
            mats[i].SetVector("_L1", shaderInfo[2]);
            mats[i].SetVector("_L2", shaderInfo[3]);
            mats[i].SetFloat("_Glossiness", .3f);
            mats[i].SetFloat("_Metallic", .3f);
        }
        int c = 0;
        Transform ground = Camera.main.GetComponent<Menu>().ground.transform;
        Sprite white = Camera.main.GetComponent<Menu>().white;
        for (int j = 0; j < colorSep[colorSep.Length - 1]; ++j)
        {
            while (j == colorSep[c]) ++c;
            GameObject g = new GameObject($"p{id}_{j}");
            g.transform.SetParent(ground);
            g.transform.localScale *= size * 1.02f;
            SpriteRenderer sr = g.AddComponent<SpriteRenderer>();
            sr.material = mats[c];
            sr.sprite = white;
            orbits[id].pieces.Add(new Piece { colorId = c, orbitId = id, gameObject = g });
        }
    }
}
