// Stand-in for the Unity engine's Application, PlayerPrefs and scene loading (UnityEngine.SceneManagement).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
        WSAPlayerX86 = 18,
        WSAPlayerX64 = 19,
        WSAPlayerARM = 20
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static partial class Application
    {
        private static string _persistentDataPath;

        /// <summary>Folder for saved data: UNITY_PERSISTENT_DATA, else a folder under the system's temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA")
                        ?? Path.Combine(Path.GetTempPath(), "lanvania-player");
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set
            {
                // Unity's persistentDataPath is read-only; this stub lets a host set it, and
                // setting it reloads PlayerPrefs from the file in the new folder.
                _persistentDataPath = Path.GetFullPath(value);
                PlayerPrefs.Reload();
            }
        }

        /// <summary>The folder Resources.Load reads from (the game's shipped resources).</summary>
        public static string resourcesPath { get; set; }

        public static string dataPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get { return Path.Combine(persistentDataPath, "cache"); }
        }

        /// <summary>
        /// A settable field fixed at LinuxPlayer in this stub; Unity's platform is a read-only
        /// property naming the platform actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static bool isEditor
        {
            get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; }
        }

        public static bool isPlaying
        {
            // Always true in this stub, whereas Unity gives false in the editor outside play mode.
            get { return true; }
        }

        public static bool isWebPlayer
        {
            get { return platform == RuntimePlatform.WebGLPlayer; }
        }

        public static string version = "1.0";

        /// <summary>The URL of the page the web player was loaded from ("" off the web).</summary>
        public static string absoluteURL = "";

        /// <summary>The src attribute of the web player's object tag ("" off the web).</summary>
        public static string srcValue = "";

        public static string unityVersion
        {
            get { return "stand-in"; }
        }

        public static int targetFrameRate = -1;

        public static bool runInBackground;

        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>URLs the game asked to open (the host prints them).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static bool QuitRequested { get; private set; }

        /// <summary>
        /// Only records and logs the URL in this stub; Unity opens it, in the browser for a web
        /// page.
        /// </summary>
        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("OpenURL " + url);
        }

        /// <summary>
        /// Only sets QuitRequested in this stub; Unity ends the player and ignores the call in the
        /// editor.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
        }

        public static string loadedLevelName
        {
            get { return SceneManagement.SceneManager.GetActiveScene().name; }
        }

        /// <summary>True while a scene's objects are being built; false again when its installers run.</summary>
        public static bool isLoadingLevel { get; internal set; }

        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    /// <summary>Preferences kept in a JSON file under Application.persistentDataPath, written by Save().</summary>
    public static partial class PlayerPrefs
    {
        private static Dictionary<string, object> _values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values == null) Reload();
                return _values;
            }
        }

        internal static void Reload()
        {
            _values = new Dictionary<string, object>();
            var path = FilePath;
            if (File.Exists(path))
            {
                _values = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) ?? _values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void SetString(string key, string value) { Values[key] = value; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out var v) && (v is int || v is long) ? Convert.ToInt32(v) : defaultValue;
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out var v) && (v is float || v is double) ? Convert.ToSingle(v) : defaultValue;
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName.ToLowerInvariant() + "-standin"; }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public static string deviceModel
        {
            get { return "stand-in"; }
        }

        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>Loads scenes that the host registers: each scene is a method that builds its objects.</summary>
    public static class SceneManager
    {
        private static readonly List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
        private static Scene _active = new Scene { name = "", buildIndex = -1 };
        private static string _pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Not part of Unity, where scenes come from the build settings; registering a name again
        /// replaces its earlier builder and moves it to the end, which changes the build indices of
        /// the scenes after it.
        /// </summary>
        public static void Register(string name, Action build)
        {
            _scenes.RemoveAll(s => s.Key == name);
            _scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static Scene GetActiveScene()
        {
            return _active;
        }

        public static void LoadScene(int buildIndex)
        {
            LoadScene(_scenes[buildIndex].Key);
        }

        public static void LoadScene(string name)
        {
            int index = _scenes.FindIndex(s => s.Key == name);
            // An unknown scene throws in this stub; Unity logs an error instead and loads nothing.
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not in the build.");
            // As in the engine, a scene asked for during a frame loads at the end of that frame; one asked for outside
            // the frames (the first scene, a test's) at once.
            if (PlayerLoop.InFrame)
            {
                _pending = name;
                return;
            }
            PlayerLoop.UnloadScene();
            _active = new Scene { name = name, buildIndex = index };
            Application.isLoadingLevel = true;
            _scenes[index].Value();
            Application.isLoadingLevel = false;
            sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
        }

        /// <summary>Loads the scene asked for during the frame that has just ended, if any.</summary>
        internal static void LoadPending()
        {
            var name = _pending;
            _pending = null;
            if (name != null) LoadScene(name);
        }
    }
}
