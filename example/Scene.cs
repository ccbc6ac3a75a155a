/*
 * Builds in code the scene the scripts expect. It first clears the host's global scene, then makes
 * a camera carrying Menu and MainGame and a canvas of panels whose buttons call straight into
 * those scripts. It also makes the board's ground and face, and the two entry templates that Menu
 * copies. The button fields let the host invoke clicks. All of Menu's and MainGame's fields are
 * set here, before any Host.Frame runs their Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene that Unity would load, built in code in the shape the scripts read: the camera with
/// Menu and MainGame, the panels and their buttons, the board's ground and face, and the two
/// prefabs that Menu copies.
/// </summary>
public class Scene
{
    public readonly Menu menu;
    public readonly MainGame game;
    public readonly Button play, ad, developer, quit, back, mode, replay, leave, ok;

    public Scene()
    {
        // Without this, objects from an earlier Scene would stay in the list that Physics.Raycast
        // and Camera.main search, and an old camera would be found first.
        Host.Clear();
        // Straight down on the board, screen up along +z: 1080 pixels show 10.8 board units.
        GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(Menu), typeof(MainGame));
        camera.transform.localPosition = new Vector3(0, 10, 0);
        camera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        // ScreenPointToRay takes 5.4 * 2 / 1080 = 0.01 units a pixel, so pixel (1060, 540) lands 1
        // unit along +x from the centre.
        camera.GetComponent<Camera>().orthographicSize = 5.4f;
        menu = camera.GetComponent<Menu>();
        game = camera.GetComponent<MainGame>();
        // Host.Frame only calls scripts that are enabled, so MainGame gets neither Start nor
        // Update until something enables it.
        game.enabled = false;

        // Later children are drawn on top. The level panel starts active, as Menu.Start needs to
        // fill its buttons, behind the menu panel that covers the whole screen.
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        menu.levelPanel = Panel("levelPanel", canvas, true);
        back = NewButton("back", menu.levelPanel, menu.InvPlay);
        menu.scroll = Panel("scroll", menu.levelPanel, true).transform as RectTransform;
        menu.scroll.gameObject.AddComponent<DragUI>();
        menu.categories = Panel("categories", menu.levelPanel, true).transform as RectTransform;

        menu.gamePanel = Panel("gamePanel", canvas, false);
        mode = NewButton("mode", menu.gamePanel, game.SwitchMode);
        replay = NewButton("replay", menu.gamePanel, game.Replay);
        // This shares the name "back" with the level panel's button. Transform.Find looks only at
        // direct children, so a lookup under each panel still finds its own button.
        leave = NewButton("back", menu.gamePanel, game.Quit);
        game.showWhenPlay = Panel("showWhenPlay", menu.gamePanel, true);
        game.showWhenPlay.AddComponent<Image>();
        game.showWhenDiscovery = Panel("showWhenDiscovery", menu.gamePanel, false);
        menu.title = Panel("title", canvas, true);
        menu.menuPanel = Panel("menuPanel", canvas, true);
        play = NewButton("Play", menu.menuPanel, menu.Play);
        ad = NewButton("Ad", menu.menuPanel, menu.Ad);
        developer = NewButton("Developer", menu.menuPanel, menu.Developer);
        quit = NewButton("Quit", menu.menuPanel, menu.Quit);
        game.gameOverPanel = Panel("gameOverPanel", canvas, false);
        // The panel is hidden first, then MainGame.Quit runs.
        ok = NewButton("ok", game.gameOverPanel, () => { game.gameOverPanel.SetActive(false); game.Quit(); });

        // Menu and MainGame hold the same ground object.
        menu.ground = game.ground = new GameObject("ground");
        game.face = new GameObject("face", typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
        new GameObject("logo").transform.SetParent(game.face.transform);
        // While the face is inactive, Physics.Raycast skips its MeshCollider, and the logo counts
        // as inactive through activeInHierarchy.
        game.face.SetActive(false);

        menu.white = new Sprite { name = "white" };
        menu.orangeEntry = new Material(Shader.Find("UI/Default")) { name = "orangeEntry" };
        menu.categoryNames = new[] { "Circles", "Circle chains", "Slides", "Rings and curves" };
        // These templates are not under the canvas. Instantiate copies each one with its children,
        // and each copied Button starts with an empty onClick.
        menu.gameEntry = new GameObject("gameEntry", typeof(RectTransform), typeof(Button), typeof(Image));
        Child("text", menu.gameEntry, typeof(Text));
        Child("picture", menu.gameEntry, typeof(Image));
        menu.categoryEntry = new GameObject("categoryEntry", typeof(RectTransform), typeof(Button));
        Child("category", menu.categoryEntry, typeof(Text));
        Child("name", menu.categoryEntry, typeof(Text));
        Child("stars", menu.categoryEntry, typeof(Text));
    }

    static GameObject Panel(string name, GameObject parent, bool active)
    {
        GameObject g = Child(name, parent);
        g.SetActive(active);
        return g;
    }

    static GameObject Child(string name, GameObject parent, params System.Type[] components)
    {
        // Passing RectTransform makes it the first component in place of a plain Transform, and
        // the requested components follow it.
        GameObject g = new GameObject(name, typeof(RectTransform));
        foreach (System.Type t in components)
            g.AddComponent(t);
        // Passing false keeps the default local pose rather than working one out from the parent's
        // world pose.
        g.transform.SetParent(parent.transform, false);
        return g;
    }

    static Button NewButton(string name, GameObject parent, UnityAction onClick)
    {
        Button b = Child(name, parent, typeof(Button)).GetComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }
}
