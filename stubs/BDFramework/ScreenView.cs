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
                MainLayer.Binding = pair.Value.Tag;
                view.ScreenViewCodeBinding();
                MainLayer.Binding = null;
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
        /// <summary>A request a screen waits for: it opens when onReply says 0 for the reply.</summary>
        class Load
        {
            public string Name;
            public Action Request;
            public Func<object, int> OnReply;
            public Action<object> OnOpened;
            /// <summary>The URL its request went to, which ends with the action whose reply it waits for.</summary>
            public string Url;
        }

        readonly Dictionary<string, IScreenView> views = new Dictionary<string, IScreenView>();
        readonly Dictionary<string, Load> expected = new Dictionary<string, Load>();
        readonly List<string> history = new List<string>();
        Load loading;

        internal void Register(string name, IScreenView view) { views[name] = view; }

        /// <summary>The screens in the build, by name.</summary>
        public IEnumerable<string> Names { get { return views.Keys; } }
        /// <summary>The open screen's name, or null.</summary>
        public string Current { get { return history.Count == 0 ? null : history[history.Count - 1]; } }
        /// <summary>The screen whose code binding runs, or null.</summary>
        public string Binding { get; internal set; }

        /// <summary>
        /// Opens the named screen (after the request it expects is answered, if it expects one); a name
        /// with no screen is logged and ignored.
        /// </summary>
        public void BeginNavTo(string name)
        {
            if (expected.TryGetValue(name, out var load)) Begin(load);
            else Open(name);
        }

        void Open(string name)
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

        void Begin(Load load)
        {
            loading = load;
            load.Request();
            load.Url = UnityEngine.WebHosts.LastUrl;
        }

        /// <summary>Sends the request, and opens the screen when onReply returns 0 for its reply.</summary>
        public void BeginNavToLoadApi(string name, Action request, Func<object, int> onReply)
        {
            Begin(new Load { Name = name, Request = request, OnReply = onReply });
        }

        /// <summary>The screen being bound expects this request to be answered before it opens.</summary>
        public void ExpectLoad(Action request, Func<object, int> onReply, Action<object> onOpened)
        {
            expected[Binding] = new Load { Name = Binding, Request = request, OnReply = onReply, OnOpened = onOpened };
        }

        /// <summary>Hands the reply of an action to the screen that waits for it; false when none waits.</summary>
        public bool TakeLoadReply(string action, object reply)
        {
            var load = loading;
            if (load == null || load.Url == null || !load.Url.Split('?')[0].EndsWith("/" + action)) return false;
            loading = null;
            if (load.OnReply(reply) != 0) return true;
            Open(load.Name);
            load.OnOpened?.Invoke(reply);
            return true;
        }

        /// <summary>Forgets the screen that waits for a reply (the request failed).</summary>
        public void CancelLoad() { loading = null; }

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
