/// <summary>
/// 消息点击回调, named by ILRuntimeDelegateHelper.
/// </summary>
public delegate void OnMessageClick(object _Message);
