/*
 * Button handler that hides the game-over screen when clicked.
 */
using Selnotor.Ghostcontrol.Management;
using UnityEngine;

namespace Selnotor.Ghostcontrol.Interface
{
    public class BackToMenu : MonoBehaviour 
    {
        public void OnClick()
        {
            GameManager.GuiReference.GameOver.Hide();
        }

    }
}
