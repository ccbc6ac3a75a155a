/*
 * The constructor hooks the quit event, steps the first frame and prints the screen. After that,
 * each Run call splits a line into a verb and numbers. It acts through a scene button, a direct
 * drag call or the host-set Input, then steps one more frame and prints again. Ended is set only
 * by the quitting handler and is checked after the action and again after the frame, so nothing
 * runs or prints once the game has quit. A drag steps its own frames while moving and leaves the
 * release to the frame Run steps afterwards.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for one run of the game: builds the scene, runs its frames, and turns each
/// typed command into the click, drag or key press it names, printing the screen after each.
/// </summary>
public class Commands
{
    public const string Help = "commands: play, ad, developer, exit, back, category N, level N, scroll DX, "
        + "mode, replay, leave, ok, escape, drag X1 Y1 X2 Y2 ..., show";
    /// <summary> Pixels the pointer moves in one frame of a drag. </summary>
    const float DragStep = 4;

    public readonly Scene scene = new Scene();
    public bool Ended { get; private set; }

    public Commands()
    {
        // This is subscribed before the first frame, so a quit during any script's Start or Update
        // is caught too.
        Application.quitting += () => { Console.WriteLine("Quit"); Ended = true; };
        Host.Frame();
        Show();
    }

    public void Run(string line)
    {
        // RemoveEmptyEntries lets repeated spaces pass; a blank line returns without stepping a
        // frame.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        // The invariant culture reads "2.5" the same under any locale; a word that is not a number
        // becomes NaN.
        float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        // A bad number, or category, level or scroll without exactly one number, turns the verb
        // into "?". That verb prints Help with no frame. Other verbs ignore extra numbers, so
        // "play 3" still clicks play.
        if (n.Any(float.IsNaN) || (w[0] is "category" or "level" or "scroll") && n.Length != 1)
            w[0] = "?";
        switch (w[0])
        {
            case "play": Click(scene.play); break;
            case "ad": Click(scene.ad); break;
            case "developer": Click(scene.developer); break;
            case "exit": Click(scene.quit); break;
            case "back": Click(scene.back); break;
            // Visibility is judged by the category list, not by the icon itself.
            case "category": Click(Nth(scene.menu.scroll, n[0]), scene.menu.scroll.gameObject); break;
            // OpenCategory may give null; Nth then gives null and Click reports that there is no
            // such button.
            case "level": Click(Nth(OpenCategory(), n[0])); break;
            case "scroll": Scroll(n[0]); break;
            case "mode": Click(scene.mode); break;
            case "replay": Click(scene.replay); break;
            case "leave": Click(scene.leave); break;
            case "ok": Click(scene.ok); break;
            // The key counts only in the frame stepped below, because EndFrame clears it.
            case "escape": Input.PressKey(KeyCode.Escape); break;
            case "drag": Drag(n); break;
            case "show": break;
            default: Console.WriteLine(Help); return;
        }
        if (Ended)
            return;
        // Every accepted command, "show" included, steps exactly one frame before printing.
        Host.Frame();
        if (!Ended)
            Show();
    }

    /// <summary> The menu panel covers the screen: while it is up, only its own buttons show. </summary>
    bool OnScreen(GameObject g) => g.activeInHierarchy
        && (!scene.menu.menuPanel.activeInHierarchy || g.transform.parent == scene.menu.menuPanel.transform);

    /// <summary> Clicks the button when it is on the screen, as a user can. </summary>
    void Click(Button b, GameObject shown = null)
    {
        // The optional shown object lets a caller judge visibility by a different object than the
        // button.
        if (b == null || !OnScreen(shown ?? b.gameObject))
            Console.WriteLine("There is no such button on the screen.");
        else
            b.onClick.Invoke();
    }

    /// <summary>
    /// n is 1-based and truncated: with 3 children, 2.7 picks child index 1, while 0 or 3.5 gives
    /// null.
    /// </summary>
    static Button Nth(Transform parent, float n) =>
        parent != null && n >= 1 && n <= parent.childCount ? parent.GetChild((int)n - 1).GetComponent<Button>() : null;

    /// <summary>
    /// Returns the first category child active in the hierarchy, or null when none is.
    /// </summary>
    Transform OpenCategory()
    {
        RectTransform categories = scene.menu.categories;
        for (int i = 0; i < categories.childCount; i++)
            if (categories.GetChild(i).gameObject.activeInHierarchy)
                return categories.GetChild(i);
        return null;
    }

    void Scroll(float dx)
    {
        // The drag handler is called directly with only a horizontal delta set; no pointer press
        // or frame is involved.
        if (OnScreen(scene.menu.scroll.gameObject))
            scene.menu.scroll.GetComponent<DragUI>().OnDrag(new PointerEventData { delta = new Vector2(dx, 0) });
        else
            Console.WriteLine("There is no category list on the screen.");
    }

    /// <summary>
    /// Presses at the first screen point, moves through the others a few pixels a frame, and
    /// releases at the last.
    /// </summary>
    void Drag(float[] n)
    {
        // With an odd count or fewer than two numbers, Help is printed, but Run still steps a
        // frame and prints the screen afterwards.
        if (n.Length < 2 || n.Length % 2 != 0)
        {
            Console.WriteLine(Help);
            return;
        }
        Vector3 at = new Vector3(n[0], n[1]);
        Input.SetMouse(at, true);
        // The press gets a frame of its own at the start point before any movement.
        Host.Frame();
        for (int i = 2; i < n.Length; i += 2)
        {
            Vector3 from = at, to = new Vector3(n[i], n[i + 1]);
            // Max keeps a zero-length segment at one frame.
            int steps = Math.Max(1, (int)Math.Ceiling(Vector3.Distance(from, to) / DragStep));
            for (int s = 1; s <= steps; s++)
            {
                // from is the previous segment's end, so the segments chain.
                at = from + (to - from) * ((float)s / steps);
                Input.SetMouse(at, true);
                Host.Frame();
            }
        }
        // The release only takes effect in the frame Run steps next, where GetMouseButtonUp
        // becomes true.
        Input.SetMouse(at, false);
    }

    /// <summary> Prints what the screen shows. </summary>
    public void Show()
    {
        Menu menu = scene.menu;
        Console.WriteLine("----");
        if (menu.title.activeInHierarchy)
            Console.WriteLine("Title");
        if (menu.menuPanel.activeInHierarchy)
            Console.WriteLine("Menu: [Play] [Ad] [Developer] [Quit]");
        if (OnScreen(menu.levelPanel))
        {
            Console.WriteLine("Levels: [back]");
            RectTransform scroll = menu.scroll;
            if (scroll.gameObject.activeInHierarchy)
                for (int i = 0; i < scroll.childCount; i++)
                {
                    Transform icon = scroll.GetChild(i);
                    // Example: screen centre 960, scroll x 0, width 400, icon x 100 gives 960 + 0
                    // − 200 + 100 = 860.
                    float x = Screen.width / 2f + scroll.localPosition.x - scroll.sizeDelta.x / 2 + ((RectTransform)icon).anchoredPosition.x;
                    Console.WriteLine($"  category {i + 1} at x={x:F0}: {Text(icon, 0)} | {Text(icon, 1)} | {Text(icon, 2)}");
                }
            Transform open = OpenCategory();
            for (int j = 0; open != null && j < open.childCount; j++)
            {
                Transform b = open.GetChild(j);
                // The star is shown only when the button's material is the very orangeEntry
                // instance.
                Console.WriteLine($"  level button {Text(b, 0)} picture {b.GetChild(1).GetComponent<Image>().sprite?.name ?? "none"}"
                    + (b.GetComponent<Image>().material == menu.orangeEntry ? " *star*" : ""));
            }
        }
        if (OnScreen(menu.gamePanel))
        {
            GameObject play = scene.game.showWhenPlay;
            // activeSelf reads the object's own flag, regardless of its parents.
            Console.WriteLine($"Game: [mode] [replay] [back], {(play.activeSelf ? "play" : "discovery")} mode"
                + (play.activeSelf ? $", picture {play.GetComponent<Image>().sprite?.name ?? "none"}" : ""));
            Transform ground = menu.ground.transform;
            for (int i = 0; i < ground.childCount; i++)
            {
                Transform p = ground.GetChild(i);
                Color c = p.GetComponent<Renderer>().material.color;
                // The turn in the x–z plane is taken from where local x points: 90° about y maps
                // it to (0,0,-1), which gives −90.
                Vector3 xAxis = p.localRotation * Vector3.right;
                // Each channel is truncated after scaling, so 0.5 prints as 7F.
                Console.WriteLine($"  {p.name} #{(int)(c.r * 255):X2}{(int)(c.g * 255):X2}{(int)(c.b * 255):X2}"
                    + $" x={p.localPosition.x:F2} z={p.localPosition.z:F2} angle={Mathf.Atan2(xAxis.z, xAxis.x) * Mathf.Rad2Deg:F0}");
            }
        }
        if (scene.game.gameOverPanel.activeInHierarchy)
            Console.WriteLine("Game over: solved! [ok]");
    }

    /// <summary>
    /// Reads the Text component of the given child, whose index runs 0 to 2 in Show.
    /// </summary>
    static string Text(Transform t, int child) => t.GetChild(child).GetComponent<Text>().text;
}
