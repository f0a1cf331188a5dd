// Stand-in of ILRuntime's generated cross-binding adaptors: each names the host type interpreted code may derive from.
using System;
using System.Collections;
using ILRuntime.Runtime.Enviorment;

/// <summary>
/// These adaptors only name a base type; ILRuntime's generated ones also give AdaptorType and
/// CreateCLRInstance.
/// </summary>
public class MonoBehaviourAdapter : CrossBindingAdaptor { public override Type BaseCLRType { get { return typeof(UnityEngine.MonoBehaviour); } } }
public class CoroutineAdapter : CrossBindingAdaptor { public override Type BaseCLRType { get { return typeof(IEnumerator); } } }
public class ScriptableObjectAdapter : CrossBindingAdaptor { public override Type BaseCLRType { get { return typeof(UnityEngine.Object); } } }
public class ExceptionAdapter : CrossBindingAdaptor { public override Type BaseCLRType { get { return typeof(Exception); } } }
public class IEnumerableAdapter : CrossBindingAdaptor { public override Type BaseCLRType { get { return typeof(IEnumerable); } } }
public class IAsyncStateMachineAdapter : CrossBindingAdaptor { public override Type BaseCLRType { get { return typeof(System.Runtime.CompilerServices.IAsyncStateMachine); } } }
public class IGameStartAdapter : CrossBindingAdaptor { public override Type BaseCLRType { get { return typeof(BDFramework.GameStart.IGameStart); } } }
public class ButtonAdapter : CrossBindingAdaptor { public override Type BaseCLRType { get { return typeof(UnityEngine.UI.Button); } } }
public class IComparableAdapter : CrossBindingAdaptor { public override Type BaseCLRType { get { return typeof(IComparable); } } }
