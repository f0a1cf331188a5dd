// Replacement of the BDFramework runtime: BDLauncher launches the hot-update code ([GameStartAtrribute] classes, the managers, the default screen).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BDFramework.GameStart;
using BDFramework.Mgr;
using UnityEngine;

namespace BDFramework
{
    public class BDLauncher : MonoBehaviour
    {
        public delegate void OnLife();
        /// <summary>Suffix of the plate's hot-update files; the main plate has none.</summary>
        public static string LoadDllExtraPath = "";
        public static OnLife OnUpdate;
        public static OnLife OnLateUpdate;
        static readonly List<IGameStart> gameStarts = new List<IGameStart>();

        /// <summary>
        /// Launches the hot-update code: registers every class with the managers found in it, starts the
        /// [GameStartAtrribute] classes, then starts the managers (the screens open their default one).
        /// </summary>
        public static void Launch(Assembly hotfix)
        {
            gameStarts.Clear();
            OnUpdate = null;
            OnLateUpdate = null;
            var types = hotfix.GetTypes();
            var managers = typeof(BDLauncher).Assembly.GetTypes().Concat(types)
                .Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(IMgr).IsAssignableFrom(t))
                .Select(t => (IMgr)t.BaseType.GetProperty("instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).GetValue(null))
                .ToList();
            foreach (var m in managers) m.Reset();
            foreach (var t in types)
                foreach (var m in managers) m.CheckType(t);
            foreach (var t in types)
            {
                if (t.GetCustomAttribute<GameStartAtrribute>() == null || !typeof(IGameStart).IsAssignableFrom(t)) continue;
                var start = (IGameStart)Activator.CreateInstance(t);
                gameStarts.Add(start);
                start.Start();
            }
            foreach (var m in managers) m.Start();
            if (FindObjectOfType(typeof(BDLauncher)) == null) new GameObject("BDFrame", typeof(BDLauncher));
        }

        void Update()
        {
            foreach (var g in gameStarts.ToArray()) g.Update();
            OnUpdate?.Invoke();
        }

        void LateUpdate()
        {
            foreach (var g in gameStarts.ToArray()) g.LateUpdate();
            OnLateUpdate?.Invoke();
        }
    }
}

namespace BDFramework.GameStart
{
    public interface IGameStart
    {
        void Start();
        void Update();
        void LateUpdate();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class GameStartAtrribute : Attribute
    {
        public int Index { get; private set; }
        public GameStartAtrribute(int index) { Index = index; }
    }
}

namespace BDFramework.Mgr
{
    public interface IMgr
    {
        void Reset();
        void CheckType(Type type);
        void Start();
    }

    /// <summary>Base of the attributes that mark the classes a manager registers.</summary>
    public class ManagerAtrribute : Attribute
    {
        public int IntTag { get; protected set; }
        public string Tag { get; protected set; }
    }

    /// <summary>A manager: one instance, registering the classes marked with its attribute A.</summary>
    public abstract class ManagerBase<T, A> : IMgr where T : IMgr, new() where A : ManagerAtrribute
    {
        static T i;
        public static T instance { get { if (i == null) i = new T(); return i; } }
        public static T Instance { get { return instance; } }

        protected readonly Dictionary<Type, A> classes = new Dictionary<Type, A>();

        public virtual void Reset() { classes.Clear(); }
        public void CheckType(Type type)
        {
            var attr = type.GetCustomAttributes(typeof(A), false).FirstOrDefault() as A;
            if (attr != null) classes[type] = attr;
        }
        public virtual void Start() { }
    }
}
