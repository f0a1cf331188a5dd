// Replacement of the BDFramework runtime: screens ([ScreenView]), their manager and the navigation layer with its history.
using System;
using System.Collections.Generic;
using System.Linq;
using BDFramework.Mgr;
using BDFramework.ScreenView.Layer;

namespace BDFramework.ScreenView
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ScreenViewAttribute : ManagerAtrribute
    {
        public bool IsDefault { get; private set; }
        public ScreenViewAttribute(string name, bool isDefault = false) { Tag = name; IsDefault = isDefault; }
    }

    public interface IScreenView
    {
        string Name { get; }
        bool IsLoad { get; }
        void BeginInit(bool IsLoadPage = true);
        void BeginExit();
        void ScreenViewCodeBinding();
    }

    public class ScreenViewManager : ManagerBase<ScreenViewManager, ScreenViewAttribute>
    {
        public ScreenViewLayer MainLayer { get; private set; } = new ScreenViewLayer();

        public override void Reset()
        {
            base.Reset();
            MainLayer = new ScreenViewLayer();
        }

        /// <summary>Creates every registered screen, runs its code binding once, and opens the default one.</summary>
        public override void Start()
        {
            string first = null;
            foreach (var pair in classes)
            {
                var view = (IScreenView)Activator.CreateInstance(pair.Key);
                MainLayer.Register(pair.Value.Tag, view);
                view.ScreenViewCodeBinding();
                if (pair.Value.IsDefault) first = pair.Value.Tag;
            }
            if (first != null) MainLayer.BeginNavTo(first);
        }
    }
}

namespace BDFramework.ScreenView.Layer
{
    public class ScreenViewLayer
    {
        readonly Dictionary<string, IScreenView> views = new Dictionary<string, IScreenView>();
        readonly List<string> history = new List<string>();

        internal void Register(string name, IScreenView view) { views[name] = view; }

        /// <summary>The screens in the build, by name.</summary>
        public IEnumerable<string> Names { get { return views.Keys; } }
        /// <summary>The open screen's name, or null.</summary>
        public string Current { get { return history.Count == 0 ? null : history[history.Count - 1]; } }
        public IScreenView Get(string name) { views.TryGetValue(name, out var v); return v; }

        /// <summary>Exits the open screen and opens the named one; a name with no screen is logged and ignored.</summary>
        public void BeginNavTo(string name)
        {
            if (!views.TryGetValue(name, out var next))
            {
                UnityEngine.Debug.LogError("no screen named " + name);
                return;
            }
            if (Current != null) views[Current].BeginExit();
            history.Add(name);
            next.BeginInit();
        }

        /// <summary>Goes back n screens through the history; false when there is nothing to go back to.</summary>
        public bool BeginToBack(int n)
        {
            if (history.Count <= n) return false;
            views[Current].BeginExit();
            history.RemoveRange(history.Count - n, n);
            views[Current].BeginInit();
            return true;
        }

        public void BeginToBackToNext(int n, Action next)
        {
            BeginToBack(n);
            next?.Invoke();
        }
    }
}
