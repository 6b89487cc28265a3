/*
 * Closes a message window by removing the menu-blocking state with a delay, dropping the window
 * from the active list and destroying its main object after 0.1 seconds.
 */
#region

using Selnotor.Ghostcontrol.Management;
using UnityEngine;

#endregion

public class MessageWindow : MonoBehaviour
{
    public Window windowData;

    public static void DoClose(MessageWindow sender)
    {
        GameManager.RemoveStateDelayed(GameManager.GameState.BlockOtherMenues);
        GameManager.GuiReference.ActiveWindows.Remove(sender);
        Destroy(sender.windowData.Main, 0.1f);
    }
}
