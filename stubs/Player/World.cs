// Stand-in of the Unity player: Unity's part of the start (the scene objects, the settings, the server stand-in) and a finger's actions.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public class World : IDisposable
    {
        public Server.StandInServer Server { get; private set; }
        public Settings Settings { get; private set; }

        /// <summary>The repository (the folder holding Hotfix.sln), for the server's data.</summary>
        public static string RepoRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Hotfix.sln"))) dir = dir.Parent;
                return dir.FullName;
            }
        }

        /// <summary>Builds a new world in dataDir, starts the server stand-in and the project's start.</summary>
        public static World Start(Settings settings, string dataDir)
        {
            var world = new World { Settings = settings };
            EngineLoop.Reset();
            Application.targetFrameRate = -1;
            Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), settings.Platform);
            Input.compass.magneticHeading = settings.CompassHeading;
            Application.persistentDataPath = Path.Combine(dataDir, "persistent");
            Directory.CreateDirectory(Application.persistentDataPath);
            PlayerPrefs.Reload();

            world.Server = new Server.StandInServer(Path.Combine(dataDir, "server"), RepoRoot);
            world.Server.HotfixDllPath = typeof(MainStart).Assembly.Location;
            world.Server.Start(settings.Port);
            WebHosts.Map.Clear();
            foreach (var host in settings.Hosts) WebHosts.Map[host] = "127.0.0.1:" + world.Server.Port;

            // The main scene: the UI root with its layers and toast, and the objects whose settings it serializes.
            var uiRoot = new GameObject("UIRoot");
            foreach (var layer in new[] { "Bottom", "Center", "Top" }) new GameObject(layer).transform.SetParent(uiRoot.transform, false);
            var notice = uiRoot.transform.Find("Top/OffLineNotice");
            notice.Find("Image").gameObject.AddComponent<Image>();
            notice.Find("Text").gameObject.AddComponent<Text>();
            var toast = uiRoot.transform.Find("Top/toast");
            toast.gameObject.AddComponent<Image>();
            toast.Find("Text").gameObject.AddComponent<Text>();
            toast.gameObject.SetActive(false);
            new GameObject("EventSystem", typeof(EventSystem));
            var loading = new GameObject("UILoadAssest").transform;
            var tip = loading.GetChild(2);
            tip.name = "NoNetworkTip";
            tip.Find("sure").gameObject.AddComponent<UIMessageButton>();
            tip.gameObject.SetActive(false);

            var setting = new GameObject("ProjectSetting").AddComponent<ProjectSetting>();
            setting.assetLoadUrl = settings.AssetLoadUrl;
            setting.VersionCode = settings.VersionCode;
            new GameObject("HttpHelper", typeof(HttpHelper));
            HttpHelper.UrlDomain = settings.UrlDomain;
            new GameObject("ConnecteManager", typeof(ConnecteManager));
            var sound = new GameObject("SoundManger"); // the sound manager with its five audio sources
            for (int i = 0; i < 5; i++) sound.AddComponent<AudioSource>();
            sound.AddComponent<SoundManger>();
            new GameObject("MainStart", typeof(MainStart));
            world.Frames(2);
            return world;
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineLoop.Frame();
        }

        /// <summary>
        /// Runs frames until the requests sent are answered and the chat socket is quiet, or the
        /// seconds are up.
        /// </summary>
        public void Wait(float seconds = 10f)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            int quiet = 0;
            while (quiet < 10 && clock.Elapsed.TotalSeconds < seconds)
            {
                EngineLoop.Frame();
                if (WebHosts.Pending > 0 || Server.Chat.Busy) { quiet = 0; Thread.Sleep(5); }
                else { quiet++; if (Server.Chat.HasClients) Thread.Sleep(2); }
            }
        }

        /// <summary>
        /// The live object at a full path, or null (a finger can't touch what isn't there). A part
        /// "name[n]" is the n-th (from 1) of the siblings of that name.
        /// </summary>
        public static GameObject Existing(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            var t = GameObject.All().FirstOrDefault(g => g.transform.parent == null && g.name == parts[0])?.transform;
            for (int i = 1; t != null && i < parts.Length; i++)
            {
                var nth = System.Text.RegularExpressions.Regex.Match(parts[i], @"^(.*)\[(\d+)\]$");
                var named = t.Cast<Transform>().Where(c => c.gameObject.name == (nth.Success ? nth.Groups[1].Value : parts[i])).ToList();
                t = nth.Success ? named.ElementAtOrDefault(int.Parse(nth.Groups[2].Value) - 1)
                    : named.FirstOrDefault(c => c.gameObject.activeSelf) ?? named.FirstOrDefault(); // a shown one first
            }
            return t == null ? null : t.gameObject;
        }

        static GameObject Touchable(string path)
        {
            var go = Existing(path);
            if (go == null) throw new ArgumentException("nothing at " + path);
            if (!go.activeInHierarchy) throw new ArgumentException(path + " is not shown");
            return go;
        }

        public void Click(string path)
        {
            var go = Touchable(path);
            foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData(EventSystem.current));
            Frames(1);
        }

        /// <summary>A finger drags the object at a path by (dx, dy) over a few frames, then lets go.</summary>
        public void Drag(string path, float dx, float dy)
        {
            var go = Touchable(path);
            var data = new PointerEventData(EventSystem.current);
            foreach (var h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
            for (int i = 0; i < 4; i++)
            {
                data.delta = new Vector2(dx / 4, dy / 4);
                data.position += data.delta;
                foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
                Wait(1); // a finger takes its time: what the drag brings into view is answered meanwhile
            }
            foreach (var h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
            Frames(1);
        }

        public void Type(string path, string text)
        {
            Touchable(path).GetComponent<InputField>().Type(text);
            Frames(1);
        }

        public void Toggle(string path, bool on)
        {
            Touchable(path).GetComponent<UnityEngine.UI.Toggle>().isOn = on;
            Frames(1);
        }

        /// <summary>Runs frames for that many seconds of the game's clock (tweens, timers), then waits for requests.</summary>
        public void Play(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end) EngineLoop.Frame();
            Wait(1);
        }

        /// <summary>Shakes the phone: the accelerometer reads three times gravity for one frame.</summary>
        public void Shake()
        {
            Input.acceleration = new Vector3(0, -3, 0);
            Frames(1);
            Input.acceleration = Vector3.zero;
        }

        /// <summary>The Android back key.</summary>
        public void Back()
        {
            Input.Pressed = KeyCode.Escape;
            Frames(1);
            Input.Pressed = KeyCode.None;
        }

        /// <summary>The live hierarchy under a path, with each Text, InputField and Toggle's state.</summary>
        public string Show(string path = "UIRoot")
        {
            var go = Existing(path);
            if (go == null) return "nothing at " + path + "\n";
            var sb = new StringBuilder();
            Print(go, 0, sb);
            return sb.ToString();
        }

        static void Print(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelf) sb.Append(" (hidden)");
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is InputField input) sb.Append(" [input \"").Append(input.text).Append("\"]");
                else if (c is UnityEngine.UI.Toggle tg) sb.Append(tg.isOn ? " [on]" : " [off]");
                else if (c is Text text) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                else if (c is Button) sb.Append(" [button]");
                else if (c is RawImage raw && raw.texture != null) sb.Append(" <").Append(raw.texture.name).Append('>');
                else if (c is Image img && img.sprite != null) sb.Append(" <").Append(img.sprite.name).Append('>');
            }
            sb.Append('\n');
            if (!go.activeSelf) return;
            foreach (Transform child in go.transform) Print(child.gameObject, depth + 1, sb);
        }

        public void Dispose()
        {
            EngineLoop.Broadcast("OnApplicationQuit", null);
            EngineLoop.Reset();
            Server?.Dispose();
        }
    }
}
