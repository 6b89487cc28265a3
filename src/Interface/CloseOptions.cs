/*
 * On click, hides the options window if it is open; if it is already closed, the click does
 * nothing.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface {
    public class CloseOptions : MonoBehaviour
    {
        void OnClick()
        {
            if (GameManager.GuiReference.Options.Opened())
            {
                GameManager.GuiReference.Options.Hide();
            }
        }
    }
}
