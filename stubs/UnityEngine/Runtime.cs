// Stand-in for the Unity engine's runtime services: Time, Input (one pointer as touch 0 and the
// mouse, a second finger, held keys), Screen, Application, Debug, PlayerPrefs (kept in a file),
// Resources, sound (records only), WWW (a real HTTP GET) and the render / rigid-body components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        static double now;
        public static float time { get { return (float)now; } }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void advance()
        {
            frameCount++;
            // deltaTime is always the host's fixed step, and time advances by that same step, so
            // neither follows the wall clock as Unity's do.
            deltaTime = Host.step;
            now += Host.step;
        }

        internal static void reset()
        {
            now = 0;
            deltaTime = 0;
            frameCount = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, UpArrow = 273, DownArrow = 274 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        // Axis units per pixel moved, Unity's default mouse sensitivity.
        const float axisFactor = 0.1f;
        internal static readonly Vector2[] pos = new Vector2[2];
        internal static readonly bool[] down = new bool[2];
        static readonly Vector2[] lastPos = new Vector2[2];
        static readonly bool[] wasDown = new bool[2];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Touch[] current = new Touch[0];

        public static Vector3 mousePosition { get { return pos[0]; } }
        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }
        /// <summary>
        /// Only button 0 is answered, and any other button number gives false here, whereas Unity
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down[0] && !wasDown[0]; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !down[0] && wasDown[0]; }
        public static bool GetMouseButton(int button) { return button == 0 && down[0]; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        public static float GetAxis(string axisName)
        {
            // Mouse X and Mouse Y read pointer movement only while button 0 is held or was
            // released this frame, and any other axis name gives 0; Unity moves the mouse axes
            // without a press and throws for an axis that is not set up.
            if (!down[0] && !wasDown[0]) return 0;
            Vector2 d = pos[0] - lastPos[0];
            return (axisName == "Mouse X" ? d.x : axisName == "Mouse Y" ? d.y : 0) * axisFactor;
        }

        internal static void beginFrame()
        {
            List<Touch> list = new List<Touch>();
            for (int i = 0; i < 2; i++)
            {
                if (!down[i] && !wasDown[i]) continue;
                Touch t = new Touch { fingerId = i, position = pos[i], deltaPosition = pos[i] - lastPos[i] };
                if (!wasDown[i]) t.phase = TouchPhase.Began;
                else if (!down[i]) t.phase = TouchPhase.Ended;
                else t.phase = pos[i] == lastPos[i] ? TouchPhase.Stationary : TouchPhase.Moved;
                list.Add(t);
            }
            current = list.ToArray();
        }

        internal static void endFrame()
        {
            for (int i = 0; i < 2; i++)
            {
                wasDown[i] = down[i];
                lastPos[i] = pos[i];
            }
        }

        internal static void reset()
        {
            for (int i = 0; i < 2; i++)
            {
                down[i] = wasDown[i] = false;
                pos[i] = lastPos[i] = Vector2.zero;
            }
            keys.Clear();
            current = new Touch[0];
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static Resolution[] resolutions
        {
            get { return new Resolution[] { new Resolution { width = width, height = height } }; }
        }
    }

    public static class Application
    {
        internal static readonly List<string> urls = new List<string>();
        /// <summary>
        /// The address is only recorded for the host to read, and nothing is opened.
        /// </summary>
        public static void OpenURL(string url) { urls.Add(url); }
        // The stand-in plays a phone: input comes as touches.
        public static bool isMobilePlatform { get { return true; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.log("Log", message); }
        public static void LogWarning(object message) { Host.log("Warning", message); }
        public static void LogError(object message) { Host.log("Error", message); }
        public static void LogException(Exception exception)
        {
            Host.errors.Add(exception);
            Host.log("Exception", exception);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> data = new Dictionary<string, object>();
        internal static string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static bool loaded;

        static Dictionary<string, object> prefs
        {
            get
            {
                if (!loaded)
                {
                    loaded = true;
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] p = line.Split('\t');
                            string v = Uri.UnescapeDataString(p[2]);
                            data[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
                        }
                    }
                }
                return data;
            }
        }

        internal static void reset(string path)
        {
            data.Clear();
            loaded = false;
            file = path;
        }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value ?? string.Empty; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> p in prefs)
            {
                string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
                string v = p.Value is float ? ((float)p.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString();
                lines.Add(type + "\t" + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(v));
            }
            File.WriteAllLines(file, lines);
        }
    }

    public class AudioClip : Object { }

    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Only AudioClip loads are served, one blank clip per file named after it without its
            // extension; any other type gives an empty array here.
            if (typeof(T) == typeof(AudioClip) && Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string f in files)
                    list.Add((T)(Object)new AudioClip { name = Path.GetFileNameWithoutExtension(f) });
            }
            return list.ToArray();
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] int playFrame;

        // The clips are blank, so a one-shot sound lasts only the frame it started in.
        public bool isPlaying { get { return playing && (loop || playFrame == Time.frameCount); } }

        public void Play()
        {
            playing = true;
            playFrame = Time.frameCount;
        }

        public void Stop() { playing = false; }
    }

    public class WWW
    {
        readonly Task<byte[]> request;

        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
            request = new HttpClient(handler).GetByteArrayAsync(url);
            this.url = url;
        }

        public string url { get; private set; }

        // Frames here take no real time, so a coroutine's request is let finish within its next
        // frame (up to ten seconds), and a run does not depend on the network's speed.
        internal bool finish()
        {
            ((System.IAsyncResult)request).AsyncWaitHandle.WaitOne(10000);
            return true;
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }
        public byte[] bytes { get { return isDone && error == null ? request.Result : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D { name = url, data = bytes }; } }
    }

    public class Texture2D : Object
    {
        public byte[] data;
        // Read from a PNG header; 0 for anything else.
        public int width { get { return data.Length > 24 ? data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19] : 0; } }
        public int height { get { return data.Length > 24 ? data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23] : 0; } }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // rect and pivot are ignored; the sprite keeps only the texture and takes its name.
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        internal static readonly HashSet<string> known = new HashSet<string>();

        public static Shader Find(string name)
        {
            // Only names added to known are found, so a shader that Unity would find gives null
            // here unless it was registered.
            return known.Contains(name) ? new Shader { name = name } : null;
        }

        public static int PropertyToID(string name)
        {
            if (!ids.ContainsKey(name)) ids[name] = ids.Count + 1;
            return ids[name];
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Shader shader;

        public Vector2 mainTextureScale = new Vector2(1, 1);
        public Vector2 mainTextureOffset;

        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(int nameID) { float v; floats.TryGetValue(nameID, out v); return v; }
        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material(null) };
        /// <summary>
        /// material and sharedMaterial return the same object, whereas Unity's material getter
        /// hands back a per-renderer copy, so values set through material here also change the
        /// shared one.
        /// </summary>
        public Material material { get { return materials[0]; } set { materials[0] = value; } }
        public Material sharedMaterial { get { return materials[0]; } set { materials[0] = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount
        {
            get { return points.Length; }
            set { Array.Resize(ref points, value); }
        }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public void SetPositions(Vector3[] positions) { Array.Copy(positions, points, Math.Min(positions.Length, points.Length)); }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7;
        public Vector3 angularVelocity;

        // Acceleration: the torque is added as angular acceleration over this frame, capped.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // The mode argument is ignored, so Force, Impulse and VelocityChange act here as the
            // acceleration mode does, with no mass or inertia involved.
            angularVelocity += transform.rotation * torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }
}
