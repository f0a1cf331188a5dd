/// <summary>
/// 值改变回调, named by ILRuntimeDelegateHelper.
/// </summary>
public delegate void OnValueChange(object _Message);
