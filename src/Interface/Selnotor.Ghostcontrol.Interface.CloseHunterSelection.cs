/*
 * When clicked, shows the splash screen again and then hides the hunter selection view, in that
 * order.
 */
using UnityEngine;

using Selnotor.Ghostcontrol.Inventory;

using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Management;

namespace Selnotor.Ghostcontrol.Interface
{
    public class CloseHunterSelection : MonoBehaviour
    {
        private void OnClick()
        {
            GameManager.GuiReference.ShowSplashScreen();
            GameManager.GuiReference.HunterSelection.Hide();
        }
    }
}
