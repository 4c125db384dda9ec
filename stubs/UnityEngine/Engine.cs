// Stand-in for Unity's engine services (UnityEngine): Time, Input, Screen, Camera, Application,
// PlayerPrefs (kept in a file), Debug, Resources, TextAsset, the Android bridge, GUI and Social.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This value is fixed at 0.02 with no setter, while Unity's defaults to 0.02 and can be
        /// changed.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float timeSinceLevelLoad => time - Player.levelTime;
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// One pointer: on Android the touch is also mouse button 0; buttons 1 and 2 are mouse only.
    /// </summary>
    public static class Input
    {
        static readonly bool[] down = new bool[3], held = new bool[3], up = new bool[3];
        static TouchPhase? phase;
        static Vector3 pointer;
        internal static KeyCode? keyUp;

        public static Vector3 mousePosition => pointer;
        public static bool touchSupported => true;
        public static int touchCount => phase == null ? 0 : 1;
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        /// <summary>
        /// The index is ignored, and with no touch down phase.Value throws
        /// InvalidOperationException. Unity instead keeps one entry per finger.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { fingerId = 0, position = pointer, phase = phase.Value };
        public static bool GetKeyUp(KeyCode key) => keyUp == key;

        internal static void Press(Vector3 at, int button)
        {
            pointer = at;
            down[button] = held[button] = true;
            if (button == 0)
                phase = TouchPhase.Began;
        }

        internal static void Move(Vector3 to)
        {
            pointer = to;
            if (held[0])
                phase = TouchPhase.Moved;
        }

        internal static void Release(int button)
        {
            held[button] = false;
            up[button] = true;
            if (button == 0)
                phase = TouchPhase.Ended;
        }

        internal static void EndFrame()
        {
            Array.Clear(down);
            Array.Clear(up);
            keyUp = null;
            phase = phase == TouchPhase.Ended ? null : held[0] ? TouchPhase.Stationary : (TouchPhase?)null;
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(held);
            phase = null;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 800 by 480, while Unity reports the real screen.
        /// </summary>
        public static int width => 800;
        public static int height => 480;
    }

    /// <summary>An orthographic camera; the main one is the active camera tagged MainCamera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;

        public static Camera main => Player.Scene().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float halfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * halfWidth, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 v) => ViewportToWorldPoint(new Vector3(v.x / Screen.width, v.y / Screen.height, v.z));

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3(((w.x - p.x) / (2 * halfWidth) + 0.5f) * Screen.width, ((w.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height, w.z - p.z);
        }
    }

    public enum RuntimePlatform { Android, IPhonePlayer }

    public static class Application
    {
        // The game's own build is the Android one.
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int loadedLevel => Player.level;
        public static string loadedLevelName => Player.levelName;
        public static string dataPath => Player.DataPath;

        public static void LoadLevel(string name) => Player.LoadLevel(name);
        public static void LoadLevel(int index) => Player.LoadLevel(index);
        /// <summary>
        /// The URL is only printed, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Player.Print("Open URL: " + url);

        public static void Quit()
        {
            Player.Quitted = true;
            Player.Print("Application quit");
        }
    }

    /// <summary>Kept in Player.PrefsFile, one key=value a line, written at each change.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(Player.PrefsFile)
            ? File.ReadAllLines(Player.PrefsFile).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(Player.PrefsFile, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Player.Print(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Player.Print("Warning: " + message);
        public static void LogError(object message) => Player.Print("Error: " + message);
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>
    /// Prefabs registered by the host or shipped by an SDK stand-in, else a text file read fresh from
    /// Application.dataPath/Resources, whatever its extension.
    /// </summary>
    public static class Resources
    {
        static readonly HashSet<string> shipped = new HashSet<string>();

        internal static void Ship(string path) => shipped.Add(path);

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        public static Object Load(string path)
        {
            if (Player.resources.TryGetValue(path, out Object asset))
                return asset;
            if (shipped.Contains(path))
                return Player.Prefab(new GameObject(path), path);
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public class AndroidJavaObject
    {
        // The activity answers its package name, a setting of the host.
        public T Call<T>(string methodName, params object[] args) => (T)(object)(methodName == "getPackageName" ? Player.PackageName : null);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }

    public static class GUI
    {
        /// <summary>Returns what the host typed since the last call, cut to maxLength, else the text given.</summary>
        public static string TextField(Rect position, string text, int maxLength)
        {
            string typed = Player.typed ?? text;
            Player.typed = null;
            return typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
        }

        /// <summary>True once after the host clicked that label.</summary>
        public static bool Button(Rect position, string text) => Player.guiClicks.Remove(text);
    }

    public static class GUIUtility
    {
        /// <summary>
        /// This is always 0, while Unity reports the control holding the pointer.
        /// </summary>
        public static int hotControl => 0;
    }

    /// <summary>Goes to the active social platform, which a platform's Activate sets.</summary>
    public static class Social
    {
        public static UnityEngine.SocialPlatforms.ISocialPlatform Active { get; set; }
        /// <summary>
        /// Until some Activate call sets Active, these members throw, while Unity falls back to its
        /// default social platform.
        /// </summary>
        public static UnityEngine.SocialPlatforms.ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
