// Replacement of the BDFramework runtime: windows ([UI]), their [TransformPath] bindings and the UI manager with its layers.
using System;
using System.Collections.Generic;
using System.Reflection;
using BDFramework.Mgr;
using UnityEngine;

namespace BDFramework.UI
{
    /// <summary>The layers under UIRoot: Bottom, Windows (the "Center" object) and Top.</summary>
    public enum UILayer { Bottom = 0, Windows = 1, Top = 2 }

    [AttributeUsage(AttributeTargets.Class)]
    public class UIAttribute : ManagerAtrribute
    {
        public string Path { get; set; }
        public UIAttribute(int id) { IntTag = id; }
        public UIAttribute(int id, string path) { IntTag = id; Path = path; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class TransformPathAttribute : Attribute
    {
        public string Path { get; private set; }
        public TransformPathAttribute(string path) { Path = path; }
    }

    public abstract class AWindow
    {
        public Transform Transform { get; private set; }
        public bool IsLoad { get; protected set; }
        public bool IsOpen { get; protected set; }
        internal bool initialized;
        readonly string path;

        protected AWindow(string path) { this.path = path; }

        /// <summary>Creates the window's object from its (placeholder) prefab and binds the [TransformPath] members.</summary>
        internal void Load(Transform parent)
        {
            string folder = System.IO.Path.GetDirectoryName(path), name = System.IO.Path.GetFileName(path);
            var prefab = ResourceMgr.BResources.Load<GameObject>(folder, name);
            var go = UnityEngine.Object.Instantiate(prefab, parent, false);
            go.name = name;
            go.SetActive(false);
            Transform = go.transform;
            for (var t = GetType(); t != typeof(AWindow); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var attr = f.GetCustomAttribute<TransformPathAttribute>();
                    if (attr != null) f.SetValue(this, Bind(Transform.Find(attr.Path), f.FieldType));
                }
            IsLoad = true;
        }

        static object Bind(Transform t, Type type)
        {
            if (type == typeof(Transform)) return t;
            if (type == typeof(GameObject)) return t.gameObject;
            return t.GetComponent(type);
        }

        public virtual void Init() { }
        public virtual void FirstLoadData() { }
        public virtual void Open()
        {
            IsOpen = true;
            Transform.gameObject.SetActive(true);
        }
        public virtual void Close()
        {
            IsOpen = false;
            if (Transform != null) Transform.gameObject.SetActive(false);
        }
        public virtual void Destroy()
        {
            if (Transform != null) UnityEngine.Object.Destroy(Transform.gameObject);
            IsLoad = false;
        }
        public virtual void Update() { }
    }

    public class UIManager : ManagerBase<UIManager, UIAttribute>
    {
        readonly Dictionary<int, AWindow> windows = new Dictionary<int, AWindow>();

        public override void Reset()
        {
            base.Reset();
            windows.Clear();
        }

        static bool stepping;
        public override void Start()
        {
            if (stepping) return;
            stepping = true;
            UnityEngine.EngineLoop.OnFrame += () =>
            {
                foreach (var w in new List<AWindow>(instance.windows.Values))
                    if (w.IsOpen) w.Update();
            };
        }

        static Transform LayerRoot(UILayer layer)
        {
            return GameObject.Find("UIRoot/" + (layer == UILayer.Windows ? "Center" : layer.ToString())).transform;
        }

        public void LoadWindows(Enum id, bool isAsyn = false) { LoadWindows(Convert.ToInt32(id), isAsyn); }
        public void LoadWindows(int id, bool isAsyn = false)
        {
            if (windows.ContainsKey(id)) return;
            foreach (var pair in classes)
            {
                if (pair.Value.IntTag != id) continue;
                var w = (AWindow)Activator.CreateInstance(pair.Key, pair.Value.Path);
                w.Load(LayerRoot(UILayer.Windows));
                windows[id] = w;
                return;
            }
            UnityEngine.Debug.LogError("no window with id " + id);
        }

        public void ShowWindow(Enum id, bool isOpenTween = false, UILayer layer = UILayer.Windows) { ShowWindow(Convert.ToInt32(id), isOpenTween, layer); }
        /// <summary>Opens a loaded window under its layer: Init and FirstLoadData the first time, then Open.</summary>
        public void ShowWindow(int id, bool isOpenTween = false, UILayer layer = UILayer.Windows)
        {
            if (!windows.TryGetValue(id, out var w)) return;
            w.Transform.SetParent(LayerRoot(layer), false);
            w.Transform.SetAsLastSibling();
            w.Transform.gameObject.SetActive(true);
            if (!w.initialized)
            {
                w.initialized = true;
                w.Init();
                w.FirstLoadData();
            }
            w.Open();
        }

        public void UnLoadWindows(Enum id) { UnLoadWindows(Convert.ToInt32(id)); }
        /// <summary>Closes and destroys a window.</summary>
        public void UnLoadWindows(int id)
        {
            if (!windows.TryGetValue(id, out var w)) return;
            windows.Remove(id);
            if (w.IsOpen) w.Close();
            w.Destroy();
        }
    }
}
