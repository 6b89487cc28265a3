/*
 * Switches to windowed mode when its checkbox reports true; a false value does nothing.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    [RequireComponent(typeof(UICheckbox))]
    public class SwitchToWindowed : MonoBehaviour
    {
        void OnActivateWindowed(bool value)
        {
            if (value)
            {
                Screen.fullScreen = !value;
                if (Application.platform == RuntimePlatform.OSXPlayer)
                {
                    // On macOS players the window is also made 45 pixels shorter, keeping the
                    // current width.
                    Screen.SetResolution(Screen.width, Screen.height - 45, false);
                }

                Debug.Log("Switching to Windowed");
            }
        }
    }
}
