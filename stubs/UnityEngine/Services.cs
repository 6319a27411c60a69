// Stand-in for UnityEngine (engine services): Time, Input/Touch/KeyCode, Screen, Application, PlayerPrefs, Debug,
// QualitySettings, SceneManagement. State the host drives (frames, input, data folder) is set through the members below.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class Time
    {
        internal static double timeD;

        public static float time => (float)timeD;
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            timeD += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            timeD = 0;
            deltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public class Input
    {
        static readonly object sync = new object();
        static readonly Queue<(bool down, Vector3 pos)> mouseQueue = new Queue<(bool, Vector3)>();
        static readonly Queue<Touch[]> touchQueue = new Queue<Touch[]>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static bool mouse, mousePrev;
        static Vector3 m_Mouse;
        static Touch[] m_Touches = new Touch[0];

        public static Vector3 mousePosition => m_Mouse;
        public static Touch[] touches => (Touch[])m_Touches.Clone();
        public static int touchCount => m_Touches.Length;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        /// <summary>
        /// Only button 0 is tracked, so any other button always reads false here, whereas Unity
        /// reports each real button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse && !mousePrev;
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouse && mousePrev;

        // Host: the key goes down during the next frame and up in the frame after.
        public static void PressKey(KeyCode k)
        {
            lock (sync) pressed.Add(k);
        }

        // Host: mouse button 0 and position; each change is seen by one frame in turn.
        public static void SetMouse(bool buttonDown, Vector3 position)
        {
            lock (sync) mouseQueue.Enqueue((buttonDown, position));
        }

        // Host: the touches of the next frame (a Moved touch without deltaPosition gets it from the last position);
        // afterwards ended touches go away and the others become Stationary.
        public static void SetTouches(params Touch[] touches)
        {
            lock (sync) touchQueue.Enqueue(touches ?? new Touch[0]);
        }

        internal static void NextFrame()
        {
            lock (sync)
            {
                keysUp = keysDown;
                keysDown = new HashSet<KeyCode>(pressed);
                pressed.Clear();
                mousePrev = mouse;
                if (mouseQueue.Count > 0) (mouse, m_Mouse) = mouseQueue.Dequeue();
                if (touchQueue.Count > 0)
                {
                    var next = touchQueue.Dequeue();
                    for (int i = 0; i < next.Length; i++)
                        foreach (var old in m_Touches)
                            if (old.fingerId == next[i].fingerId && next[i].phase == TouchPhase.Moved && next[i].deltaPosition == Vector2.zero)
                                next[i].deltaPosition = next[i].position - old.position;
                    m_Touches = next;
                }
                else
                {
                    var held = new List<Touch>();
                    foreach (var t in m_Touches)
                        if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                            held.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Stationary });
                    m_Touches = held.ToArray();
                }
            }
        }

        internal static void Reset()
        {
            lock (sync)
            {
                mouseQueue.Clear();
                touchQueue.Clear();
                pressed.Clear();
                keysDown = new HashSet<KeyCode>();
                keysUp = new HashSet<KeyCode>();
                mouse = mousePrev = false;
                m_Mouse = Vector3.zero;
                m_Touches = new Touch[0];
            }
        }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 whatever the host, whereas Unity reports the actual screen or
        /// window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public class Application
    {
        static string m_Path;

        public static bool quitRequested;
        /// <summary>
        /// Always false, whereas Unity gives true when running in the Editor.
        /// </summary>
        public static bool isEditor => false;

        // The host sets the data folder (saves and PlayerPrefs); it is created if missing.
        public static string persistentDataPath
        {
            get
            {
                if (m_Path == null) persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
                return m_Path;
            }
            // Unity's persistentDataPath is read-only; this setter also drops the cached
            // PlayerPrefs so they reload from the new folder.
            set
            {
                Directory.CreateDirectory(value);
                m_Path = value;
                PlayerPrefs.Reset();
            }
        }

        /// <summary>
        /// Only sets quitRequested, whereas Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() => quitRequested = true;
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    // Kept as JSON in persistentDataPath/PlayerPrefs.json, written on every change.
    public class PlayerPrefs
    {
        static readonly object sync = new object();
        static Dictionary<string, int> ints;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, int> Prefs()
        {
            if (ints == null)
            {
                var f = FilePath;
                ints = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(f)) : new Dictionary<string, int>();
            }
            return ints;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (sync) return Prefs().TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            lock (sync)
            {
                Prefs()[key] = value;
                Save();
            }
        }

        public static void Save()
        {
            lock (sync) File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs()));
        }

        internal static void Reset()
        {
            lock (sync) ints = null;
        }
    }

    public class Debug
    {
        static readonly object sync = new object();

        static void Write(string kind, object message)
        {
            lock (sync) Console.Error.WriteLine(kind + message);
        }

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Exception: ", exception);
    }

    public class QualitySettings
    {
        static int level = 2;

        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    /// <summary>
    /// Empty, unlike Unity's AsyncOperation, which reports isDone and progress; scene calls here
    /// finish before returning one.
    /// </summary>
    public class AsyncOperation
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    // Scenes are not written: loading one only records its name.
    public class SceneManager
    {
        internal static readonly List<string> loadedScenes = new List<string>();

        public static IReadOnlyList<string> LoadedSceneNames
        {
            get { lock (loadedScenes) return loadedScenes.ToArray(); }
        }

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            lock (loadedScenes)
            {
                if (mode == LoadSceneMode.Single) loadedScenes.Clear();
                loadedScenes.Add(sceneName);
            }
            return new AsyncOperation();
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            lock (loadedScenes) loadedScenes.Remove(sceneName);
            return new AsyncOperation();
        }
    }
}
