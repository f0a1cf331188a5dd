using System;
using UnityEngine.UI;

/// <summary>
/// 消息按钮: a Button whose click handlers are added and cleared by the code, optionally with a
/// message object handed to the handler.
/// </summary>
public class UIMessageButton : Button
{
    public void AddClickEvent(Action action)
    {
        onClick.AddListener(() => action());
    }

    /// <summary>The handler gets the button's name as its message.</summary>
    public void AddClickEvent(Action<object> action)
    {
        onClick.AddListener(() => action(gameObject.name));
    }
    public void AddClickEvent(Action<object> action, object message)
    {
        onClick.AddListener(() => action(message));
    }

    public void RemoveClickEvents()
    {
        onClick.RemoveAllListeners();
    }
}
