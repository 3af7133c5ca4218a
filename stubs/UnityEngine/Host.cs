// The stand-in engine's host: what Unity itself does around the game's scripts. It holds the scene
// list and a builder per scene (in place of scene files), runs frames, and plays the pointer,
// taps, a second finger and held keys. Tests and the start program drive the game through it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public static float step = 1 / 60f;
        internal static readonly List<string> sceneList = new List<string>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static readonly List<Exception> errors = new List<Exception>();
        public static readonly HashSet<string> shaders = Shader.known;
        public static TextWriter logWriter;

        // The DOTween, ad and billing stand-ins run their frame work here, after the coroutines, and
        // clear it on Reset.
        public static event Action afterScripts;
        public static event Action onReset;

        public static IList<string> openedUrls { get { return Application.urls; } }
        public static string activeScene { get { return SceneManager.GetActiveScene().name; } }

        internal static void runAfterScripts() { if (afterScripts != null) afterScripts(); }

        internal static void log(string kind, object message)
        {
            if (logWriter != null) logWriter.WriteLine(kind + ": " + message);
        }

        // Everything back to a new start: objects, time, input, scenes, random seed and prefs. The
        // prefs are read from prefsFile, or start empty in a new temporary file.
        public static void Reset(string prefsFile = null, int seed = 0)
        {
            Engine.clear();
            Time.reset();
            Input.reset();
            Physics.reset();
            SceneManager.reset();
            EventSystem.pointerOver = null;
            Application.urls.Clear();
            errors.Clear();
            builders.Clear();
            sceneList.Clear();
            shaders.Clear();
            Random.rng = new System.Random(seed);
            PlayerPrefs.reset(prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
            SetScreen(1280, 720);
            if (onReset != null) onReset();
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        // The scene list of the build: index 0 is the boot scene.
        public static void Scenes(params string[] names) { sceneList.AddRange(names); }

        public static void Scene(string name, Action builder) { builders[name] = builder; }

        // Loads a scene now, as Unity does at start for scene 0.
        public static void LoadScene(string name) { SceneManager.load(name); }

        // Runs the code that makes objects the way a scene load does: every Awake after it returns.
        public static void Build(Action builder) { Engine.build(builder); }

        // A prefab: an object outside the scene that only Instantiate copies (the copy is live).
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.asset = true;
            return go;
        }

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) Engine.frame();
        }

        public static void RunFor(float seconds) { Frame((int)Math.Ceiling(seconds / step - 1e-4)); }

        public static bool RunUntil(Func<bool> condition, int maxFrames = 6000)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) Engine.frame();
            return condition();
        }

        internal static void uiEvents()
        {
            GameObject target = EventSystem.pointerOver;
            if (!target || EventSystem.current == null) return;
            if (Input.GetMouseButtonDown(0)) EventSystem.execute<IPointerDownHandler>(target, (h, d) => h.OnPointerDown(d));
            if (Input.GetMouseButtonUp(0))
            {
                EventSystem.execute<IPointerUpHandler>(target, (h, d) => h.OnPointerUp(d));
                EventSystem.execute<IPointerClickHandler>(target, (h, d) => h.OnPointerClick(d));
            }
        }

        // Finger 0 is also the mouse. Each call runs one frame.
        public static void Press(Vector2 position, int finger = 0)
        {
            Input.pos[finger] = position;
            Input.down[finger] = true;
            Frame();
        }

        // Presses on a UI object: the event system reports it under the pointer until release.
        public static void Press(GameObject ui)
        {
            EventSystem.pointerOver = ui.activeInHierarchy ? ui : null;
            Press((Vector2)ui.transform.position);
        }

        public static void Move(Vector2 position, int finger = 0)
        {
            Input.pos[finger] = position;
            Frame();
        }

        public static void Release(int finger = 0)
        {
            Input.down[finger] = false;
            Frame();
            if (finger == 0) EventSystem.pointerOver = null;
        }

        public static void Tap(GameObject ui)
        {
            Press(ui);
            Release();
        }

        public static void Tap(Vector2 position)
        {
            Press(position);
            Release();
        }

        // Press, move in even steps (one frame each), release.
        public static void Drag(Vector2 from, Vector2 to, int steps = 10)
        {
            Press(from);
            for (int i = 1; i <= steps; i++) Move(from + (to - from) * ((float)i / steps));
            Release();
        }

        public static void Key(KeyCode key, bool held)
        {
            if (held) Input.keys.Add(key);
            else Input.keys.Remove(key);
        }
    }
}
