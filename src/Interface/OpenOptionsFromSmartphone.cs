/*
 * On click, opens the options window unless it is already open or the game-over screen is active
 * in the hierarchy.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class OpenOptionsFromSmartphone : MonoBehaviour
    {
        void OnClick()
        {
            if (GameManager.GuiReference.Options.Opened() || GameManager.GuiReference.GameOver.Main.activeInHierarchy)
            {
                return;
            }

            GameManager.GuiReference.Options.Show();
        }

    }
}
