#region

using System;
using UnityEngine;

#endregion

/// <summary>
/// The data of a message window: its object and what its two buttons do (both close it unless set otherwise).
/// </summary>
[Serializable]
public class Window
{
    public GameObject Main;
    /// <summary>
    /// If an action is set to null, the matching click throws.
    /// </summary>
    public Action<MessageWindow> LeftButtonAction = MessageWindow.DoClose;
    public Action<MessageWindow> RightButtonAction = MessageWindow.DoClose;

    public void OnLeftButtonClick(MessageWindow sender)
    {
        LeftButtonAction(sender);
    }

    public void OnRightButtonClick(MessageWindow sender)
    {
        RightButtonAction(sender);
    }
}
