// Stand-in of the Unity engine: the scene graph (Object, GameObject, Component, Transform) kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public int GetInstanceID() { return base.GetHashCode(); }

        public static void Destroy(Object obj, float t = 0f)
        {
            // The delay t is ignored and a component is removed at once, where Unity waits t
            // seconds and removes components only at the end of the frame.
            if (obj == null) return;
            // As in Unity, a GameObject goes at the end of the frame: until then it is still a child (childCount counts it).
            if (obj is GameObject go) EngineLoop.DestroyAtEndOfFrame(go);
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }
        public static void DestroyImmediate(Object obj) { if (obj is GameObject go) go.DestroyTree(); else Destroy(obj); }
        public static void DontDestroyOnLoad(Object obj) { }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent); }
        /// <summary>
        /// Position and rotation are ignored here, so the copy keeps the original's transform,
        /// where Unity places the copy at the given pose.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent); }
        public static Object Instantiate(Object original) { return Clone(original, null); }

        static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject go) { var copy = go.CloneTree(parent); copy.name = go.name + "(Clone)"; return copy; }
            if (original is Component c)
            {
                var copy = c.gameObject.CloneTree(parent);
                copy.name = c.gameObject.name + "(Clone)";
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            // Any other Object comes back as the very same instance, not a copy, where Unity would
            // clone it.
            return original;
        }

        public static Object FindObjectOfType(Type type)
        {
            // Components on inactive objects and disabled behaviours are found too here, where
            // Unity's FindObjectOfType skips inactive objects by default.
            foreach (var go in GameObject.All())
                foreach (var c in go.components)
                    if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag { get; set; }
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Every object here starts with a RectTransform, even outside a canvas, where Unity
            // gives a plain Transform.
            var t = new RectTransform();
            t.gameObject = this;
            components.Add(t);
            roots.Add(this);
            foreach (var type in types) AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) NotifyActive(activeInHierarchy);
        }

        internal void NotifyActive(bool on)
        {
            foreach (var c in components.ToArray())
                if (c is Behaviour b && b.enabled) EngineLoop.ActiveChanged(b, on);
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.active) child.gameObject.NotifyActive(on);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b) EngineLoop.Added(b);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal void RemoveComponent(Component c)
        {
            if (c is Transform) return;
            components.Remove(c);
            c.destroyed = true;
            if (c is Behaviour b) EngineLoop.Removed(b);
        }

        /// <summary>The world is open: a missing concrete component is added when asked for.</summary>
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            if (type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            return AddComponent(type);
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
        public bool TryGetComponent<T>(out T component) { component = components.OfType<T>().FirstOrDefault(); return component != null; }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.active) return;
            list.AddRange(go.components.OfType<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, list, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>
        /// Finds a name anywhere among the active objects, or "A/B/C" from the roots; missing objects
        /// along the path are created blank.
        /// </summary>
        public static GameObject Find(string path)
        {
            if (!path.Contains("/"))
                foreach (var go in All())
                    if (go.name == path && go.activeInHierarchy) return go;
            string[] parts = path.Trim('/').Split('/');
            var root = roots.FirstOrDefault(g => !g.destroyed && g.name == parts[0] && g.transform.parent == null) ?? new GameObject(parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
        }

        /// <summary>Every object in the scene.</summary>
        public static IEnumerable<GameObject> All()
        {
            foreach (var r in roots.ToArray())
                if (r.transform.parent == null)
                    foreach (var go in r.Tree()) yield return go;
        }
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var go in child.gameObject.Tree()) yield return go;
        }

        internal void DestroyTree()
        {
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in components.ToArray())
            {
                c.destroyed = true;
                if (c is Behaviour b) EngineLoop.Removed(b);
            }
            destroyed = true;
            transform.SetParent(null);
            roots.Remove(this);
        }

        internal GameObject CloneTree(Transform parent)
        {
            var map = new Dictionary<object, object>();
            var copy = CopyHierarchy(map);
            foreach (var go in copy.Tree())
                foreach (var c in go.components) c.Remap(map);
            copy.transform.SetParent(parent, false);
            foreach (var go in copy.Tree())
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b) EngineLoop.Added(b);
            return copy;
        }
        GameObject CopyHierarchy(Dictionary<object, object> map)
        {
            // The layer is not carried over, so every clone here is on layer 0, where Unity's copy
            // keeps the original's layer.
            var copy = new GameObject(name) { active = active, tag = tag };
            map[this] = copy;
            copy.components.Clear();
            foreach (var c in components)
            {
                var cc = c.CloneComponent(copy);
                map[c] = cc;
                copy.components.Add(cc);
            }
            foreach (var child in transform.children)
            {
                var cg = child.gameObject.CopyHierarchy(map);
                roots.Remove(cg);
                cg.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cg.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        /// <summary>Copies the component onto a cloned object; runtime listeners are not copied, as in Unity.</summary>
        internal virtual Component CloneComponent(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            c.OnCloned();
            return c;
        }
        protected virtual void OnCloned() { }

        /// <summary>Points references to objects inside the copied hierarchy at their copies.</summary>
        internal void Remap(Dictionary<object, object> map)
        {
            for (var t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    // Only fields whose own type is an Object are pointed at the copies. Lists and
                    // arrays of references keep pointing into the original hierarchy, where Unity
                    // remaps those as well.
                    if (!typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    var v = f.GetValue(this);
                    if (v != null && map.TryGetValue(v, out var mapped)) f.SetValue(this, mapped);
                }
            OnRemapped();
        }
        protected virtual void OnRemapped() { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (gameObject.activeInHierarchy) EngineLoop.ActiveChanged(this, value);
            }
        }
        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
    }
}
