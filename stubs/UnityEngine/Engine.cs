// Stand-in of the Unity engine: Application, Time, Debug, PlayerPrefs (kept in a JSON file), Screen, Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>Set by the host from its settings (Android by default, as the app's users run it).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static string streamingAssetsPath { get { return Path.Combine(persistentDataPath, "StreamingAssets"); } }
        public static string dataPath { get { return persistentDataPath; } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0.0";
        public static string productName { get; set; } = "万年历";
        public static string identifier { get; set; } = "com.example.almanac";
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>URLs the code opened (a browser or store would show them).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static bool QuitRequested;
        public static void Quit() { QuitRequested = true; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = 1f / 30;
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the host may redirect it.</summary>
        public static Action<string> Sink = Console.WriteLine;
        public static void Log(object message) { Sink(Convert.ToString(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Sink("[warning] " + message); }
        public static void LogError(object message) { Sink("[error] " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e) { Sink("[exception] " + e); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string file;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (values == null || file != path)
                {
                    file = path;
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        /// <summary>Forgets the cached values so that the file is read again (a new start of the app).</summary>
        public static void Reload() { values = null; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get { return 320f; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Resources
    {
        /// <summary>Prefabs and art are not written: a load gives a blank placeholder of the asked type.</summary>
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return Placeholder(path);
            if (typeof(Component).IsAssignableFrom(type)) return Placeholder(path).GetComponent(type);
            var o = (Object)Activator.CreateInstance(type);
            o.name = Path.GetFileName(path);
            return o;
        }
        /// <summary>
        /// The placeholder of a prefab, with the objects of its view (Views/{path}.txt beside the
        /// project's code), if it has one: a line an object, "relative/path Component [text]", made in
        /// the order of the lines; a Toggle joins the ToggleGroup of its nearest parent that has one.
        /// </summary>
        static GameObject Placeholder(string path)
        {
            var go = new GameObject(Path.GetFileName(path));
            // A prefab asset lives outside the scene, under an inactive root: it is never shown, only copied.
            go.transform.SetParent(PrefabStore.transform, false);
            string view = Path.Combine(AppContext.BaseDirectory, "Views", path + ".txt");
            foreach (var line in File.Exists(view) ? File.ReadAllLines(view) : new string[0])
            {
                string[] f = line.Split(new[] { ' ' }, 3);
                if (f.Length < 2) continue;
                var t = go.transform.Find(f[0]);
                var c = t.GetComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(f[1]) ?? a.GetType("UnityEngine.UI." + f[1])).First(x => x != null));
                if (c is UI.Text text && f.Length > 2) text.text = f[2];
                if (c is UI.Toggle toggle) toggle.group = t.parent.GetComponentInParent<UI.ToggleGroup>();
            }
            return go;
        }
        static GameObject store;
        static GameObject PrefabStore
        {
            get
            {
                if (store == null) { store = new GameObject("(prefabs)"); store.SetActive(false); }
                return store;
            }
        }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        public static void UnloadAsset(Object o) { }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "player-device"; } }
        public static string deviceModel { get { return "Player"; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
        public static float batteryLevel { get { return 1f; } }
    }
}
