// Replacement of the BDFramework runtime: resources (blank placeholders), the data listener channels, logging, coroutines and manifests.
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BDFramework.ResourceMgr
{
    public static class BResources
    {
        static string root = "";
        public static void SetResLoderPath(string path) { root = path; }
        /// <summary>Loads the asset "folder/name": art and prefabs are blank placeholders.</summary>
        public static T Load<T>(string folder, string name) where T : UnityEngine.Object
        {
            return Resources.Load<T>(folder + "/" + name);
        }
        public static Sprite LoadSprite(string folder, string name) { return Load<Sprite>(folder, name); }
        public static void UnloadAsset(string path, bool isForceUnload = false) { }
    }
}

namespace BDFramework.Helper
{
    public static class Utils
    {
        public static string GetPlatformPath(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android: return "Android";
                case RuntimePlatform.IPhonePlayer: return "iOS";
                default: return "Windows";
            }
        }
    }
}

/// <summary>Named publish/subscribe channels.</summary>
public static class DataListenerServer
{
    static readonly Dictionary<string, DataListenerService> services = new Dictionary<string, DataListenerService>();

    public static DataListenerService Create(string name)
    {
        lock (services)
        {
            if (!services.TryGetValue(name, out var s)) services[name] = s = new DataListenerService();
            return s;
        }
    }
}

public class DataListenerService
{
    readonly Dictionary<string, object> data = new Dictionary<string, object>();
    readonly Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

    public void AddData(string name) { if (!data.ContainsKey(name)) data[name] = null; }

    /// <summary>Stores the value and, when isTrigger, hands it to the key's listeners.</summary>
    public void SetData(string name, object value, bool isTrigger = true)
    {
        data[name] = value;
        if (isTrigger) TriggerEvent(name);
    }

    /// <summary>Listens under a key; unless isMany, the listener takes the place of those already there.</summary>
    public void AddListenerMany(string name, Action<object> action, bool isMany)
    {
        if (!listeners.TryGetValue(name, out var list)) listeners[name] = list = new List<Action<object>>();
        if (!isMany) list.Clear();
        list.Add(action);
    }

    public void TriggerEvent(string name)
    {
        if (!listeners.TryGetValue(name, out var list)) return;
        data.TryGetValue(name, out var value);
        foreach (var l in list.ToArray()) l(value);
    }
}

public static class BDebug
{
    public static void Log(object message, string color = null) { UnityEngine.Debug.Log(message); }
}

/// <summary>Runs coroutines on the frame loop, outside any behaviour.</summary>
public static class IEnumeratorTool
{
    static MonoBehaviour runner;
    static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
    static readonly Dictionary<int, Coroutine> running = new Dictionary<int, Coroutine>();
    static int next;

    static MonoBehaviour Runner
    {
        get
        {
            if (runner == null) runner = new GameObject("IEnumeratorTool").AddComponent<MonoBehaviour>();
            return runner;
        }
    }

    public static int StartCoroutine(IEnumerator ie, string name)
    {
        int id = ++next;
        if (!string.IsNullOrEmpty(name)) ids[name] = id;
        running[id] = Runner.StartCoroutine(ie);
        return id;
    }
    public static Coroutine StartCoroutineAB(IEnumerator ie) { return Runner.StartCoroutine(ie); }
    public static int GetIenumeratorID(string name) { return ids.TryGetValue(name, out var id) ? id : -1; }
    public static void StopCoroutine(int id)
    {
        if (running.TryGetValue(id, out var c)) { Runner.StopCoroutine(c); running.Remove(id); }
    }
}

/// <summary>One file of a manifest: its name and its version id.</summary>
public class ManifestItem
{
    public string Name { get; set; }
    public string UIID { get; set; }
}

/// <summary>A manifest (dllConfig, dbConfig, Config.json): a JSON object of name → {Name, UIID}.</summary>
public class ManifestConfig
{
    readonly string json;
    readonly Dictionary<string, ManifestItem> items;

    public ManifestConfig(string json)
    {
        this.json = json;
        items = JsonConvert.DeserializeObject<Dictionary<string, ManifestItem>>(json) ?? new Dictionary<string, ManifestItem>();
    }
    public ManifestItem GetManifestItem(string name) { items.TryGetValue(name, out var item); return item; }
    public Dictionary<string, ManifestItem> GetAllManifestItem() { return items; }
    public override string ToString() { return json; }
}
