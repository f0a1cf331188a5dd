// Stand-in of the ILRuntime plug-in: the host's domain, its cross-binding adaptors and delegate registrations are recorded; the hot-update code runs as compiled, as in the editor.
using System;
using System.Collections.Generic;

namespace ILRuntime.Runtime.Enviorment
{
    public abstract class CrossBindingAdaptor
    {
        public abstract Type BaseCLRType { get; }
    }

    public class DelegateManager
    {
        /// <summary>The delegate types registered, by name.</summary>
        public readonly HashSet<string> Registered = new HashSet<string>();
        public void RegisterMethodDelegate<T1>() { Registered.Add(typeof(Action<T1>).ToString()); }
        public void RegisterMethodDelegate<T1, T2>() { Registered.Add(typeof(Action<T1, T2>).ToString()); }
        public void RegisterMethodDelegate<T1, T2, T3>() { Registered.Add(typeof(Action<T1, T2, T3>).ToString()); }
        public void RegisterFunctionDelegate<TResult>() { Registered.Add(typeof(Func<TResult>).ToString()); }
        public void RegisterFunctionDelegate<T1, TResult>() { Registered.Add(typeof(Func<T1, TResult>).ToString()); }
        public void RegisterFunctionDelegate<T1, T2, TResult>() { Registered.Add(typeof(Func<T1, T2, TResult>).ToString()); }
        public void RegisterDelegateConvertor<T>(Func<Delegate, Delegate> action) { Registered.Add(typeof(T).ToString()); }
    }

    public class AppDomain
    {
        public readonly List<CrossBindingAdaptor> Adaptors = new List<CrossBindingAdaptor>();
        public DelegateManager DelegateManager { get; } = new DelegateManager();
        public void RegisterCrossBindingAdaptor(CrossBindingAdaptor adaptor) { Adaptors.Add(adaptor); }
    }
}

namespace ILRuntime.Runtime.Intepreter
{
    /// <summary>An instance of an interpreted type (none here: the code runs compiled).</summary>
    public class ILTypeInstance { }
}

namespace ILRuntime.CLR.TypeSystem { internal class NamespaceMarker { } }
namespace ILRuntime.CLR.Method { internal class NamespaceMarker { } }
