// Stand-in for Unity's runtime services (not Unity's code): input set by the host each frame,
// saved prefs in a file, the game's placeholder images, a fixed screen, and the frame loop that
// the host steps. Left out: touch, the keyboard beyond the keys the game reads, sound, time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static bool held, heldBefore;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary> In pixels from the bottom left of the screen. </summary>
        public static Vector3 mousePosition { get; private set; }
        /// <summary> Held during this frame. </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        /// <summary> Released in this frame. </summary>
        public static bool GetMouseButtonUp(int button) => button == 0 && heldBefore && !held;
        /// <summary> Pressed in this frame. </summary>
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary> Not Unity's: the host sets the pointer for the next frame. </summary>
        public static void SetMouse(Vector3 position, bool buttonHeld)
        {
            mousePosition = position;
            held = buttonHeld;
        }
        /// <summary> Not Unity's: the host presses a key for the next frame. </summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        internal static void EndFrame()
        {
            heldBefore = held;
            keysDown.Clear();
        }
        internal static void Reset()
        {
            held = heldBefore = false;
            keysDown.Clear();
        }
    }

    /// <summary> Kept in a file beside the program, so that what is saved outlives it. </summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> prefs;
        static Dictionary<string, int> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Prefs.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void Save() { File.WriteAllLines(file, Prefs.Select(kv => $"{kv.Key}={kv.Value}")); }
        public static void DeleteAll()
        {
            prefs = new Dictionary<string, int>();
            File.Delete(file);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary> The image Resources/path.png beside the program as a sprite, else null. </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out Object asset) && File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")))
                loaded[path] = asset = new Sprite { name = path };
            return asset as T;
        }
    }

    /// <summary> A fixed screen of 1920 by 1080 pixels. </summary>
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary> Prints the address it would open. </summary>
        public static void OpenURL(string url) { Console.WriteLine($"Opened {url}"); }
        /// <summary> Tells the host, through quitting, to end. </summary>
        public static void Quit() { quitting?.Invoke(); }
        internal static void Reset() { quitting = null; }
    }

    /// <summary> Not Unity's: what the host calls to play the engine's part. </summary>
    public static class Host
    {
        internal static readonly List<GameObject> destroyed = new List<GameObject>();

        /// <summary>
        /// One frame: Start on each script that has not started, then Update on each, while it is
        /// enabled and active in the hierarchy; then the frame's Destroys. An exception in a script
        /// is printed and the frame goes on, as in Unity.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (MonoBehaviour b in Live())
                if (b.started && b.enabled && b.gameObject.activeInHierarchy)
                    Call(b, "Update");
            foreach (GameObject g in destroyed.Distinct().ToList())
                g.Remove();
            destroyed.Clear();
            Input.EndFrame();
        }

        /// <summary> Empties the scene, the input and the quit listeners, for a new start. </summary>
        public static void Clear()
        {
            GameObject.scene.Clear();
            destroyed.Clear();
            Input.Reset();
            Application.Reset();
        }

        static MonoBehaviour[] Live() => GameObject.scene.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.Components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToArray();

        static void Call(MonoBehaviour b, string method)
        {
            try
            {
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
