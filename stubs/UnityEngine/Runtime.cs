// Stand-in for the Unity engine (UnityEngine): yield instructions, time, application, PlayerPrefs,
// Resources and assets, audio, colliders, math structs, attributes and the log. Only what the
// scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>
    /// Unity's runtime services for the scripts: yield instructions and clocks read from Engine,
    /// PlayerPrefs kept in a tab-separated file under persistentDataPath, Resources loaded from
    /// Engine.ResourcesDir through a per-path cache, and audio, math and scene types cut down to a
    /// few members.
    /// </summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal string name;
        internal Func<bool> wait;
        internal bool done, endOfFrame;
        internal int stepFrame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public class AsyncOperation
    {
        internal Func<bool> done;
        public bool isDone { get { return done(); } }
    }

    public class Time
    {
        public static float deltaTime { get { return Engine.Step; } }
        /// <summary>
        /// unscaledDeltaTime equals deltaTime here, with no time scale, while in Unity they differ
        /// when Time.timeScale is not 1.
        /// </summary>
        public static float unscaledDeltaTime { get { return Engine.Step; } }
        public static float time { get { return (float)Engine.Now; } }
        public static float realtimeSinceStartup { get { return (float)Engine.Now; } }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public class Application
    {
        public static string persistentDataPath { get { return Path.Combine(Engine.DataDir, "persistent"); } }
        /// <summary>The folder that stands for the app package (jar:file://dataPath!/ENTRY reads ENTRY in it).</summary>
        public static string dataPath { get { return Path.Combine(Engine.DataDir, "app"); } }
        /// <summary>
        /// Fixed here, while in Unity these come from the project's player settings.
        /// </summary>
        public static string identifier { get { return "com.example.adventure"; } }
        public static string productName { get { return "Adventure"; } }
        public static string version { get { return "1.0"; } }
        /// <summary>An Android phone; a test may make it another.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        /// <summary>
        /// Fixed to a local network here, while Unity reports the device's actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Only logs here, where Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
        /// <summary>
        /// Logs and sets Engine.QuitRequested instead of closing the player as Unity does.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
    }

    public class Screen
    {
        /// <summary>
        /// Does nothing here, while Unity changes the resolution.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public class SystemInfo
    {
        public static string deviceModel { get { return "StandIn"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank 1x1 PNG where the screenshot would go (relative to persistentDataPath).</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            // superSize is ignored here, while Unity multiplies the capture's resolution by it.
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), Texture2D.BlankPng);
            Debug.Log("CaptureScreenshot: " + filename);
        }
    }

    /// <summary>Kept in a file in persistentDataPath, written on Save and at quit.</summary>
    public class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        /// <summary>
        /// Reads this stub's own format: key, a type letter (i int, f float, else string) and
        /// value, tab separated with backslash escapes; a line of fewer than three fields is
        /// skipped.
        /// </summary>
        internal static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split(new[] { '\t' }, 3);
                if (p.Length < 3) continue;
                string v = Unescape(p[2]);
                values[Unescape(p[0])] = p[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                    : p[1] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
                if (s[i] == '\\' && i + 1 < s.Length) { char n = s[++i]; b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n); }
                else b.Append(s[i]);
            return b.ToString();
        }

        public static void Save()
        {
            var lines = values.OrderBy(k => k.Key, StringComparer.Ordinal).Select(k => Escape(k.Key) + "\t" +
                (k.Value is int ? "i" : k.Value is float ? "f" : "s") + "\t" + Escape(Convert.ToString(k.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(FilePath, lines);
        }
        /// <summary>All keys and values, for the host's `prefs` action.</summary>
        public static IEnumerable<KeyValuePair<string, object>> All() { return values.OrderBy(k => k.Key, StringComparer.Ordinal); }

        public static void DeleteAll() { values.Clear(); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void ClearCache() { cache.Clear(); }

        /// <summary>A file under Resources/ by path without extension; a path with no file is a prefab,
        /// which loads as a blank placeholder object.</summary>
        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object hit)) return hit;
            string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(Engine.ResourcesDir, path)))
                ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Engine.ResourcesDir, path)), Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            string name = Path.GetFileName(path);
            Object asset;
            switch (file == null ? "" : Path.GetExtension(file).ToLowerInvariant())
            {
                case ".csv": case ".txt": case ".json": case ".bytes":
                    asset = new TextAsset(File.ReadAllText(file)); break;
                case ".wav": case ".ogg":
                    asset = new AudioClip(name, File.ReadAllBytes(file)); break;
                case ".png":
                    // A .png loads as an empty Texture2D with no pixels, unlike Unity, which
                    // imports the image.
                    asset = new Texture2D(); break;
                case "":
                    GameObject prefab = Engine.NewAsset(name);
                    prefab.isPlaceholder = true;
                    asset = prefab; break;
                default: asset = null; break;
            }
            cache[path] = asset;
            return asset;
        }
        /// <summary>
        /// Does nothing here, while Unity unloads assets nothing references and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() { return text; }
    }

    public class Texture : Object { }

    public sealed class Texture2D : Texture
    {
        internal static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name, byte[] wav)
        {
            objName = name;
            // A RIFF/WAVE header: byte rate at 28, the data chunk's size after "data".
            if (wav.Length >= 44)
            {
                int byteRate = BitConverter.ToInt32(wav, 28);
                int dataChunk = Encoding.ASCII.GetString(wav).IndexOf("data", 12, StringComparison.Ordinal);
                if (byteRate > 0 && dataChunk > 0) length = BitConverter.ToInt32(wav, dataChunk + 4) / (float)byteRate;
            }
        }
        public float length { get; }
    }

    /// <summary>Plays blank clips: logs what plays and counts as playing for the clip's length.</summary>
    public sealed class AudioSource : Behaviour
    {
        bool playing;
        double since;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get { return playing && clip != null && (loop || Engine.Now - since < clip.length); } }
        public void Play()
        {
            playing = true;
            since = Engine.Now;
            Debug.Log("Audio play: " + (clip == null ? "(none)" : clip.name) + (loop ? " (loop)" : ""));
        }
        public void Stop() { playing = false; }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider { }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    }

    /// <summary>No rotation is shown or read back, so a rotation keeps no angles.</summary>
    public struct Quaternion
    {
        public static Quaternion Euler(Vector3 euler) { return new Quaternion(); }
    }

    /// <summary>Only the alpha is read (by TweenAlpha and the tests), so only the alpha is kept.</summary>
    public struct Color
    {
        public float a;
        public Color(float r, float g, float b, float a) { this.a = a; }
    }

    public struct Color32
    {
        byte a;
        public Color32(byte r, byte g, byte b, byte a) { this.a = a; }
        public static implicit operator Color(Color32 c) { return new Color { a = c.a / 255f }; }
    }

    public class Random
    {
        /// <summary>
        /// max is never returned here, since NextDouble stays below 1, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)Engine.Rng.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return max <= min ? min : Engine.Rng.Next(min, max); }
    }

    public class Debug
    {
        public static void Log(object message) { Engine.Log(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Engine.Log("WARNING: " + message); }
        public static void LogError(object message) { Engine.Log("ERROR: " + message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public enum LoadSceneMode { Single }

    public class SceneManager
    {
        public static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;
        /// <summary>The host builds each scene's objects here.</summary>
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return new Scene(Engine.ActiveScene); }
        /// <summary>As in Unity, the load takes place at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
        internal static void Loaded(Scene s) { sceneLoaded?.Invoke(s, LoadSceneMode.Single); }
        internal static void Changed(Scene a, Scene b) { activeSceneChanged?.Invoke(a, b); }
        internal static void ClearHandlers() { activeSceneChanged = null; }
    }
}
