// Stand-in for the rest of the engine API the scripts use (Unity 4.x): Time, Input, PlayerPrefs (kept in
// a file), Debug, Application, Screen, QualitySettings, audio, camera, renderer, light. State only:
// nothing is drawn and no sound is made.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        internal static float realTime;
    }

    public enum KeyCode { None, Space, F3, F4, F10, F11, F12 }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>(), prev = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mouse;
        internal static void Clear() { held.Clear(); prev.Clear(); axes.Clear(); mouse = Vector3.zero; }
        internal static void EndFrame() { prev = new HashSet<string>(held); }
        internal static bool Down(string name) { return held.Contains(name) && !prev.Contains(name); }
        internal static bool Up(string name) { return !held.Contains(name) && prev.Contains(name); }

        public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetKeyUp(KeyCode key) { return Up(key.ToString()); }
        public static Vector3 mousePosition { get { return mouse; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Unity marks this message as a warning, while this stub writes it exactly as an ordinary
        /// Log message.
        /// </summary>
        public static void LogWarning(object message) { Log(message); }
        /// <summary>
        /// Unity draws this line in the Scene view, but the body here is empty, so nothing is drawn
        /// and nothing is recorded.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class PlayerPrefs
    {
        // Each value is kept with its type ("i:", "f:", "s:"), one "key\tvalue" line, in the data folder.
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static bool dirty;
        static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush(); }
        internal static void Load()
        {
            values = new Dictionary<string, string>();
            dirty = false;
            if (!System.IO.File.Exists(File)) return;
            foreach (string line in System.IO.File.ReadAllLines(File))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
            }
        }
        internal static void Flush()
        {
            if (!dirty) return;
            dirty = false;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in values) lines.Add(Escape(kv.Key) + "\t" + Escape(kv.Value));
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, lines);
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }
        static string Get(string key, string type) { string v; return values.TryGetValue(key, out v) && v.StartsWith(type) ? v.Substring(2) : null; }
        // written at the end of each frame, before Engine.Reset and at exit
        static void Set(string key, string value) { values[key] = value; dirty = true; }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { dirty |= values.Remove(key); }
        public static int GetInt(string key) { string v = Get(key, "i:"); return v == null ? 0 : int.Parse(v); }
        public static float GetFloat(string key) { string v = Get(key, "f:"); return v == null ? 0 : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return Get(key, "s:") ?? ""; }
        public static void SetInt(string key, int value) { Set(key, "i:" + value); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
    }

    public static class Application
    {
        static string folder = "playerdata";
        internal static void Reset(string dataFolder) { folder = Path.GetFullPath(dataFolder); loadedLevelName = ""; loadedLevel = 0; targetFrameRate = -1;
            QualitySettings.SetQualityLevel(3); QualitySettings.vSyncCount = 0; }
        /// <summary>
        /// This is fixed at false, even where Unity, running inside the editor, would return true.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath { get { return folder; } }
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }
        public static void LoadLevel(int index) { Engine.RequestLevel(Engine.scenes[index]); }
        public static void Quit() { Engine.quit = true; }
        // Writes a blank 1x1 PNG: nothing is drawn.
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(folder);
            System.IO.File.WriteAllBytes(Path.Combine(folder, filename), Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        // As the player does, the screen's size and mode are kept with the saved data (PlayerPrefs), so that
        // they last from one run to the next; a first run is 1280x720 windowed.
        const string W = "Screenmanager Resolution Width", H = "Screenmanager Resolution Height", Full = "Screenmanager Is Fullscreen mode";
        public static bool fullScreen { get { return PlayerPrefs.GetInt(Full) == 1; } set { PlayerPrefs.SetInt(Full, value ? 1 : 0); } }
        public static bool showCursor { get; set; } = true;
        /// <summary>
        /// In Unity, a windowed player gets the desktop's resolution here, but this stub returns
        /// the size saved by SetResolution, or 1280x720 when none has been saved.
        /// </summary>
        public static Resolution currentResolution { get { return PlayerPrefs.HasKey(W) ? new Resolution { width = PlayerPrefs.GetInt(W), height = PlayerPrefs.GetInt(H) } : new Resolution { width = 1280, height = 720 }; } }
        public static Resolution[] resolutions
        {
            // Unity lists the modes the monitor supports, while this stub always returns these
            // three sizes, built anew on each read.
            get { return new Resolution[] { new Resolution { width = 1024, height = 768 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } }; }
        }
        public static void SetResolution(int width, int height, bool full) { PlayerPrefs.SetInt(W, width); PlayerPrefs.SetInt(H, height); fullScreen = full; }
    }

    public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

    public static class QualitySettings
    {
        static int level = 3;
        public static string[] names { get { return Enum.GetNames(typeof(QualityLevel)); } }
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = Math.Max(0, Math.Min(names.Length - 1, index)); }
        public static QualityLevel currentLevel { get { return (QualityLevel)level; } set { level = (int)value; } }
        public static int vSyncCount { get; set; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; private set; }
    }

    // Plays nothing: a clip "plays" until its length has passed (real time), or forever when looping.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1, panLevel = 1;
        public int priority = 128;
        bool playing;
        float started;
        public void Play() { playing = clip != null; started = Time.realTime; }
        public void Stop() { playing = false; }
        public bool isPlaying { get { return playing && (loop || Time.realTime - started < clip.length); } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main { get { GameObject go = GameObject.FindGameObjectWithTag("MainCamera"); return go ? go.GetComponent<Camera>() : null; } }
        public static Camera mainCamera { get { return main; } }
        // An orthographic view of 2 * orthographicSize world units high, centred on the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Resolution r = Screen.currentResolution;
            // Unity uses the camera's own pixel size and projection, but here every camera is
            // treated as orthographic and sized to Screen.currentResolution. At 1280x720 with
            // orthographicSize 5, the view is 10 units high and about 17.8 units wide.
            float h = orthographicSize * 2, w = h * r.width / r.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / r.width - 0.5f) * w, c.y + (p.y / r.height - 0.5f) * h, c.z + p.z);
        }
        /// <summary>
        /// Each ray points along world +z from the matching world point, whatever way the camera
        /// faces, unlike a perspective camera in Unity, whose rays spread out from its position.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
    }

    public class Texture : Object { }
    public class MovieTexture : Texture
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
    public class Material : Object { public Texture mainTexture { get; set; } }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material { get; set; } = new Material();
        // Seen when enabled and inside the main camera's view.
        public bool isVisible
        {
            get
            {
                Camera cam = Camera.main;
                if (!enabled || !gameObject.activeInHierarchy || !cam) return false;
                Vector3 a = cam.ScreenToWorldPoint(Vector3.zero), b = cam.ScreenToWorldPoint(new Vector3(Screen.currentResolution.width, Screen.currentResolution.height, 0));
                Vector3 p = transform.position;
                return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y;
            }
        }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1;
    }

    public class GUIText : Behaviour { public string text = ""; }
}
