/*
 * Registers cross-binding adaptors with an ILRuntime AppDomain so interpreted scripts can derive
 * from or implement host types such as MonoBehaviour, ScriptableObject, Exception and several
 * interfaces. Each call adds one adaptor. This must run on the domain before interpreted code that
 * subclasses these types is instantiated.
 */
using UnityEngine;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.CLR.Method;

public class AdapterRegister
{
    public static void RegisterCrossBindingAdaptor(ILRuntime.Runtime.Enviorment.AppDomain domain)
    {
        domain.RegisterCrossBindingAdaptor(new MonoBehaviourAdapter());
        domain.RegisterCrossBindingAdaptor(new CoroutineAdapter());
        domain.RegisterCrossBindingAdaptor(new ScriptableObjectAdapter());
        domain.RegisterCrossBindingAdaptor(new ExceptionAdapter());
        domain.RegisterCrossBindingAdaptor(new IEnumerableAdapter());
        domain.RegisterCrossBindingAdaptor(new IAsyncStateMachineAdapter());
        domain.RegisterCrossBindingAdaptor(new IGameStartAdapter());
        domain.RegisterCrossBindingAdaptor(new ButtonAdapter());
        domain.RegisterCrossBindingAdaptor(new IComparableAdapter());
    }
}
