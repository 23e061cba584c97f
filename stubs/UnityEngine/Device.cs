// Stand-in for the Unity engine's time, input, screen, application, log, storage and scene
// manager: the host sets the input, and the phone's outputs are printed as lines.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// The value is always Host's fixed frame time of one sixtieth of a second, whereas Unity
        /// measures the real time the last frame took.
        /// </summary>
        public static float unscaledDeltaTime { get { return Host.frameTime; } }
    }

    /// <summary>
    /// The finger on the screen, as mouse button 0; the host presses, moves and lifts it.
    /// </summary>
    public static class Input
    {
        static bool held;
        static bool down;
        static bool up;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 can be held, down or up here; every other button gives false, while Unity
        /// also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        public static void Press(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            down = !held;
            held = true;
        }

        public static void Move(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
        }

        public static void Release()
        {
            up = held;
            held = false;
        }

        internal static void Update()
        {
            down = false;
            up = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 whatever the display, whereas Unity reports the actual
        /// screen or window resolution.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class Application
    {
        public const string dataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(dataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "balloon-game");
                }
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            // The URL is only printed, whereas Unity hands it to the device to open.
            Console.WriteLine("open: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("error: " + message);
        }
    }

    /// <summary>
    /// Keys and values kept in a file in Application.persistentDataPath, written on Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                values[line.Substring(0, tab)] = line.Substring(tab + 1);
                            }
                        }
                    }
                }
                return values;
            }
        }

        internal static void Reload()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && v.StartsWith("i") ? int.Parse(v.Substring(1)) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = "i" + value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = "s" + value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        /// <summary>
        /// Nothing reaches the file except through this call, and Reload drops unsaved values;
        /// Unity also writes PlayerPrefs to disk by itself when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    /// <summary>
    /// A load takes effect at the end of the first frame at which its activation is allowed.
    /// </summary>
    public static class SceneManager
    {
        internal static List<AsyncOperation> pending = new List<AsyncOperation>();

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Host.activeScene, name = Host.SceneName(Host.activeScene) };
        }

        public static void LoadScene(string sceneName)
        {
            pending.Add(new AsyncOperation { index = Host.SceneIndex(sceneName), allowSceneActivation = true });
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // allowSceneActivation starts false here, while Unity's defaults to true, so this load
            // waits in pending until the caller sets it.
            AsyncOperation op = new AsyncOperation { index = sceneBuildIndex };
            pending.Add(op);
            return op;
        }

        internal static void ActivatePending()
        {
            AsyncOperation op = pending.Find(o => o.allowSceneActivation);
            if (op != null)
            {
                pending.Clear();
                op.isDone = true;
                Host.LoadScene(op.index);
            }
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int index;

        public bool allowSceneActivation;
        public bool isDone { get; internal set; }
    }
}
