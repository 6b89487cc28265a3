/*
 * On click, flips between fullscreen and windowed mode and updates the options display-mode sprite
 * and label.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class SwitchToFullscreen : MonoBehaviour
    {
        void OnClick()
        {
            Screen.fullScreen = !Screen.fullScreen;
            Debug.Log("Switching fullscreen and windowed");

            // The branch reads back the mode that was just requested and picks the matching sprite
            // name and localized label key.
            if (Screen.fullScreen)
            {
                GameManager.GuiReference.Options.DisplayMode.GetComponent<UISprite>().spriteName = "GUI-Options-Mode-Fullscreen";
                GameManager.GuiReference.Options.DisplayLabel.text = GameManager.Localization.GetString("DisplayFullscreen");
            }
            else
            {
                GameManager.GuiReference.Options.DisplayMode.GetComponent<UISprite>().spriteName = "GUI-Options-Mode-Window";
                GameManager.GuiReference.Options.DisplayLabel.text = GameManager.Localization.GetString("DisplayWindowed");
            }
        }
    }
}
